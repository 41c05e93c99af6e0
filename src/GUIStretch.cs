/*
 * Stretches this object to the screen size, dividing out the root object's x scale so that the
 * result matches screen pixels. It recomputes only when a watched screen dimension changes. A
 * width-only mode keeps the object's current y scale.
 */
using UnityEngine;

public class GUIStretch : MonoBehaviour {

	private float _currentWidth;
    private float _currentHeight;

    [SerializeField] private bool _widthOnly;

    private void Start () {
        _currentWidth = 0;
        _currentHeight = 0;
        Update();
    }

    private void Update () {
        if (_widthOnly)
        {
            if (_currentWidth != Screen.width)
            {
                _currentWidth = Screen.width;

                var parentScale = transform.root.localScale.x;
                Vector3 scaleFactor = new Vector3(1/parentScale , 1, 1);
                var yWidth = transform.localScale.y;
                // Adds 5 beyond the screen width. For example, a width of 1000 under a root scale
                // of 2 gives an x scale of (1000+5)/2 = 502.5.
                transform.localScale = Vector3.Scale(new Vector3(_currentWidth + 5, yWidth, 1), scaleFactor);
            }
            return;
        }

        if (_currentWidth != Screen.width || _currentHeight != Screen.height)
        {
            _currentWidth = Screen.width;
            _currentHeight = Screen.height;

            var parentScale = transform.root.localScale.x;
            Vector3 scaleFactor= new Vector3(1/parentScale, 1/parentScale, 1);
            transform.localScale = Vector3.Scale(new Vector3(_currentWidth + 5, _currentHeight + 5, 1), scaleFactor);
        }
    }
}
