/*
 * Shows a notice of the gold earned from selling duplicate items, then removes it. Initialize
 * fills the localized caption and the amount label, then starts one coroutine. The coroutine
 * slides the object from its parent's origin to the given position, holds it there, slides it back
 * and destroys it. Each phase re-checks the Unity object after yielding, so destroying the notice
 * early stops the sequence cleanly.
 */
using UnityEngine;

public class GUIDuplicatesSold : MonoBehaviour {

    private Vector3 _initialPosition, _onScreenPosition;

    [SerializeField]
    private UILabel _textLabel, _coinsLabel, _diamondsLabel, _costLabel;

    private string preGoldText = "Item duplicates sold for";
    private float _moveSpeed = 1f, _onScreenTime = 2.5f;

    public void Initialize(int duplicatesGold, Vector3 onScreenPosition) {
        var captionText = Localization.instance.Get(preGoldText);

        _textLabel.font = Localization.instance.currentFont;
        _textLabel.text = captionText;

        // The amount text is the coin label's current text, a space and the number: a coin label
        // of "Coins" with 150 gives "Coins 150".
        _costLabel.text = _coinsLabel.text + " " + duplicatesGold.ToString();
        _onScreenPosition = onScreenPosition;

        StartCoroutine(LerpOnScreenWaitLerpOffCR());
    }

    private System.Collections.IEnumerator LerpOnScreenWaitLerpOffCR() {
        var cumulativeTime = 0.0f;
        while (this) {
            // Scaling by _moveSpeed makes the slide last 1/_moveSpeed seconds. Vector3.Lerp clamps
            // t, so the last frame lands exactly on the target.
            cumulativeTime += Time.deltaTime * _moveSpeed;
            transform.localPosition = Vector3.Lerp(Vector3.zero, _onScreenPosition, cumulativeTime);
            if (cumulativeTime >= 1.0f) {
                break;
            }
            yield return null;
            // The GUI might get turned off from outside influences while
            // we're waiting.
            if (!this) {
                yield break;
            }
        }

        cumulativeTime = 0.0f;
        // The hold counts plain frame time, so it lasts about _onScreenTime seconds whatever
        // _moveSpeed is.
        while (this && cumulativeTime < _onScreenTime) {
            cumulativeTime += Time.deltaTime;
            yield return null;
            // The GUI might get turned off from outside influences while
            // we're waiting.
            if (!this) {
                yield break;
            }
        }

        cumulativeTime = 0.0f;
        while (this) {
            cumulativeTime += Time.deltaTime * _moveSpeed;
            transform.localPosition = Vector3.Lerp(_onScreenPosition, Vector3.zero, cumulativeTime);
            if (cumulativeTime >= 1.0f) {
                break;
            }
            yield return null;
            // The GUI might get turned off from outside influences while
            // we're waiting.
            if (!this) {
                yield break;
            }
        }

        // The whole GameObject is destroyed, so each instance shows a single notice.
        GameObject.Destroy(gameObject);
    }
}
