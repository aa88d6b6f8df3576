/// <summary>
/// Static names and resource paths used to locate map JSON data, map sprites, background sprites
/// and prefabs, the protocol config and the local player level save, plus version and MD5 file
/// names that its comments mark as required for hot updates.
/// </summary>
public class Config{
  
#region File IDS

    public const string IOS_AppID = "";

    public static string mapJsonFileResourcePath = "MapData/MapJsonFile";
    public static string mapJsonFileName = "MapJsonFile";
	public static string mapLevelJsonFileName = "MapLevelJsonFile";

	public static string mapSettingJsonFileName = "MapSettingJsonFile";
	public static string mapLevelSettingJsonFileName = "MapLevelSettingJsonFile";

    public static string mapSpritesResourcePath = "_res/sprite/scenes";
    public static string mapBackGroundSpritesResourcePath = "_res/sprite/MapBackGround";
    public static string mapBackGroundPrefabsResourcePath= "Prefabs/MapBackGround";

    public static string configsJsonFileResourcePath = "Configs";
    public static string protocolConfigJsonFileName = "protocolConfig";


    /*/////////////////////////////////////////////存档路径//////////////////////////////////////////*/
    public static string playerMapLevelDataPath = "Loacal/playerMapLevelData";
    public static string versionFileName = "versionInfo.txt";//热更资源必须
    public static string MD5InfoDataFileName = "MD5Data.txt";//热更资源必须

    /*/////////////////////////////////////////////存档路径//////////////////////////////////////////*/

#endregion File IDS
}
