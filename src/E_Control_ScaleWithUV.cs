/*
 * Stretches a target along its z axis toward a follow object and matches the material's horizontal
 * tiling, so the texture repeats rather than stretching.
 */
using UnityEngine;


public class E_Control_ScaleWithUV : MonoBehaviour
{
    public Transform _targetObjectToScale;

    public Renderer _targetRenderer;

    private Material _targetMaterialToScale;

    public Transform _optionalFollowObject;

    private bool _followMode;

    void Awake()
    {
        // Follow mode is decided once here; assigning the follow object later has no effect.
        if (_optionalFollowObject != null)
            _followMode = true;

        _targetMaterialToScale = _targetRenderer.material;
    }

    void Update()
    {
        if (_followMode)
        {
            _targetObjectToScale.LookAt(_optionalFollowObject);
            float dist = Vector3.Distance(_optionalFollowObject.position, _targetObjectToScale.position);

            SetScale(dist);
        }
    }

    private void SetScale(float scale)
    {
        Vector3 scaleVector = new Vector3(_targetObjectToScale.localScale.x, _targetObjectToScale.localScale.y, scale);
        _targetObjectToScale.localScale = scaleVector;

        Vector2 scaleUV = new Vector2(scale, _targetMaterialToScale.mainTextureScale.y);
        // z scale and u tiling get the same value: a distance of 4 gives z 4 and tiling 4.
        _targetMaterialToScale.mainTextureScale = scaleUV;
    }
}
