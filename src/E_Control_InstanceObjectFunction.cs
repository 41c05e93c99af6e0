/*
 * Spawns objectToInstance at this transform, either when called or when instanceNow is ticked,
 * which fires once on the next frame.
 */
using UnityEngine;

public class E_Control_InstanceObjectFunction : MonoBehaviour {

	public GameObject objectToInstance;
	public bool instanceNow;
	public float autodestructTimer = -1f;
	public E_Control_InstanceObjectFunction () 
	{
	}
	// Update is called once per frame
	void Update () {
	
		if(instanceNow)
		{
			instanceNow = false;
			InstantiateObject();
		}
	}
	
	public void InstantiateObject()
	{
		GameObject go = Instantiate(objectToInstance, this.transform.position, this.transform.rotation) as GameObject;
		// -1 means the spawned copy is kept.
		if(autodestructTimer != -1f)
			Destroy(go, autodestructTimer);
	}
}
