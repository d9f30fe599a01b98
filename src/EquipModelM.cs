/*
 * Attaches equipment models to a character model. Weapons and other pieces load asynchronously and
 * are parented under a bone found by name, and textures are swapped on every renderer. Equip reads
 * the object_model row for a class id and calls EquipWeapon once for each non-empty bone column.
 * The weapon path and the clothes path share SetTexture.
 */
using UnityEngine;

/// <summary>
/// 角色模型上的装备：武器等挂在骨骼点（R_Hand、Head……）下，衣服换身体的贴图
/// </summary>
public static class EquipModelM
{
    public static void EquipWeapon(string name, string body, string textureName, string bone, GameObject model)
    {
        EquipWeapon(name, body, textureName, bone, model, string.Empty, false);
    }

    public static void EquipWeapon(string name, string body, string textureName, string bone, GameObject model, bool isGod)
    {
        EquipWeapon(name, body, textureName, bone, model, string.Empty, isGod);
    }

    public static void EquipWeapon(string name, string body, string textureName, string bone, GameObject model, string effectName, bool isGod)
    {
        // When the bone is missing, the piece goes under the model root and nothing already there
        // is removed. Only a found bone is cleared first, so a new weapon replaces the old one.
        GameObject bonePoint = U3DUtil.FindChildDeep(model, bone);
        GameObject point = bonePoint ?? model;
        if (bonePoint != null)
            for (int i = point.transform.childCount - 1; i >= 0; i--)
                Object.Destroy(point.transform.GetChild(i).gameObject);
        PhoneTool.LoadModel("Weapon/" + name, delegate(Object prefab)
        {
            // The load finishes later, so the bone may have been destroyed by then; Unity's
            // overloaded null check catches that case.
            if (point == null || prefab as GameObject == null)
                return;
            GameObject weapon = GameObjectLoader.Instantiate(prefab as GameObject, point.transform);
            if (!string.IsNullOrEmpty(textureName))
                SetTexture(weapon, textureName);
            if (!string.IsNullOrEmpty(effectName))
                EffectHintTool.Get(weapon).AttachEffect("EffectPrefabs/" + effectName, weapon.transform);
        });
    }

    public static void EquipClothes(string body, string textureName, GameObject model)
    {
        if (!string.IsNullOrEmpty(textureName))
            SetTexture(model, textureName);
    }

    // 装备的模型数据在 object_model 表
    public static void Equip(int classId, GameObject model)
    {
        IRow row = GameConfig_object_model.instance == null ? null : GameConfig_object_model.instance.FindByKey("class_id", classId);
        if (row == null)
            return;
        // Each non-empty column among these five attaches one piece, so a single row can equip up
        // to five.
        foreach (string bone in new string[] { "r_hand", "l_hand", "r_shoulder", "l_shoulder", "head" })
            if (!string.IsNullOrEmpty(row.Query<string>(bone)))
                EquipWeapon(row.Query<string>(bone), string.Empty, string.Empty, BoneName(bone), model);
    }

    // r_hand → R_Hand
    static string BoneName(string column)
    {
        // Upper-cases the first letter of each underscore part: "l_shoulder" gives "L_Shoulder"
        // and "head" gives "Head".
        string[] parts = column.Split('_');
        for (int i = 0; i < parts.Length; i++)
            parts[i] = char.ToUpper(parts[i][0]) + parts[i].Substring(1);
        return string.Join("_", parts);
    }

    static void SetTexture(GameObject ob, string textureName)
    {
        ResourceCtr.DownLoad("Textures/Model/" + textureName, delegate(Object tex)
        {
            if (ob == null || tex == null)
                return;
            // Passing true includes inactive children, so hidden parts get the texture too.
            foreach (Renderer r in ob.GetComponentsInChildren<Renderer>(true))
                if (r.material != null)
                    r.material.mainTexture = tex as Texture;
        });
    }
}
