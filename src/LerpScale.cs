/*
 * Loops the object's local scale through consecutive pairs of _scaleSequence. It lerps from entry
 * i to entry i+1, advancing progress by _scaleSpeeds[i] per second (speed 2 takes half a second),
 * and wraps to the first pair after the last.
 */
using UnityEngine;

public class LerpScale : MonoBehaviour {

    private Vector3 _originalScale = Vector3.zero;

    private Vector3 _destinationScale = Vector3.zero;

    [SerializeField]
    private Vector3[] _scaleSequence;

    [SerializeField]
    private float[] _scaleSpeeds;

    private int _scaleIndex;

    private float _cumulativeFloat;

    private void Update()
    {
        if ((this != null) && (this.gameObject.activeInHierarchy == true))
        {
            this.LerpToScale();
        }
    }

    private void LerpToScale()
    {
        // A zero vector marks an end as not yet set, so both ends are read lazily on the first
        // frame.
        if (_originalScale == Vector3.zero)
        {
            _originalScale = _scaleSequence[_scaleIndex];
        }

        if (_destinationScale == Vector3.zero)
        {
            _destinationScale = _scaleSequence[_scaleIndex + 1];
        }

        _cumulativeFloat += Time.deltaTime * _scaleSpeeds[_scaleIndex];

        if (_cumulativeFloat >= 1)
        {
            _cumulativeFloat = 1f;
        }

        transform.localScale = Vector3.Lerp(_originalScale, _destinationScale, _cumulativeFloat);

        // Example: three entries give pairs 0→1 and 1→2; at index 1, 1+2 is not below 3, so the
        // index returns to 0.
        if (_cumulativeFloat == 1f)
        {
            if (_scaleIndex + 2 < _scaleSequence.Length)
            {
                _scaleIndex++;
            }
            else
            {
                _scaleIndex = 0;
            }

            _cumulativeFloat = 0f;

            _originalScale = _scaleSequence[_scaleIndex];
            _destinationScale = _scaleSequence[_scaleIndex + 1];
        }
    }
}
