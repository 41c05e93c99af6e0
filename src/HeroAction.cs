/// <summary>
/// Hero abilities, each name pinned to an explicit integer from 0 to 20, so reordering the names
/// leaves every value unchanged.
/// </summary>
public enum HeroAction
{
    FireBall = 0,
    Teleport = 1,
    SideStep = 2,
    Meteor = 3,
    FrostNova = 4,
    Resurrection = 5,
    Heal = 6,
    FireWall = 7,
    FireBallHold = 8,
    Hook = 9,
    Leap = 10,
    CollossalMagicBlade = 11,
    MirrorImage = 12,
    EnergyBeam = 13,
    TeleportEvade = 14,
    Regen = 15,
    MeteorStorm = 16,
    FireAura = 17,
    ColdAura = 18,
    LightningAura = 19,
    KnockBackImmunity = 20
}
