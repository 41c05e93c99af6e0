/*
 * Records this object's position as the latest checkpoint when an Actor implementing
 * ICanTriggerCheckpoints enters its trigger, then shows a popup and destroys itself.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
	
	
	private LevelControlInGame _levelControlInGame;
	
	
	private void Awake()
	{
		// Cached in Awake because OnTriggerEnter uses it without a null check.
		_levelControlInGame = LevelControlInGame.Instance;

	}
	
	private void OnTriggerEnter(Collider collider)
	{

		var actor = collider.gameObject.GetComponent<Actor>();
		if(actor == null)
		{
			return;
		}
		var iCanTriggerCheckpoints = actor as ICanTriggerCheckpoints;
		if (iCanTriggerCheckpoints == null)
		{
			return;
		}
		_levelControlInGame.UpdateLatestCheckpoint(this.gameObject.transform.position);
		
		var textItemPopupController = TextItemPopupController.Instance;
		textItemPopupController.PopupTextLabel("Checkpoint");        
		// Destroying the checkpoint stops later entries from recording it or showing the popup
		// again.
		Destroy(this.gameObject);
		
		
	}
}
