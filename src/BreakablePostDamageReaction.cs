/// <summary>
/// What a breakable does after damage: nothing, knockback, or knockback then fadeout.
/// </summary>
public enum BreakablePostDamageReaction
{
    Nothing,
    KnockBack,
    KnockBackThenFadeout
}
