/// <summary>
/// Background music tracks for the start menu, gameplay and the Jackal boss.
/// </summary>
public enum BackGroundMusic
{
    StartMenu,
    InGame,
    BossLeadInJackal,
    BossFightJackal
}
