/*
 * Fades selected renderers toward a translucent template material and back again. Initialize must
 * run first to choose the fadeable renderers and save their shared materials. FadeOutObjects gives
 * each renderer a new material and starts a coroutine that lowers its alpha. FadeInObjects starts
 * coroutines that raise alpha and then restore the saved material. A per-slot direction value lets
 * a newer fade stop an older coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraObscuringObject : MonoBehaviour
{
	/// <summary>
	/// Skips particle renderers and renderers with a ParticleAnimator, and keeps only renderers
	/// whose shared material uses one of the two listed shaders.
	/// </summary>
	public void Initialize(Material templateMat)
	{
		this._templateMat = templateMat;
		this._renderers = base.gameObject.GetComponentsInChildren<Renderer>();
		List<Renderer> fadeableRenderers = new List<Renderer>();
		List<int> fadeableRendererIndices = new List<int>();
		for (int i = 0; i < this._renderers.Length; i++)
		{
			if (!(this._renderers[i].gameObject.GetComponent<ParticleAnimator>() != null))
			{
				if (!(this._renderers[i] as ParticleRenderer != null))
				{
					if (this._renderers[i].sharedMaterial.shader.name == "Custom/DiffuseCubeLitBump" || this._renderers[i].sharedMaterial.shader.name == "Mobile/Unlit (Supports Lightmap)")
					{
						if (!fadeableRenderers.Contains(this._renderers[i]))
						{
							fadeableRenderers.Add(this._renderers[i]);
							fadeableRendererIndices.Add(i);
						}
					}
				}
			}
		}
		// Slot j of these arrays describes _renderers[_refInts[j]], where direction 0 is idle, -1
		// is fading out and 1 is fading in. The target color's alpha is the floor a fade-out stops
		// at.
		this._refInts = new int[fadeableRendererIndices.Count];
		this._fadeDirection = new int[fadeableRendererIndices.Count];
		this._existingMats = new Material[fadeableRendererIndices.Count];
		this._targetFadeColor = new Color(this._templateMat.color.r, this._templateMat.color.g, this._templateMat.color.b, this._templateMat.color.a);
		for (int j = 0; j < fadeableRendererIndices.Count; j++)
		{
			this._fadeDirection[j] = 0;
			this._refInts[j] = fadeableRendererIndices[j];
			this._existingMats[j] = this._renderers[fadeableRendererIndices[j]].sharedMaterial;
		}
		this.initialized = true;
	}

	/// <summary>
	/// Skips slots whose renderer was destroyed and slots already fading out, so no second material
	/// or coroutine is made. Setting -1 makes a running fade-in for that slot stop at its next loop
	/// check.
	/// </summary>
	public void FadeOutObjects()
	{
		for (int i = 0; i < this._refInts.Length; i++)
		{
			if (this._renderers[this._refInts[i]] == null)
			{
				continue;
			}
			if (this._fadeDirection[i] != -1)
			{
				this._fadeDirection[i] = -1;
				// The new material starts as opaque white with the original texture, and the
				// coroutine then applies the template's RGB.
				Material material = new Material(this._templateMat);
				material.mainTexture = this._existingMats[i].mainTexture;
				material.color = new Color(1f, 1f, 1f, 1f);
				this._renderers[this._refInts[i]].material = material;
				base.StartCoroutine(this.fadeOutMat(i));
			}
		}
	}

	public void FadeInObjects()
	{
		for (int i = 0; i < this._refInts.Length; i++)
		{
			if (!(this._renderers[this._refInts[i]] == null))
			{
				if (this._fadeDirection[i] != 1)
				{
					this._fadeDirection[i] = 1;
					base.StartCoroutine(this.fadeInMat(i));
				}
			}
		}
	}

	/// <summary>
	/// Raises alpha by deltaTime times _alphaLerpFactor each frame and clamps it at 1; with a
	/// factor of 1 at 60 fps, alpha 0.4 reaches 1 in about 36 frames. The saved material is
	/// restored only if no fade-out took over in the meantime.
	/// </summary>
	private IEnumerator fadeInMat(int arrayRef)
	{
		while (this._fadeDirection[arrayRef] == 1 && this._renderers[this._refInts[arrayRef]].material.HasProperty("_Color") && this._renderers[this._refInts[arrayRef]].material.color.a < 1f)
		{
			float newAlpha = this._renderers[this._refInts[arrayRef]].material.color.a + Time.deltaTime * this._alphaLerpFactor;
			if (newAlpha > 1f)
			{
				newAlpha = 1f;
			}
			Color newCol = new Color(this._templateMat.color.r, this._templateMat.color.g, this._templateMat.color.b, newAlpha);
			this._renderers[this._refInts[arrayRef]].material.color = newCol;
			yield return null;
			if (this == null)
			{
				yield break;
			}
		}
		if (this._fadeDirection[arrayRef] == 1)
		{
			// Destroys the per-renderer faded material before putting back the original shared
			// one.
			UnityEngine.Object.Destroy(this._renderers[this._refInts[arrayRef]].material);
			this._renderers[this._refInts[arrayRef]].material = null;
			this._renderers[this._refInts[arrayRef]].sharedMaterial = this._existingMats[arrayRef];
			this._fadeDirection[arrayRef] = 0;
		}
	}

	private IEnumerator fadeOutMat(int arrayRef)
	{
		// Stops once alpha reaches the template's alpha or the direction changes; the faded
		// material stays on the renderer until a fade-in completes.
		while (this._fadeDirection[arrayRef] == -1 && this._renderers[this._refInts[arrayRef]].material.color.a > this._targetFadeColor.a)
		{
			float newAlpha = this._renderers[this._refInts[arrayRef]].material.color.a - Time.deltaTime * this._alphaLerpFactor;
			if (newAlpha < this._targetFadeColor.a)
			{
				newAlpha = this._targetFadeColor.a;
			}
			Color newCol = new Color(this._templateMat.color.r, this._templateMat.color.g, this._templateMat.color.b, newAlpha);
			this._renderers[this._refInts[arrayRef]].material.color = newCol;
			yield return null;
			if (this == null)
			{
				yield break;
			}
		}
		if (this._fadeDirection[arrayRef] == -1)
		{
			this._fadeDirection[arrayRef] = 0;
		}
	}

	private Collider _mainCamCollider;

	[SerializeField]
	private float _alphaLerpFactor = 1f;

	[SerializeField]
	private Material _templateMat;

	[SerializeField]
	private int[] _fadeDirection;

	private int[] _refInts;

	[SerializeField]
	private Renderer[] _renderers;

	[SerializeField]
	private Material[] _existingMats;

	[SerializeField]
	private Color _targetFadeColor;

	public bool initialized;
}
