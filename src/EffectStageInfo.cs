/*
 * Collects the effects of one named skill animation stage, together with its animation name and
 * play count. The constructor fixes the stage name. EffectsInfo returns the internal list itself,
 * so callers fill it by adding to that list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 描述技能一段动画的多个特效
/// </summary>
public class EffectStageInfo
{
    #region property
    public string StageName {
        get {
            return _stage_name;
        }
    }
    public string AnimationName {
        get { return animation_name; }
        set { animation_name = value; }
    }
    public List<EffectInfo> EffectsInfo {
        get { return _effectsInfo; }
    }

    /// <summary>
    /// 播放次数.1就表示播放,0表示循环
    /// </summary>
    public int PlayCount {
        get {
            return _playCount;
        }
        set { _playCount = value; }
    }
    #endregion
    #region func
    public EffectStageInfo(string stage_name) {
        _stage_name = stage_name;
    }

	/// <summary>
	/// True when no non-null effect sets IsDecideEnd; null entries are skipped, and an empty list
	/// also gives true.
	/// </summary>
	public bool IsNoEffectDecideEnd() {
		foreach (EffectInfo ei in _effectsInfo)
		{
			if(ei == null)
				continue;
			if (ei.IsDecideEnd)
				return false;
		}
		return true;
	}
    #endregion

    #region private_method

    #endregion

    #region var

    private string _stage_name = string.Empty;
    private string animation_name = string.Empty;
    private List<EffectInfo> _effectsInfo = new List<EffectInfo>();
    private int _playCount = 1;

    #endregion
}
