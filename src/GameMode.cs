/// <summary>
/// Game modes; SinglePlayer, with value 0, is the only member.
/// </summary>
public enum GameMode
{
    SinglePlayer = 0
}
