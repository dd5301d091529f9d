/// <summary>
/// Asset paths relative to the patch folder, as the file list names them; the extension tells
/// AssetManager the asset type (bundles ".unity3d", textures ".png", data ".pcz").
/// </summary>
public static class AssetHelper
{
    public static string GetAssetRes(string folder, string name)
    {
        return folder + name + ".unity3d";
    }

    public static string GetFX(string name)
    {
        return GetAssetRes("FX/", name);
    }

    public static string GetAtlasPath(string name)
    {
        return GetAssetRes("Atlas/", name);
    }

    public static string GetUI(string name)
    {
        return GetAssetRes("UI/", name);
    }

    public static string GetVoicePath(string name)
    {
        return GetAssetRes("Voice/", name);
    }

    public static string GetIconPath(string name)
    {
        return "Icon/" + name + ".png";
    }

    public static string GetTexture(string name)
    {
        return "Texture/" + name + ".png";
    }

    public static string GetChestPath(int cardId, int iconTextureId)
    {
        return "Chest/" + cardId + "_" + iconTextureId + ".png";
    }

    public static string GetConstDataPath(string name)
    {
        return "pcz/" + name + ".pcz";
    }
}
