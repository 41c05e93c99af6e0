/*
 * Drives a group of effect parts from one fraction between 0 and 1: particle colours, particle
 * scale, level-up objects and enabled states. The EffectFraction setter only stores the value;
 * UpdatePower clamps it and pushes it to each part, and it runs at Start and in every frame where
 * the fraction differs from temp.
 */
using UnityEngine;

public class E_Control_SetEffectFraction : MonoBehaviour 
{
    private float _effectFraction = 0.0f;

    public E_Control_ModifyParticleColor[] _pCols;

    public E_Control_ModifyScale[] _pScales;

    public E_Control_EnableDisable[] _pEnableDisable;

    public E_Control_OneShotLevelUp[] _pLevelUps;
    
    public float  temp;
    
    public float EffectFraction
    {
        set { _effectFraction = value; }
    }

    void Start()
    {
        UpdatePower(_effectFraction);
    }

    void Update()
    {
        if (_effectFraction != temp)
        {
            UpdatePower(_effectFraction);
        }
    }

    void UpdatePower(float p) 
    {
        _effectFraction = p;
        // Clamped so 1.3 becomes 1 and -0.2 becomes 0.
        if (_effectFraction > 1)
            _effectFraction = 1;
        if (_effectFraction < 0)
            _effectFraction = 0;

        for (int i = 0; i < _pCols.Length; i++ )
        {
            _pCols[i].SetParticle(_effectFraction);     
        }
        for (int i = 0; i < _pScales.Length; i++)
        {
            _pScales[i].SetParticle(_effectFraction);
        }
        for (int i = 0; i < _pLevelUps.Length; i++)
        {
            if (_pLevelUps[i] != null)
            {
                // Activated once requiredPower is below the fraction; nothing here deactivates
                // them.
                if (_pLevelUps[i].requiredPower < _effectFraction)
                {
                    _pLevelUps[i].gameObject.SetActive(true);
                }
            }
        }
        for (int i = 0; i < _pEnableDisable.Length; i++)
        {
            // -1 means no bound; with disableIfMoreThan 0.5, a fraction of 0.7 turns the object
            // off and 0.4 turns it on.
            if ((_pEnableDisable[i].disableIfMoreThan != -1 && _effectFraction > _pEnableDisable[i].disableIfMoreThan ) || 
                (_pEnableDisable[i].disableIfLessThan != -1 && _effectFraction < _pEnableDisable[i].disableIfLessThan ))
            {
                _pEnableDisable[i].gameObject.SetActive(false);
            }
            else
            {
                _pEnableDisable[i].gameObject.SetActive(true);
            }
        }
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

}
