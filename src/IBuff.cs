/*
 * Buff with type, polarity, settable remaining duration, transform, and self destruction.
 */
using UnityEngine;

public interface IBuff
{
    BuffType BuffType { get; }
    void DestroySelf();
    BuffPolarity BuffPolarity { get; }
    float RemainingDuration { get; set; }
    Transform Transform { get; }
}
