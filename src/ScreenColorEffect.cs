/*
 * Fades a full-screen tinted sprite in, holds it opaque, then fades it out, as coroutines on this
 * behaviour. The main coroutine sets the colour, starts a fade-in coroutine, waits out its length
 * with its own timer, holds for the delay, then starts a fade-out coroutine without awaiting it.
 * With the skip flag set, each stage polls the level controller's cut-scene-skip flag and stops
 * early.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ScreenColorEffect : MonoBehaviour
{
	[SerializeField]
	protected UISlicedSprite _whiteScreenSprite;

	private LevelControlInGame _levelControlInGame;

	/// <summary>
	/// Runs the sequence with skipping off and returns once the hold stage ends, before the
	/// fade-out finishes.
	/// </summary>
	protected IEnumerator InitiateScreenColorEffectCR (float fadeTimeIn, float blackScreenDelay, float fadeTimeOut, Color screenColor)
	{
		yield return StartCoroutine (InitiateScreenColorEffectCR (fadeTimeIn, blackScreenDelay, fadeTimeOut, screenColor, false));
		if (this == null) yield break;
	}
	
	protected IEnumerator InitiateScreenColorEffectCR (float fadeTimeIn, float blackScreenDelay, float fadeTimeOut, Color screenColor, bool breakOnCutSceneSkip)
	{
		float delayTracker = 0f;
		_levelControlInGame = LevelControlInGame.Instance;
		// With neither fade time positive nothing shows, even when a hold delay is given.
		if (fadeTimeIn <= 0f && fadeTimeOut <= 0f) yield break;
		
		NGUITools.SetActive (_whiteScreenSprite.gameObject, true);
		_whiteScreenSprite.gameObject.SetActive (true);
		_whiteScreenSprite.color = screenColor;
		_whiteScreenSprite.enabled = true;
		
		if (fadeTimeIn > 0f)
		{
			_whiteScreenSprite.alpha = 0f;
			StartCoroutine (FadeInScreenColor (fadeTimeIn, breakOnCutSceneSkip));
			delayTracker = 0f;
			// This wait counts scaled deltaTime, while the fade divides by timeScale, so both end
			// together only at a time scale of 1.
			while (delayTracker < fadeTimeIn)
			{
				if (breakOnCutSceneSkip && _levelControlInGame.CutSceneSkipped) yield break;
				delayTracker += Time.deltaTime;
				yield return null;
				if (this == null) yield break;
			}
		}
		
		if (blackScreenDelay > 0f)
		{
			// Forces full opacity, covering a skipped fade-in.
			_whiteScreenSprite.alpha = 1f;
			delayTracker = 0f;
			while (delayTracker < blackScreenDelay)
			{
				if (breakOnCutSceneSkip && _levelControlInGame.CutSceneSkipped)
				{
					_whiteScreenSprite.alpha = 0f;
					yield break;
				}
				delayTracker += Time.deltaTime;
				yield return null;
				if (this == null) yield break;
			}
		}
		
		if (fadeTimeOut > 0f)
		{
			_whiteScreenSprite.alpha = 1f;
			StartCoroutine (FadeAwayScreenColor (fadeTimeOut, breakOnCutSceneSkip));
		}
	}

	private IEnumerator FadeAwayScreenColor (float fadeTime, bool breakOnCutSceneSkip)
	{
		float cumulativeFraction = 0f;
		while (true)
		{
			if (breakOnCutSceneSkip && _levelControlInGame.CutSceneSkipped)
			{
				_whiteScreenSprite.alpha = 0f;
				NGUITools.SetActive (_whiteScreenSprite.gameObject, false);
				yield break;
			}
			// At fadeTime 2, time scale 1 and 60 frames per second, this adds about 0.0083 per
			// frame and reaches 1 after about 120 frames.
			cumulativeFraction += Time.deltaTime / fadeTime / Time.timeScale;
			
			_whiteScreenSprite.alpha = Mathf.Lerp (1f, 0f, cumulativeFraction);
			if (_whiteScreenSprite.alpha == 0f)
			{
				NGUITools.SetActive (_whiteScreenSprite.gameObject, false);
				yield break;
			}
			yield return null;
			if (this == null) yield break;
		}
	}
	
	private IEnumerator FadeInScreenColor (float fadeTime, bool breakOnCutSceneSkip)
	{
		float cumulativeFraction = 0f;
		while (true)
		{
			if (breakOnCutSceneSkip && _levelControlInGame.CutSceneSkipped)
			{
				_whiteScreenSprite.alpha = 0f;
				NGUITools.SetActive (_whiteScreenSprite.gameObject, false);
				yield break;
			}
			cumulativeFraction += Time.deltaTime / fadeTime / Time.timeScale;
			
			_whiteScreenSprite.alpha = Mathf.Lerp (0f, 1f, cumulativeFraction);
			// Lerp clamps its fraction, so alpha reaches exactly 1 and the sprite stays active.
			if (_whiteScreenSprite.alpha == 1f) yield break;
			yield return null;
			if (this == null) yield break;
		}
	}	
}
