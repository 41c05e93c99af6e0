/*
 * Holds inspector-assigned level objects, item prefabs and an output path string.
 */
using System;
using UnityEngine;

public class AssetBundleGenerator : MonoBehaviour
{
    [SerializeField]
    UnityEngine.Object[] _levelsArr;
    [SerializeField]
    GameObject[] _itemsArr;
    [SerializeField]
    string _outputPath;
}
