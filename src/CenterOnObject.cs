/*
 * On click, converts this object's offset world position into the panel's local space and springs
 * the panel to the negated point, bringing the object to the panel's origin.
 */
using UnityEngine;

public class CenterOnObject : MonoBehaviour
{
	[SerializeField] 
	private UIDraggablePanel dragPanel;
	
	
	public void OnClick()
	{
		Vector3 pos = dragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(this.transform.position - new Vector3(0.7f,0.75f,0));
		SpringPanel.Begin(dragPanel.gameObject, -pos, 8f);
	}
}
