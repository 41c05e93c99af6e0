/*
 * Spawns a copy of the tap animation prefab, unrotated, at the reference transform's current world
 * position on each CreateTap call.
 */
using UnityEngine;

public class Tutorial_CreatTapAni : MonoBehaviour
{
    // - PRIVATE MEMBERS--------------------------------------------------------
    [SerializeField]
    Transform _referencePosition;
    [SerializeField]
    GameObject _tapAniRef;

    // - PUBLIC METHODS---------------------------------------------------------
    public void CreateTap()
    {
        Instantiate(_tapAniRef, _referencePosition.position, Quaternion.identity);
    }
}
