/// <summary>
/// Kinds of asset bundle content: none, a level, or an item.
/// </summary>
public enum AssetBundleType
{
    Nothing = 0,
    Level,
    Item
}
