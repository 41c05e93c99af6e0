/*
 * Drives color fades on the inherited screen sprite in two ways: non-cutscene fades run on a
 * separately spawned effect component, and cutscene fades run on the inherited coroutine here.
 * Starting either kind first tears down any running non-cutscene effect.
 */
using UnityEngine;

public class ScreenColorEffectsGUIController : ScreenColorEffect
{
    private NonCutSceneScreenColorEffect _nonCutSceneScreenColorEffect;

    public int ScreenColorSpriteDepth
    {
        get { return _whiteScreenSprite.depth; }
    }

    private void Awake()
    {
        NGUITools.SetActive(_whiteScreenSprite.gameObject, false);
    }

    public void InitiateNonCutSceneScreenColorEffect(float fadeTimeIn, float fadeTimeOut, Color color)
    {
        // A non-cutscene request is ignored while the sprite is active in the hierarchy.
        if (_whiteScreenSprite.gameObject.activeInHierarchy) return;

        // Destroying first keeps at most one spawned effect object alive through this path.
        DestroyNonCutSceneScreenColorEffect();

        GameObject screenEffect = new GameObject("NonCutSceneScreenColorEffect");
        _nonCutSceneScreenColorEffect = screenEffect.AddComponent<NonCutSceneScreenColorEffect>();
        _nonCutSceneScreenColorEffect.Initialize(fadeTimeIn, fadeTimeOut,  color, _whiteScreenSprite);
    }

    public void InitiateCutSceneScreenColorEffect(float fadeTimeIn, float blackScreenDelay, float fadeTimeOut,  Color screenColor)
    {
        DestroyNonCutSceneScreenColorEffect();
        StartCoroutine(InitiateScreenColorEffectCR(fadeTimeIn, blackScreenDelay, fadeTimeOut, screenColor, true));
    }

    public void DestroyNonCutSceneScreenColorEffect()
    {
        if (_nonCutSceneScreenColorEffect != null)
        {
            _nonCutSceneScreenColorEffect.StopAllCoroutines();
            Destroy(_nonCutSceneScreenColorEffect.gameObject);
            // Resetting alpha to zero stops a halted fade from leaving the sprite partly tinted.
            _whiteScreenSprite.alpha = 0f;
        }
    }
}
