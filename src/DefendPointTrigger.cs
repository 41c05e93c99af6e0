using UnityEngine;

public class DefendPointTrigger : MonoBehaviour
{


    private HeroControl _heroControl;
    private ActorListController _actorListController;
    private SpawnController _spawnController;


    /// <summary>
    /// Caches the singletons and switches the spawn controller into defend mode during Awake, so
    /// each of those instances must already exist at this point.
    /// </summary>
    private void Awake()
    {
        _heroControl = HeroControl.Instance;
        _actorListController = ActorListController.Instance;
        _spawnController = SpawnController.Instance;
        _spawnController.InitiateDefendMode();
    }

    /// <summary>
    /// Portal setup runs in Start, after the Awake of every scene object has run.
    /// </summary>
    private void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        // Change the Spawn Portal's status to DefendMode
        SpawnPortal[] spawnPortals = _actorListController.GetPortalArr(Team.All);
        // If the array is empty the loop does nothing, and no portal gets a defend point.
        for (int i = 0; i < spawnPortals.Length; i++)
        {
            spawnPortals[i].DefendMode = true;
            // Set the Spawn Portal's "Defend Point" position to this object's position
            spawnPortals[i].DefendPoint = transform.position;
        }
    }


    

    private void OnTriggerEnter(Collider col)
    {
        ColliderInfo ci = new ColliderInfo(col);
        NPCGeneric npcGen = ci.Actor as NPCGeneric;
        // If it's an NPC (and wasn't an NPC_Corpse_Transitioner)
        if (npcGen != null && !ActorStateChecker.IsCorpseOrInCorpseTransition(ci.Actor))
        {
            // Tell the HeroControl that a DefendPoint Trigger was just reached
            _heroControl.DefendPointTriggerReached();
            // This runs every time a live NPC enters, so the same NPC can report more than once.
            npcGen.DefendPointTriggerReached();
        }
    }















}
