/// <summary>
/// Buffable whose speed is scaled by a cold slow factor.
/// </summary>
public interface IColdSlowable : IBuffable
{
    void SpeedBuffDebuff( float speedFactor );
}
