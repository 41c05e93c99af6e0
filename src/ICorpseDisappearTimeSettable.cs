/*
 * Write-only setter for how long a corpse takes to disappear.
 */
using UnityEngine;

public interface ICorpseDisappearTimeSettable
{
    float CorpseDisappearTime{set;}
}
