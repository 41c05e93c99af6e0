/*
 * Ends an effect by detaching it, scheduling its destruction after a delay, and stopping its
 * emitters so their particles can play out.
 */
using UnityEngine;

public class EffectItem : MonoBehaviour {

	[SerializeField]
	private E_Control_ParticleEmitControl[] _emitObjects;

	public float _waitDurationBeforeDestroy = 0.6f;

	public void DestroySelf(){
		transform.parent = null;		
		Destroy(this.gameObject, _waitDurationBeforeDestroy);
        foreach (E_Control_ParticleEmitControl ec in _emitObjects)
        {
            ec.SetParticlesEmit(false);
        }
	}
}
