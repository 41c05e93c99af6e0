/// <summary>
/// Buffable whose speed is scaled by an aura speed factor.
/// </summary>
public interface IAuraSlowable : IBuffable
{
    void SpeedBuffDebuff( float speedFactor );
}
