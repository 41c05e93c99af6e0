/*
 * Sizes an aiming-line object each frame to match how far a fireball could travel before its first
 * hit. A sphere the size of the fireball's collider is cast from the caster's cast position along
 * this object's forward direction, up to MaxLength. The nearest qualifying hit sets the length, or
 * MaxLength if there is none. ICanCastSpells and MaxLength must be set before Update runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class AimingLineFireBallLengthAdjust : MonoBehaviour 
{
	[SerializeField]
	SphereCollider _fireBallCollider;
    [SerializeField]
    Transform _transToScale;

    RaycastHit[] _raycastHitArr;

    public ICanCastSpells ICanCastSpells { get; set; }
    public float MaxLength { get; set; }
	
	void Update ()
	{
        DoRayCastForLength();
	}

    public void DoRayCastForLength()
    {
        // Fixed physics layer mask used to limit which colliders the cast can hit.
        int raycastMask = 186368;

        Ray ray = new Ray(ICanCastSpells.GetCastPosition(), transform.forward);

        _raycastHitArr = Physics.SphereCastAll(ray, _fireBallCollider.radius, MaxLength, raycastMask);

        ColliderInfo colliderInfo;
        List<Vector3> positionList = new List<Vector3>();
        for (int iter = 0; iter < _raycastHitArr.Length; iter++)
        {
            colliderInfo = new ColliderInfo(_raycastHitArr[iter].collider);

            // A hit counts if its collider has no team, or if every bit of its team is in the
            // caster's enemy mask: team 0b0100 with enemies 0b0110 gives 0b0100, so it counts.
            if (colliderInfo.IHaveATeam == null || (colliderInfo.IHaveATeam.Team & ICanCastSpells.EnemyTeams) == colliderInfo.IHaveATeam.Team)
            {
                // Breakables with no BreakablePre are passed through, so they do not shorten the
                // line.
                if (colliderInfo.IBreakable != null && colliderInfo.BreakablePre == null)
                {
                    continue;
                }

                positionList.Add(_raycastHitArr[iter].point);
            }
        }

        //Get closest point
        Vector3 position = new Vector3();
        // -1 marks "no point found yet", because a real squared distance is never negative.
        float closestPointSqrMag = -1;        
        for (int iter = 0; iter < positionList.Count; iter++)
        {
            float sqrMag = (ICanCastSpells.GetCastPosition() - positionList[iter]).sqrMagnitude;
            if (closestPointSqrMag < 0 || sqrMag < closestPointSqrMag)
            {
                position = positionList[iter];
                closestPointSqrMag = sqrMag;
            }
        }

        float length;
        // No qualifying hit leaves the sentinel at -1, so the line runs its full length.
        if (closestPointSqrMag < 0)
        {
            length = MaxLength;
        }
        else
        {
            length = (ICanCastSpells.GetCastPosition() - position).magnitude;
        }

        Vector3 localScale = _transToScale.localScale;
        localScale.z = length;
        _transToScale.localScale = localScale;

        // Offsetting by half the length keeps the near end of a pivot-centred object at the local
        // origin.
        _transToScale.localPosition = new Vector3(0, 0, length / 2);
    }
}
