/*
 * Shows a level-up popup listing how each attribute grew. Show loads the prefab on first use and
 * otherwise reuses the live instance, whose Awake registers it and wires confirm and select to
 * destroy it. ShowLevelUp reports the new level to analytics. A coroutine then waits until no
 * combat scene or scene load is active and any instance reward display has closed, plays a sound
 * and builds one row per attribute. The popup destroys itself delayTime seconds after its rows
 * appear.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using static Logic.Operation;
public class LevelUPCtrl : MonoBehaviour {
	
	public static LevelUPCtrl instance;
	
	public GameObject contentPrefab;
	public CButton confirmBtn;
	
	/// <summary>
	/// Maps attribute keys to a row index, which sets each row's slide distance and delay, and to a
	/// localized name; attribute keys absent here are not shown.
	/// </summary>
	Dictionary<string, object> nameMulDic = Logic.GameUtil.NewMapping( new object[] {
		"level", Logic.GameUtil.NewMapping(new object[]{"index", 0, "name", L.LevelUPCtrl_1}),
		"damage", Logic.GameUtil.NewMapping(new object[]{"index", 1, "name", L.LevelUPCtrl_2}),
		"magic_damage", Logic.GameUtil.NewMapping(new object[]{"index", 2, "name", L.LevelUPCtrl_3}),
		"defense", Logic.GameUtil.NewMapping(new object[]{"index", 3, "name", L.LevelUPCtrl_4}),
		"magic_defense", Logic.GameUtil.NewMapping(new object[]{"index", 4, "name", L.LevelUPCtrl_5}),
		"speed", Logic.GameUtil.NewMapping(new object[]{"index", 5, "name", L.LevelUPCtrl_6}),
		"max_hp", Logic.GameUtil.NewMapping(new object[]{"index", 6, "name", L.LevelUPCtrl_7}),
		"max_tp", Logic.GameUtil.NewMapping(new object[]{"index", 7, "name", L.LevelUPCtrl_8}),
		"max_mp", Logic.GameUtil.NewMapping(new object[]{"index", 8, "name", L.LevelUPCtrl_9}),
		"rep", Logic.GameUtil.NewMapping(new object[]{"index", 9, "name", L.LevelUPCtrl_10}),
	});
    public float delayTime = 5;
	
	public static void Show(LPCValue v)
	{
		if (instance == null)
		{
			// The callback reads instance right after instantiating, so it relies on the new
			// object's Awake having already assigned it; the object stays hidden until SetContents
			// activates it.
			ResourceCtr.DownLoad("prefabs/LevelUp/LevelUp", (UnityEngine.Object prefab) => {
				GameObject obj = GameObject.Find("Model");
				GameObjectLoader.InstantiateLayer(prefab as GameObject, obj.transform);
				instance.gameObject.SetActive(false);
				instance.ShowLevelUp(v);
			});
		}
		else
		{
			instance.ShowLevelUp(v);
		}
	}
	
	#region Awake
	void Awake()
	{
		Scheduler.Call(delegate() {
			instance = this;
			DontDestroyOnLoad(gameObject);
			
			UIEventListener listener = UIEventListener.Get(gameObject);
			listener.onSelect += delegate(GameObject go, bool state) {
				Destroy(gameObject);
			};
			
			confirmBtn.ClickHandler += (GameObject sender) => {
				Destroy(gameObject);
			};
		});
	}
	#endregion

	public void ShowLevelUp(LPCValue v)
	{
		if (WebUrlM.platform2 == "kongregate")
		{
			Application.ExternalCall("QCSendKongregate", 
			    string.Format("http://stats.example/kongregate.do?gname=statisticsil&category=level&uid={0}&value={1}", WebUrlM.account, ME.user.QueryAttrib("level")));
		}
		
		Coroutine.DispatchService(_ShowLevelUp(v), gameObject);
		Sdk3rd.OnEvent("LevelUp", ME.user.QueryAttrib("level").ToString());
        ADSupport.TrackEvent("level" + ME.user.QueryAttrib("level").ToString(),"","");
        DataEyeSupport.SetLevel(ME.user.QueryAttrib("level"));
    }
	
	IEnumerator _ShowLevelUp(LPCValue v)
	{
		while (SceneM.CurrScene == "Combat" || SceneM.IsLoading)
		{
			yield return null;
		}

		yield return new WaitForMSeconds(100);
		while(InstanceReward.IsShowing) {
			yield return null;
		}
		SoundPlay.Play(SoundPlay.GetSoundFile("level_up"), false, true);
		SetContents(v);
	}
	
	void SetContents(LPCValue v)
	{
		if (v==null)
		{
			return;
		}
		// v must be a mapping holding an attrib_addon mapping of attribute key to gain; otherwise
		// nothing is shown and the popup is never activated.
		LPCValue attrib = v.AsMapping["attrib_addon"];
		if (attrib == null || !attrib.IsMapping)
		{
			return;
		}

		if (instance != null)
		{
			LevelUPContent[] levelUpContents = U3DUtil.GetComponentsInChildren<LevelUPContent>(gameObject);
			foreach(var content in levelUpContents) 
			{			
				content.gameObject.SetActive(false);
			}
		}
		foreach(var key in attrib.AsMapping.Keys)
		{
			if (!nameMulDic.ContainsKey(key) || attrib.AsMapping[key]==null)
			{
				continue;
			}
			
			GameObject go = NGUITools.AddChild(gameObject, contentPrefab);
			LevelUPContent content = go.GetComponent<LevelUPContent>();
			Dictionary<string, object> tt = (Dictionary<string, object>)nameMulDic[key];
			
			// The old value is derived as current minus gain: current damage 120 with gain 15
			// shows the name with 105, then 120.
			content.ContentFrom = string.Format("{0}  {1}", tt["name"], ME.user.QueryAttrib(key) - attrib.AsMapping[key].AsInt);
			content.ContentTo = ME.user.QueryAttrib(key).ToString();
			go.transform.localPosition = contentPrefab.transform.localPosition;
			
			go.SetActive(true);
			content.DoAction((int)tt["index"]);
		}
		gameObject.SetActive(true);
		Coroutine.DispatchService(KillSelf(), gameObject);	
	}
	
	IEnumerator KillSelf()
	{
		// delayTime is in seconds and the wait takes milliseconds, so the default 5 gives 5000 ms.
		yield return new WaitForMSeconds(1000 * delayTime);
		Destroy(gameObject);
	}
}
