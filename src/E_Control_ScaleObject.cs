using UnityEngine;

/// <summary>
/// Only carries amount. Its own Start and Update do nothing.
/// </summary>
public class E_Control_ScaleObject : MonoBehaviour {

    public Vector3 amount = new Vector3(2, 2, 2);
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
