/*
 * Scales the sibling legacy ParticleEmitter's particle size and emission range from their Awake
 * values toward the target values by one amount from 0 to 1.
 */
using UnityEngine;

public class E_Control_ModifyScale : MonoBehaviour {
	
	private ParticleEmitter pe;
	
	public float targetMinSize;
	public float targetMaxSize;
	public float targetMinEmission;
	public float targetMaxEmission;
	
	private float[] initialValues;

    private float currentAmount = 0;
	
	public E_Control_ModifyScale () 
	{
	}
	
	void Awake() 
	{
		pe = this.gameObject.GetComponent<ParticleEmitter>();
		
		// Index 0 is minSize, 1 maxSize, 2 minEmission, 3 maxEmission.
		initialValues = new float[4];
		initialValues[0] = pe.minSize;
		initialValues[1] = pe.maxSize;
		initialValues[2] = pe.minEmission;
		initialValues[3] = pe.maxEmission;

		if(currentAmount != 0)
		{
			SetParticle(currentAmount);
		}
	}
	
	public void SetParticle(float amount)
	{
		// Mathf.Lerp clamps amount; with minSize 1, targetMinSize 3 and amount 0.5 the result is
		// 2.
		pe.minSize = Mathf.Lerp(initialValues[0], targetMinSize, amount);
		pe.maxSize = Mathf.Lerp(initialValues[1], targetMaxSize, amount);
		pe.minEmission = Mathf.Lerp(initialValues[2], targetMinEmission, amount);
		pe.maxEmission = Mathf.Lerp(initialValues[3], targetMaxEmission, amount);

        currentAmount = amount;
	}
}
