/// <summary>
/// Three kinds of attack, one value each.
/// </summary>
public enum TrapTimedAttackType
{
	GenericProjectile,
	EnergyBeam,
	Chopper
}
