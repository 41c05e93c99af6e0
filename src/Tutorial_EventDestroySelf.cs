using UnityEngine;

/// <summary>
/// Component with a serialized target object field and a private DestroySelf method.
/// </summary>
public class Tutorial_EventDestroySelf : MonoBehaviour
{
    [SerializeField]
    GameObject _targetObject;

    void DestroySelf()
    {
    }
}
