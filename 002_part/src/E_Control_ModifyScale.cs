using UnityEngine;

public class E_Control_ModifyScale : MonoBehaviour {
	
	private ParticleEmitter pe;
	
	public float targetMinSize;
	public float targetMaxSize;
	public float targetMinEmission;
	public float targetMaxEmission;
	
	private float[] vars;

    private float currentAmount = 0;
	
	public E_Control_ModifyScale () 
	{
	}
	
	void Awake() 
	{
		pe = this.gameObject.GetComponent<ParticleEmitter>();
		
		vars = new float[4];
		vars[0] = pe.minSize;
		vars[1] = pe.maxSize;
		vars[2] = pe.minEmission;
		vars[3] = pe.maxEmission;

		if(currentAmount != 0)
		{
			SetParticle(currentAmount);
		}
	}
	
	public void SetParticle(float amount)
	{
		pe.minSize = Mathf.Lerp(vars[0], targetMinSize, amount);
		pe.maxSize = Mathf.Lerp(vars[1], targetMaxSize, amount);
		pe.minEmission = Mathf.Lerp(vars[2], targetMinEmission, amount);
		pe.maxEmission = Mathf.Lerp(vars[3], targetMaxEmission, amount);

        currentAmount = amount;
	}
}
