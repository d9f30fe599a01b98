/*
 * Wraps an object's skills mapping of skill id to level. GetAllSkills returns that mapping, or an
 * empty one when it is missing or not a mapping. GetFixedSkill returns a skill's level, or 0 when
 * the entry is absent or not an int.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 对象学会的技能：数据库 skills 下 技能编号 → 等级
    /// </summary>
    public class SkillTable
    {
        Property owner;

        public SkillTable(Property owner)
        {
            this.owner = owner;
        }

        public LPCMapping GetAllSkills()
        {
            LPCValue v = owner.Query("skills");
            return v != null && v.IsMapping ? v.AsMapping : new LPCMapping();
        }

        public int GetFixedSkill(int skillId)
        {
            LPCValue v = GetAllSkills()[skillId];
            return v != null && v.IsInt ? v.AsInt : 0;
        }
    }
}
