//类型：新游戏玩法
using UnityEngine;
using Logic;

/// <summary>
/// Holds the animation reference; Start and Update do nothing.
/// </summary>
public class WorldMoorLoadingCtrl : MonoBehaviour {
	public WorldMoorLoadingAnim anim;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
