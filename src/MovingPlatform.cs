using UnityEngine;

// Marks a platform that carries what stands on it; ColliderInfo looks it up among a collider's components.
public class MovingPlatform : MonoBehaviour {

}
