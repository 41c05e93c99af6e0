/*
 * Animates a sprite sheet by showing one cell of a columns-by-rows texture at a time on the shared
 * material. Start scales the texture to one cell and starts a coroutine that steps the offset at
 * framesPerSecond.
 */
using UnityEngine;
using System.Collections;

class AnimateTiledTexture : MonoBehaviour
{
    public int columns = 2;
    public int rows = 2;
    public float framesPerSecond = 10.0f;

    private int index = 0;

	void Start() 
	{
	    StartCoroutine(updateTiling());
	    // Scale to show one image of many
	    Vector2 size = new Vector2 (1.0f / columns, 1.0f / rows);
	    renderer.sharedMaterial.SetTextureScale ("_MainTex", size); 
	}

	private IEnumerator updateTiling()
	{
		while (true)
		{
			index++;
			if (index >= (rows * columns))
				index = 0;
		
			// Split into horizontal and vertical index
			var uIndex = index % columns;
			// For 2x2 the index runs 1, 2, 3, 0, and index 3 gives u 1, v 1 and offset (0.5, 0.5).
			var vIndex = index / columns;
	
	        // Build offset
	        Vector2 offset = new Vector2 (uIndex * (1.0f / columns), vIndex * (1.0f / rows));
	
	        renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
			yield return new WaitForSeconds(1.0f / framesPerSecond);
		}
	}
}
