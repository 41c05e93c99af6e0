/*
 * Moves an NPC's ranged projectile in a straight line, optionally keeping it at a fixed height
 * above the ground, and handles its hits. The data pack and the spell control are set through
 * their setters, and then Initialize copies the origin, target, damage, team mask and range out of
 * the data pack. Update moves the projectile, and it ends the projectile when its lifetime or
 * maximum range runs out. On a hit it damages the target, can knock it back and plays a hit sound.
 * It then tells the spell control and hands off its art object before destroying itself.
 */
using UnityEngine;

public class ProjectileNPCRanged : MonoBehaviour {

    [SerializeField] private GameObject _artObject;
    [SerializeField] private float[] _speedPerPowerLevel;
    private float _speed = 0.2f;
    [SerializeField]private float _destroyAfter = 10;
    private Team _enemyTeams;
    private float _damage;
    private SpellController _spellController;
    private float _destroyAfterTracker;
    private DataPackProjectileNPCRanged _dataPackProjectileNPCRanged;
    private SpellControlProjectileNPCRanged _spellControlProjectileNPCRanged;
    private ICanCastSpells _iCanCastSpells;
    private int _powerLevel = 1;
    private bool _useHeightFindingRayCasts;
    private float _heightOffset;
    private SoundsController _soundsController;
    /// <summary>
    /// A value of 0 or below turns off the range limit.
    /// </summary>
    private float _maxRange = -1;
    private Vector3 _initialLocation;

    public DataPackProjectileNPCRanged DataPackProjectileNPCRanged {
        set { _dataPackProjectileNPCRanged = value; }
    }
    public SpellControlProjectileNPCRanged SpellControlProjectileNPCRanged {
        set { _spellControlProjectileNPCRanged = value; }
    }
    /// <summary>
    /// The data pack must be set before this runs, since every value is read from it.
    /// </summary>
    public void Initialize() {
        transform.position = _dataPackProjectileNPCRanged.Origin;
        transform.LookAt(_dataPackProjectileNPCRanged.Target, Vector3.up);
        _powerLevel = _dataPackProjectileNPCRanged.PowerLevel;
        _enemyTeams = _dataPackProjectileNPCRanged.EnemyTeams;
        _iCanCastSpells = _dataPackProjectileNPCRanged.ICanCastSpells;
        _damage = _dataPackProjectileNPCRanged.Damage;
        _soundsController = _dataPackProjectileNPCRanged.SoundsController;
        _maxRange = _dataPackProjectileNPCRanged.MaxRange;
        _speed = CalculateSpeed();
        _useHeightFindingRayCasts = _dataPackProjectileNPCRanged.UseHeightFindingRayCasts;
        if (_useHeightFindingRayCasts){
            // The caster's eye height above its feet; height-following keeps the projectile this
            // far above the ground.
            _heightOffset = _iCanCastSpells.GetEyePosition().y - _iCanCastSpells.GetFeetPosition().y;
        }
        _initialLocation = transform.position;
    }

    /// <summary>
    /// Indexes the speed table directly by power level and clamps to the last entry; e.g. with 3
    /// entries, power level 5 uses index 2.
    /// </summary>
    private float CalculateSpeed() {
        int index;
        if (_powerLevel >= _speedPerPowerLevel.Length) {
            index = _speedPerPowerLevel.Length - 1;
        }
        else {
            index = _powerLevel;
        }
        return _speedPerPowerLevel[index];
    }

	void Update () {	
	    // The projectile steps along its forward direction at _speed units per second. Because the
	    // target is only one unit ahead, a step never exceeds one unit per frame.
	    transform.position = Vector3.MoveTowards(transform.position, (transform.position + transform.forward), _speed * Time.deltaTime);

        if (_useHeightFindingRayCasts) {
            AdjustHeightWithRayCast();
        }

        _destroyAfterTracker += Time.deltaTime;
        if (_destroyAfterTracker >= _destroyAfter) {
            DestroySelf();
        }
        else if(_maxRange > 0){
            // Compares squared lengths to avoid a square root; e.g. a max range of 10 ends the
            // projectile once its squared distance passes 100.
            if ((transform.position - _initialLocation).sqrMagnitude > _maxRange*_maxRange) {
                DestroySelf();
            }
        }
        
	}

    private void AdjustHeightWithRayCast() {
        // Raycast down to keep Projectile directly on terrain
        Ray ray = new Ray(transform.position,  Vector3.down);
        // Ground more than 5 units below the projectile is not found, and the height is then left
        // unchanged.
        float maxDistance = 5f;
        RaycastHit rcSideRayProjectile;

        int mask =
        (1 << (int)GameLayer.AbandonedProp) |
        (1 << 11);

        if (Physics.Raycast(ray, out rcSideRayProjectile, maxDistance, mask)) {
            Vector3 pos = transform.position;
            pos.y = rcSideRayProjectile.point.y + _heightOffset;
            transform.position = pos;
        }
    }

    private void OnTriggerEnter(Collider col) {
        ColliderInfo colInfo = new ColliderInfo(col);
        // The projectile passes through its own caster.
        if (colInfo.Actor == _iCanCastSpells) {
            return;
        }
        if (colInfo.Actor != null) {
            // affects only certain Team
		    if ((colInfo.Actor.Team & _enemyTeams) == colInfo.Actor.Team) {
                if (colInfo.Actor.IsMirrorImageClone) {
                    colInfo.Actor.DestroyMirrorImage();
                    // The clone is removed and the projectile flies on.
                    return;
                }
                // An actor that evades by teleporting takes no damage and does not stop the
                // projectile.
                if (!colInfo.Actor.CheckExecuteTeleportEvade(_iCanCastSpells)) {
                    if (colInfo.ITakeDamage != null && colInfo.Actor.State != ActorState.Corpse) {
                        Explode(colInfo.ITakeDamage);
                    }
                }
            }
        }
        else if (colInfo.ITakeDamage != null) {
            Explode(colInfo.ITakeDamage);
        }
        int hitLayer = colInfo.GameObject.layer;
        if (hitLayer == 11 ||
            hitLayer == 14 ||
            hitLayer == 15) {
            // Hitting any of these layers ends the projectile without dealing damage.
            Explode(null);
        }
    }

    private void Explode(ITakeDamage iTakeDamage) {
        float knockBackMagnitude = 6f;
        float knockBackYPower = 2f;

        // Knockback applies only when the data pack enables it and the target can be knocked back.
        if (_dataPackProjectileNPCRanged.HasKnockBack) {
            IKnockBackable knockBackable = iTakeDamage as IKnockBackable;
            if (knockBackable != null) {
                knockBackable.GetKnockedBack(transform.position, knockBackMagnitude, knockBackYPower, this as ICanKnockBack);
            }
        }

        if (iTakeDamage != null) {
            // The attacker argument is null, so the damage is not tied to the caster.
            iTakeDamage.TakeDamage(null, _damage, _dataPackProjectileNPCRanged.DamageType, null, transform.position);
        }

        _soundsController.CreateSoundNPCRangedProjectileHit(transform.position);

        DestroySelf();
    }

    public void DestroySelf() {
        // The spell control is told first, then the art object is handed off so its particles can
        // finish on their own.
        _spellControlProjectileNPCRanged.ProjectileCallDestroySelf();
        _artObject.transform.parent = null;     // Very important to detach the art object (important particle system) from projectile parent
        E_Control_StopEmitDetachDestroy artObjectControl = _artObject.GetComponent<E_Control_StopEmitDetachDestroy>();
        artObjectControl.DestroySelf();
        Destroy(gameObject);
    }

    /// <summary>
    /// Destroys only this object, without calling back into the spell control or detaching the art
    /// object.
    /// </summary>
    public void SpellControlCallDestroySelf() {
        Destroy(this.gameObject);
    }

}
