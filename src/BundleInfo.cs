/// <summary>
/// Plain data record describing one asset bundle: version, download type, bundle type, name, menu
/// sort order and platform. The parameterless constructor sets zero numbers, the Nothing enum
/// values and empty strings, so no property starts null.
/// </summary>
public class BundleInfo
{
    public BundleInfo ()
    {
        Version = 0;
        DownLoadType = DownLoadType.Nothing;
        AssetBundleType = AssetBundleType.Nothing;
        Name = string.Empty;
        MenuOrder = 0.0f;
        Platform = string.Empty;
    }

    public BundleInfo ( int version, DownLoadType downLoadType, AssetBundleType assetBundleType, string name, float menuOrder, string platform )
    {
        Version = version;
        DownLoadType = downLoadType;
        AssetBundleType = assetBundleType;
        Name = name;
        MenuOrder = menuOrder;
        Platform = platform;
    }
    public int Version { get; set; }
    public DownLoadType DownLoadType { get; set; }
    public AssetBundleType AssetBundleType { get; set; }
    public string Name { get; set; }
    public float MenuOrder { get; set; }
    public string Platform { get; set; }
}
