using UnityEngine;

public class E_ControlFunctionsToCallFromAnimations : MonoBehaviour {
	
	public GameObject targetObject1;
	
	public E_ControlFunctionsToCallFromAnimations () 
	{
	}
	
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Private, yet callable by name, such as from an animation event. Destroys targetObject1.
	/// </summary>
	private void DestroyTarget1()
	{
		 GameObject.Destroy(targetObject1);
	}
	
}
