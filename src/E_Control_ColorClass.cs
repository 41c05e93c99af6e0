/*
 * Inspector-serializable pairing of a colour array with a fraction that defaults to 1.
 */
using System;
using UnityEngine;


[System.Serializable]
public class E_Control_ColorClass {

    public Color[] Colors;
    public float fractionOfTotal = 1;
}
