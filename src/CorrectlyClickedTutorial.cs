/// <summary>
/// Tutorial steps answered by a correct tap: move, fireball, teleport, starting at 0.
/// </summary>
public enum CorrectlyClickedTutorial
{
    TapMove = 0,
    TapFireBall,
    Teleport
}
