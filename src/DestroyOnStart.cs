/*
 * Removes its own GameObject as soon as the component first starts.
 */
using UnityEngine;

public class DestroyOnStart : MonoBehaviour
{
    private void Start()
    {
        Destroy(gameObject);
    }
}
