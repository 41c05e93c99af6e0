using UnityEngine;

/// <summary>
/// Declares a MonoBehaviour component type with no fields or methods.
/// </summary>
public class Tutorial_ButtonTrigger : MonoBehaviour
{
}
