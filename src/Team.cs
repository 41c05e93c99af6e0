/// <summary>
/// A and B are separate bits, so All covers both.
/// </summary>
[System.Flags]
public enum Team
{
	A = 1,
	B = 2,
	All = A | B
}
