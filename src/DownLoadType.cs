/// <summary>
/// Download categories: nothing, essential content, or DLC.
/// </summary>
public enum DownLoadType
{
	Nothing = 0,
	Essential,
	DLC
}
