/*
 * Spins a rigidbody every physics step, tells actors touching it which rigidbody they stand on,
 * and keeps an A* pathfinding graph in step with the moving colliders. Start builds the first
 * stored area and starts a coroutine that samples the colliders' combined bounds at a fixed
 * interval. When the sampled box moves past a threshold from the stored one, it sets a waiting
 * flag and queues DoUpdateGraphs through AstarPath.RegisterSafeUpdate. DoUpdateGraphs clears the
 * flag, rescans the changed area and stores the new box for the next comparison.
 */
using Pathfinding;
using System;
using UnityEngine;
using System.Collections;

public class OrbitingPlatform : MonoBehaviour
{
    /// <summary>
    /// Euler degrees per second, scaled by the step time in FixedUpdate, so (0,10,0) turns 10
    /// degrees around Y each second.
    /// </summary>
    [SerializeField] private Vector3 rotationDirectonSpeed = new Vector3(0, 10, 0);
    [SerializeField] private Rigidbody _rbToOrbit;
    [SerializeField] private BoxCollider[] _graphColliderArr;
    [SerializeField] private float _updateGraphFrequency = 0.1f;
    /// <summary>
    /// Per-axis tolerance on how far the merged box's corners reach past the new box; with 0.1, a
    /// shift of 0.05 triggers nothing.
    /// </summary>
    [SerializeField] private float _minDistanceGraphUpdate = 0.1f;
    
    private bool _forceGraphUpdate = false;
    private Collider _col = null;
    private Bounds _prevBounds = new Bounds();
    private Bounds _newBounds = new Bounds();
    private Bounds _mergedBounds = new Bounds();
    
    /// <summary>
    /// Set when an update is queued and cleared by DoUpdateGraphs, so at most one graph update is
    /// pending at a time.
    /// </summary>
    private bool isWaitingForUpdate = false;

    #region MonoBehaviours

    void Awake( )
    {
    }

    void Start( )
    {
        if( _graphColliderArr.Length <= 0 )
        {
            Debug.LogError( "A collider must be attached to the GameObject for GraphObstacle to work" );
        }
        else
        {
            for( int i = 0; i < _graphColliderArr.Length; i++ )
            {

                _prevBounds.Encapsulate( _graphColliderArr[i].bounds );
            }
        }

        StartCoroutine( PeriodicGraphUpdate( ) );
    }

    void FixedUpdate( )
    {
        // Create a rotation with the specified Euler angles for each axis
        Quaternion deltaRotation = Quaternion.Euler( rotationDirectonSpeed * Time.deltaTime );

        // Apply the rotation to the current rotation
        _rbToOrbit.MoveRotation( _rbToOrbit.rotation * deltaRotation ); 
    }

    #endregion

    #region Collisions
    void OnCollisionEnter( Collision collision )
    {
        ColliderInfo ci = new ColliderInfo( collision );

        if( ci.Actor != null )
        {
            // Gives the touching actor this object's rigidbody; OnCollisionExit sets it back to
            // null.
            ci.Actor.MovingPlatformRB = rigidbody;
        }
    }

    void OnCollisionExit( Collision collision )
    {
        ColliderInfo ci = new ColliderInfo( collision );

        if( ci.Actor != null )
        {
            ci.Actor.MovingPlatformRB = null;
        }
    }
    
    #endregion

    #region Collider
    private IEnumerator PeriodicGraphUpdate( )
    {
        if( _graphColliderArr.Length <= 0 || AstarPath.active == null )
        {
            Debug.LogWarning( "No collider is attached to the GameObject. Canceling check" );
            yield break;
        }

        while( _graphColliderArr.Length > 0 )
        {
            while( isWaitingForUpdate )
            {
                yield return new WaitForSeconds( _updateGraphFrequency );

                // Unity's overloaded equality is true once the component is destroyed, which ends
                // the coroutine.
                if( this == null )
                {
                    yield break;
                }
            }

            // Starts as a zero-size box at the transform position, so the sampled area always
            // includes that point.
            Bounds newBounds = new Bounds( this.transform.position, Vector3.zero );

            for( int i = 0; i < _graphColliderArr.Length; i++ )
            {
                newBounds.Encapsulate( _graphColliderArr[i].bounds );
            }

            Bounds merged = newBounds;
            merged.Encapsulate( _prevBounds );

            // If the stored min.x is 0 and the new min.x is 0.5, the merged min.x is 0, so
            // minDiff.x is -0.5 and its size 0.5 passes a 0.1 threshold.
            Vector3 minDiff = merged.min - newBounds.min;
            Vector3 maxDiff = merged.max - newBounds.max;

            if( _forceGraphUpdate ||
                Mathf.Abs( minDiff.x ) > _minDistanceGraphUpdate || Mathf.Abs( minDiff.y ) > _minDistanceGraphUpdate || Mathf.Abs( minDiff.z ) > _minDistanceGraphUpdate ||
                Mathf.Abs( maxDiff.x ) > _minDistanceGraphUpdate || Mathf.Abs( maxDiff.y ) > _minDistanceGraphUpdate || Mathf.Abs( maxDiff.z ) > _minDistanceGraphUpdate )
            {
                isWaitingForUpdate = true;

                _newBounds = newBounds;
                _mergedBounds = merged;

                AstarPath.RegisterSafeUpdate( DoUpdateGraphs, true );
            }

            yield return new WaitForSeconds( _updateGraphFrequency );

            if( this == null )
            {
                yield break;
            }
        }
        
        OnDestroy( );
    }

    private void OnDestroy( )
    {
        if( AstarPath.active != null )
        {
            // Update the nodes below
            GraphUpdateObject guo = new GraphUpdateObject( _prevBounds );
            AstarPath.active.UpdateGraphs( guo );
        }
    }

    private void DoUpdateGraphs( )
    {
        // The bool conversion is false once this component is destroyed.
        if( _graphColliderArr.Length <= 0 || !this )  
        {
            return;
        }

        isWaitingForUpdate = false;
        _forceGraphUpdate = false;

        // Stored box 0..1 and new box 0.2..1.2 on x, unit size otherwise: merged volume 1.2 is
        // under 2, so one rescan covers both; boxes far apart scan separately.
        if( BoundsVolume( _mergedBounds ) < BoundsVolume( _newBounds ) + BoundsVolume( _prevBounds ) )
        {
            AstarPath.active.UpdateGraphs( _mergedBounds );
        }
        else 
        {
            AstarPath.active.UpdateGraphs( _prevBounds );
            AstarPath.active.UpdateGraphs( _newBounds );
        }
       
        _prevBounds = _newBounds;
    }

    private float BoundsVolume( Bounds b )
    {
        // Product of the three extents; size (2,1,3) gives 6.
        return Math.Abs( b.size.x * b.size.y * b.size.z );
    }

    #endregion
}
