/*
 * Adds one to the level's secret total when it wakes. When a hero actor enters the trigger, it
 * records one secret found, shows a popup and destroys itself, so each trigger can add only one
 * find.
 */
using UnityEngine;

public class TriggerSecretFound : MonoBehaviour
{
    private LevelControlInGame _levelControlInGame;
    private TextItemPopupController _textItemPopupController;

    private void Awake()
    {
        if(_levelControlInGame == null)
        {
            _levelControlInGame = LevelControlInGame.Instance;
        }
        if(_textItemPopupController == null)
        {
            _textItemPopupController = TextItemPopupController.Instance;
        }

        // Runs in Awake so that the total counts this secret whether or not it is ever found.
        _levelControlInGame.AddToSecretsTotal();
    }

    private void OnTriggerEnter(Collider collider)
    {
        ColliderInfo colliderInfo = new ColliderInfo(collider);
        if(colliderInfo.Actor != null)
        {
            HeroControl heroControl = colliderInfo.Actor as HeroControl;

            if(heroControl != null)
            {
                _levelControlInGame.AddToSecretsFound();
                _textItemPopupController.PopupTextLabel("Secret Found!");
                DestroySelf();
            }
        }
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
