/// <summary>
/// Two path kinds with fixed numeric values: Base is 0 and Break_Through is 1.
/// </summary>
public static class PathHelping
{
	public enum PathType
	{
		Base = 0,
		Break_Through = 1
	}
}
