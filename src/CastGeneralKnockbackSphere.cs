/*
 * Applies a radial knockback to hostile actors inside a sphere whenever the public go flag is set,
 * and asks the spell controller for a delayed explosion whenever something enters its trigger.
 * Update polls the flag each frame and clears it before calling CreateExplosion, so each set
 * produces one blast.
 */
using UnityEngine;

    
public class CastGeneralKnockbackSphere : SpellGeneric
{


    public bool go;
    /// <summary>
    /// Radius of the overlap sphere, in world units, centred on this object's position.
    /// </summary>
    public float rad = 10;
    [SerializeField] 
    private float _onDeathKnockBackStrength = 10;
    [SerializeField] 
    private float _onDeathKnockBackYStrength = 2;
    
    
    private void Update()
    {
        if (go)
        {
            // Cleared before the blast so that setting go once fires a single explosion rather
            // than one per frame.
            go = false;
            CreateExplosion();       
        }
    }
    
    
    private void CreateExplosion()
    {
        // Each collider in range is handled in turn. Friendly actors and corpses are skipped, and
        // so is a target whose teleport evade succeeds. Breakables get this position as their
        // impact origin. Only colliders with both an Actor and an IKnockBackable are knocked back.
        foreach (Collider hitCollider in Physics.OverlapSphere(this.transform.position, rad))
        {
            Debug.Log(hitCollider.name);
            ColliderInfo colliderInfo = new ColliderInfo(hitCollider);  
            if (IsFriendlyActorOrCorpse(colliderInfo.Actor))
            {
                continue;
            }
            if(colliderInfo.ICanTeleportEvade != null)
            {
                if (colliderInfo.ICanTeleportEvade.CheckExecuteTeleportEvade(_iCanCastSpells))
                {
                    continue;
                }
            }             
            if (colliderInfo.IBreakable != null)
            {
                colliderInfo.IBreakable.ImpactOrigin = transform.position;
            }
            if (colliderInfo.Actor != null)
            {
                if (colliderInfo.IKnockBackable != null)
                {
                    colliderInfo.IKnockBackable.GetKnockedBack(transform.position, _onDeathKnockBackStrength, _onDeathKnockBackYStrength, this as ICanKnockBack);
                }
            }
        }
    }
    
    
    private void OnTriggerEnter(Collider collider)
    {
        var spellController = SpellController.Instance;
        // A new pack is built on every trigger entry, so each collider that enters queues its own
        // explosion at this object's current position.
        var dataPackGenericExplosion = new DataPackGenericExplosion(this as ICanCastSpells, this as ICanGainLosePower, this as ICanGetAScore,
            Team.All, 0f, 1f, DamageType.normal, this.transform.position, 70f, 5f);       
        spellController.CastDelayedExplosion(dataPackGenericExplosion);
    }
}
