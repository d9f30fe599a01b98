/*
 * Resolves class IDs to model rows, animations, scales and idle actions for creating and dressing
 * in-game models. Init must run first: it indexes the object-model table by class_id, groups the
 * animation rows by model_id, and reads the banned model and icon lists. Every lookup that yields
 * a model ID passes through GetGappModel, so in gapp mode a banned model is replaced by the
 * default one. Other methods set up an instantiated model's visible parts, default equipment,
 * scale and layer, and pick a hit-effect ID for a fighter.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

public class ModelM
{
	/// <summary>
	/// class_id to object-model row; a later row with the same class_id overwrites an earlier one.
	/// </summary>
	static Dictionary<int, IRow> objectModels = new Dictionary<int, IRow>();
	/// <summary>
	/// model_id to all of its animation rows, in table order.
	/// </summary>
	static Dictionary<int, IRow[]> animations = new Dictionary<int, IRow[]>();
	/// <summary>
	/// 屏蔽模型的列表，目前已知在Gapp中禁用的模型在此处禁用.
	/// </summary>
	static List<int> banModels = new List<int>();

    /// <summary>
    /// The model used in gapp mode in place of any banned model.
    /// </summary>
    static int defaultModelID = 8;
	
    public ModelM()
    {
    }

    public static void Init()
    {
		Scheduler.Add("ModelM模块初始化开始");

        foreach (IRow i in GameConfig_object_model.instance.Values)
        {
            // Loads every object-model row keyed by class_id.
            objectModels[i.Query<int>("class_id")] = i;
        }
		
        foreach (IRow i in GameConfig_model_animation.instance.Values)
        {
            int id = i.Query<int>("model_id");
            // Appends by copying the array into a list and back, so a model with n rows ends as
            // one array of n entries.
            if (!animations.ContainsKey(id))
            {
                animations[id] = new IRow[] { i, };
            }
            else
            {
                List<IRow> list = new List<IRow>(animations[id]);
                list.Add(i);
                animations[id] = list.ToArray();
            }
        }
		Scheduler.Add("ModelM模块初始化完成");

        // One model ID per line; lines that fail to parse, or parse to 0, are skipped.
        string[] allLines = FileUtil2.ReadResourceLines("etc/game/ban_models");
        foreach (string line in allLines)
        {
            int model = 0;
            int.TryParse(line, out model);
            if (model != 0)
            {
                banModels.Add(model);
            }
        }

        // Same format as the model list, but the IDs go into TextureLoader.banIcons.
        allLines = FileUtil2.ReadResourceLines("etc/game/ban_icons");
        foreach (string line in allLines)
        {
            int icon = 0;
            int.TryParse(line, out icon);
            if (icon != 0)
            {
                TextureLoader.banIcons.Add(icon);
            }
        }
    }

    /// <summary>
    /// 替换为默认模型，如果当前模型处于屏蔽列表中.
    /// </summary>
    /// <param name="modelID">Model I.</param>
    static int GetGappModel(int modelID)
    {
        // Outside gapp mode every ID passes through unchanged.
        if (!OptionM.gappMode)
        {
            return modelID;
        }
        if (banModels.Contains(modelID))
        {
            return defaultModelID;
        }
        return modelID;
    }

    /// <summary>
    /// 获得class_id对应的实例缩放值.
    /// </summary>
    /// <returns>The scale.</returns>
    /// <param name="classId">Class identifier.</param>
    public static float GetScale(int classID, int model)
    {
        // Returns 1 when the class has no scale rows or no row for this model.
        IRow[] scales = GameConfig_model_scale.FindByClassId(classID);
        if (scales == null)
        {
            return 1f;
        }
        foreach (IRow row in scales)
        {
            if (row.Query<int>("model") == model)
            {
                // Scale is stored in thousandths: 1500 gives 1.5 and 800 gives 0.8.
                return row.Query<int>("scale") / 1000f;
            }
        }
        return 1f;
    }

    public static string GetModelByClassID(int classID)
    {
        IRow objInfo = FindObjectModel(classID);

        if (objInfo == null)
        {
            // Unknown classes fall back to class 1's row; if that is also missing, the Query call
            // below runs on null.
            objInfo = FindObjectModel(1);
        }
        int modelID = objInfo.Query<int>("model_id");
        modelID = GetGappModel(modelID);
        IRow row = GetModelInfo(modelID);
        if (row == null)
        {
            return null;
        }
        // Returns the model's "base" value, or null when the model row is missing.
        string path = row.Query<string>("base");
        return path;
    }

    public static IRow FindObjectModel(int classID)
    {
        if (objectModels.ContainsKey(classID))
        {
            return objectModels[classID];
        }
        return null;
    }

    public static int GetModelID(string rid)
    {
        Property ob = Rid.FindObjectByRid(rid);
        // Returns 0 when the rid matches no object, the same as for an unknown class.
        if (ob == null) return 0;
        return GetModelID(ob.GetClassID());
    }

    public static int GetModelID(int classID)
    {
        IRow objInfo = FindObjectModel(classID);
        if (objInfo == null)
        {
            return 0;
        }
        return GetGappModel(objInfo.Query<int>("model_id"));
    }

    public static IRow GetModelInfo(int model)
    {
        return GameConfig_model.FindByModel(model);
    }

    /// <summary>
    /// Null when either the model row or the class's object-model row is missing; otherwise the two
    /// are merged by Combine.
    /// </summary>
    public static SQLiteRow GetModelInfo(int classID, int model)
    {
        IRow row = GetModelInfo(model);
        if (row == null)
        {
            return null;
        }

        IRow objInfo = FindObjectModel(classID);
        if (objInfo == null)
        {
            return null;
        }

        return Combine(objInfo, row);
    }

    public static SQLiteRow GetModelAniInfoByClassID(int id)
    {

        IRow objInfo = FindObjectModel(id);

        if (objInfo == null)
        {
            // Same class-1 fallback as GetModelByClassID, but returns null if class 1 is missing
            // too.
            objInfo = FindObjectModel(1);
        }
        if (objInfo == null)
        {
            return null;
        }
        int modelID = objInfo.Query<int>("model_id");
        modelID = GetGappModel(modelID);
        IRow modelInfo = GetModelInfo(modelID);

        return Combine(objInfo, modelInfo);
    }

    /// <summary>
    /// Returns the first of the model's animation rows whose "group_name" matches, or null.
    /// </summary>
    public static IRow GetModelAnimation(int id, string aniGroup)
    {

        if (!animations.ContainsKey(id))
        {
            return null;
        }
        IRow[] aniList = animations[id];
        foreach (IRow i in aniList)
        {
            if (i.Query<string>("group_name") == aniGroup)
            {
                return i;
            }
        }
        return null;
    }

    public static void SetShowBodyModes(GameObject model, string modelName)
    {
        if (string.IsNullOrEmpty(modelName))
        {
            return;
        }

        // A "+" in the name lists several parts, for example "Body+Hair" keeps the children named
        // body and hair, in any letter case, active.
        List<string> showList = new List<string>();

        if (modelName.Contains("+"))
        {
            string[] array = modelName.Split("+".ToCharArray());
            foreach (string str in array)
            {
                showList.Add(str.ToLower());
            }

        }
        else
        {
            showList.Add(modelName.ToLower());
        }
        // Only direct children are visited. The skeleton roots Bip01 and Bip001 and the "center"
        // node are left as they are, and every other child not in the list is deactivated.
        foreach (Transform child in model.transform)
        {
            GameObject val = child.gameObject;
            if (val.name == "Bip01" || val.name == "Bip001" || val.name == "center")
            {
                continue;
            }
            if (showList.Contains(val.name.ToLower()))
            {
                U3DUtil.SetActive(val, true);

            }
            else
            {
                U3DUtil.SetActive(val, false);

            }

        }

    }

    /// <summary>
    /// 装备model为modelInfo定义的默认装备与造型.
    /// </summary>
    /// <param name="model">Model.</param>
    /// <param name="modelInfo">装备与造型定义. (GameConfig_model)</param>
    public static void SetupDefaultEquip(GameObject model, SQLiteRow modelInfo)
    {
        SetupDefaultEquip(model, modelInfo, false);
    }

    /// <summary>
    /// Applies the row's size and then equips every slot whose model name is non-empty. A slot with
    /// an empty name is skipped, so that slot is left as it was.
    /// </summary>
    public static void SetupDefaultEquip(GameObject model, SQLiteRow modelInfo, bool isGod)
    {

        if (modelInfo == null)
        {
            return;
        }
        int size = modelInfo.Query<int>("size");
        if (size > 0)
        {
            // Size is in thousandths and multiplies the current scale, so 500 halves it; 0 or less
            // leaves the scale unchanged.
            float scale = (float)size / 1000f;
            model.transform.localScale = new Vector3(model.transform.localScale.x * scale, model.transform.localScale.y * scale, model.transform.localScale.z * scale);
        }


        if (!string.IsNullOrEmpty(modelInfo.Query<string>("r_hand")))
        {
            string body = modelInfo.Query<string>("r_hand_body");
            string textureName = modelInfo.Query<string>("r_hand_body_textrue");
            // Only the right hand receives isGod; the right shoulder also passes its effect name
            // and false.
            EquipModelM.EquipWeapon(modelInfo.Query<string>("r_hand"), body, textureName, "R_Hand", model, isGod);
        }

        if (!string.IsNullOrEmpty(modelInfo.Query<string>("l_hand")))
        {
            string body = modelInfo.Query<string>("l_hand_body");
            string textureName = modelInfo.Query<string>("l_hand_body_textrue");
            EquipModelM.EquipWeapon(modelInfo.Query<string>("l_hand"), body, textureName, "L_Hand", model);
        }

        if (!string.IsNullOrEmpty(modelInfo.Query<string>("r_shoulder")))
        {
            string body = modelInfo.Query<string>("r_shoulder_body");
            string textureName = modelInfo.Query<string>("r_shoulder_body_textrue");
            string effectName = modelInfo.Query<string>("r_shoulder_effect");
            EquipModelM.EquipWeapon(modelInfo.Query<string>("r_shoulder"), body, textureName, "R_Shoulder", model, effectName, false);
        }

        if (!string.IsNullOrEmpty(modelInfo.Query<string>("l_shoulder")))
        {
            string body = modelInfo.Query<string>("l_shoulder_body");
            string textureName = modelInfo.Query<string>("l_shoulder_body_textrue");
            EquipModelM.EquipWeapon(modelInfo.Query<string>("l_shoulder"), body, textureName, "L_Shoulder", model);
        }

        if (!string.IsNullOrEmpty(modelInfo.Query<string>("head")))
        {
            string body = modelInfo.Query<string>("head_body");
            string textureName = modelInfo.Query<string>("head_body_textrue");
            EquipModelM.EquipWeapon(modelInfo.Query<string>("head"), body, textureName, "Head", model);
        }

        if (!string.IsNullOrEmpty(modelInfo.Query<string>("body")))
        {
            EquipModelM.EquipClothes(modelInfo.Query<string>("body"), modelInfo.Query<string>("body_texture"), model);
        }
        
    }

    public static void SetGameObjectLayer(GameObject ob, int layer)
    {

        // Sets the layer on the object and, recursively, on every descendant.
        ob.layer = layer;
        for (int i = 0; i < ob.transform.childCount; i++)
        {
            GameObject g = ob.transform.GetChild(i).gameObject;
            SetGameObjectLayer(     g,  layer);
        }
    }

    public static int GetEffectID(Logic.Property fighter, int effectID)
    {
        // Only effect ID 1 is resolved against the fighter's model; any other ID is returned as
        // given.
        if (effectID != 1)
        {
            return effectID;
        }
        int modelID = CombatUtil.GetFighterModel(fighter);
        IRow modelInfo = GetModelInfo(modelID);
        if (modelInfo == null)
        {
            return effectID;
        }

        // "effect_id" is an LPC string holding either one int or an array of ints.
        LPCValue val = LPCRestoreString.RestoreFromString(modelInfo.Query<string>("effect_id"));
        // An int 0, an empty array or any other value type keeps the original ID 1.
        if (val.IsInt && val.AsInt == 0)
        {
            return effectID;
        }

        if (val.IsInt)
        {
            return val.AsInt;
        }
        if (!val.IsArray || val.AsArray.Count == 0)
        {
            return effectID;
        }
        // Random.Range with int bounds excludes the upper bound, so any element of the array can
        // be chosen: for three entries the index is 0, 1 or 2.
        int randomSelect = UnityEngine.Random.Range(0, val.AsArray.Count);
        return val.AsArray[randomSelect].AsInt;
    }

    static SQLiteRow Combine(IRow objectInfo, IRow row)
    {
        // Takes the equipment slots and size from the object-model row and all other fields,
        // including the body and its texture, from the model row.
        SQLiteRow retRow = new SQLiteRow();
        retRow.Add("r_hand", objectInfo.Query<string>("r_hand"));
        retRow.Add("l_hand", objectInfo.Query<string>("l_hand"));
        retRow.Add("r_shoulder", objectInfo.Query<string>("r_shoulder"));
        retRow.Add("l_shoulder", objectInfo.Query<string>("l_shoulder"));
        retRow.Add("head", objectInfo.Query<string>("head"));

        retRow.Add("size", objectInfo.Query<int>("size"));

        retRow.Add("model_id", row.Query<int>("model_id"));
        retRow.Add("name", row.Query<string>("name"));
        retRow.Add("body", row.Query<string>("body"));
        retRow.Add("body_texture", row.Query<string>("body_texture"));
        retRow.Add("base", row.Query<string>("base"));
        retRow.Add("stand", row.Query<string>("stand"));
        retRow.Add("combat_stand", row.Query<string>("combat_stand"));
        retRow.Add("stand_random_action", row.Query<string>("stand_random_action"));
        retRow.Add("walk", row.Query<string>("walk"));
        retRow.Add("damage", row.Query<string>("damage"));
        retRow.Add("damage_back", row.Query<string>("damage_back"));
        retRow.Add("dodge", row.Query<string>("dodge"));
        retRow.Add("die", row.Query<string>("die"));
        retRow.Add("distance", row.Query<int>("distance"));
        retRow.Add("offset", row.Query<int>("offset"));
        retRow.Add("effect_id", row.Query<string>("effect_id"));
        retRow.Add("flyaway", row.Query<int>("flyaway"));

        retRow.Add("switch_texture", row.Query<int>("switch_texture"));

        return retRow;
    }

    public static string GetIdleNameByID(int id)
    {
        // The gapp substitution runs before the lookup, so a banned model returns the default
        // model's "stand" action.
        id = GetGappModel(id);
        if (GameConfig_model.instance.FindByKey("model_id", id) == null)
        {
            return string.Empty;
        }
        return GameConfig_model.instance.FindByKey("model_id", id).Query<string>("stand");
    }

    // 根据classId得到idle动作
    public static string GetIdleNameByClassID(int classID)
    {        
        // Unknown classes give an empty string here; unlike GetModelByClassID, there is no
        // fallback to class 1.
        IRow objInfo = FindObjectModel(classID);
        if (objInfo == null)
        {
            return string.Empty;
        }
        int modelID = objInfo.Query<int>("model_id");

        return GetIdleNameByID(modelID);
    }
}
