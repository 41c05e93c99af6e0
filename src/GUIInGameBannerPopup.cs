/*
 * Shows a reusable banner that slides in, stays and slides out, with an optional coin reward line.
 * Both public entry points end in InitializeBannerReward, which sets the localized text and shows
 * or hides the reward widgets. It then sizes the background from the label sizes and restarts the
 * slide coroutine. The coroutine moves from the off-screen anchor to the on-screen position
 * captured at init, waits, slides back and deactivates the object. SetVisibility toggles only a
 * child parent object, so a running slide carries on while hidden.
 */
using System.Collections;
using UnityEngine;

public class GUIInGameBannerPopup : MonoBehaviour {
    [SerializeField]
    private UILabel _mainLabel;
    [SerializeField]
    private UILocalize _mainLabelLocalize;
    [SerializeField]
    private UILabel _rewardLabel;
    [SerializeField]
    private UISlicedSprite _background;
    [SerializeField]
    private Transform _onScreenPositionTrans;
    [SerializeField]
    private Transform _offScreenPositionTrans;
    [SerializeField]
    private UILabel _coinLabel;
    [SerializeField]
    private GameObject _guiVisibilityParent;

    [SerializeField]
    private UILabel _rewardNumber;

    private bool _active;
    private Vector3 _onScreenLocalPosition;

    [SerializeField]
    private float _moveSpeed = 1.0f, _onScreenTime = 2.5f; // seconds

    // Used to hide GUI if other menu is shown.
    public void SetVisibility(bool visible) {
        if (visible) {
            _guiVisibilityParent.SetActive(true);
        } else {
            _guiVisibilityParent.SetActive(false);
        }
    }

    public void InitializeBannerMessage(string message) {
        // A reward of -1 fails the reward > 0 checks, so only the message is shown.
        InitializeBannerReward(message, -1);
    }

    public void InitializeBannerReward(string message, int reward) {
        _active = true;
        NGUITools.SetActive(gameObject, true);

        _mainLabelLocalize.key = message;
        _mainLabelLocalize.Localize();

        // A reward of 0 is treated the same as a plain message.
        if (reward > 0) {
            _rewardLabel.font = Localization.instance.currentFont;
            _rewardLabel.text = Localization.instance.Get("Reward:");
            _rewardNumber.text = reward.ToString();
            NGUITools.SetActive(_rewardNumber.gameObject, true);
            NGUITools.SetActive(_rewardLabel.gameObject, true);
            NGUITools.SetActive(_coinLabel.gameObject, true);
        } else {
            _rewardLabel.text = string.Empty;
            NGUITools.SetActive(_rewardNumber.gameObject, false);
            NGUITools.SetActive(_rewardLabel.gameObject, false);
            NGUITools.SetActive(_coinLabel.gameObject, false);
        }

        var relativeSizeX = _mainLabel.relativeSize.x;
        var totalRelYSize = _mainLabel.relativeSize.y;

        if (reward > 0) {
            // The reward line counts as twice its own width, and the wider of the two lines sets
            // the width. Both are then scaled by the main label's scale.
            if (_rewardLabel.relativeSize.x * 2 > relativeSizeX) {
                relativeSizeX = _rewardLabel.relativeSize.x * 2;
            }
            // With a reward the heights add up. For example, main size (10,1), reward size (6,1)
            // and scale (20,20) give a width of 12*20+30 = 270 and a height of 2*20+15 = 55.
            totalRelYSize += _rewardLabel.relativeSize.y;
        }

        var actualWidth = _mainLabel.transform.localScale.x;
        actualWidth = relativeSizeX * _mainLabel.transform.localScale.x;

        // Add in padding.
        actualWidth += 30;

        var actualHeight = _mainLabel.transform.localScale.y;
        actualHeight = totalRelYSize * _mainLabel.transform.localScale.y;

        // Add in padding.
        actualHeight += 15;

        // Starting from Vector3.zero leaves the background's z scale at 0.
        var backgroundScale = Vector3.zero;
        backgroundScale.x = actualWidth;
        backgroundScale.y = actualHeight;

        _background.transform.localScale = backgroundScale;
        _background.transform.localPosition = Vector3.zero;

        // The on-screen target is fixed here. The off-screen anchor is read again on every frame
        // of the slides.
        _onScreenLocalPosition = _onScreenPositionTrans.localPosition;
        StopAllCoroutines(); // a banner still on its way gives way to the new one
        StartCoroutine(LerpOnScreenWaitLerpOffCR());
    }

    private IEnumerator LerpOnScreenWaitLerpOffCR() {
        var cumulativeTime = 0.0f;
        while (this) {
            cumulativeTime += Time.deltaTime * this._moveSpeed;
            // t grows by _moveSpeed per second, so each slide lasts 1/_moveSpeed seconds. Lerp
            // clamps t past 1 to the exact endpoint.
            transform.localPosition = Vector3.Lerp(_offScreenPositionTrans.localPosition, _onScreenLocalPosition, cumulativeTime);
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

        // WaitForSeconds follows scaled game time, and the hold ignores _moveSpeed.
        yield return new WaitForSeconds(_onScreenTime);
        // The GUI might get turned off from outside influences while
        // we're waiting.
        if (!this) {
            yield break;
        }

        cumulativeTime = 0.0f;
        while (this) {
            cumulativeTime += Time.deltaTime * this._moveSpeed;
            this.transform.localPosition = Vector3.Lerp(this._onScreenLocalPosition, this._offScreenPositionTrans.localPosition, cumulativeTime);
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
        // Deactivating rather than destroying lets a later InitializeBannerReward call reactivate
        // and reuse the same banner.
        NGUITools.SetActive(gameObject, false);
        _active = false;
    }
}
