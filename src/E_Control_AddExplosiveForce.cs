/*
 * Pushes a fixed list of colliders away from a jittered explosion point once at start, then
 * destroys its own object after destroyTime. Without an explosionPoint it only warns and schedules
 * the same destroy.
 */
using System;
using UnityEngine;

public class E_Control_AddExplosiveForce : MonoBehaviour {
	
	public Transform explosionPoint;
	public Collider[] objectsToExplode;
	
	public float radius = 5.0f;
    public float power = 10.0f;
    public Vector3 randomPosOffset = new Vector3(0.3f,0.3f,0.3f);
	public float destroyTime = 4f;
	public E_Control_AddExplosiveForce () 
	{
	}
	
	void Start () 
	{
		if(!explosionPoint)
		{
			Debug.LogWarning("No point of explosions from "+gameObject.name+". Fix me");	
			Destroy(this.gameObject, destroyTime);
			return;
		}
		
	    // Each axis is moved by a random amount within plus or minus randomPosOffset.
	    Vector3 explosionPos = new Vector3(explosionPoint.position.x + UnityEngine.Random.Range(randomPosOffset.x, -randomPosOffset.x),
	    									explosionPoint.position.y + UnityEngine.Random.Range(randomPosOffset.y, -randomPosOffset.y),
	    									explosionPoint.position.z + UnityEngine.Random.Range(randomPosOffset.z, -randomPosOffset.z));
	
	
	    foreach (Collider hit in objectsToExplode)
	    {
	        // Colliders without a Rigidbody are skipped.
	        if (hit.rigidbody)
	            hit.rigidbody.AddExplosionForce(power, explosionPos, radius);
	    }
		
	    Destroy(this.gameObject, destroyTime);
	}
}
