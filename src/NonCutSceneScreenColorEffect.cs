/*
 * Stores the given sprite, then runs the inherited fade coroutine with zero between fade-in and
 * fade-out.
 */
using UnityEngine;

public class NonCutSceneScreenColorEffect : ScreenColorEffect
{
	public void Initialize(float fadeTimeIn, float fadeTimeOut,Color color,UISlicedSprite whiteScreenSprite)
	{
		_whiteScreenSprite = whiteScreenSprite;
		StartCoroutine(InitiateScreenColorEffectCR(fadeTimeIn, 0, fadeTimeOut, color));
	}
}
