/*
 * Shows the 3D model of the recruitable pet the player selects and plays its animation list. A
 * selection event stores the pet, sets the style sprite and starts an asynchronous model load. The
 * load callback checks the stored classID so a late result for an earlier selection is dropped. A
 * coroutine keyed by this instance's id then plays each animation in turn and finishes on the idle
 * animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Logic.LPC;
using UnityEngine;
using Logic;

public class RecruitedPetModel : MonoBehaviour 
{
	public GameObject modelTrans;
	public GameObject model; 
	private int classID;//用于判断回调时是否仍是当前宠物
	
	public UISprite theStyle;
	public RecruitedPet pet;
	
	public RecruitedPetModel()
	{
		
	}

    /// <summary>
    /// 加载模型
    /// </summary>
	private void LoadModel(int classID)
	{
		// The class id is stored before loading starts so the callback can tell whether it still
		// matches the current selection.
		this.classID = classID ;
		DestroyModel ();		
		string prefabName = ModelM.GetModelByClassID (classID);
		PhoneTool.LoadModel (prefabName, delegate(UnityEngine.Object prefab) {
				//这是异步，可能已经点别的去所以动画的list就不是这个宠物的list，也可能做完动作的回调执行完了（这种概率极小）
				if (modelTrans == null || this.classID != classID) return;
				// Destroys again inside the callback, since another load may have placed a model
				// after the first destroy.
				DestroyModel ();
                model = GameObjectLoader.InstantiateLayer(prefab as GameObject, modelTrans.transform);
				ModelM.SetupDefaultEquip (model, ModelM.GetModelInfo (classID, ModelM.GetModelID (classID)));
				if (model != null ) 
				{
					List <string> animList = PetRecruitM.GetPetAnimNameList(pet.ID);
					//停止一切，如果在做什么。
					Coroutine.Stop (GetInstanceID().ToString ());
					Coroutine.DispatchService (PlayAnimations (animList), gameObject, null, GetInstanceID().ToString ());
				}
		});
	}

    /// <summary>
    /// 销毁模型
    /// </summary>
	public void DestroyModel()
	{
		if (model != null) 
		{
			GameObject.Destroy (model);    
		}
		model = null;
	}
	
    /// <summary>
    /// 设置图标
    /// </summary>
	private void SetPetStyle(RecruitedPetSlot sender)
	{
		if (theStyle != null) 
		{
			int petStyle = sender.Pet.GetThePetStyle();
			theStyle.gameObject.SetActive(true);
			// Four styles map to sprites; any other style hides the icon.
			if (petStyle.Equals(PetFrameM.STYLE_MIN))
			{
				theStyle.spriteName = PetFrameM.SPRITE_MIN;
			} 
			else if (petStyle.Equals(PetFrameM.STYLE_KUANG)) 
			{
				theStyle.spriteName = PetFrameM.SPRITE_KUANG;
			}
			else if (petStyle.Equals(PetFrameM.STYLE_CAN))
			{
				theStyle.spriteName = PetFrameM.SPRITE_CAN;
			}
			else if (petStyle.Equals(PetFrameM.STYLE_SHENG))
			{
				theStyle.spriteName = PetFrameM.SPRITE_SHENG;
			}
			else
			{
				theStyle.gameObject.SetActive(false);
			}
			if (theStyle != null && theStyle.gameObject.activeInHierarchy)
			{
				theStyle.MakePixelPerfect();                                
			}
			
		}
	}

	//接收选择后的事件
	private void OnPetSelectedEventHandler(RecruitedPetSlot sender)
	{
		// Selecting the same pet again does nothing, so the model is not reloaded.
		if (pet != null && pet.ID == sender.Pet.ID)
		{
			return;
		}
		pet = sender.Pet;
		
		SetPetStyle (sender);
		LoadModel (sender.Pet.PetClassID);	
	}
	
	IEnumerator PlayAnimations (List <string> animList)
	{
		AnimationPlay ap = model.GetComponent <AnimationPlay>();
		foreach (string animName in animList) 
		{
			if (model != null)
			{
				//可能执行一半换模型了，这个时候model还非空就要监测
				ap = model.GetComponent <AnimationPlay>();
				if (ap != null) 
				{
					// Animations the model lacks are skipped. Each one that exists is polled every
					// frame until it stops playing.
					if (!ap.Exist (animName)) { continue; }
					ap.Play (animName, 0.1f);
					while (ap != null && ap.IsPlaying) { yield return null; }
				}
			}
		}//最后回到待机动画
		// The idle name comes from the currently stored pet's class.
		string idle = ModelM.GetIdleNameByClassID (pet.PetClassID);
		if (ap != null) 
		{
			ap.Play (idle); 
		}
	}
}
