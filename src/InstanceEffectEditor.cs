/*
 * Stores effect placements as strings of the form "path&x#y#z&rx#ry#rz&sx#sy#sz". Save turns the
 * child InstanceEffectPath markers into such strings and deletes the markers. Show runs once, and
 * only on high-end devices with effects enabled; it downloads each effect and instantiates it
 * under this transform with the stored local position, rotation and scale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;


[ExecuteInEditMode]
public class InstanceEffectEditor : MonoBehaviour
{
	[SerializeField]
	public string[] effects;				//特效路径

	/// <summary>
	/// Set even when effects are disabled, so turning them on later does not load them through
	/// Show.
	/// </summary>
	private bool bShow = false;				//已经加载

	//显示
	public void Show()
	{
		if (bShow) {
			return;
		}
		bShow = true;

		//屏蔽特效
		if (PhoneTool.IsHigh && Logic.GameSetting.showEffect) {
			
			//加载
			foreach (string effect in effects) {
				AddEffect (effect);
			}

		}
	}

	//保存到组件
	public void Save()
	{
		List<string> paths = new List<string> ();

		//孩子结点
		foreach (InstanceEffectPath path in U3DUtil.GetComponentsInChildren<InstanceEffectPath>(gameObject) ) {

			//tmp
			string result = string.Empty;
			
			//分割
			result += string.Format ( "{0}", path.path);
			// Invariant culture keeps "." as the decimal mark in every locale, which matches the
			// parsing in AddEffect.
			result += string.Format ( CultureInfo.InvariantCulture, "&{0}#{1}#{2}", path.gameObject.transform.localPosition.x, path.gameObject.transform.localPosition.y, path.gameObject.transform.localPosition.z );
			result += string.Format ( CultureInfo.InvariantCulture, "&{0}#{1}#{2}", path.gameObject.transform.localEulerAngles.x, path.gameObject.transform.localEulerAngles.y, path.gameObject.transform.localEulerAngles.z );
			result += string.Format ( CultureInfo.InvariantCulture, "&{0}#{1}#{2}", path.gameObject.transform.localScale.x, path.gameObject.transform.localScale.y, path.gameObject.transform.localScale.z );
			paths.Add( result );

			//孩子删除
			DestroyImmediate( path.gameObject, true );
		}

		//赋值
		effects = paths.ToArray ();
	}

	//添加节点
	private void AddEffect( string node ) {
		// Expects four "&" parts with three "#" numbers each. For example,
		// "fx/a&1#2#0&0#0#90&1#1#1" gives position (1,2,0), a 90° z rotation and unit scale.
		string[] items = Logic.GameUtil.Explode(node, "&");
		
		//ob
		string effect = items [0];
		
		//pos
		string[] pp = Logic.GameUtil.Explode(items [1], "#");
		Vector3 pos = new Vector3 ( System.Convert.ToSingle( pp[0], CultureInfo.InvariantCulture ), System.Convert.ToSingle( pp[1], CultureInfo.InvariantCulture ), System.Convert.ToSingle( pp[2], CultureInfo.InvariantCulture ) );
		
		//axes
		pp = Logic.GameUtil.Explode(items [2], "#");
		Vector3 rotate = new Vector3 ( System.Convert.ToSingle( pp[0], CultureInfo.InvariantCulture ), System.Convert.ToSingle( pp[1], CultureInfo.InvariantCulture ), System.Convert.ToSingle( pp[2], CultureInfo.InvariantCulture ) );
		
		//scale
		pp = Logic.GameUtil.Explode(items [3], "#");
		Vector3 scale = new Vector3 ( System.Convert.ToSingle( pp[0], CultureInfo.InvariantCulture ), System.Convert.ToSingle( pp[1], CultureInfo.InvariantCulture ), System.Convert.ToSingle( pp[2], CultureInfo.InvariantCulture ) );

		ResourceCtr.DownLoad (effect, new ResourceCtr.DownLoadHook (delegate(UnityEngine.Object ob) {
			
			//防止Destroy
			if( this == null ){
				return;
			}

			//克隆
			GameObject newOb = GameObjectLoader.InstantiateLayer( ob as GameObject, transform );
			if( newOb == null  ){
				return;
			}

			//默认层
			if( newOb.layer == LayerMask.NameToLayer ( "Default" ) ){
				ModelM.SetGameObjectLayer( newOb, LayerMask.NameToLayer( "map" ) );
			}

			//设置位置
			newOb.transform.localPosition= pos;
			
			//旋转
			newOb.transform.localEulerAngles = rotate;
			
			//缩放
			newOb.transform.localScale = scale;
			
		}), ResourceCtr.PRIORITY.LOW, 0);
	}
}
