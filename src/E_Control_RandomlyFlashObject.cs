/*
 * Spawns a copy of targetPrefab at this object's position for as long as it runs, waiting a random
 * minTime to maxTime seconds between copies.
 */
using System;
using UnityEngine;
using System.Collections;


public class E_Control_RandomlyFlashObject : MonoBehaviour {

    public GameObject targetPrefab;
    public float minTime = 0.1f;
    public float maxTime = 3.0f;

	public E_Control_RandomlyFlashObject () 
	{
	}

    void Start()
    {
        StartCoroutine(updateFlash());
    }

    IEnumerator updateFlash()
    {
        while (true)
        {
            GameObject flash = Instantiate(targetPrefab, transform.position, Quaternion.identity) as GameObject;
            // Parented so flashes follow this object; this script never destroys them.
            flash.transform.parent = transform;
            yield return new WaitForSeconds(UnityEngine.Random.Range(minTime, maxTime));
        }
    }
}
