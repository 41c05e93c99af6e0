/*
 * Scrolls the shared material's main texture, with the texture scaled to one of columns-by-rows
 * cells. A coroutine moves the offset by scrollPerSecond divided by framesPerSecond every
 * 1/framesPerSecond seconds, so the speed stays per second whatever the step rate.
 */
using UnityEngine;
using System.Collections;

public class AnimatedScrollingTexture : MonoBehaviour
{
    public int columns = 1;
    public int rows = 1;
    public float framesPerSecond = 20.0f;
    public Vector2 scrollPerSecond = new Vector2(1.0f,1.0f); 

	private Vector2 currentOffset = new Vector2(0.0f,0.0f);

	void Start() 
	{
	    StartCoroutine(updateScrolling());
	    // Scale to show one image of many
	    Vector2 size = new Vector2 (1.0f / columns, 1.0f / rows);
	    renderer.sharedMaterial.SetTextureScale ("_MainTex", size); 
	}

	private IEnumerator updateScrolling()
	{
		while (true)
		{
			currentOffset.x += scrollPerSecond.x / framesPerSecond;
			currentOffset.y += scrollPerSecond.y / framesPerSecond;

			// Keeps each axis near 0..1: for example 1.02 becomes 0.02 and -0.05 becomes 0.95.
			if (currentOffset.x > 1.0f)
				currentOffset.x--;
			if (currentOffset.y > 1.0f)
				currentOffset.y--;
			if (currentOffset.x < 0.0f)
				currentOffset.x++;
			if (currentOffset.y < 0.0f)
				currentOffset.y++;

	        renderer.sharedMaterial.SetTextureOffset ("_MainTex", currentOffset);
			yield return new WaitForSeconds(1.0f / framesPerSecond);
		}
	}
}
