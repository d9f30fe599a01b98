/*
 * Builds resource paths for icons by joining a fixed folder prefix with an id. Only the item
 * lookup and the own-portrait lookup read data: the item table row and the player's portrait_id.
 * Nothing is loaded here; callers get path strings.
 */
using System.Collections.Generic;
using Logic;

/// <summary>
/// 各种图标的资源路径（道具、怪物、技能的图标与直接写路径的脚本同名：itemIcon/itemicon_、monsterIcon/monstericon_、skillIcon/skillicon_）
/// </summary>
public static class TextureLoader
{
    // 屏蔽的图标（etc/game/ban_icons）
    public static List<int> banIcons = new List<int>();

    public static string GetItemIconTexture(string icon)
    {
        return "Textures/itemIcon/itemicon_" + icon;
    }

    // 道具的图标取自item表
    public static string GetItemIconTexture(int classId)
    {
        IRow row = GameConfig_item.FindByClassId(classId);
        // Without a table row, the class id itself is the file suffix; otherwise the row's icon
        // column is. Example: class 1001 with icon 55 gives Textures/itemIcon/itemicon_55.
        return GetItemIconTexture(row == null ? classId.ToString() : row.Query<int>("icon").ToString());
    }

    public static string GetPlayerPortraitIcon(int id)
    {
        return "Textures/Portrait/portrait_" + id;
    }

    public static string GetPlayerPortraitIcon(string id)
    {
        return "Textures/Portrait/portrait_" + id;
    }

    public static string GetMyPortraitIcon()
    {
        // Reads portrait_id from the current user's data and reuses the int portrait path.
        return GetPlayerPortraitIcon(ME.user.Query<int>("portrait_id"));
    }

    public static string GetPlayerBigIcon(int style)
    {
        return "Textures/PlayerIcon/big_" + style;
    }

    public static string GetPlayerSmallIcon(int style)
    {
        return "Textures/PlayerIcon/small_" + style;
    }

    public static string GetPlayerAttribTexture(int style)
    {
        return "Textures/PlayerIcon/attrib_" + style;
    }

    public static string GetMonsterIcon(string icon)
    {
        return "Textures/monsterIcon/monstericon_" + icon;
    }

    public static string GetMonsterIconbyClassId(int classId)
    {
        // Same folder and prefix as GetMonsterIcon, with the class id as the file name.
        return GetMonsterIcon(classId.ToString());
    }

    public static string GetMonsterHalfIconbyClassId(int classId)
    {
        return "Textures/monsterHalfIcon/monsterhalficon_" + classId;
    }

    public static string GetSkillIconTexture(int skillId)
    {
        return "Textures/skillIcon/skillicon_" + skillId;
    }

    // 关卡图标：接在 Textures/monsterIcon/monstericon_ 之后
    public static string GetGappIcon(int icon)
    {
        // Returns only the bare number; the caller supplies the folder prefix.
        return icon.ToString();
    }

    public static string GetMiracleChipTexture(string id)
    {
        return "Textures/MiracleChip/" + id;
    }
}
