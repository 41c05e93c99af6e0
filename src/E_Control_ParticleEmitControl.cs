/*
 * Switches emission on or off for a list of legacy emitters together, with the starting state set
 * from _pStartActive in Awake; null entries are skipped in both places.
 */
using UnityEngine;

public class E_Control_ParticleEmitControl : MonoBehaviour {
	
	
	public bool _pStartActive = false;
	
	public ParticleEmitter[] _pEmitters;
		
	public E_Control_ParticleEmitControl () 
	{
		
	}
	
	void Awake()
	{
        for (int i = 0; i < _pEmitters.Length; i++)
        {
            if (_pEmitters[i] != null)
            {
                _pEmitters[i].emit = _pStartActive;
            }
        }
	}
	
		
	public void SetParticlesEmit(bool state)
	{
        for (int i = 0; i < _pEmitters.Length; i++)
        {
            if (_pEmitters[i] != null)
            {
                _pEmitters[i].emit = state;
            }
        }
	}
}
