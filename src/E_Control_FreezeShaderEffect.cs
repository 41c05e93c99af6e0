/*
 * Swaps this renderer's material to the Custom/FreezeShader shader for a given time, then looks
 * the previous shader up by name, restores it and removes this component.
 */
using UnityEngine;
using System.Collections;


public class E_Control_FreezeShaderEffect : MonoBehaviour {

	public E_Control_FreezeShaderEffect () 
	{
	}

	public void Freeze(float duration)
	{
		StartCoroutine(FreezeCR(duration));
	}

	IEnumerator FreezeCR(float duration)
	{
		string oldShader = gameObject.renderer.material.shader.name;
		gameObject.renderer.material.shader = Shader.Find("Custom/FreezeShader");
		Debug.Log("going....");
		yield return new WaitForSeconds(duration);
		gameObject.renderer.material.shader = Shader.Find(oldShader);
		Destroy(this);
	}
}
