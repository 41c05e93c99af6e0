using UnityEngine;
using System.Collections;

public class DefendWavesBeginTrigger : MonoBehaviour
{
    [SerializeField]
    private float _delayBeforeBegin = 0f;

    [SerializeField]
    private SpawnController _spawnController;
    [SerializeField]
    private bool _noBeginUntilTutorialComplete = false;

    private LevelControlInGame _levelControlInGame;
    private TutorialsController _tutorialController;

    private bool _delayCRActive = false;

    private void Awake()
    {
        // Falls back to the singleton when no controller was assigned in the inspector.
        if (_spawnController == null)
        {
            _spawnController = SpawnController.Instance;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        ColliderInfo ci = new ColliderInfo(col);
        // If it's the hero (not a mirror image) and isn't playing death animation, fire
        if (ci.Actor as HeroControl != null && !ci.Actor.IsMirrorImageClone && !ActorStateChecker.IsCorpseOrInCorpseTransition(ci.Actor))
        {
            // Every qualifying entry starts a coroutine. Any extra ones stop at the _delayCRActive
            // check.
            StartCoroutine(DelayThenWavesBeginCR());
        }
    }

    
    // I've taken measures to allow only a single DelayThenWavesBeginCR() to be activated
    //  at a time. In some levels, I've had the problem that this action occurs twice, resulting
    //  in the first wave being skipped (This only seemed to happen in 4-2-V0)
    private IEnumerator DelayThenWavesBeginCR()
    {
        // Return early if another DelayThenWavesBeginCR has been activated
        if (_delayCRActive)
        {
            yield break;
        }

        // This flag is never cleared. The object is destroyed once the waves begin, so the waves
        // are started only once.
        _delayCRActive = true;

        if (_noBeginUntilTutorialComplete)
        {
            // Holds the countdown until no tutorial animation or cutscene is active.
            yield return StartCoroutine(PeriodicTutorialCompletedCheckCR());
            // Necessary since we're destroying this
            if (this == null)
            {
                yield break;
            }
        }

        yield return new WaitForSeconds(_delayBeforeBegin);
        // Necessary since we're destroying this
        if (this == null)
        {
            yield break;
        }

        // The object may already be gone when this runs, so the null checks above must stay ahead
        // of it.
        _spawnController.DefendWavesCanBegin();
        // Destroys the trigger so a later entry cannot start the waves again.
        Destroy(gameObject);
    }

    private IEnumerator PeriodicTutorialCompletedCheckCR()
    {
        _tutorialController = TutorialsController.Instance;
        _levelControlInGame = LevelControlInGame.Instance;

        // Because this is a do-while loop, it always waits at least one frame before testing the
        // condition.
        do
        {
            yield return null;
            // Necessary since we're destroying this
            if (this == null)
            {
                yield break;
            }
        }
        // If TutorialsController.Instance was null, the loop ends after one frame. Since && binds
        // tighter than ||, the cutscene test only counts when _levelControlInGame is not null.
        while (_tutorialController != null && this != null &&
            (_tutorialController.AnimatedTutorialActive || _levelControlInGame != null && _levelControlInGame.InCutSceneMode));
    }

    
}
