/*
 * Drives one room tile on a task-instance map. The room number is parsed from the GameObject name,
 * and the room's bounding rectangle is recomputed only in edit mode. At run time the room is shown
 * or hidden by CheckActive and Show/Hide, and it spawns a monster model and a flag or treasure
 * marker from the room's visible data. Clicks on the room, monster or marker all go through
 * MoveTo. Awake wires the clicks, hover and the reward-dialog event. Show calls UpdateEffect and
 * UpdateMonster, which share the flag, monsterNpc and blockOb fields with the reward and hover
 * handlers that later animate or remove them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TaskInstanceRoom : MonoBehaviour
{
	/// <summary>
	/// Maps crystal appearance keys to asset names. UpdateEffect and OnConfirmRewardEventHandler
	/// use it as a membership test, and UpdateEffect also builds paths from the value. For example,
	/// "red_crystal" loads "model_textures/ef_ui_025_red" and "EffectPrefabs/ef_ui_025_red".
	/// </summary>
	static public Dictionary<string, object> abyssTreasure = Logic.GameUtil.NewMapping(
		new object[] 
		{
			"white_crystal", "ef_ui_025_white",
			"black_crystal", "ef_ui_025_black",
			"red_crystal", "ef_ui_025_red",
			"blue_crystal", "ef_ui_025_blue",
			"yellow_crystal", "ef_ui_025_yellow",
			"violet_crystal", "ef_ui_025_purple",
		});

	/// <summary>
	/// Holds every abyssTreasure key plus "devil_metal", so the lookup in MoveTo cannot miss for
	/// any appearance its condition accepts. "devil_metal" is not in abyssTreasure, so UpdateEffect
	/// gives it the generic InstanceFlag marker.
	/// </summary>
	static public Dictionary<string, object> abyssTreasureNames = Logic.GameUtil.NewMapping(
		new object[] 
		{
			"white_crystal", L.TaskInstanceRoom_1,
			"black_crystal", L.TaskInstanceRoom_2,
			"red_crystal", L.TaskInstanceRoom_3,
			"blue_crystal", L.TaskInstanceRoom_4,
			"yellow_crystal", L.TaskInstanceRoom_5,
			"violet_crystal", L.TaskInstanceRoom_6,
			"devil_metal", L.TaskInstanceRoom_10,
		});

	/// <summary>
	/// -1 means the name has not been parsed yet.
	/// </summary>
	private int _rno = -1;
	public int rno
	{
		get
		{
			if (_rno == -1)
			{
				// The object's name must be the room number, such as "12". A non-numeric name
				// makes Convert.ToInt32 throw a FormatException on first access.
				_rno = System.Convert.ToInt32(name);
			}
			return _rno;
		}
	}

	/// <summary>
	/// x, y, W and H are the room's world-space bounds. They are written only by the edit-mode
	/// Update, so at run time CheckActive reads whatever values were saved.
	/// </summary>
	public float x;
	public float y;
	public float W;
	public float H;
	/// <summary>
	/// When true, Start attaches the ef_map_001 effect and UpdateEffect never creates a flag for
	/// this room.
	/// </summary>
	public bool isExist = false;
	public bool debug = false;

	public GameObject mask;
	public GameObject monsterNpc;
	private GameObject blockOb;
	/// <summary>
	/// Makes the next Show play the drop animation. _DropAni clears it afterwards, so the animation
	/// plays once.
	/// </summary>
	public bool playAni = false;
	/// <summary>
	/// Value CheckActive returns for an on-screen room while the newbie flow is active.
	/// </summary>
	public bool newbieShow = false;
	private bool bHover = false;
	public GameObject flag;

	/// <summary>
	/// Static, so it is shared by every room. Each of "rainbow", "blast" and "petal" is attached by
	/// ShowRainBowEffect at most once across all instances.
	/// </summary>
	private static List<string> rainbowEffect = new List<string>();

	/// <summary>
	/// Moves the player only if CheckMove(false) allows it and no other monster blocks this room. A
	/// blocked room shows an alert instead of moving.
	/// </summary>
	public void MoveTo(Vector3 pos, bool bCombat)
	{
		if(!TaskInstanceUserMoveController.CheckMove(false))
			return;

		Logic.Dbase dbase = Logic.TaskInstanceM.GetPreMonster(rno);

		// 如果是财宝副本，由于可能带入商店防具，需要检查防具合法性
		if (dbase != null && Logic.TaskInstanceM.IsTreasureInstanceRoom() && dbase.Query("appearance", string.Empty) == "equipment")
		{
			// An empty result from GetFreePos(1) means the baggage has no free slot. The move is
			// then refused before any blocking check.
			if (Logic.ME.user.baggage.GetFreePos(1) == "")
			{
				MessageM.ShowMessage(L.TaskInstanceRoom_7);

				return;
			}
		}

		// GetPreMonster returning data different from this room's own visible data means another
		// monster stands in front. Null, or the room's own monster, falls through to the move.
		if (dbase != null && dbase != Logic.TaskInstanceM.GetVisibleData(rno))
		{
			// Crystal and "devil_metal" appearances are named through abyssTreasureNames; every
			// other blocker is named by its "name" field.
			if (dbase.Query("appearance") != null && (abyssTreasure.ContainsKey(dbase.Query("appearance").AsString) || dbase.Query("appearance").AsString == "devil_metal"))
			{
				App.alart.Show(string.Format(L.TaskInstanceRoom_8, abyssTreasureNames[dbase.Query("appearance").AsString].ToString()));
			}
			else
			{
				App.alart.Show(string.Format(L.TaskInstanceRoom_9, dbase.Query("name", string.Empty)));
			}
		}
		else
		{
			TaskInstanceUserMoveController.MoveTo(rno, pos, bCombat);
		}
	}

	/// <summary>
	/// Every CButton under the room routes clicks to MoveTo and hover changes to the hover effect.
	/// All of this setup is passed to Scheduler.Call as one delegate.
	/// </summary>
	void Awake()
	{
		Scheduler.Call(delegate()
		{
		foreach (CButton button in U3DUtil.GetComponentsInChildren<CButton>(gameObject))
		{
			button.ClickHandler += delegate(GameObject sender)
			{
				//move
				Vector3 pos = UICamera.lastHit.point;
				// Flattens the UI hit point to z = 0 before it becomes the move target.
				pos.z = 0f;
				MoveTo(pos, false);
			};

			button.HoverHandler += delegate(GameObject sender, bool selected)
			{
				bHover = selected;
				
				if (bHover)
				{
					ShowHoverEffect();
				}
				else
				{
					HideHoverEffect();
				}
			};
		}

		// The event is static and holds a delegate bound to this instance, so OnDestroy must
		// remove it.
		RewardDialog.confirmBtnClicked += new RewardDialog.OnConfirmHandler(OnConfirmRewardEventHandler);

		blockOb = U3DUtil.FindChild(gameObject, "阻挡特效");

		// In edit mode the room stays visible for layout; at run time it starts hidden until Show.
		if (Application.isPlaying)
		{
			Hide();
		}
		});
	}

	void OnDestroy()
	{
		// A new delegate for the same method and target compares equal, so this removes the
		// handler added in Awake.
		RewardDialog.confirmBtnClicked -= new RewardDialog.OnConfirmHandler(OnConfirmRewardEventHandler);
	}

	void Start()
	{
		Scheduler.Call(delegate()
		{
		if (isExist)
		{
			ResourceCtr.DownLoad("EffectPrefabs/ef_map_001", delegate(UnityEngine.Object prefab)
			{
				// A destroyed Unity object compares equal to null, so a room destroyed while the
				// download ran is skipped.
				if (this == null)
					return;

				GameObject model=GameObjectLoader.Instantiate(prefab as GameObject, U3DUtil.FindChild(gameObject, "传送光效挂载点").transform);

				ModelM.SetGameObjectLayer(model, LayerMask.NameToLayer("Player"));

				// The transforms are applied to the mount-point parent, not the model. It is moved
				// to the room's first arrest point, turned 180° about Y and scaled by 102.4.
				model.transform.parent.position = TaskInstanceArrestPoint.GetPoints(rno)[0];
				model.transform.parent.localEulerAngles = new Vector3(0, 180f, 0);
				model.transform.parent.localScale = new Vector3(102.4f, 102.4f, 102.4f);
			});
		}
		});
	}

	/// <summary>
	/// Runs only in the editor outside play mode. It recomputes the union rectangle of all
	/// InstanceTextureLoader and UISprite children, then prepares child colliders and clears the
	/// mount point.
	/// </summary>
	void Update()
	{
		if (Application.isPlaying)
		{
			return;
		}

		int child_flag = 0;
		float x_min = 0;
		float y_min = 0;
		float x_max = 0;
		float y_max = 0;
		// texture
		foreach (InstanceTextureLoader texture in U3DUtil.GetComponentsInChildren<InstanceTextureLoader>(gameObject))
		{
			// Texture x and y are centres. For example, x = 100 with w = 40 spans 80 to 120.
			float tex_x = texture.x - texture.w / 2;
			float tex_y = texture.y - texture.h / 2;
			float tex_w = texture.w;
			float tex_h = texture.h;

			// child_flag seeds the bounds from the first element found. With no children at all,
			// x, y, W and H all become 0.
			if (child_flag == 0)
			{
				x_min = tex_x;
				x_max = tex_x + tex_w;
				y_min = tex_y;
				y_max = tex_y + tex_h;

				child_flag++;
			}
			else
			{
				x_min = (tex_x < x_min) ? tex_x : x_min;
				y_min = (tex_y < y_min) ? tex_y : y_min;
				x_max = (tex_x + tex_w > x_max) ? (tex_x + tex_w) : x_max;
				y_max = (tex_y + tex_h > y_max) ? (tex_y + tex_h) : y_max;
			}
		}

		// sprite
		foreach (UISprite sprite in U3DUtil.GetComponentsInChildren<UISprite>(gameObject))
		{
			// A sprite's lossyScale is used as its size and its position as its centre. A sprite
			// at 130 with scale 20 spans 120 to 140, so together with the texture above the result
			// is x = 80, W = 60.
			float spr_w = sprite.transform.lossyScale.x;
			float spr_h = sprite.transform.lossyScale.y;

			float spr_x = sprite.transform.position.x - spr_w / 2;
			float spr_y = sprite.transform.position.y - spr_h / 2;

			if (child_flag == 0)
			{
				x_min = spr_x;
				x_max = spr_x + spr_w;
				y_min = spr_y;
				y_max = spr_y + spr_h;

				child_flag++;
			}
			else
			{
				x_min = (spr_x < x_min) ? spr_x : x_min;
				y_min = (spr_y < y_min) ? spr_y : y_min;
				x_max = (spr_x + spr_w > x_max) ? (spr_x + spr_w) : x_max;
				y_max = (spr_y + spr_h > y_max) ? (spr_y + spr_h) : y_max;
			}
		}

		x = x_min;
		y = y_min;
		W = x_max - x_min;
		H = y_max - y_min;

		if (debug)
		{
			Debug.DrawLine(new Vector3(x_min, y_min, 0), new Vector3(x_min, y_max, 0), Color.gray);
			Debug.DrawLine(new Vector3(x_min, y_max, 0), new Vector3(x_max, y_max, 0), Color.gray);
			Debug.DrawLine(new Vector3(x_max, y_max, 0), new Vector3(x_max, y_min, 0), Color.gray);
			Debug.DrawLine(new Vector3(x_max, y_min, 0), new Vector3(x_min, y_min, 0), Color.gray);
		}

		// Gives every child collider a CButton, which Awake then hooks for clicks and hover.
		foreach (Collider col in U3DUtil.GetComponentsInChildren<Collider>(gameObject))
		{
			if (col.GetComponent<CButton>() == null)
			{
				col.gameObject.AddComponent<CButton>();
			}
		}

		// Removes everything under the mount point on each edit-mode update, so objects placed
		// there by Start or UpdateEffect do not stay outside play mode.
		foreach (Transform child in U3DUtil.FindChild(gameObject, "传送光效挂载点").transform)
		{
			DestroyImmediate(child.gameObject);
		}
	}

	public void Init()
	{
		mask = GameObject.Find("Map/格子遮罩(整体)/格子元素/" + name);
	}

	public bool CheckActive(Vector3 center)
	{
		// The half-extents of the view derive from a 768-unit base height, the root scale and the
		// screen aspect. With scale 1 on a 1024×768 screen, v_w = 512 and v_h = 384. The float
		// operands keep the aspect division fractional.
		float v_w = transform.root.localScale.x * 768f * Screen.width / Screen.height / 2;
		float v_h = transform.root.localScale.y * 768f / 2;

		//                     s----------e (camera)
		// s -----e ( instance)    ||
		//                        x----------y (current screen area)
		if (x + W < center.x - v_w || x > center.x + v_w)
			return false;

		// The room is rejected only when its rectangle lies entirely outside the view on either
		// axis.
		if (y + H < center.y - v_h || y > center.y + v_h)
			return false;

		// 新手处理
		if (SceneM.CurrScene == "Newbie" || NewBie.Step < 380)
		{
			// The newbie override applies only after the overlap test passes, and only in the
			// "Newbie" scene or before step 380.
			return newbieShow;
		}

		return true;
	}

	public void Show()
	{
		// The refresh runs even when the room is already active, so a repeated Show still updates
		// the monster and marker.
		UpdateEffect();
		UpdateMonster();

		if (gameObject.activeInHierarchy)
		{
			return;
		}

		gameObject.SetActive(true);

		if (GetComponentInChildren<InstanceEffectEditor>() != null)
		{
			GetComponentInChildren<InstanceEffectEditor>().Show();
		}

		if (mask != null && !mask.activeInHierarchy)
		{
			mask.SetActive(true);

			foreach (InstanceTextureLoader texture in U3DUtil.GetComponentsInChildren<InstanceTextureLoader>(mask))
			{
				texture.Show();
			}
		}
		
		foreach (InstanceTextureLoader texture in U3DUtil.GetComponentsInChildren<InstanceTextureLoader>(gameObject))
		{
			texture.Show();
		}

		// 重设变换
		foreach (InstanceRoomAni roomAni in U3DUtil.GetComponentsInChildren<InstanceRoomAni>(gameObject))
		{
			roomAni.ResetPos();
		}

		// With the animation, the refresh waits for _DropAni's finally block. Without it, the room
		// refreshes again now that it is active.
		if (playAni)
		{
			Coroutine.DispatchService(_DropAni(), gameObject, null, string.Empty);
		}
		else
		{
			UpdateEffect();
			UpdateMonster();
		}
	}

	/// <summary>
	/// Initialises and starts every InstanceRoomAni, plays the sound of only the first one, then
	/// yields until each has stopped playing.
	/// </summary>
	private IEnumerator _DropAni()
	{
		try
		{
			foreach (InstanceRoomAni roomAni in U3DUtil.GetComponentsInChildren<InstanceRoomAni>(gameObject))
			{
				roomAni.Init();
			}

			foreach (InstanceRoomAni roomAni in U3DUtil.GetComponentsInChildren<InstanceRoomAni>(gameObject))
			{
				roomAni.Play();
			}

			if (U3DUtil.GetComponentsInChildren<InstanceRoomAni>(gameObject).Length > 0)
			{
				U3DUtil.GetComponentsInChildren<InstanceRoomAni>(gameObject)[0].PlaySound();
			}

			foreach (InstanceRoomAni roomAni in U3DUtil.GetComponentsInChildren<InstanceRoomAni>(gameObject))
			{
				while (roomAni.isPlaying == true)
				{
					yield return null;
				}
			}
		}
		finally
		{
			// A finally block runs on completion or when the iterator is disposed, so playAni is
			// cleared and the room refreshed either way.
			playAni = false;

			UpdateEffect();
			UpdateMonster();
		}
	}

	public void Hide()
	{
		// Hide only deactivates objects. monsterNpc is kept, and UpdateMonster reactivates it.
		gameObject.SetActive(false);

		if (mask != null)
			mask.SetActive(false);

		if (monsterNpc != null)
			monsterNpc.SetActive(false);
	}

	public void LightOn()
	{
		// LightOn and LightOff do nothing for an inactive room or in the "Newbie" scene. When they
		// act, they apply to both the room and its monster.
		if (!gameObject.activeInHierarchy)
			return;

		if (SceneM.CurrScene == "Newbie")
			return;

		InstanceGrayCtr.StopGray(gameObject);

		if (monsterNpc != null)
		{
			InstanceGrayCtr.StopGray(monsterNpc);
		}
	}

	public void LightOff()
	{
		if (!gameObject.activeInHierarchy)
			return;

		if (SceneM.CurrScene == "Newbie")
			return;

		InstanceGrayCtr.StartGray(gameObject);

		if (monsterNpc != null)
		{
			InstanceGrayCtr.StartGray(monsterNpc);
		}
	}

	private void UpdateMonster()
	{
		Logic.Dbase dbase = Logic.TaskInstanceM.GetVisibleData(rno);

		// No data, fighted == 1 or class_id 0 means there is no monster to show. Any existing
		// model is destroyed and the block effect is hidden.
		if (dbase == null || dbase.Query("fighted", 0) == 1 || dbase.Query("class_id", 0) == 0)
		{
			if (monsterNpc != null)
			{
				Destroy(monsterNpc);
			}

			if (blockOb != null)
			{
				blockOb.SetActive(false);
			}

			return;
		}

		if (monsterNpc == null)
		{
			// 增加点击
			if (!Logic.GameSetting.FullClient)
			{
				// Without the full client, a temp_model placeholder is created at once so the room
				// has a clickable monster while the real model loads.
				GameObject prefab = BuiltinResourceM.Get("temp_model") as GameObject;
				// The parent of the created NPC transform is stored, so monsterNpc refers to the
				// container object.
				monsterNpc = NpcGO.Create(dbase, GameObject.Find("模型/怪物模型").transform, prefab).transform.parent.gameObject;
				ModelM.SetGameObjectLayer(monsterNpc, LayerMask.NameToLayer("Player"));

				BoxCollider collider = monsterNpc.GetComponentInChildren<BoxCollider>();
				
				if (collider != null)
				{
					CButton button = collider.gameObject.AddComponent<CButton>();
					// A click moves to the first child of the "驻点" child. If that child is missing
					// or empty, the click is ignored.
					button.ClickHandler += delegate(GameObject sender)
					{
						GameObject zhudian = U3DUtil.FindChild(gameObject, "驻点");
						
						if (zhudian != null && zhudian.transform.childCount > 0)
						{
							Vector3 pos = zhudian.transform.GetChild(0).position;
							pos.z = 0f;
							MoveTo(pos, false);
						}
					};
				}
			}

			string modelId = ModelM.GetModelByClassID(dbase.Query("class_id", 0));
			
			// 读取模型
			PhoneTool.LoadModel(modelId, delegate(UnityEngine.Object prefab)
			{
				if (this == null || prefab as GameObject == null)
					return;

				if (monsterNpc != null)
					DestroyImmediate(monsterNpc);

				monsterNpc = NpcGO.Create(dbase, GameObject.Find("模型/怪物模型").transform, prefab as GameObject).transform.parent.gameObject;
				ModelM.SetGameObjectLayer(monsterNpc, LayerMask.NameToLayer("Player"));

				BoxCollider collider = monsterNpc.GetComponentInChildren<BoxCollider>();
					
				if (collider != null)
				{
					CButton button = collider.gameObject.AddComponent<CButton>();
					button.ClickHandler += delegate(GameObject sender)
					{
						GameObject zhudian = U3DUtil.FindChild(gameObject, "驻点");
							
						if (zhudian != null && zhudian.transform.childCount > 0)
						{
							Vector3 pos = zhudian.transform.GetChild(0).position;
							pos.z = 0f;
							MoveTo(pos, false);
						}
					};
				}
			});
		}
		else
		{
			// An existing model is reused; it was only deactivated by Hide.
			monsterNpc.SetActive(true);
		}

		// 有前置怪物显示阻挡特效
		if (blockOb != null)
		{
			// The block effect is shown whenever the pre-monster is not this room's own monster,
			// including when GetPreMonster returns null.
			if (Logic.TaskInstanceM.GetPreMonster(rno) == dbase)
			{
				blockOb.SetActive(false);
			}
			else
			{
				blockOb.SetActive(true);
			}
		}
	}

	private void UpdateEffect()
	{
		// Room type 3 never gets a marker.
		int room_type = Logic.InstanceM.GetRoomType(rno);
		
		Logic.Dbase data = Logic.TaskInstanceM.GetVisibleData(rno);

		if (data == null) return;

		if (data != null && data.Query("appearance") == null)
		{
			return;
		}
		
		// A marker is created only while flag is null and the room is unfought. Because Show calls
		// this twice, two downloads can be in flight at once. Each callback rechecks flag != null,
		// so the first to finish creates the marker and the other returns.
		if (flag == null && Logic.TaskInstanceM.GetVisibleData(rno) != null && Logic.TaskInstanceM.GetVisibleData(rno).Query("fighted", 0) == 0 &&
		    room_type != 3 && !isExist)
		{
			// The marker depends on the appearance. A crystal key gets the ef_ui_025 chest, "map"
			// gets the treasure model, and anything else gets the InstanceFlag prefab.
			if (!string.IsNullOrEmpty(data.Query("appearance").AsString) && abyssTreasure.ContainsKey(data.Query("appearance").AsString))
			{
				ResourceCtr.DownLoad("EffectPrefabs/ef_ui_025", delegate(UnityEngine.Object prefab)
				{
					if (this == null || !gameObject.activeInHierarchy || flag != null)
						return;

					flag = GameObjectLoader.Instantiate(prefab as GameObject, U3DUtil.FindChild(gameObject, "传送光效挂载点").transform);
					ModelM.SetGameObjectLayer(flag, LayerMask.NameToLayer("mapMask"));

					flag.transform.parent.position = TaskInstanceArrestPoint.GetPoints(rno)[0];
					// After being moved to the arrest point, the parent is raised 1.4 local units
					// and scaled by 205.
					flag.transform.parent.localPosition += new Vector3(0, 1.4f, 0);
					flag.transform.parent.localScale = new Vector3(205, 205, 205);
					flag.transform.parent.localEulerAngles = Vector3.zero;

					BoxCollider collider = flag.GetComponentInChildren<BoxCollider>();

					if (collider != null)
					{
						CButton button = collider.gameObject.AddComponent<CButton>();
						
						button.ClickHandler += delegate(GameObject sender)
						{
							GameObject zhudian = U3DUtil.FindChild(gameObject, "驻点");
							
							if (zhudian != null && zhudian.transform.childCount > 0)
							{
								Vector3 pos = zhudian.transform.GetChild(0).position;
								pos.z = 0f;
								MoveTo(pos, false);
							}
						};
					}

					// The texture and light effect load independently, and each callback returns
					// if the marker is already gone.
					ResourceCtr.DownLoad("model_textures/" + abyssTreasure[data.Query("appearance").AsString].ToString(), delegate(UnityEngine.Object tex)
					{
						if (this == null || !gameObject.activeInHierarchy || flag == null)
							return;

						flag.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture = tex as Texture;
					}, ResourceCtr.PRIORITY.NORMAL, 0);

					ResourceCtr.DownLoad("EffectPrefabs/" + abyssTreasure[data.Query("appearance").AsString].ToString(), delegate(UnityEngine.Object effect)
					{
						if (this == null || !gameObject.activeInHierarchy || flag == null)
							return;
						
						GameObject lightOb = GameObjectLoader.InstantiateLayer(effect as GameObject, flag.transform);
						// AttachLightEffect later finds and removes this object by the name
						// "lightEffect".
						lightOb.name = "lightEffect";
					}, ResourceCtr.PRIORITY.NORMAL, 0);
				});
			}
			else if (data.Query("appearance").AsString == "map")
			{
				PhoneTool.LoadModel("m_npc_Treasure", delegate(UnityEngine.Object prefab)
				{
					if (this == null || !gameObject.activeInHierarchy || flag != null)
						return;
					
					flag = GameObjectLoader.Instantiate(prefab as GameObject, U3DUtil.FindChild(gameObject, "传送光效挂载点").transform);
					ModelM.SetGameObjectLayer(flag, LayerMask.NameToLayer("mapMask"));
					
					flag.transform.parent.position = TaskInstanceArrestPoint.GetPoints(rno)[0];
					flag.transform.parent.localPosition += new Vector3(0, -70f, 0);
					flag.transform.parent.localScale = new Vector3(300, 300, 300);
					flag.transform.parent.localEulerAngles = Vector3.zero;

					// 旗帜特效
					EffectHintTool.Get(flag).AttachEffect("EffectPrefabs/ef_flag_02", flag.transform, new Vector3(0f, 0.5f, -19), new Vector3(1f, 0.5f, 1));

					UnityEngine.Animation ani = flag.gameObject.GetComponent<UnityEngine.Animation>();

					if (ani != null && ani.GetClip("idle") != null)
					{
						ani["idle"].wrapMode = WrapMode.Loop;
						ani.Play("idle");
					}

					BoxCollider collider = flag.GetComponentInChildren<BoxCollider>();
					
					if (collider != null)
					{
						CButton button = collider.gameObject.AddComponent<CButton>();
						
						button.ClickHandler += delegate(GameObject sender)
						{
							GameObject zhudian = U3DUtil.FindChild(gameObject, "驻点");
							
							if (zhudian != null && zhudian.transform.childCount > 0)
							{
								Vector3 pos = zhudian.transform.GetChild(0).position;
								pos.z = 0f;
								MoveTo(pos, false);
							}
						};
					}

					//闭眼装备
					IRow model = ModelM.GetModelInfo(992);
					// Dresses the treasure model with the body and body_texture of model info row
					// 992.
					EquipModelM.EquipClothes(model.Query<string>("body"), model.Query<string>("body_texture"), flag);
				});
			}
			else
			{
				ResourceCtr.DownLoad("EffectPrefabs/InstanceFlag", delegate(UnityEngine.Object prefab)
				{
					if (this == null || !gameObject.activeInHierarchy || flag != null)
						return;

					flag = GameObjectLoader.Instantiate(prefab as GameObject, U3DUtil.FindChild(gameObject, "传送光效挂载点").transform);
					ModelM.SetGameObjectLayer(flag, LayerMask.NameToLayer("mapMask"));

					flag.transform.parent.position = TaskInstanceArrestPoint.GetPoints(rno)[0];
					flag.transform.parent.localPosition += new Vector3(0, -280f, 0);
					flag.transform.parent.localScale = new Vector3(205, 205, 205);
					flag.transform.parent.localEulerAngles = Vector3.zero;

					BoxCollider collider = flag.GetComponentInChildren<BoxCollider>();

					if (collider != null)
					{
						CButton button = collider.gameObject.AddComponent<CButton>();
						
						button.ClickHandler += delegate(GameObject sender)
						{
							GameObject zhudian = U3DUtil.FindChild(gameObject, "驻点");
							
							if (zhudian != null && zhudian.transform.childCount > 0)
							{
								Vector3 pos = zhudian.transform.GetChild(0).position;
								pos.z = 0f;
								MoveTo(pos, false);
							}
						};
					}
					
					// The InstanceFlag marker is revealed and given its treasure kind by
					// DelayShowFlag.
					Coroutine.DispatchService(DelayShowFlag(), gameObject, null, string.Empty);
				});
			}
		}
	}

	/// <summary>
	/// Attaches "rainbow" and "blast" at once and "petal" after the WaitForMSeconds(2800) pause.
	/// The static rainbowEffect list keeps each from being added twice.
	/// </summary>
	private IEnumerator ShowRainBowEffect(GameObject effectPos)
	{
		if (effectPos == null)
			yield break;

		if (!rainbowEffect.Contains("rainbow"))
		{
			EffectHintTool.Get(effectPos).AddEffects("EffectPrefabs/ef_rainbow", effectPos.transform);
			rainbowEffect.Add("rainbow");
		}

		if (!rainbowEffect.Contains("blast"))
		{
			EffectHintTool.Get(effectPos).AddEffects("EffectPrefabs/ef_blast", effectPos.transform);
			rainbowEffect.Add("blast");
		}

		yield return new WaitForMSeconds(2800);

		if (!rainbowEffect.Contains("petal"))
		{
			EffectHintTool.Get(effectPos).AddEffects("EffectPrefabs/ef_petal", effectPos.transform);
			rainbowEffect.Add("petal");
		}
	}

	/// <summary>
	/// Plays the "fly" clip once, waits until it stops, then destroys the marker. This happens only
	/// when the flag's root has an Animation.
	/// </summary>
	private IEnumerator DestroyFlag()
	{
		if (flag == null)
			yield break;

		UnityEngine.Animation anim = flag.GetComponent<UnityEngine.Animation>();

		if (anim != null)
		{
			anim["fly"].wrapMode = WrapMode.Once;
			anim.CrossFade("fly");

			while (anim.isPlaying == true)
			{
				yield return null;
			}

			Destroy(flag);
		}
	}

	private void DestroyAttribFlag()
	{
		Destroy(flag);
	}

	/// <summary>
	/// Activates the marker and passes its treasure kind to InstanceFlag.ShowFlag. The kind is 2
	/// unless the appearance is a key of InstanceM.TreasureType.
	/// </summary>
	private IEnumerator DelayShowFlag()
	{
		if (flag != null)
		{
			flag.SetActive(true);
			Logic.Dbase data = Logic.TaskInstanceM.GetVisibleData(rno);
			string treasureType = string.Empty;
			int treasure = 2;

			if (data != null)
				treasureType = data.Query("appearance").AsString;

			if (!string.IsNullOrEmpty(treasureType) && Logic.InstanceM.TreasureType.ContainsKey(treasureType))
				treasure = (int)Logic.InstanceM.TreasureType[treasureType];

			flag.GetComponent<InstanceFlag>().ShowFlag(treasure);
		}

		yield return null;
	}


	/// <summary>
	/// A child named "hover" marks that the effect is already shown, so repeated hover events add
	/// nothing.
	/// </summary>
	private void ShowHoverEffect()
	{
		GameObject hover = U3DUtil.FindChild(gameObject, "hover");

		if (hover != null)
			return;
		
		GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/buttonEffect/InstanceHover");
		hover = GameObjectLoader.InstantiateLayer(prefab, transform);

		if (hover == null)
			return;
		
		ModelM.SetGameObjectLayer(hover, LayerMask.NameToLayer("mapMask"));
		hover.transform.position = TaskInstanceArrestPoint.GetPoints(rno)[0];
		// Keeps the arrest-point x and y but sets local z to -100.
		hover.transform.localPosition = new Vector3(hover.transform.localPosition.x, hover.transform.localPosition.y, -100f);
		hover.transform.localScale = new Vector3(220, 220, 1);
		hover.transform.localEulerAngles = Vector3.zero;
		hover.name = "hover";
		// Hovering also removes the grey tint through LightOn.
		LightOn();

		if ((bool)TaskInstanceMap.hover)
		{
			// The optional second effect is named "hover_effect" so HideHoverEffect can find it.
			hover = GameObjectLoader.InstantiateLayer(TaskInstanceMap.hover, transform);

			if (hover == null)
				return;
			
			ModelM.SetGameObjectLayer(hover, LayerMask.NameToLayer("mapMask"));
			hover.transform.position = TaskInstanceArrestPoint.GetPoints(rno)[0];
			hover.name = "hover_effect";
		}
	}

	private void HideHoverEffect()
	{
		// "hover_effect" is removed only when "hover" exists, which matches how ShowHoverEffect
		// creates them.
		GameObject hover = U3DUtil.FindChild(gameObject, "hover");

		if (hover == null)
			return;
		
		Destroy(hover);
		
		if (U3DUtil.FindChild(gameObject, "hover_effect") != null)
		{
			Destroy(U3DUtil.FindChild(gameObject, "hover_effect"));
		}
	}

	/// <summary>
	/// Every room receives every reward confirmation through the static event. Only rooms whose
	/// data has fighted != 0 and that still have a marker react. The reaction follows the marker
	/// type: a "map" marker flies away, a crystal chest flashes and flies, and any other marker
	/// calls Disappear.
	/// </summary>
	private void OnConfirmRewardEventHandler(GameObject sender)
	{
		RewardDialog rewardDialog = sender.GetComponent<RewardDialog>();
		
		if (rewardDialog != null)
		{
			Logic.Dbase data = Logic.TaskInstanceM.GetVisibleData(rno);

			// A room without a marker or without data ignores the confirmation.
			if (flag == null || data == null)
				return;

			// 藏宝图特效消失
			if (flag != null && data.Query("appearance").AsString == "map" && Logic.TaskInstanceM.GetVisibleData(rno).Query("fighted", 0) != 0)
			{
				SoundPlay.Play("ef_btn_025", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
				Coroutine.DispatchService(DestroyFlag(), flag);
			}
			// 显示闪光后藏宝箱消失
			else if (flag != null && !string.IsNullOrEmpty(data.Query("appearance").AsString) && abyssTreasure.ContainsKey(data.Query("appearance").AsString) &&
				Logic.TaskInstanceM.GetVisibleData(rno).Query("fighted", 0) != 0)
			{
				if (flag == null)
					return;

				// Every child Animation that has a "fly" clip starts it, while AttachLightEffect
				// and DestroyFlag run alongside.
				UnityEngine.Animation[] flag_ani = flag.transform.GetComponentsInChildren<UnityEngine.Animation>();

				if (flag_ani == null || flag_ani.Length == 0)
					return;

				foreach (UnityEngine.Animation ani in flag_ani)
				{
					if (ani["fly"] != null)
						ani.CrossFade("fly");
				}

				SoundPlay.Play(SoundPlay.GetSoundFile("soul"), false, true, SoundPlay.SoundPlayMode.INTERRUPT);
				Coroutine.DispatchService(AttachLightEffect(), gameObject, null, string.Empty);
				Coroutine.DispatchService(DestroyFlag(), flag);
			}
			// 宝箱开宝幻影飞
			else if (flag != null && Logic.TaskInstanceM.GetVisibleData(rno).Query("fighted", 0) != 0)
			{
				SoundPlay.Play(SoundPlay.GetSoundFile("bonus"), false, true, SoundPlay.SoundPlayMode.INTERRUPT);
				flag.GetComponent<InstanceFlag>().Disappear();
			}
		}
	}

	/// <summary>
	/// Attaches the ef_ui_025d flash under "Bone001" and waits until either download callback sets
	/// isLoaded. After a pause it removes "Object002" and "lightEffect", then destroys the marker
	/// after a second pause.
	/// </summary>
	private IEnumerator AttachLightEffect()
	{
		bool isLoaded = false;

		ResourceCtr.DownLoad("EffectPrefabs/ef_ui_025d", delegate(UnityEngine.Object effect)
		{
			if (this == null || !gameObject.activeInHierarchy || flag == null)
				return;
			
			GameObject lightOb = GameObjectLoader.InstantiateLayer(effect as GameObject, flag.transform.FindChild("Bone001"));
			// Shifts the flash 0.12 local units along -x and shrinks it to 0.01 of its scale to
			// fit the bone's space.
			lightOb.transform.localPosition = new Vector3(lightOb.transform.localPosition.x - 0.12f, lightOb.transform.localPosition.y,
			                                              lightOb.transform.localPosition.z);
			lightOb.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			isLoaded = true;
		}, delegate(UnityEngine.Object effect)
		{
			isLoaded = true;
		});

		while (!isLoaded)
		{
			yield return null;
		}

		yield return new WaitForMSeconds(1500);
		
		if (flag != null)
		{
			GameObject object1 = U3DUtil.FindChild(flag, "Object002");
			GameObject object2 = U3DUtil.FindChild(flag, "lightEffect");
			
			if (object1 != null)
			{
				Destroy(object1);
			}
			
			if (object2 != null)
			{
				Destroy(object2);
			}
		}
		
		yield return new WaitForMSeconds(500);
		
		DestroyAttribFlag();
	}
}
