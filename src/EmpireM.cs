/*
 * Builds per-category progress displays for a character in one area, using category and rule rows
 * from the empire config tables and the character's packed progress buffers. GetEmpireInfo keeps
 * the categories whose father matches the requested type and groups rules under each one by an
 * exact classify match. For each category it shows the first matching rule's name, target,
 * completion and bonus fields. Progress comes from GetProgress, which reads one bit per one-time
 * rule from "empire/once" or a two-byte counter per repeatable rule from "empire/multi". A
 * category's weighted score is the sum of its completed rules' powers times the category's own
 * power. QueryInstanceData separately turns an instance config row into a Dbase.
 */
using System.Collections.Generic;
using Logic;
using Logic.LPC;

/// <summary>
/// 建行工具类
/// 
/// 建国大业
/// </summary>
public class EmpireM
{
    #region 常量
    //规则类型: 一次性
    private const int ONCE_RULE_LIMIT = 1000;
    //规则类型: 多次性
    private const int MULTI_RULE_LIMIT = 1000;

    /// <summary>
    /// Bits per byte, used both to locate a one-time rule's bit and to shift the high byte of a
    /// repeatable rule's counter.
    /// </summary>
    private const int BYTE_SIZE = 8;
    #endregion

    /// <summary>
    /// 获取推荐的规则列表
    /// 针对onFocus的分类显示
    /// </summary>
    /// <param name="dbaseList">返回规则Dbase数组</param>
    /// <returns>是否有可用分类</returns>	
    public static bool GetEmpireInfo(out int totalProgress, out List<Dbase> dbaseList, Char charOb, int areaId, string type)
    {
        // Both out values are set first so the early false return leaves totalProgress at 0 and
        // dbaseList null.
        totalProgress = 0;
        dbaseList = null;

        // A null result means the area has no categories, which is the only case that returns
        // false; an area with categories but no rule rows still returns true with an empty list.
        IRow[] classifyRows = GameConfig_empire_classify.instance.FindAllByKey("area_id", areaId); 
        if (classifyRows == null)
        {
            return false;
        }

        IRow[] ruleRows = GameConfig_empire_rule.instance.FindAllByKey("area_id", areaId);

        dbaseList = new List<Dbase>(classifyRows.Length);
        foreach (IRow classifyRow in classifyRows)
        {
            // Categories whose father differs from the requested type are skipped, and every
            // category is skipped when the area has no rule rows.
            if (classifyRow.Query<string>("father") != type || ruleRows == null)
                continue;

            Dbase classifyData = ConvertClassifyData(classifyRow);
            string classify = classifyData.Query("classify", string.Empty);

            // 使用同一个分类的规则库
            List<IRow> ruleRowList = new List<IRow>();
            // Rules are grouped by exact string match on classify in table order, so
            // ruleRowList[0] below is the first such rule.
            foreach (IRow ruleRow in ruleRows)
            {
                if (ruleRow.Query<string>("classify") == classify)
                {
                    ruleRowList.Add(ruleRow);
                }
            }
            // A category with no matching rules adds neither progress nor a display entry.
            if (ruleRowList.Count < 1)
                continue;

            // 计算子分类总进度
            totalProgress += CalcClassifyProgress(charOb, areaId, classifyData, ruleRowList.ToArray());

            Dbase showData = new Dbase();
            // icon
            showData.Set("icon", classifyData.Query("icon", 0));

            //描述
            IRow showRow = ruleRowList[0];
            // Only the first rule of the category is shown; its id drives the completion flag and
            // the current progress below.
            Dbase ruleData = ConvertRuleData(showRow);
            int ruleId = ruleData.Query("rule_id", 0);
            showData.Set("rule_id", ruleId);

            // 完成状态
            int isComplete = 0;
            // IsCompleted reads the same progress that GetProgress reads on the next step, so the
            // buffer is decoded twice per shown rule.
            if (IsCompleted(charOb, areaId, ruleId, ruleData))
                isComplete = 1;
            showData.Set("is_complete", isComplete);

            // 完成进度
            int progress = GetProgress(charOb, areaId, ruleId);
            showData.Set("my_complete", progress);


            //完成条件
            int totalComplete = ruleData.Query("complete", 0);
            showData.Set("total_complete", totalComplete);

            //规则名
            string ruleName = GameUtil.ConvertToCSFormat(ruleData.Query("name", string.Empty));
            // After ConvertToCSFormat the name is used as a format string whose {0} takes the
            // completion target, e.g. "Win {0}" with complete 10 becomes "Win 10".
            ruleName = string.Format(ruleName, totalComplete);
            showData.Set("rule_name", ruleName);

            //类型
            string clsName = ruleData.Query("classify", string.Empty);
            showData.Set("classify_name", clsName);

            // 以某种规则显示奖励
            string desc = ruleData.Query("bonus_desc", string.Empty);
            if (desc != null)
            {
                showData.Set("bonus_desc", desc);
            }

            // class_id and rare_id come from nested keys of the parsed check_para and are set only
            // when positive, so a missing key means none.
            int classId = ruleData.Query("check_para/class_id", 0);
            if (classId > 0)
            {
                showData.Set("class_id", classId);
            }

            int rareId = ruleData.Query("check_para/rare_id", 0);
            if (rareId > 0)
            {
                showData.Set("rare_id", rareId);
            }

            dbaseList.Add(showData);
        }
        return true;
    }

    /// <summary>
    /// Model: 分类序列化数据--Dbase化(db_config->Dbase)
    /// </summary>
    /// <param name="row">Row</param>
    /// <returns>Dbase</returns>
    private static Dbase ConvertClassifyData(IRow row)
    {
        // Copies the category row into a Dbase; para is stored as a parsed LPC value rather than
        // raw text.
        Dbase data = new Dbase();

        data.Set("area_id", row.Query<int>("area_id"));
        data.Set("classify", row.Query<string>("classify"));
        data.Set("para", LPCRestoreString.RestoreFromString(row.Query<string>("para")));
        data.Set("icon", row.Query<int>("icon"));
        data.Set("father", row.Query<string>("father"));
        data.Set("power", row.Query<int>("power"));
        data.Set("script_no", row.Query<int>("script_no"));

        return data;
    }

    /// <summary>
    /// Model: 规则序列化数据--Dbase化(db_config->Dbase)
    /// </summary>
    /// <param name="row">Row</param>
    /// <returns>Dbase</returns>
    private static Dbase ConvertRuleData(IRow row)
    {
        // Copies every rule column; check_para, extra_data and bonus_para are parsed from their
        // LPC string form so nested paths like check_para/class_id can be queried.
        Dbase data = new Dbase();

        data.Set("area_id", row.Query<int>("area_id"));
        data.Set("rule_id", row.Query<int>("rule_id"));
        data.Set("name", row.Query<string>("name"));
        data.Set("complete", row.Query<int>("complete"));
        data.Set("classify", row.Query<string>("classify"));

        data.Set("check_rule", row.Query<string>("check_rule"));
        data.Set("check_para", LPCRestoreString.RestoreFromString(row.Query<string>("check_para")));
        data.Set("power", row.Query<int>("power"));
        data.Set("extra_data", LPCRestoreString.RestoreFromString(row.Query<string>("extra_data")));
        data.Set("bonus_script", row.Query<int>("bonus_script"));
        data.Set("bonus_para", LPCRestoreString.RestoreFromString(row.Query<string>("bonus_para")));
        data.Set("bonus_desc", row.Query<string>("bonus_desc"));
        data.Set("memo", row.Query<string>("memo"));
        return data;
    }

    private static bool IsCompleted(Char charOb, int areaId, int ruleId, Dbase ruleData)
    {
        int currProgress = GetProgress(charOb, areaId, ruleId);
        // A rule counts as done once stored progress reaches its complete target; a target of 0 or
        // a missing one makes the rule complete immediately.
        return currProgress >= ruleData.Query("complete", 0);
    }

    /// <summary>
    /// 获取自己的进度数据
    /// 数据库存储
    /// </summary>
    /// <param name="charOb">玩家对象</param>
    /// <param name="areaId">进度树开启ID</param>
    /// <param name="ruleId">rule id</param>
    /// <returns>进度值</returns>
    public static int GetProgress(Char charOb, int areaId, int ruleId)
    {
        // Ids below ONCE_RULE_LIMIT (1000) are one-time rules stored as single bits; other ids are
        // repeatable rules stored as 16-bit counters.
        if (IsOnceRuleId(ruleId))
        {
            LPCValue state = charOb.Query("empire/once");
            if (state == null || !state.IsBuffer)
                return 0;

            // The buffer holds Length*8 bits; a rule whose bit lies past the end reads as 0, e.g.
            // a 2-byte buffer covers ids 0 to 15.
            if (state.AsBuffer.Length * BYTE_SIZE <= ruleId) 
                return 0;

            // Bits are packed most significant first: ruleId 10 reads byte 1 with mask 0x80 >> 2 =
            // 0x20.
            int value = state.AsBuffer[ruleId / BYTE_SIZE] & (0x80 >> (ruleId % BYTE_SIZE));
            return value > 0 ? 1 : 0;
        }
        else
        {
            // Repeatable ids are rebased to start at 0, so rule 1003 becomes index 3 and uses
            // bytes 6 and 7.
            int id = ruleId - ONCE_RULE_LIMIT;
            LPCValue state = charOb.Query("empire/multi");
            if (state == null || !state.IsBuffer)
                return 0;

            // Both bytes of the counter must lie inside the buffer or progress reads as 0.
            if (state.AsBuffer.Length < id * 2 + 2)
            {
                return 0;
            }

            byte high = state.AsBuffer[id * 2];
            byte low = state.AsBuffer[id * 2 + 1];
            // Big-endian: high byte 0x01 and low byte 0x2C give 256 + 44 = 300.
            int value = (high << BYTE_SIZE) + low;
            return value;
        }
    }

    private static int CalcClassifyProgress(Char charOb, int areaId, Dbase classifyData, IRow[] ruleRows)
    {
        int powerFactor = classifyData.Query("power", 0);

        // Completed rule powers 5 and 10 with a category power of 2 give (5 + 10) * 2 = 30.
        int progress = CalcSubClassifyProgress(charOb, areaId, ruleRows) * powerFactor;

        return progress;
    }

    private static int CalcSubClassifyProgress(Char charOb, int areaId, IRow[] ruleRows)
    {
        int progress = 0;
        foreach (IRow row in ruleRows)
        {
            // Each row is converted again here, and only completed rules add their power.
            Dbase ruleData = ConvertRuleData(row);

            int ruleId = ruleData.Query("rule_id", 0);
            if (!IsCompleted(charOb, areaId, ruleId, ruleData))
                continue;

            progress += ruleData.Query("power", 0);
        }

        return progress;
    }

    private static bool IsOnceRuleId(int ruleId)
    {
        return ruleId < ONCE_RULE_LIMIT;
    }

    /// <summary>
    /// 获取副本数据
    /// </summary>
    /// <param name="classId">副本ID</param>
    /// <returns>副本数据</returns>
    public static Dbase QueryInstanceData(int classId)
    {
        // A missing instance yields an empty Dbase rather than null, so callers read defaults from
        // Query.
        IRow row = GameConfig_instance_data.FindByClassId(classId);
        if (row != null)
        {
            return ConvertInstanceData(row);
        }
        return new Dbase();
    }

    /// <summary>
    /// Model: 副本数据序列化--Dbase化(db_config->Dbase)
    /// </summary>
    /// <param name="row">副本数据Row</param>
    /// <returns>副本数据Dbase</returns>
    private static Dbase ConvertInstanceData(IRow row)
    {
        Dbase data = new Dbase();

        data.Set("class_id", row.Query<int>("class_id"));
        data.Set("level", row.Query<int>("level"));
        data.Set("instance_name", row.Query<string>("instance_name"));

        // The drop lists, skin, collect and dbase columns are stored as parsed LPC values; the
        // scalar columns are copied as read.
        data.Set("normal", LPCRestoreString.RestoreFromString(row.Query<string>("normal")));
        data.Set("unusual", LPCRestoreString.RestoreFromString(row.Query<string>("unusual")));
        data.Set("steal", LPCRestoreString.RestoreFromString(row.Query<string>("steal")));
        data.Set("skin", LPCRestoreString.RestoreFromString(row.Query<string>("skin")));
        data.Set("collect", LPCRestoreString.RestoreFromString(row.Query<string>("collect")));
        
        data.Set("sort_weight", row.Query<int>("sort_weight"));
        data.Set("dbase", LPCRestoreString.RestoreFromString(row.Query<string>("dbase")));

        return data;
    }
}
