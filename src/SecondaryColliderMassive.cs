/*
 * Builds a trigger collider on its own GameObject and forwards trigger entries to the owning post,
 * NPC or hero. The collider copies the shape of an owner's collider, grown by a size increase, or
 * is a forward-shifted sphere when the leap option is set. Each owner setter and Initialize
 * rebuild the collider, so ForceLeapSphereCol, ParentTransForScale and ColliderSizeIncrease must
 * be set before them. CheckForInitialKnockBack reuses the position and radius stored by the leap
 * sphere build.
 */
using UnityEngine;

public class SecondaryColliderMassive : MonoBehaviour
{
    private float _colliderSizeIncrease = 0.1f;

    private Transform _parentTransForScale;
    private BreakablePost _breakablePost;
    private NPCGeneric _npcGeneric;
    private HeroControl _heroControl;
    private Actor _actor;
    private bool _forceLeapSphereCol;
    private Vector3 _leapSphereColPosition;
    private float _leapSphereRadius;

    public Transform ParentTransForScale
    {
        set { _parentTransForScale = value; }
    }

    public bool ForceLeapSphereCol
    {
        set { _forceLeapSphereCol = value; }
    }

    public NPCGeneric NPCGeneric
    {
        set
        { 
            _npcGeneric = value;
            InitializeCollider();
        }
    }

    public BreakablePost BreakablePost
    {
        set
        {
            _breakablePost = value;
            InitializeCollider();
        }
    }

    public HeroControl HeroControl
    {
        set
        {
            _heroControl = value;
            InitializeCollider();
        }
    }

    public float ColliderSizeIncrease
    {
        set { _colliderSizeIncrease = value; }
    }

    public void Initialize(Actor actor, float colliderSizeIncrease)
    {
        _colliderSizeIncrease = colliderSizeIncrease;
        _npcGeneric = actor as NPCGeneric;
        _heroControl = actor as HeroControl;
        _actor = actor;
        // Only Initialize sets the layer; the owner setters leave it as it is.
        gameObject.layer = 22;
        InitializeCollider();
    }

    private void InitializeCollider()
    {
        Collider colToBeCopied = null;
        

        // Later checks overwrite earlier ones, so the source is the actor's collider if set, else
        // the NPC's, else the post's.
        if (_breakablePost != null)
        {
            colToBeCopied = _breakablePost.collider;
        }

        if (_npcGeneric != null)
        {
            colToBeCopied = _npcGeneric.collider;
        }

        if (_actor != null)
        {
            colToBeCopied = _actor.collider;
        }

        if (_forceLeapSphereCol)
        {
            AddLeapSphereCollider(colToBeCopied);
        }
        else //follow collider type copying
        {
            // Example with an increase of 0.1: a capsule of radius 0.5 and height 2 becomes radius
            // 0.6 and height 2.1.
            CapsuleCollider parentCapCol = colToBeCopied as CapsuleCollider;
            if (parentCapCol != null)
            {
                CapsuleCollider secondaryCapCol = gameObject.AddComponent<CapsuleCollider>();
                secondaryCapCol.radius = parentCapCol.radius + _colliderSizeIncrease;
                secondaryCapCol.height = parentCapCol.height + _colliderSizeIncrease;
                secondaryCapCol.center = parentCapCol.center;
            }

            SphereCollider parentSphereCol = colToBeCopied as SphereCollider;
            if (parentSphereCol != null)
            {
                SphereCollider secondarySphereCol = gameObject.AddComponent<SphereCollider>();
                secondarySphereCol.radius = parentSphereCol.radius + _colliderSizeIncrease;
                secondarySphereCol.center = parentSphereCol.center;
            }

            BoxCollider parentBoxCol = colToBeCopied as BoxCollider;
            if (parentBoxCol != null)
            {
                BoxCollider secondaryBoxCol = gameObject.AddComponent<BoxCollider>();
                // Extents are half-sizes, so an increase of 0.1 widens each axis of the box by 0.2
                // in total.
                secondaryBoxCol.extents = parentBoxCol.extents + new Vector3(_colliderSizeIncrease, _colliderSizeIncrease, _colliderSizeIncrease);
                secondaryBoxCol.center = parentBoxCol.center;
            }
        }
        
        // Unit local scale keeps the copied sizes from being scaled again by this object's own
        // scale.
        transform.localScale = Vector3.one;

        collider.isTrigger = true;
        // A Rigidbody lets the trigger report contacts; kinematic and without gravity, it is not
        // moved by physics.
        gameObject.AddComponent<Rigidbody>();
        rigidbody.isKinematic = true;
        rigidbody.useGravity = false;

        
    }

    private void AddLeapSphereCollider(Collider parentCol)
    {
        // Example: a parent capsule of radius 0.5 with increase 0.1 gives radius 0.6 and a center
        // 0.5 up, then shifted 0.3 along the parent's forward direction.
        SphereCollider leapSphereCol = gameObject.AddComponent<SphereCollider>();
        leapSphereCol.radius = GetParentColRadius(parentCol) + _colliderSizeIncrease;
        leapSphereCol.center = new Vector3(0, leapSphereCol.radius - 0.1f, 0f);
        leapSphereCol.center += (parentCol.gameObject.transform.forward * 0.3f);

        // These world values scale by ParentTransForScale's x only, so it must be set first; with
        // scale 2 the radius 0.6 becomes 1.2.
        _leapSphereColPosition = transform.position + leapSphereCol.center * _parentTransForScale.localScale.x;
        _leapSphereRadius = leapSphereCol.radius * _parentTransForScale.localScale.x;
        
    }

    /// <summary>
    /// Tests the sphere stored by the leap build and passes each overlapping collider with a
    /// knock-backable part through the same handler as a trigger entry.
    /// </summary>
    public void CheckForInitialKnockBack()
    {
        Collider[] results;
        results = Physics.OverlapSphere(_leapSphereColPosition, _leapSphereRadius);

        foreach (Collider col in results)
        {
            ColliderInfo colInfo = new ColliderInfo(col);
            if (colInfo.IKnockBackable != null)
            {
                OnTriggerEnter(col);
            }
        }
    }

    /// <summary>
    /// Box colliders report their x extent; any other collider type gives 0, leaving only the size
    /// increase as radius.
    /// </summary>
    private float GetParentColRadius(Collider parentCol)
    {
        CapsuleCollider parentCapCol = parentCol as CapsuleCollider;
        if (parentCapCol != null)
        {
            return parentCapCol.radius;
        }

        SphereCollider parentSphereCol = parentCol as SphereCollider;
        if (parentSphereCol != null)
        {
            return parentSphereCol.radius;
        }

        BoxCollider parentBoxCol = parentCol as BoxCollider;
        if (parentBoxCol != null)
        {
            return parentBoxCol.extents.x;
        }

        return 0f;
    }

    /// <summary>
    /// Every owner that is set gets the collider, so more than one can handle the same contact.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (_breakablePost != null)
        {
            _breakablePost.HandleCollision(col);
        }

        if (_npcGeneric != null)
        {
            _npcGeneric.HandleCollision(col);
        }

        if (_heroControl != null)
        {
            _heroControl.HandleCollision(col);
        }
    }
}
