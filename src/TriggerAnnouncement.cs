/*
 * Shows a text popup when a living hero enters this trigger, then destroys its own game object so
 * that it fires only once; with empty text it skips the popup but still removes itself.
 */
using UnityEngine;

public class TriggerAnnouncement : MonoBehaviour
{
    [SerializeField]    private string _announcementText = string.Empty;

    private TextItemPopupController _textItemPopupController;

    private void Awake()
    {
        if(_textItemPopupController == null)
        {
            _textItemPopupController = TextItemPopupController.Instance;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        ColliderInfo colliderInfo = new ColliderInfo(col);
        // The cast gives null both for non-hero actors and for colliders with no actor, so both
        // are ignored.
        if(colliderInfo.Actor as HeroControl == null || ActorStateChecker.IsCorpseOrInCorpseTransition(colliderInfo.Actor))
        {
            return;
        }

        if(_announcementText != string.Empty)
        {
            _textItemPopupController.PopupTextLabel(_announcementText);
        }
        DestroySelf();
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
