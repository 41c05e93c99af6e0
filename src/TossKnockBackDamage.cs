/*
 * Attached to a tossed object as its hit trigger. Initialize stores the tossable, the thrower and
 * the damage settings. Each trigger entry then skips the tossable itself, the thrower and
 * non-enemy actors. It damages and optionally knocks back the target and damages the tossable
 * once. It destroys this object if the target reacted.
 */
using UnityEngine;

public class TossKnockBackDamage : MonoBehaviour {

    #region Programmer-Defined Variables
    #endregion
    #region Private / Hidden Variables
    ITossable _iTossable;
    bool _causeKnockBack;
    float _damage;
    ICanGainLosePower _iCanGainLosePower;
    Actor _tossInitiator;
    Team _enemyTeams;
    /// <summary>
    /// Keeps the tossable from being damaged more than once while this object exists.
    /// </summary>
    bool _iTossableDamaged;
    #endregion
    #region Public Variables
    #endregion
    #region Cached Variables
    #endregion

    #region Monobehaviour Functions
    #endregion Unity function

    #region Private Functions
    #endregion
    #region Public Functions

    public void Initialize(ITossable iTossable, bool knockBack, float damage, ICanGainLosePower iCanGainLosePower, Actor tossInitiator, Team enemyTeams)
    {
        _iTossable = iTossable;
        _causeKnockBack = knockBack;
        _damage = damage;
        _iCanGainLosePower = iCanGainLosePower;
        _tossInitiator = tossInitiator;
        _enemyTeams = enemyTeams;
    }

    void OnTriggerEnter(Collider col)
    {
        ColliderInfo colInfo = new ColliderInfo(col);

        //Don't send messages back to the ITossable
        if (colInfo.Actor as ITossable == _iTossable)
            return;

        //Do not hit the player who initiated the toss
        if (colInfo.Actor == _tossInitiator)
            return;

        //Team checks - Dont Affect Other Players/NPC's
        if (colInfo.Actor != null)
        {
            //Actor has a team, check if they are a team you hit
            if ((colInfo.Actor.Team & _enemyTeams) != colInfo.Actor.Team)
            {
                return;
            }
        }

        bool reactEvenRagdollFailed = false;
        if (colInfo.ITakeDamage != null)
        {
            colInfo.ITakeDamage.TakeDamage(_iCanGainLosePower, _damage, DamageType.normal, _iCanGainLosePower as ICanGetAScore, this.transform.position);
            reactEvenRagdollFailed = true;
        }

        if (_causeKnockBack)
        {
            if (colInfo.IKnockBackable != null)
            {
                // Knockback strength comes from the tossable's ragdoll velocities divided by ten.
                colInfo.IKnockBackable.GetKnockedBack(this.transform.position, _iTossable.RagDollXZVelocity/10f, _iTossable.RagDollYVelocity/10f, null);
                reactEvenRagdollFailed = true;
            }
        }

        ITakeDamage tossableTakeDamage = _iTossable as ITakeDamage;
        if (_iTossableDamaged == false && tossableTakeDamage != null)
        {
            tossableTakeDamage.TakeDamage(_iCanGainLosePower, _damage, DamageType.normal, _iCanGainLosePower as ICanGetAScore, this.transform.position);
            _iTossableDamaged = true;
        }

        // Only a target that took damage or knockback ends the hit; other contacts leave this
        // object alive for later triggers.
        if(reactEvenRagdollFailed)
            DestroySelf();
    }

    public void DestroySelf()
    {
        Object.Destroy(this.gameObject);
    }
    #endregion
}
