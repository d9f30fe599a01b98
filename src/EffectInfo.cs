/*
 * Holds one skill effect's settings as plain get/set properties: name, hang point and style, a
 * rotation flag, animation name, and the IsDecideEnd flag that EffectStageInfo.IsNoEffectDecideEnd
 * checks.
 */
using UnityEngine;

public class EffectInfo
{
    #region property
    public string Name {
        get { return _name; }
        set { _name = value; }
    }

    public string HungPoint {
        get { return _hungPoint; }
        set { _hungPoint = value; }
    }

    public string HungStyle {
        get { return _hungStyle; }
        set { _hungStyle = value; }
    }

    public bool NeedRotato {
        get { return _needRotato; }
        set { _needRotato = value; }
    }

    public string AnimationName {
        get { return _animationName; }
        set { _animationName = value; }
    }

	public bool IsDecideEnd {
		get { return _isDecideEnd; }
		set { _isDecideEnd = value; }
	}

	private bool _needRotato;
	private bool _isDecideEnd = false;
    /// <summary>
    /// String fields start as string.Empty, so an unset property is never null.
    /// </summary>
    private string _name = string.Empty;
    private string _hungPoint = string.Empty;
    private string _hungStyle = string.Empty;
    private string _animationName = string.Empty;

    #endregion
    #region func


    #endregion
}
