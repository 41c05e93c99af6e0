/// <summary>
/// Names the twelve abilities a cooldown can belong to, Meteor through Leap.
/// </summary>
public enum CooldownType
{
    Meteor,
    FrostNova,
    Teleport,
    Hook,
    Throw,
    MirrorImage,
    CollossalMagicBlade,
    TeleportEvade,
	FireWall,
	MeteorStorm,
	SideStep,
	Leap
}
