/// <summary>
/// Global ragdoll override: none, ragdoll, or no ragdoll.
/// </summary>
public enum GlobalOverrideRagdoll
{
    NoOverride = 0,
    RagDoll,
    NoRagDoll
}
