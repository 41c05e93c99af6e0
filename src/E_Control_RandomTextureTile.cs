/*
 * Shows one random cell of a columns-by-rows texture sheet, chosen at start and, if randomUpdate
 * is set, chosen again after random waits between minRandUpdateTime and maxRandUpdateTime.
 */
using System;
using UnityEngine;
using System.Collections;


public class E_Control_RandomTextureTile : MonoBehaviour
{
    public int columns = 2;
    public int rows = 2;
    public float minRandUpdateTime =0.01f;
    public float maxRandUpdateTime =0.1f;
    public bool randomUpdate = false;
    private float nextUpdateTime;

	void Start() 
	{
	    // Scale to show one image of many
	    Vector2 textureScale = new Vector2 (1.0f / columns, 1.0f / rows);
	    renderer.material.SetTextureScale ("_MainTex", textureScale); 
        makeOffset();
        if (randomUpdate)
            StartCoroutine(UpdateCR());
	}

    private void makeOffset()
    {
        // Int Random.Range excludes the max, so the index runs from 0 to rows*columns-1.
        int index = UnityEngine.Random.Range(0, rows * columns);

        // Split into horizontal and vertical index
        var uIndex = index % columns;
        // With 2x2, index 2 gives u 0, v 1 and offset (0, 0.5).
        var vIndex = index / columns;
        
        // Build offset
        Vector2 offset = new Vector2 (uIndex * (1.0f / columns), vIndex * (1.0f / rows));

        renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
    }

    IEnumerator UpdateCR()
    {
        while (true)
        {
            makeOffset();
            
            nextUpdateTime = UnityEngine.Random.Range(minRandUpdateTime, maxRandUpdateTime);
            yield return new WaitForSeconds(nextUpdateTime);
            // Unity's null check ends the loop once this component has been destroyed.
            if (this == null)
                yield break;
        }
    }
}
