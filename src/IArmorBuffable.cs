/// <summary>
/// Buffable whose armor is raised or lowered by a float amount.
/// </summary>
public interface IArmorBuffable : IBuffable
{
    void ArmorBuffDebuff( float armor );
}
