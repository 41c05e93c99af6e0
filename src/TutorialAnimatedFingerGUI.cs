/*
 * Shows an animated tapping finger in the GUI that follows a named world-space object on screen.
 * Update initializes lazily while the object is active and repositions the finger every frame.
 * Initialize starts three coroutines that share _fingerState. HandleFingerStateCR steps through
 * StartPress, Waiting and EndUnPress; the sprite and scale coroutines wait on those states to swap
 * sprites and to tween the finger's scale between the up and down sizes.
 */
using UnityEngine;
using System.Collections;

public class TutorialAnimatedFingerGUI : MonoBehaviour
{
    /// <summary>
    /// Length of both the press leg and the unpress leg, and also the time each scale tween takes.
    /// </summary>
    [SerializeField]    protected float _durationForFingerPressUnpress = 1;
    [SerializeField]    private float _durationFingerPressed = 0.5f;
    [SerializeField]    protected Vector3 _scaleFingerUp = new Vector3(1.1f,1.1f,1.1f);
    [SerializeField]    protected Vector3 _scaleFingerDown = new Vector3(0.95f,0.95f,0.95f);
    [SerializeField]    protected UISprite _finger;
    [SerializeField]    private Transform _guiParent;
    [SerializeField]    protected Transform _fingerParent;
    /// <summary>
    /// Looked up with GameObject.Find; if nothing has this name, the component destroys itself.
    /// </summary>
    [SerializeField]    private string _animatedWorldSpaceReferenceGOName;
    [SerializeField]    protected Animation _tapAnimation;

    protected IconController _iconController;
    private EffectsController _effectsController;
    private Camera _mainCam;
    private Camera _guiCam;
    protected bool _initialized;
    private Transform _worldSpaceRef;
    protected FingerState _fingerState;

    protected virtual void Update()
    {
        if(gameObject.activeInHierarchy)
        {
            if(!_initialized)
            {
                Initialize();
            }
            Reposition();
        }
    }

    // deactivated, its coroutines stop: it initializes again once active
    void OnDisable()
    {
        _initialized = false;
    }

    protected virtual void Initialize()
    {
        // The coroutines start before the cameras are fetched. Reposition runs after Initialize in
        // the same Update, so the cameras are set by then.
        StartCoroutine(HandleFingerStateCR());
        StartCoroutine(CyclePressedNotPressedSpritesCR());
        StartCoroutine(ScaleFingerParentCR());
        _effectsController = EffectsController.Instance;
        _mainCam = _effectsController.MainCam;
        _guiCam = _effectsController.GUICam;

        if(_tapAnimation != null)
        {
            NGUITools.SetActive(_tapAnimation.gameObject, false);
        }

        _initialized = true;
    }

    /// <summary>
    /// One cycle lasts press time plus held time plus unpress time. With the defaults 1, 0.5 and 1,
    /// that is 2.5 seconds per tap.
    /// </summary>
    protected virtual IEnumerator HandleFingerStateCR()
    {
        while((this != null) && gameObject.activeInHierarchy)
        {
            _fingerState = FingerState.StartPress;
            yield return new WaitForSeconds(_durationForFingerPressUnpress);
            if(this == null || !gameObject.activeInHierarchy)
            {
                yield break;
            }

            _fingerState = FingerState.Waiting;
            yield return new WaitForSeconds(_durationFingerPressed);
            if(this == null || !gameObject.activeInHierarchy)
            {
                yield break;
            }

            _fingerState = FingerState.EndUnPress;
            yield return new WaitForSeconds(_durationForFingerPressUnpress);
            if(this == null || !gameObject.activeInHierarchy)
            {
                yield break;
            }
        }
    }

    protected virtual IEnumerator CyclePressedNotPressedSpritesCR()
    {
        if(_iconController == null)
        {
            _iconController = IconController.Instance;
        }

        while((this != null) && gameObject.activeInHierarchy)
        {
            // The not-pressed sprite is shown for one press duration, measured on this coroutine's
            // own timer, before it switches to pressed.
            _finger.spriteName = _iconController.FingerNotPressed;
            _finger.MakePixelPerfect();
            yield return new WaitForSeconds(_durationForFingerPressUnpress);
            if(this == null || !gameObject.activeInHierarchy)
            {
                yield break;
            }

            _finger.spriteName = _iconController.FingerPressed;
            _finger.MakePixelPerfect();
            if(_tapAnimation != null)
            {
                NGUITools.SetActive(_tapAnimation.gameObject, true);
                _tapAnimation.Play();
            }
            // Polls once per frame until the state coroutine starts the unpress, so the pressed
            // sprite lasts as long as the press and held legs together.
            while((this != null) && gameObject.activeInHierarchy && (_fingerState != FingerState.EndUnPress))
            {
                yield return null;
                if(this == null)
                {
                    yield break;
                }
            }
            if(this == null || !gameObject.activeInHierarchy)
            {
                yield break;
            }

            _finger.spriteName = _iconController.FingerNotPressed;
            _finger.MakePixelPerfect();
            while((this != null) && gameObject.activeInHierarchy && (_fingerState != FingerState.StartPress))
            {
                yield return null;
                if(this == null)
                {
                    yield break;
                }
            }
        }
    }

    protected virtual IEnumerator ScaleFingerParentCR()
    {
        float cumulativeFloat = 0;
        while((this != null) && gameObject.activeInHierarchy)
        {
            // Unlike the tween loops, these waits only end when the state changes or the component
            // is destroyed.
            while((this != null) && (_fingerState != FingerState.StartPress))
            {
                yield return null;
                if(this == null)
                {
                    yield break;
                }
            }
            cumulativeFloat = 0;
            while((this != null) && gameObject.activeInHierarchy && (cumulativeFloat < 1))
            {
                // Each frame adds deltaTime divided by the duration. With a duration of 1 at 60
                // fps, each frame adds about 0.0167, and the loop ends once the sum reaches 1.
                cumulativeFloat += Time.deltaTime/_durationForFingerPressUnpress;
                _fingerParent.localScale = Vector3.Lerp(_scaleFingerUp, _scaleFingerDown, cumulativeFloat);
                yield return null;
                if(this == null)
                {
                    yield break;
                }
            }

            while((this != null) && (_fingerState != FingerState.EndUnPress))
            {
                yield return null;
                if(this == null)
                {
                    yield break;
                }
            }
            cumulativeFloat = 0;
            while((this != null) && gameObject.activeInHierarchy && (cumulativeFloat < 1))
            {
                cumulativeFloat += Time.deltaTime/_durationForFingerPressUnpress;
                _fingerParent.localScale = Vector3.Lerp(_scaleFingerDown, _scaleFingerUp, cumulativeFloat);
                yield return null;
                if(this == null)
                {
                    yield break;
                }
            }
        }
    }

    private void Reposition()
    {
        if(_worldSpaceRef == null)
        {
            GameObject worldSpaceRefGO = GameObject.Find(_animatedWorldSpaceReferenceGOName);
            if(worldSpaceRefGO != null)
            {
                _worldSpaceRef = worldSpaceRefGO.transform;
            }
            else
            {
                DebugController.NonErrorDebugLog("cannot find " + _animatedWorldSpaceReferenceGOName);
                // Only this component is removed, and the return stops it from using the missing
                // reference.
                Destroy(this);
                return;
            }
        }

        Vector3 worldPos = _worldSpaceRef.position;
        // Projects the world point to screen space with the main camera, drops depth, then maps it
        // back through the GUI camera.
        Vector3 screenPos = _mainCam.WorldToScreenPoint(worldPos);
        screenPos.z = 0;
        screenPos = _guiCam.ScreenToWorldPoint(screenPos);
        _guiParent.position = screenPos;

        Vector3 localPos = _guiParent.localPosition;
        // Local depth is fixed at 10 after placement so the finger keeps a constant depth under
        // its GUI parent.
        localPos.z = 10;
        _guiParent.localPosition = localPos;
    }

    protected enum FingerState
    {
        StartPress,
        Waiting,
        EndUnPress,
        MidUp,
        MidDown
    }
}
