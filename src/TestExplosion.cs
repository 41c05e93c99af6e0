/*
 * A trigger volume grows evenly every frame until it has grown by a set amount, then destroys
 * itself. Anything it touches that is not on Team.A gets knocked back and, depending on
 * configuration, damaged. Callers set PowerLevel, CasterDamage and DamageMult before the end-leap
 * damage means anything.
 */
using UnityEngine;

public class TestExplosion : MonoBehaviour {
    #region Programmer-Defined Variables
    [SerializeField] private float _explosionSpeed = 70f;
    [SerializeField] private float _maxExplosionScale = 5f;
    [SerializeField] private float _knockbackXZ = 10f;
    [SerializeField] private float _knockbackY = 4f;

    [SerializeField] private float _damage = 0f;
    [SerializeField] private bool _isEndLeapExplosion = false;
    /// <summary>
    /// Indexed by PowerLevel, so it needs an entry for every level an end-leap explosion can be
    /// given.
    /// </summary>
    [SerializeField] private float[] _damagePerPowerLevelArr;
    
    #endregion
    #region Private / Hidden Variables
    /// <summary>
    /// Counts only the scale added since spawning, so the starting size adds on top of the maximum.
    /// </summary>
    private float _extraScaleTracker = 0f;
    private float _timeTimesExplosionSpeed;
    #endregion
    #region Public Variables
    public int PowerLevel
    {
        get;
        set;
    }
    public float CasterDamage
    {
        get;
        set;
    }
    public float DamageMult//This is to make sure the damage scaling is consistent with what it was before
    {
        get;
        set;
    }
    #endregion
    #region Cached Variables
    #endregion

    #region Monobehaviour Functions
    private void Update()
    {
        _timeTimesExplosionSpeed = Time.deltaTime * _explosionSpeed;
        this.gameObject.transform.localScale += new Vector3(_timeTimesExplosionSpeed, _timeTimesExplosionSpeed, _timeTimesExplosionSpeed);
        _extraScaleTracker += _timeTimesExplosionSpeed;

        // With speed 70 and max 5 at 60 fps, each frame adds about 1.17, so the explosion lasts
        // about five frames.
        if (_extraScaleTracker >= _maxExplosionScale)
            DestroySelf();
    }

    void OnTriggerEnter(Collider collider)
    {
        //See if the collider has what we need
        ColliderInfo colInfo = new ColliderInfo(collider);

        //Players are ignored by the explosion
        if (colInfo.IHaveATeam != null && colInfo.IHaveATeam.Team == Team.A)
            return;

        //Deal knockback
        if (colInfo.IKnockBackable != null)
            colInfo.IKnockBackable.GetKnockedBack(this.transform.position, _knockbackXZ, _knockbackY, null);

        if (colInfo.ITakeDamage != null)
        {
            //Calculating damage based on the players PowerLevel
            if (_isEndLeapExplosion)
                colInfo.ITakeDamage.TakeDamage(null, CasterDamage * DamageMult * _damagePerPowerLevelArr[PowerLevel], DamageType.normal, null, this.transform.position);
            else if(_damage > 0f)
                colInfo.ITakeDamage.TakeDamage(null, _damage, DamageType.normal, null, this.transform.position);
        }
    }
    #endregion Unity function

    #region Private Functions

    private void DestroySelf()
    {
        Object.Destroy(this.gameObject);
    }
    #endregion
    #region Public Functions

    #endregion
}
