/*
 * Stretches this object as a beam from _objectToBindTo to _target each frame: it moves to the bind
 * point, faces the target and sets its z scale to the distance.
 */
using UnityEngine;


public class E_Control_LightningHoldTarget : MonoBehaviour {

    public Transform _target;
	public string _objectToBindToName;
	public Transform _objectToBindTo;


    public Vector3 _originalScale = new Vector3(0, 0, 0);

	public E_Control_LightningHoldTarget () 
	{
	}

    void Start()
    {
		if (_objectToBindTo == null && _objectToBindToName != string.Empty)
		{
			// Looked up by name only when no transform was assigned.
			_objectToBindTo = GameObject.Find(_objectToBindToName).transform;
		}
    }

	// Update is called once per frame
	void Update () 
	{
		if (_objectToBindTo != null && _target != null)
		{
	        transform.position = _objectToBindTo.position;
	        transform.LookAt(_target);
	        transform.localScale = new Vector3(1, 1, Vector3.Distance(transform.position, _target.position));
		}
	}
}
