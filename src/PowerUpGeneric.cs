/*
 * Implements a pickup that applies one serialized buff type to the actor that touches it, through
 * the shared BuffsController. In its trigger handler the actor is cast to the interface for that
 * buff type. If the cast fails, the pickup stays in place. Otherwise the buff is applied and the
 * pickup is destroyed. When it lands on an abandoned prop instead, it becomes a child of that
 * prop.
 */
using UnityEngine;

public class PowerUpGeneric : MonoBehaviour {

    private enum BuffTypePowerUp {
        Armor, DamageFactor, DamageFlat, TotalDamageMult, TotalDamageTakenMult, MegaPowerUp
    }

    [SerializeField] private BuffTypePowerUp buffType;
    /// <summary>
    /// Buff length in seconds, passed to the controller for every buff type.
    /// </summary>
    [SerializeField] private float _duration = 5f;
    /// <summary>
    /// Buff amount; MegaPowerUp ignores it and passes only the duration.
    /// </summary>
    [SerializeField] private float _bonus; 
    private BuffsController _buffsController;

    void Awake() {
        // Caches the singleton, so BuffsController.Instance must exist before this pickup wakes.
        _buffsController = BuffsController.Instance;
    }

    void OnTriggerEnter(Collider col) {
        ColliderInfo colInfo = new ColliderInfo(col);
        // ColliderInfo supplies the actor behind the collider, if there is one.
        if (colInfo.Actor != null) {
            switch (buffType) { 
                case BuffTypePowerUp.Armor:
                    {
                        IArmorBuffable armorBuffable = colInfo.Actor as IArmorBuffable;
                        // An actor that cannot take this buff gets nothing, and the early return
                        // keeps the pickup alive for another actor.
                        if (armorBuffable == null) { return; }
                        _buffsController.ApplyArmorBuff(armorBuffable, _bonus, _duration);
                    }
                    break;
                case BuffTypePowerUp.DamageFactor:
                    {
                        IDamageFactorBuffable damageFactorBuffable = colInfo.Actor as IDamageFactorBuffable;
                        if (damageFactorBuffable == null) { return; }
                        _buffsController.ApplyDamageFactorBuff(damageFactorBuffable, _bonus, _duration);
                    }
                    break;
                case BuffTypePowerUp.TotalDamageMult:
                    {
                        ITotalDamageMultBuffable totalDamageMultBuffable = colInfo.Actor as ITotalDamageMultBuffable;
                        if (totalDamageMultBuffable == null) { return; }
                        _buffsController.ApplyTotalDamageMultBuff(totalDamageMultBuffable, _bonus, _duration);
                    }
                    break;
                case BuffTypePowerUp.TotalDamageTakenMult:
                    {
                        ITotalDamageTakenMultBuffable iTotalDamageTakenMultBuffable = colInfo.Actor as ITotalDamageTakenMultBuffable;
                        if (iTotalDamageTakenMultBuffable == null) { return; }
                        _buffsController.ApplyTotalDamageTakenMultBuff(iTotalDamageTakenMultBuffable, _bonus, _duration);
                    }
                    break;
                case BuffTypePowerUp.DamageFlat:
                    {
                        IDamageFlatBuffable iDamageFlatBuffable = colInfo.Actor as IDamageFlatBuffable;
                        if (iDamageFlatBuffable == null) { return; }
                        _buffsController.ApplyDamageFlatBuff(iDamageFlatBuffable, _bonus, _duration);
                    }
                    break;
                case BuffTypePowerUp.MegaPowerUp:
                    {
                        IMegaBuffable iMegaBuffable = colInfo.Actor as IMegaBuffable;
                        if (iMegaBuffable == null) { return; }
                        _buffsController.ApplyMegaBuff(iMegaBuffable, _duration);
                    }
                break;
            }            
            // Reached only after a buff was applied, because every failed cast returns earlier.
            DestroySelf();
        }
        // Terrain
        else if (col.gameObject.layer == (int)GameLayer.AbandonedProp) { 
            // Parenting makes the pickup move along with the prop it landed on.
            transform.parent = col.gameObject.transform;
        }
    }

    public void DestroySelf(){
        Destroy(gameObject);
    }



}
