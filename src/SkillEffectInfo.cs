/*
 * Owns one EffectStageInfo for each of seven skill stages, each created with its stage name.
 * GetEffectStageInfoByName returns the stored instance for a name, so effects added to it stay
 * with this object; unknown names give null.
 */
using UnityEngine;

public class SkillEffectInfo
{
    #region property
    private EffectStageInfo _prepare = new EffectStageInfo("prepare");
    private EffectStageInfo _before_attack = new EffectStageInfo("before_attack");
    private EffectStageInfo _attack = new EffectStageInfo("attack");
    private EffectStageInfo _hit_and_after_attack = new EffectStageInfo("hit_and_after_attack");
    private EffectStageInfo _attack_back = new EffectStageInfo("attack_back");
    private EffectStageInfo _after_back = new EffectStageInfo("after_back");
    private EffectStageInfo _normal = new EffectStageInfo("normal");
    #endregion
    #region func

	public EffectStageInfo GetEffectStageInfoByName(string stage_name)
	{
		switch (stage_name)
		{
		    case "prepare":
				return _prepare;
		    case "before_attack":
				return _before_attack;
		    case "attack":
				return _attack;
		    case "hit_and_after_attack":
				return _hit_and_after_attack;
		    case "attack_back":
				return _attack_back;
		    case "after_back":
				return  _after_back;
		    case "normal":
				return _normal;
		}
		return null;
	}


	public EffectStageInfo[] Stages {
		// Builds a new array on each read, in stage order from prepare to normal, holding the same
		// instances as the fields.
		get {
			return new EffectStageInfo[] {
				_prepare,
				_before_attack,
				_attack,
				_hit_and_after_attack,
				_attack_back,
				_after_back,
				_normal
			};
		}
	}
    #endregion
}
