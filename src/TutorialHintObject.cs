/*
 * Tutorial hint component whose Finish destroys its whole game object.
 */
using UnityEngine;

public class TutorialHintObject : MonoBehaviour
{
    // - PUBLIC METHODS---------------------------------------------------------
    public void Finish()
    {
        Destroy( gameObject );
    }
}
