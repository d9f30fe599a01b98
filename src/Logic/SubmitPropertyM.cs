/*
 * Checks whether submitted Property objects satisfy a named rule from the xml_rules table.
 * ParseRule turns the rule's rows into a Dbase holding a 1-based "properties" array of per-slot
 * conditions plus optional whole-rule script settings. CheckProperties then matches the submitted
 * objects to those slots, either every slot in order or only the slots listed in indexes.
 * CheckProperty tests one object against one slot. A failure produces an LPC mapping describing
 * what failed, and Check returns it as the clue.
 */
using System;
using System.Collections.Generic;
using Logic;
using Logic.LPC;


namespace Logic
{
public class SubmitPropertyM {

        public const int COND_GE = 1;
        public const int COND_LE = 2;
        public const int COND_E = 3;
        public const int COND_NE = 4;
        public const int COND_G = 5;
        public const int COND_L = 6;

        public static bool Check(string ruleID, Property[] properties, int[] indexes, out LPCValue clue)
	{
		// clue starts as an empty mapping, so an unknown rule returns false with an empty clue.
		clue = LPCValueFactory.CreateMapping();

                Dbase rules = ParseRule(ruleID);
		if (rules == null)
		{
			return false;
		}
		object ret = CheckProperties(rules, properties, indexes);
		// Only a bool true counts as success. Any other result fails, and a result that is not an
		// LPCValue, such as a string or false, leaves clue null.
		if (ret is bool && (bool)ret)
		{
			return true;
		}

		clue = ret as LPCValue;

		return false;
	}

	public static bool Check(string ruleID, string properties, int[] indexes, out LPCValue clue)
	{
		// ParseProperties returns null when any rid cannot be resolved, and that null is passed
		// straight on.
		return Check(ruleID, ParseProperties(properties), indexes, out clue);
	}

	public static Dbase ParseRule(string ruleID)
	{
		IRow[] rows = GameConfig_xml_rules.instance.FindAllByKey("rule_name", ruleID);
		if (rows == null || rows.Length == 0)
		{
            App.log.Trace("SubmitPropertyM.cs", "不存在规则{0}的判定", ruleID);
            return null;
		}

		Dbase rules = new Dbase();
		LPCValue properties = LPCValueFactory.CreateArray();
		rules.Set("properties", properties);

		foreach (IRow row in rows)
		{
                    string pos = row.Query<string>("pos");
			// A row with pos "*" holds settings for the whole rule: a script run after every slot
			// passes, and an amount. Every other row describes one slot.
			if (pos == "*")
			{
                                rules.Set("script_no", row.Query<int>("script_no"));
                                rules.Set("script_arg", LPCRestoreString.RestoreFromString(row.Query<string>("script_arg")));
                                rules.Set("amount", row.Query<int>("amount"));
			}
			else
			{
				LPCValue patterns = LPCValueFactory.CreateArray();
				// "essential" is normalised to 1 or 0. CheckProperty uses it to decide whether an
				// empty slot is allowed.
				LPCValue property = Operation.PackArgs(
					"essential", row.Query<int>("essential") == 1 ? 1 : 0,
					"desc", row.Query<string>("condition_desc"),
					"property_desc", row.Query<string>("property_desc"),
					"amount", row.Query<int>("amount"),
					"patterns", patterns);

				if (!string.IsNullOrEmpty(row.Query<string>("condition")))
				{
					LPCValue pattern = LPCValueFactory.CreateArray();
					// The condition text is "field op value". For example, "level ge 10" becomes
					// the four-element pattern [level, COND_GE, 10, condition_desc].
					string[] pr = GameUtil.Explode(row.Query<string>("condition").Trim(), " ");
					pattern.AsArray.Add(LPCValueFactory.Create(pr[0]));

					if (pr[1] == "ge")
					{
						pattern.AsArray.Add(LPCValueFactory.Create(SubmitPropertyM.COND_GE));
					}
					else if (pr[1] == "le")
					{
						pattern.AsArray.Add(LPCValueFactory.Create(SubmitPropertyM.COND_LE));
                                        }
                                        else if (pr[1] == "ne")
                                        {
                                            pattern.AsArray.Add(LPCValueFactory.Create(SubmitPropertyM.COND_NE));
                                        }
                                        else if (pr[1] == "e")
                                        {
                                            pattern.AsArray.Add(LPCValueFactory.Create(SubmitPropertyM.COND_E));
                                        }
                                        else if (pr[1] == "g")
                                        {
                                            pattern.AsArray.Add(LPCValueFactory.Create(SubmitPropertyM.COND_G));
                                        }
                                        else if (pr[1] == "l")
                                        {
                                            pattern.AsArray.Add(LPCValueFactory.Create(SubmitPropertyM.COND_L));
                                        }

                                        pattern.AsArray.Add(LPCValueFactory.Create(Convert.ToInt32(pr[2])));
                                        pattern.AsArray.Add(LPCValueFactory.Create(row.Query<string>("condition_desc")));
                                        patterns.AsArray.Add(pattern);
                                }

                                // A script pattern has exactly two elements, [script_no, args].
                                // CheckProperty tells it apart from a four-element comparison by
                                // that count. It is added after any comparison, so the comparison
                                // is tested first.
                                if (row.Query<int>("script_no") != 0)
				{
					LPCValue script = LPCValueFactory.CreateArray();
					script.AsArray.Add(LPCValueFactory.Create(row.Query<int>("script_no")));
					script.AsArray.Add(LPCRestoreString.RestoreFromString(row.Query<string>("script_arg")));
					patterns.AsArray.Add(script);
				}

				// pos is 1-based. The array is padded with nulls up to pos, so pos "3" on an empty
				// array gives three slots, and the row is stored at element 2. Rows can therefore
				// arrive in any order.
				while (properties.AsArray.Count < Convert.ToInt32(pos))
				{
					properties.AsArray.Add(null);
				}
				properties.AsArray.Set(Convert.ToInt32(pos) - 1, property);
			}
		}

		return rules;
	}

	/// <summary>
	/// Checks every slot in order, pairing slot k with properties[k]. An empty or null submission
	/// returns a message string instead of a mapping.
	/// </summary>
	private static object checkAllProperties(Dbase rules, Property[] properties)
	{
		if (properties == null || properties.Length == 0)
		{
                    App.log.Trace("SubmitPropertyM.cs", "没有提交任何物品");
			return "没有提交任何物品";
		}

		LPCValue entities = rules.Query("properties");
		// Pads the submission with nulls so that each slot has a partner. Missing objects then
		// fall under the essential rule in CheckProperty.
		if (entities != null && entities.AsArray.Count > properties.Length)
		{
			List<Property> list = new List<Property>(properties);
			for (int i = 0; i < (entities.AsArray.Count - properties.Length); i++)
			{
				list.Add(null);
			}
			properties = list.ToArray();
		}

		object ret;

		int idx = 0;
		foreach (LPCValue ent in entities.AsArray.Values)
		{
			// idx is incremented inside the call, so the "index" written on failure is already
			// 1-based. A failure on the first slot reports 1.
			ret = CheckProperty(new Dbase(ent.AsMapping), properties[idx++]);
			if (ret != null && ret is LPCValue)
			{
				(ret as LPCValue).AsMapping["index"] = LPCValueFactory.Create(idx);
				return ret;
			}
		}

        ret = true;
        // The whole-rule script runs only after every slot passes, and its result is returned as
        // is. Check treats it as success only if it is bool true.
        if (rules.Query("script_no", 0) != 0)
            ret = ScriptM.Invoke(rules.Query("script_no", 0), rules.Query("script_arg"), properties);

        return ret;
    }

	private static Property[] ParseProperties(string properties)
	{
            List<Property> list = new List<Property>();
		string[] arr = GameUtil.Explode(properties, ",");
                if (arr == null || arr.Length == 0) return list.ToArray();

		foreach (string rid in arr)
		{
                    // "0" stands for an empty position and becomes a null entry, so later objects
                    // keep their slot positions.
                    if (rid.Trim() == "0")
                    {
                        list.Add(null);
                    }
                    else
                    {
                        Property po = Rid.FindObjectByRid(rid.Trim()) as Property;
                        if (po == null)
                        {
                            return null;
                        }
                        list.Add(po);
                    }
		}

		return list.ToArray();
	}

	private static object CheckProperties(Dbase rules, Property[] properties)
	{
		return checkAllProperties(rules, properties);
	}

	private static object CheckProperties(Dbase rules, Property[] properties, int indexes)
	{
		return CheckProperties(rules, properties, new int[1] { indexes });
	}

	/// <summary>
	/// indexes holds 1-based slot numbers paired by position with properties. For indexes {2, 5},
	/// properties[0] is checked against slot 2 and properties[1] against slot 5. This path never
	/// runs the whole-rule script.
	/// </summary>
	private static object CheckProperties(Dbase rules, Property[] properties, int[] indexes)
	{
		if (indexes == null)
		{
			return CheckProperties(rules, properties);
		}

		int idx = 0;
		LPCArray entities = rules.Query("properties").AsArray;
		foreach (int i in indexes)
		{
			LPCValue exp = entities[i - 1];

			//物品与判定规则是一一对应的关系
			Property property = properties[idx++];

			object ret = CheckProperty(new Dbase(exp), property);
			if (ret != null && ret is LPCValue && (ret as LPCValue).IsMapping)
			{
				(ret as LPCValue).AsMapping["index"] = LPCValueFactory.Create(i);
				return ret;
			}
		}

		return true;
	}

	/// <summary>
	/// Returns true on success, or a mapping describing the failure. A slot with no patterns
	/// accepts anything, including no object.
	/// </summary>
	private static object CheckProperty(Dbase rule, Property property)
	{
		LPCValue entries = LPCValueFactory.CreateMapping();
		LPCValue patterns = rule.Query("patterns");
		if (patterns == null || !patterns.IsArray || patterns.AsArray.Count == 0)
		{
			return true;
		}

		/**
		 * 规则不为空, 但物品为空,
		 * 再进一步判断是否可以不使用物品来检测规则
		 */
		if (property == null)
		{
			// A missing "essential" defaults to 1, so an empty slot fails unless the rule
			// explicitly marks it as optional.
			if (rule.Query("essential", 1) == 0)
			{
				return true;
			}

			entries.AsMapping["desc"] = rule.Query("desc");
			return entries;
		}

		/**
		 * 正常逐条规则匹配
		 */
            foreach (LPCValue pattern in patterns.AsArray.Values)
            {
                if (pattern.AsArray.Count == 2)
                {
                    // The script passes unless it returns a string, which becomes the hint shown
                    // for this object.
                    object ret = ScriptM.Invoke(pattern.AsArray[0].AsInt, pattern.AsArray[1], property);
                    if (ret is string)
                    {
                        entries.AsMapping["property"] = LPCValueFactory.Create(property.GetRid());
                        entries.AsMapping["hint"] = LPCValueFactory.Create(ret as string);
                        return entries;
                    }
                }
                else
                {
                    LPCValue value = property.Query(pattern.AsArray[0].AsString);
                    LPCValue rval = pattern.AsArray[2];
                    bool succ = false;
                    switch (pattern.AsArray[1].AsInt)
                    {
                        case SubmitPropertyM.COND_GE:
                            // The ordering operators need both sides to be ints. For "level ge 10"
                            // with level 8, !(8 < 10) is false, so the check fails.
                            succ = value != null && rval != null && value.IsInt && rval.IsInt && !(value.AsInt < rval.AsInt);
                            break;
                        case SubmitPropertyM.COND_LE:
                            succ = value != null && rval != null && value.IsInt && rval.IsInt && !(value.AsInt > rval.AsInt);
                            break;
                        case SubmitPropertyM.COND_G:
                            succ = value != null && rval != null && value.IsInt && rval.IsInt && value.AsInt > rval.AsInt;
                            break;
                        case SubmitPropertyM.COND_L:
                            succ = value != null && rval != null && value.IsInt && rval.IsInt && value.AsInt < rval.AsInt;
                            break;
                        case SubmitPropertyM.COND_E:
                            // The equality operators need the field to be present, so a missing
                            // field fails both COND_E and COND_NE.
                            succ = value != null && rval != null && value.Equals(rval);
                            break;
                        case SubmitPropertyM.COND_NE:
                            succ = value != null && rval != null && !value.Equals(rval);
                            break;
                    }

                    if (!succ)
                    {
                        // The failure mapping records the object's rid, the condition text, the
                        // field, the operator code and the expected value, so a caller can explain
                        // what went wrong.
                        entries.AsMapping["property"] = LPCValueFactory.Create(property.GetRid());
                        entries.AsMapping["desc"] = pattern.AsArray[3];
                        entries.AsMapping["field"] = pattern.AsArray[0];
                        entries.AsMapping["oper"] = pattern.AsArray[1];
                        entries.AsMapping["value"] = rval;
                        return entries;
                    }
                }
            }
		return true;
	}
    }
}
