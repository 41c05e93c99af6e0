/*
 * Keeps a path mesh faint until an actor enters its trigger, then shows it fully and fades it back
 * once no actors remain. Enter and exit maintain the list of present actors. A check repeating
 * every 0.4 seconds prunes destroyed actors and starts the fade coroutine, whose flag stops a
 * second fade from starting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SecretPath : MonoBehaviour
{
    [SerializeField] private MeshRenderer _meshRenderer;

    private Material _material;
    private bool _fadingRenderer;
    private List<Actor> _presentActorsList = new List<Actor>();
    private float _repeatDisableRendererTime = 0.4f;
    [SerializeField] private float _hiddenAlphaAmount = 0.25f;

    private void Awake()
    {
        // Reading renderer.material gives this renderer its own material instance, so the alpha
        // change and later fades affect only this path.
        Color tempColor = _meshRenderer.gameObject.renderer.material.color;
        _material = _meshRenderer.gameObject.renderer.material;
        
        tempColor.a = _hiddenAlphaAmount;
        _meshRenderer.gameObject.renderer.material.color = tempColor;
        StartCoroutine(RepeatCheckDisableRendererCR());
    }

    private void OnTriggerEnter(Collider col)
    {
        ColliderInfo colInfo = new ColliderInfo(col);
        if (colInfo.Actor != null)
        {
            Color tempColor = _material.color;
            tempColor.a = 1f;
            _material.color = tempColor;
            // An actor entering twice is listed twice, and each exit removes only one entry.
            _presentActorsList.Add(colInfo.Actor);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        ColliderInfo colInfo = new ColliderInfo(col);
        if (colInfo.Actor != null)
        {
            if (_presentActorsList.Contains(colInfo.Actor))
            {
                _presentActorsList.Remove(colInfo.Actor);
            }
        }
    }

    private IEnumerator DelayThenDisableRendererCR()
    {
        float cumulativeFraction = 0f;
        float speed = 1f;
        Color color = _material.color;

        while (color.a > _hiddenAlphaAmount && _presentActorsList.Count <= 0)
        {
            Color tempColor = _material.color;
            cumulativeFraction += Time.deltaTime;
            // Speed 1 spreads the fade over one second; with the default hidden amount, after 0.5
            // seconds alpha is 1 + (0.25 - 1) * 0.5 = 0.625.
            tempColor.a = Mathf.Lerp(1, _hiddenAlphaAmount, cumulativeFraction * speed);
            _material.color = tempColor;
            _fadingRenderer = true;
            yield return null;

            if (this == null) yield break;
        }
        _fadingRenderer = false;
    }

    private IEnumerator RepeatCheckDisableRendererCR()
    {
        while (this != null)
        {
            // Removing null objects in the Actor list
            List<Actor> newPresentActorList = new List<Actor>();
            for (int i = 0; i < _presentActorsList.Count; i++)
            {
                if (_presentActorsList[i] != null)
                {
                    newPresentActorList.Add(_presentActorsList[i]);
                }
            }
            _presentActorsList = newPresentActorList;

            while (this != null && _presentActorsList.Count <= 0 && _material.color.a > _hiddenAlphaAmount && !_fadingRenderer)
            {
                // The started coroutine runs to its first yield at once and sets the fading flag
                // there, which ends this loop after one start.
                StartCoroutine(DelayThenDisableRendererCR());
            }

            yield return new WaitForSeconds(_repeatDisableRendererTime);

            if (this == null) yield break;
        }
    }
}
