/*
 * Tints renderer materials and legacy particle animators by blending between targetCol[0] and
 * targetCol[1], and can fade that tint to or from transparent black. Each public entry point does
 * nothing unless _On is set.
 */
using UnityEngine;


public class E_Control_ModifyMaterialColorLevelUp : MonoBehaviour 
{
    public bool _On = false;

	public Renderer[] targets;
    public ParticleAnimator[] targetParticles;
    public Color[] targetCol = new Color[2];
    private Color _deathTargetColor = new Color(0,0,0,0);

	public E_Control_ModifyMaterialColorLevelUp () 
	{
	}
    public void UpdateAmount(float amount)
    {
        if (_On)
        {
            LerpColors(targetCol[0], targetCol[1], amount);
        }
    }
    
	void LerpColors(Color initialColor, Color targetColor, float lerpAmount)
    {
        // Color.Lerp clamps lerpAmount to 0..1; 0.5 gives the midpoint.
        Color col = Color.Lerp(initialColor, targetColor, lerpAmount);

        for (int i = 0; i < targets.Length; i++)
		{
			if (targets[i] != null)
            	targets[i].material.color = col;
		}
		foreach (ParticleAnimator pa in targetParticles)
		{
            // All five animation slots get the same colour, so particles no longer change colour
            // over their life.
            Color[] colors = new Color[5];
            for (int j = 0; j < 5; j++)
            {
                colors[j] = col;
            }
            pa.colorAnimation = colors;
		}
    }

    public void FadeToDeath(float fadeToDeathAmount, float powerLevelFraction)
    {
        if (_On)
        {
            Color col = Color.Lerp(targetCol[0], targetCol[1], powerLevelFraction);
            // The start is the tint for the power level; fadeToDeathAmount 1 reaches transparent
            // black.
            LerpColors(col, _deathTargetColor, fadeToDeathAmount);
        }
    }


    public void FadeToLife(float fadeToLifeAmount, float powerLevelFraction)
    {
        if (_On)
        {
            Color col = Color.Lerp(targetCol[0], targetCol[1], powerLevelFraction);
            LerpColors(_deathTargetColor, col, fadeToLifeAmount);
        }
    }
}
