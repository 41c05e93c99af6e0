/*
 * A MonoBehaviour component that defines no fields, methods or behaviour.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour {
}
