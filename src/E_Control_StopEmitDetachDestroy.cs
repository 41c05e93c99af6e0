using UnityEngine;

public class E_Control_StopEmitDetachDestroy : MonoBehaviour {

	public E_Control_StopEmitDetachDestroy () 
	{
	}

	// Stops the emitters, lets go of the parent and stays until the last particles have died out.
	public void DestroySelf()
	{
		ParticleEmitter[] emitters = GetComponentsInChildren<ParticleEmitter>();
		float maxEnergy = 0f;
		for (int i = 0; i < emitters.Length; i++)
		{
			emitters[i].emit = false;
			if (emitters[i].maxEnergy > maxEnergy)
			{
				maxEnergy = emitters[i].maxEnergy;
			}
		}

		// Detached first, so it outlives a parent destroyed meanwhile.
		transform.parent = null;
		// With no emitters maxEnergy stays 0 and the object goes at once.
		Destroy(gameObject, maxEnergy);
	}
}
