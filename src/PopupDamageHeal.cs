/*
 * Shows a floating popup over a world position, as a damage or heal number, a gold amount with its
 * prefix, or an item icon. One of the three Initialize methods must run first: each stores the
 * fade settings, the cameras and the source of positions, then picks which widgets are visible.
 * Each frame the popup follows the position that source reports, projected from the main camera
 * into the GUI camera's space. Once released it rises and fades, and it destroys itself when the
 * fade is complete.
 */
using UnityEngine;

public class PopupDamageHeal : MonoBehaviour {

    [SerializeField] private UILabel _uiLabelNumber;
    [SerializeField] private UILabel _uiLabelGoldPrefix;
    [SerializeField] private UISprite _uiItemSprite;
    private float _fadeTime;
    private float _distanceUp;
    /// <summary>
    /// Fade progress, from 0 to 1, while released; it drives both the fade and the rise.
    /// </summary>
    private float _cumulativeFraction;
    private Camera _mainCam;
    private Camera _guiCam;
    private IGeneratePopups _iGeneratePopups;
    private bool _positionBoundToGenerator = true;
    private bool _released = false;
    /// <summary>
    /// Last position reported by the generator, reused once the popup is no longer bound to it.
    /// </summary>
    private Vector3 _lastInitialPos;
	
    public bool PositionBoundToGenerator {
        set {
            _positionBoundToGenerator = value;
        }
    }

    /// <summary>
    /// Shows the number without its sign, rounded to a whole number by the "0" format, e.g. -12.6
    /// becomes "13".
    /// </summary>
    public void SetNumberDamageHeal(float number) {

        if (number < 0) {
            number = number * -1;
        }

        _uiLabelNumber.text = number.ToString("0");        
    }
    /// <summary>
    /// Shows the gold amount without its sign.
    /// </summary>
    public void SetNumberGold(int number) {
        if (number < 0) {
            number = number * -1;
        }

        _uiLabelNumber.text = number.ToString();
    }
    public void SetColor(Color color) {
        _uiLabelNumber.color = color;
    }
    public void Release() {
        _released = true;
    }
    /// <summary>
    /// Hides both labels and shows only the icon, copying the atlas and sprite name from the item.
    /// </summary>
    public void InitializeItemPopup(Item item, float distanceUp, float fadeTime,
                               Camera mainCam, Camera guiCam, IGeneratePopups iGeneratePopups) {
        InitializePopup(distanceUp, fadeTime, mainCam, guiCam, iGeneratePopups);
        NGUITools.SetActive(_uiLabelGoldPrefix.gameObject, false);
        NGUITools.SetActive(_uiLabelNumber.gameObject, false);
        NGUITools.SetActive(_uiItemSprite.gameObject, true);
        _uiItemSprite.atlas = item.UISprite.atlas;
        _uiItemSprite.spriteName = item.UISprite.spriteName;
    }
    /// <summary>
    /// Shows the gold amount after a "+ " with a left pivot, together with the gold prefix label.
    /// </summary>
    public void InitializeGoldPopup(int gold, float distanceUp, float fadeTime,
                               Camera mainCam, Camera guiCam, IGeneratePopups iGeneratePopups) {
        InitializePopup(distanceUp, fadeTime, mainCam, guiCam, iGeneratePopups);
        _uiLabelNumber.text = "+ " + gold.ToString();
        _uiLabelNumber.pivot = UIWidget.Pivot.Left;
        NGUITools.SetActive(_uiLabelGoldPrefix.gameObject, true);
        NGUITools.SetActive(_uiItemSprite.gameObject, false);
    }
    public void InitializeDamagePopup(float damageHeal, float distanceUp, float fadeTime,
                                    Camera mainCam, Camera guiCam, IGeneratePopups iGeneratePopups) {
        InitializePopup(distanceUp, fadeTime, mainCam, guiCam, iGeneratePopups);
        _uiLabelNumber.text = damageHeal.ToString("0");
        _uiLabelNumber.pivot = UIWidget.Pivot.Center;
        NGUITools.SetActive(_uiLabelGoldPrefix.gameObject, false);
        NGUITools.SetActive(_uiItemSprite.gameObject, false);
    }
    /// <summary>
    /// Shared setup for all three popup kinds; the label starts red until SetColor overrides it.
    /// </summary>
    private void InitializePopup(float distanceUp, float fadeTime,
                                 Camera mainCam, Camera guiCam, IGeneratePopups iGeneratePopups) {
        _fadeTime = fadeTime;        
        _distanceUp = distanceUp;
        _mainCam = mainCam;
        _guiCam = guiCam;
        _iGeneratePopups = iGeneratePopups;
        // Caches a start position so an unbound popup still has a place to sit.
        _lastInitialPos = _iGeneratePopups.GetPopupPosition();
        _uiLabelNumber.color = Color.red;
        // Places the popup at once, so it does not show at a stale position before the first
        // Update.
        Reposition();
    }

    /// <summary>
    /// Progress builds up only after Release; until then it is held at 0, so the popup stays fully
    /// visible and does not rise.
    /// </summary>
    void Update () {
	    if (_released) {
            // Example: with a fade time of 2 seconds, progress is 0.5 after one second, so alpha
            // is 0.5 and the popup has risen half its distance.
            _cumulativeFraction += Time.deltaTime / _fadeTime;
        }
        else {
            _cumulativeFraction = 0;
        }

        Reposition();

        // Lerp clamps progress to 1, so alpha never goes below 0.
        float alpha = Mathf.Lerp(1, 0, _cumulativeFraction);
        _uiLabelNumber.alpha = alpha;
        _uiLabelGoldPrefix.alpha = alpha;
        _uiItemSprite.alpha = alpha;

        if (_cumulativeFraction >= 1.0f) {
            DestroySelf();
        }
	}

    private void Reposition() {

        Vector3 initialPos;

        // When unbound, the popup stays at the last position the generator reported.
        if (_positionBoundToGenerator) {
            initialPos = _iGeneratePopups.GetPopupPosition();
            _lastInitialPos = initialPos;
        }
        else {
            initialPos = _lastInitialPos;
        }

        float distanceUp = Mathf.Lerp(0, _distanceUp, _cumulativeFraction);
        initialPos.y += distanceUp;
       
        Vector3 screenPos = _mainCam.WorldToScreenPoint(initialPos);
        // Depth is dropped so that only the screen x and y carry over into the GUI camera.
        screenPos.z = 0;
        screenPos = _guiCam.ScreenToWorldPoint(screenPos);

        transform.position = screenPos;
    }

    private void DestroySelf() {
        Destroy(gameObject);
    }
}
