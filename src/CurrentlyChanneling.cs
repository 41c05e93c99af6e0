/// <summary>
/// What is being channeled: nothing, resurrection, fireball, firewall, heal, or ToBeDetermined.
/// </summary>
public enum CurrentlyChanneling
{
    Nothing,
    Ressurection,
    Fireball,
    Firewall,
    Heal,
    ToBeDetermined
}
