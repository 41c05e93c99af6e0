/*
 * Declares an empty component that has no fields or methods.
 */
using UnityEngine;
using Ionic.Zip;

public class DLCHandler : MonoBehaviour {
}
