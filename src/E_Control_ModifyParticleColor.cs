/*
 * Blends the five colour-animation entries of the sibling ParticleAnimator from their values at
 * Awake toward targetCol by a single amount.
 */
using UnityEngine;


public class E_Control_ModifyParticleColor : MonoBehaviour {

    private float currentAmount = 0;
	
	private ParticleAnimator pa;
	
	public Color[] targetCol = new Color[5];
	private Color[] initialColor;
	
	public E_Control_ModifyParticleColor () 
	{
	}
	
	void Awake() 
	{
		pa = this.gameObject.GetComponent<ParticleAnimator>();
		initialColor = new Color[5];
        for (int i = 0; i < 5; i++)
        {
            // Snapshot taken once, so later amounts always blend from the original colours.
            initialColor[i] = pa.colorAnimation[i];
        }
		
		// Reapplies currentAmount if it is already nonzero when Awake runs.
		if(currentAmount != 0)
		{
			SetParticle(currentAmount);
		}
	}
	
	public void SetParticle(float amount)
	{
		Color[] col = pa.colorAnimation;
        for (int i = 0; i < 5; i++)
        {
            col[i] = Color.Lerp(initialColor[i], targetCol[i], amount);
        }
		pa.colorAnimation = col;

        currentAmount = amount;
	}
}
