/*
 * Uniformly rescales this object so that a layout built for a reference resolution fits the
 * current screen. The scale is reapplied only when the screen size changes.
 */
using UnityEngine;

public class GUIScaleController : MonoBehaviour
{
    [SerializeField] private float _defaultWidth = 1280;
    [SerializeField] private float _defaultHeight = 800;

    private Vector3 _defaultScale;

    public float _currentWidth;
    public float _currentHeight;

    private void Awake ()
    {
        _defaultScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);

        _currentWidth = 0;
        _currentHeight = 0;

        Update();
    }

    private void Update ()
    {
        if (_currentWidth != Screen.width || _currentHeight != Screen.height)
        {
            _currentWidth = Screen.width;
            _currentHeight = Screen.height;

            var wScale = _currentWidth/_defaultWidth;
            var hScale = _currentHeight/_defaultHeight;

            // The smaller ratio keeps the content inside both edges. For example, a 1920x800
            // screen gives ratios of 1.5 and 1.0, so the scale is 1.0.
            var scale = wScale < hScale ? wScale : hScale;
            transform.localScale = _defaultScale*scale;
        }
    }
}
