//类型：新游戏玩法
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;

public class WorldMoorLoadingAnim : MonoBehaviour {
	/// <summary>
	/// Shared stop flag. Once it is set, the sprite loops in ScaleSprite and _MoveSprite wind down
	/// and Update stops swaying the camera projection; both close routines set it first.
	/// </summary>
	public bool isStop=false;
	/// <summary>
	/// ShowContent sets this while it types. While it is true each character waits 0.03 s, and
	/// clearing it (Escape or ClickHandler) lets the rest of the text appear without waiting.
	/// </summary>
	private bool isWriting = false;
	/// <summary>
	/// Captured in Awake before Update starts changing the camera, so each frame's sway is built
	/// from this base and the offsets never accumulate.
	/// </summary>
	public Matrix4x4 originalProjection;
	public Camera _camera;
	public UITexture playerTexture;
	public UITexture bgTexture;
	public UITexture eventTextureIcon;
	public GameObject eventTexture;
	public GameObject _light;
	public List<UITexture> spriteList = new List<UITexture>();
	public List<UILabel> descLabel = new List<UILabel>();
	public CButton nextBtn;
	public delegate void OnAnimFinishHandler(GameObject sender);
	/// <summary>
	/// StartNextStep raises this with this component's GameObject once the reward screen is
	/// dismissed.
	/// </summary>
	public event OnAnimFinishHandler OnAnimFinishEventHandler;
	
	/// <summary>
	/// Hides the player portrait, blanks every description label and hides the next button so the
	/// close routines can reveal them in order; a click on the button runs StartNextStep.
	/// </summary>
	void Awake () {
		originalProjection = _camera.projectionMatrix;
		
		if(playerTexture != null){
			playerTexture.gameObject.SetActive(false);
		}
		
		foreach(var label in descLabel){
			label.text = string.Empty;
		}
		
		if(nextBtn != null){
			nextBtn.gameObject.SetActive(false);
		}
		nextBtn.ClickHandler += OnNextBtnEventHandler;
	}
	
	/// <summary>
	/// Starts one looping sprite animation per spriteList entry, staggered 1.15 s apart, so three
	/// sprites begin at 0, 1.15 and 2.3 s.
	/// </summary>
	IEnumerator Start () {
		for(int i=0;i<spriteList.Count;i++){
			UpdateSprite(spriteList[i]);

            yield return new WaitForSeconds(1.15f);
		}
	}
	
	void UpdateSprite(UITexture sprite){
		StartCoroutine(ScaleSprite(sprite));
	}
	
	/// <summary>
	/// Repeats a move toward the camera followed by a quick fade for as long as isStop is false.
	/// The position is reset to the origin after each pass so the next pass starts from the same
	/// point, and once more on exit.
	/// </summary>
	IEnumerator ScaleSprite(UITexture sprite){
		if(sprite == null){yield break;}
		
		Vector3 size = new Vector3(sprite.transform.localScale.x,sprite.transform.localScale.y,sprite.transform.localScale.z);
		Vector3 targetSize = new Vector3(2400f,1200f,1f);
		
		float aspect = size.x == 0 ? size.y : size.y / size.x;
		
		while(!isStop){
			sprite.alpha = 1;
			
			yield return StartCoroutine(_MoveSprite(sprite,targetSize,aspect));
			yield return StartCoroutine(_FadeOutSprite(sprite));
			
			if(sprite != null){
				sprite.transform.localPosition = Vector3.zero;
			}
		}
		
		if(sprite != null){
			sprite.transform.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Lerps the scale over 0.25 s (factor 4); Vector3.Lerp clamps t to 1, so the scale lands
	/// exactly on endScale and the loop ends. The sound plays only when growing from zero.
	/// </summary>
	IEnumerator _ScaleSize(GameObject sprite,Vector3 startScale,Vector3 endScale){
		if(startScale == Vector3.zero){
			SoundPlay.Play("ef_big_prize");
		}
		
		float startTime = Time.time;
		while(sprite.transform.localScale != endScale){
			sprite.transform.localScale = Vector3.Lerp(startScale,endScale,4 * (Time.time - startTime));
			yield return null;
		}
	}

	/// <summary>
	/// The passed size is replaced by a fixed target of (0,0,-100), reached after about 2.2 s at
	/// factor 0.45. Meanwhile the camera bobs vertically as 18·sin(12t), an 18-unit swing with a
	/// period of about 0.52 s. The loop also ends early on isStop or a destroyed sprite, and the
	/// final position is snapped to the target.
	/// </summary>
	IEnumerator _MoveSprite(UITexture sprite,Vector3 size,float aspect){
		Vector3 start = sprite.transform.localPosition;
		float startTime = Time.time;
		
		size = new Vector3(0,0,-100f);
		while(!isStop && sprite != null && !sprite.transform.localPosition.z.Equals(-100f)){
			sprite.transform.localPosition = Vector3.Lerp(start,size,(Time.time - startTime) * 0.45f);
			
			_camera.transform.localPosition = new Vector3(_camera.transform.localPosition.x,18 * Mathf.Sin(12 * Time.time),_camera.transform.localPosition.z);
			yield return null;
		}
		
		if(sprite != null){
			sprite.transform.localPosition = size;
		}
	}
	
	/// <summary>
	/// Fades alpha from 1 to 0 in 0.125 s (factor 8); clamping makes alpha reach exactly 0, which
	/// ends the loop.
	/// </summary>
	IEnumerator _FadeOutSprite(UIWidget sprite){
		float startTime = Time.time;
		while(!sprite.alpha.Equals(0f)){
			sprite.alpha = Mathf.Lerp(1f,0,(Time.time - startTime) * 8f);
			yield return null;
		}
	}
	
	/// <summary>
	/// Activates the texture at alpha 0 and fades it in over 0.5 s.
	/// </summary>
	IEnumerator _FadeIn(UITexture texture){
		if(texture == null){
			yield break;
		}
		
		texture.alpha = 0f;
		texture.gameObject.SetActive(true);
		
		float startTime = Time.time;
		while(texture.alpha != 1){
			texture.alpha = Mathf.Lerp(0f,1f,(Time.time - startTime) * 2f);
			yield return null;
		}
	}
	
	/// <summary>
	/// Activates the target and slides it along a lerp that takes 1/3 s, holding alpha at 0.4
	/// during the move. The alpha lerp shares startTime and would finish at 0.2 s, so after the
	/// move it reaches 1 on the first pass. The loop ends on an exact x match, which clamped Lerp
	/// guarantees.
	/// </summary>
	IEnumerator _SpriteMoveTo(GameObject target,Vector3 startPos,Vector3 endPos){
		if(target == null){yield break;}
		
		target.SetActive(true);
		
		float startTime = Time.time;
		UIWidget w = target.GetComponent<UIWidget>();
		w.alpha = 0.4f;
		while(target.transform.localPosition.x != endPos.x){
			target.transform.localPosition = Vector3.Lerp(startPos,endPos,3 * (Time.time - startTime));
			yield return null;
		}
		
		if(w != null){
			while(w.alpha != 1f){
				w.alpha = Mathf.Lerp(0.4f,1f,(Time.time - startTime) * 5f);
				yield return null;
			}
			w.alpha = 1f;
		}
	}
	
	public void CloseAnimation(){
		StartCoroutine(_CloseAnimation());
	}
	
	/// <summary>
	/// Used when a new moor order or special bonus was dispatched. The order is: stop and reset the
	/// camera, hide the sprites and light, squash the background to zero height, swap in the event
	/// icon, stretch it back, type out the description, then slide in the player portrait and show
	/// the pulsing next button.
	/// </summary>
	IEnumerator _CloseAnimation(){
		isStop = true;
		
		_camera.ResetProjectionMatrix();
		
		float start = Time.time;
		Vector3 startScale = new Vector3(1548f,660,1f);
		Vector3 endScale = new Vector3(1548f,0,1f);
		for(int i=0;i<spriteList.Count;i++){
			spriteList[i].gameObject.SetActive(false);
		}
		
		if(_light != null){
			_light.gameObject.SetActive(false);
		}
		
		yield return null;
		
		// Height goes from 660 to 0 in 0.4 s (factor 2.5); equality is reached because Lerp
		// clamps.
		while(!bgTexture.transform.localScale.Equals(endScale)){
			bgTexture.transform.localScale = Vector3.Lerp(startScale,endScale,(Time.time - start) * 2.5f);
			
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		
		bool isLoaded = false;
		string path = string.Empty;
		// The first newly dispatched order takes precedence over the special bonus for the
		// background icon, and the same precedence picks the description below.
		if(Logic.InstanceM.GetNewMoorInstanceList().Count > 0){
			path = string.Format("Textures/WorldMoorIcon/{0}",Logic.InstanceM.GetMoorEventIcon(Logic.InstanceM.GetNewMoorInstanceList()[0]));
		}else if(Logic.InstanceM.moorSpecialBonus != null){
			path = string.Format("Textures/WorldMoorIcon/{0}",Logic.InstanceM.GetMoorEventIcon(Logic.InstanceM.moorSpecialBonus));
		}
		
		// Both the success and the failure hook set the local flag the loop below waits on, so a
		// failed load still lets the sequence continue with the old texture.
		ResourceCtr.DownLoad(path
			,new ResourceCtr.DownLoadHook(
				delegate(UnityEngine.Object ob){
					if(bgTexture != null){
						bgTexture.mainTexture = ob as Texture;
						isLoaded = true;
					}
				}
			)
			,new ResourceCtr.DownLoadHook(
				delegate(UnityEngine.Object ob){
					isLoaded = true;
				}
			)
			,ResourceCtr.PRIORITY.HIGHT
		);
		while(!isLoaded){
			yield return null;
		}
		
		start = Time.time;
		while(!bgTexture.transform.localScale.Equals(startScale)){
			bgTexture.transform.localScale = Vector3.Lerp(endScale,startScale,(Time.time - start) * 2.5f);
			yield return null;
		}
		yield return null;
		
		string desc = string.Empty;
		var newOrders = Logic.InstanceM.GetNewMoorInstanceList();	//派发了新的任务
		if(newOrders.Count > 0){
			desc = Logic.InstanceM.GetMoorEventDesc(newOrders[0]);
		}else if(Logic.InstanceM.moorSpecialBonus != null){
			desc = Logic.InstanceM.GetMoorEventDescBySpecialBonus(Logic.InstanceM.moorSpecialBonus);
		}
		
		// Splits on the two-character sequence backslash followed by n, not on a newline
		// character. The lines below need at least two pieces and at least two labels.
		string[] descs = desc.Split(new string[]{"\\n"}, System.StringSplitOptions.None);
		
		//重新设定奖励文字说明的X坐标，让其居中
		UILabel mLabel = descLabel[0];
		Vector2 mSize = mLabel.font.CalculatePrintedSize(descs[0],mLabel.supportEncoding,mLabel.symbolStyle);
		Vector3 mPos = mLabel.transform.localPosition;
		// Shifts the label left by half its printed width (size times font size), limited to -360.
		// For example, width 20 at font size 30 gives -300, while width 30 gives -450, which is
		// clamped to -360.
		mPos.x = Mathf.Max(- (mSize.x * mLabel.font.size)/2,-360);
		mLabel.transform.localPosition = mPos;
		
		mLabel = descLabel[1];
		mSize = mLabel.font.CalculatePrintedSize(descs[1],mLabel.supportEncoding,mLabel.symbolStyle);
		mPos = mLabel.transform.localPosition;
		mPos.x = Mathf.Max(-(mSize.x * mLabel.font.size)/2,-330);
		mLabel.transform.localPosition = mPos;
		
		// Labels are typed one after another; labels beyond the number of pieces stay hidden.
		for(int i=0;i<descLabel.Count;i++){
			if(i< descs.Length){
				descLabel[i].gameObject.SetActive(true);
				yield return StartCoroutine(ShowContent(descLabel[i],descs[i]));
			}
		}
		
		isLoaded = false;
		path = GetPlayerAttribTexture(Logic.ME.user.Query<int>("style"));
		ResourceCtr.DownLoad(path
			,new ResourceCtr.DownLoadHook(
				delegate(UnityEngine.Object ob){
					if(playerTexture != null){
						playerTexture.mainTexture = ob as Texture;
						playerTexture.MakePixelPerfect();
						isLoaded = true;
					}
				}
			)
			,new ResourceCtr.DownLoadHook(
				delegate(UnityEngine.Object ob){
					isLoaded = true;
				}
			)
			,ResourceCtr.PRIORITY.HIGHT
		);
		
		// Parked off-screen at x -700 while the portrait loads, matching the start point of the
		// slide below.
		playerTexture.transform.localPosition = new Vector3(-700,24,0);
		while(!isLoaded){
			yield return null;
		}
		
		// Slides to x -383; the next button appears only after the slide and starts pulsing.
		yield return StartCoroutine(_SpriteMoveTo(playerTexture.gameObject,new Vector3(-700f,24,0),new Vector3(-383f,24,0)));
		nextBtn.gameObject.SetActive(true);
		
		PingPongMove.Get(nextBtn.gameObject).Play();
	}

	public void CloseAnimationByNormalBonus(){
		StartCoroutine(_CloseAnimationByNormalBonus());
	}
	
	/// <summary>
	/// Used for an ordinary bonus, with no background swap. It loads the portrait, types a randomly
	/// chosen bonus description, slides the portrait in, then pops in the item icon before enabling
	/// the next button.
	/// </summary>
	IEnumerator _CloseAnimationByNormalBonus(){
		isStop = true;
		
		_camera.ResetProjectionMatrix();
		for(int i=0;i<spriteList.Count;i++){
			spriteList[i].gameObject.SetActive(false);
		}
		
		if(_light != null){
			_light.gameObject.SetActive(false);
		}
		
		yield return null;
		
		bool isLoaded = false;
		string path = GetPlayerAttribTexture(Logic.ME.user.Query<int>("style"));
		ResourceCtr.DownLoad(path
			,new ResourceCtr.DownLoadHook(
				delegate(UnityEngine.Object ob){
					if(playerTexture != null){
						playerTexture.mainTexture = ob as Texture;
						isLoaded = true;
					}
				}
			)
			,new ResourceCtr.DownLoadHook(
				delegate(UnityEngine.Object ob){
					isLoaded = true;
				}
			)
			,ResourceCtr.PRIORITY.HIGHT
		);
		
		while(!isLoaded){
			yield return null;
		}
		
		// The int overload of Random.Range excludes the upper bound, so id is 1 to 9; the same id
		// picks both the description and the icon below.
		int id = Random.Range(1,10);
		string desc = string.Format(L.WorldMoorLoadingAnim_1 ,Logic.InstanceM.GetMoorNormalBonusEventDesc(id));
		
		// Here the text is split on a real newline character, unlike the two-character sequence in
		// _CloseAnimation.
		string[] descs = desc.Split('\n');
		
		//重新设定奖励文字说明的X坐标，让其居中
		UILabel mLabel = descLabel[0];
		Vector2 mSize = mLabel.font.CalculatePrintedSize(descs[0],mLabel.supportEncoding,mLabel.symbolStyle);
		Vector3 mPos = mLabel.transform.localPosition;
		mPos.x = Mathf.Max(- (mSize.x * mLabel.font.size)/2,-360);
		mLabel.transform.localPosition = mPos;
		
		mLabel = descLabel[1];
		mSize = mLabel.font.CalculatePrintedSize(descs[1],mLabel.supportEncoding,mLabel.symbolStyle);
		mPos = mLabel.transform.localPosition;
		mPos.x = Mathf.Max(-(mSize.x * mLabel.font.size)/2,-330);
		mLabel.transform.localPosition = mPos;
		
		for(int i=0;i<descLabel.Count;i++){
			if(i< descs.Length){
				descLabel[i].gameObject.SetActive(true);
				yield return StartCoroutine(ShowContent(descLabel[i],descs[i]));
			}
		}
		
		playerTexture.transform.localPosition = new Vector3(-700,24,0);
		yield return StartCoroutine(_SpriteMoveTo(playerTexture.gameObject,new Vector3(-700f,24,0),new Vector3(-383f,24,0)));
		
		isLoaded = false;
		// Starts at zero scale so that _ScaleSize plays its sound and grows the icon to full size
		// once it has loaded.
		eventTexture.transform.localScale = Vector3.zero;
		eventTexture.SetActive(true);
		path = string.Format("Textures/itemIcon/itemicon_{0}",Logic.InstanceM.GetMoorNormalBonusEventIcon(id));
		ResourceCtr.DownLoad(path
			,new ResourceCtr.DownLoadHook(
				delegate(UnityEngine.Object ob){
					if(eventTextureIcon != null){
						eventTextureIcon.mainTexture = ob as Texture;
						isLoaded = true;
					}
				}
			)
			,new ResourceCtr.DownLoadHook(
				delegate(UnityEngine.Object ob){
					isLoaded = true;
				}
			)
			,ResourceCtr.PRIORITY.HIGHT
		);
		
		while(!isLoaded){
			yield return null;
		}
		
		yield return StartCoroutine(_ScaleSize(eventTexture,Vector3.zero,new Vector3(1f,1f,1f)));
		nextBtn.gameObject.SetActive(true);
		PingPongMove.Get(nextBtn.gameObject).Play();
	}

	public void OnNextBtnEventHandler(GameObject sender){
		StartCoroutine(StartNextStep());
	}
	
	/// <summary>
	/// Hides the button. Only when the user's moor_bonus value is an array does it shrink the event
	/// icon (0.25 s, waited on) and start sliding the portrait back to x -700 without waiting, so
	/// the finish event fires while that slide is still running.
	/// </summary>
	IEnumerator StartNextStep(){
		PingPongMove.Get(nextBtn.gameObject).Stop();
		
		nextBtn.gameObject.SetActive(false);
		LPC.LPCValue reward = Logic.ME.user.Query("moor_bonus");	//奖励
		//迷途之地奖励动画
		if(eventTexture != null && reward != null && reward.IsArray){
			yield return StartCoroutine(_ScaleSize(eventTexture,new Vector3(1f,1f,1f),Vector3.zero));
		}
		
		Vector3 startPos = new Vector3(playerTexture.transform.localPosition.x,playerTexture.transform.localPosition.y,playerTexture.transform.localPosition.z);
		if(eventTexture != null && reward != null && reward.IsArray){
			StartCoroutine(_SpriteMoveTo(playerTexture.gameObject,startPos,new Vector3(-700f,24,0)));
		}
		
		foreach(var label in descLabel){
			label.gameObject.SetActive(false);
		}

		if(OnAnimFinishEventHandler != null){
			OnAnimFinishEventHandler(gameObject);
		}
	}
	
	/// <summary>
	/// Fades the player portrait first, hides the labels, then shrinks and fades the given widget
	/// together. Alpha reaches 0 at 0.1 s (factor 10), which ends the loop when the scale lerp
	/// (factor 6) is only 60% of the way to zero.
	/// </summary>
	IEnumerator _ScaleAndFadeOutSprite(UIWidget sprite){
		yield return StartCoroutine(_FadeOutSprite(playerTexture));
		
		foreach(var label in descLabel){
			label.gameObject.SetActive(false);
		}
		
		float startTime = Time.time;
		Vector3 startScale = new Vector3(sprite.transform.localScale.x,sprite.transform.localScale.y,sprite.transform.localScale.z);
		while(!sprite.alpha.Equals(0f)){
			sprite.transform.localScale = Vector3.Lerp(startScale,Vector3.zero,(Time.time - startTime) * 6f);
			sprite.alpha = Mathf.Lerp(1f,0,(Time.time - startTime) * 10f);
			yield return null;
		}
	}

	/// <summary>
	/// Maps a player style to a portrait path; unknown styles get the same vampire portrait as
	/// NORMAL.
	/// </summary>
	public static string GetPlayerAttribTexture(int style){
		string path = "Textures/playerIcon/";
		switch(style)
		{
			case (int)Module_Player.STYLE.NORMAL:
				path += "vampireMidIcon";
				break;
			case (int)Module_Player.STYLE.FOX:
				path += "foxMidIcon";
				break;
			case (int)Module_Player.STYLE.CYCLOPS:
				path += "cyclopsMidIcon";
				break;
			case (int)Module_Player.STYLE.SOULSAMURAI:
				path += "soulSamuraiMidIcon";
				break;
			case (int)Module_Player.STYLE.MUMM:
				path += "MummyTexture";
				break;
			case (int)Module_Player.STYLE.WITCH:
				path += "witchMidIcon";
				break;
			default:
				path += "vampireMidIcon";
				break;
		}
		
		return path;
	}
	
	/// <summary>
	/// Each frame, adds small sine offsets (amplitude 0.01, rates 1.2 and 1.5) to the two
	/// off-diagonal shear terms of the stored projection so the view sways. Once isStop is set, the
	/// ResetProjectionMatrix call in the close routines stays in effect.
	/// </summary>
	void Update(){
		if(!isStop){
			float scale1 = 1.2f;
			float scale2 = 1.5f;
			float factor = 0.01f;
			Matrix4x4 mat = originalProjection;
			mat.m01 = originalProjection.m01 + Mathf.Sin(Time.time * scale1) * factor;
			mat.m10 = originalProjection.m10 + Mathf.Sin(Time.time * scale2) * factor;
			_camera.projectionMatrix = mat;
		}
	}
	
	private void ClickHandler(GameObject ob)
	{
		isWriting = false;
	}
	
	/// <summary>
	/// Typewriter effect: prefixes a grey color tag, waits one frame, then appends one character
	/// per 0.03 s. A bracketed tag is appended whole in one step so partial tags never show, and a
	/// literal backslash-n pair is appended together. An unclosed bracket ends the coroutine at the
	/// end of the text.
	/// </summary>
	IEnumerator ShowContent(UILabel label,string content)
	{
		isWriting = true;
		string text = "[d9d9d9]" + content;
		
		yield return null;
		int count = text.Length;
		for(int i = 0; i < count; i++)
		{
			label.text += text[i];
			if(text[i] == '[')
			{
				do
				{
					i++;
					if(i >= count)
					{
						yield break;        //退出协程
					}
					label.text += text[i];
				}while(text[i] != ']');
			}
			else if((i < count-1) && (text[i] == '\\') && (text[i+1] == 'n'))
			{
				i++;
				label.text += text[i];
			}

			// Escape clears isWriting, so the remaining characters are appended in the same frame
			// without waits.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				isWriting = false;
			}
			if(isWriting)
			{
				yield return new WaitForSeconds(0.03f);
			}
		}
		
		isWriting = false;
	}
	
	//获得字符数量
	private int GetCharCount(string content)
	{
		if(string.IsNullOrEmpty(content))
		{
			return 0;
		}
		
		// Each bracketed tag is skipped up to its closing bracket, which itself counts as one, and
		// a backslash-n pair counts as zero; for example, "[d9]ab" gives 3.
		int count = 0;
		char[] t_Content = content.ToCharArray();
		for(int i = 0; i < t_Content.Length; i++)
		{
			if(t_Content[i] == '[')
			{
				do
				{
					i++;
				}while(t_Content[i] != ']');
			}
			
			if((i < t_Content.Length-1) && (t_Content[i] == '\\') && (t_Content[i+1] == 'n'))
			{
				i++;
			}else{
				count++;
			}
		}
		
		return count;
	}
}
