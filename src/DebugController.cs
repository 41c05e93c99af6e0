using UnityEngine;

public class DebugController
{
    // For all files with a non-error log call meant for the device: to comment out, select all the calls and "Find & Replace" the strings "DebugController" with "//{"
    public static void NonErrorDebugLog(string debugString)
    {
    }
}
