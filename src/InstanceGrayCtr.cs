/*
 * Greys an object's hierarchy for as long as this component is attached. Start saves the original
 * colours of UITextures, UISprites and renderer materials, then sets their RGB to 0.5 while
 * keeping alpha. OnDestroy puts the saved RGB back and keeps the current alpha. StartGray and
 * StopGray add and remove the component, so its presence is the grey state.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstanceGrayCtr : MonoBehaviour {

	//颜色集合
	private Dictionary<Material, Color> colors = new Dictionary<Material, Color>();
	/// <summary>
	/// Only elements that were actually recoloured are stored, so restoring touches nothing else.
	/// </summary>
	private Dictionary<UITexture, Color> colors2 = new Dictionary<UITexture, Color>();
	private Dictionary<UISprite, Color> colors3 = new Dictionary<UISprite, Color>();



	void Start () {
		Scheduler.Call (delegate() {


			//更新材质
			foreach (UITexture t in U3DUtil.GetComponentsInChildren<UITexture>(gameObject) ) {

				//空值
				if( t == null ){
					continue ;
				}
				
				//屏蔽双渐变
				if( t.shader.name == "WelleVel/Multiply (Double)" || t.shader.name == "WelleVel/Multiply" ){
					continue;
				}
				
				//屏蔽已经是灰色 ( 灰色阈值也为 0.5A 灰色)
				if( t.color.r <= 0.5f && t.color.g <= 0.5f && t.color.b < 0.5f )
					continue;
				
				
				colors2[t] = t.color;
				t.color = new Color( 0.5f, 0.5f, 0.5f, t.color.a );
			}
			
			
			
			//更新材质
			foreach (UISprite s in U3DUtil.GetComponentsInChildren<UISprite>(gameObject) ) {
				
				//空值
				if( s == null ){
					continue ;
				}
				
				//空值
				if( s.spriteName == null ){
					continue;
				}
				
				//屏蔽双渐变
				if( s.material.shader.name == "WelleVel/Multiply (Double)" || s.material.shader.name == "WelleVel/Multiply" ){
					continue;
				}
				
				//屏蔽已经是灰色 ( 灰色阈值也为 0.5A 灰色)
				if( s.color.r <= 0.5f && s.color.g <= 0.5f && s.color.b <= 0.5f )
					continue;
				
				colors3[s] = s.color;
				s.color = new Color( 0.5f, 0.5f, 0.5f, s.color.a );
			}
			
			
			//更新材质
			foreach (Renderer r in U3DUtil.GetComponentsInChildren<Renderer>(gameObject) ) {
				
				//空值
				if( r == null ){
					continue ;
				}
				
				//更新每个材质
				foreach( Material mat in r.materials ){
					
					//有颜色
					if (mat.HasProperty ("_Color")) {
						
						//阈值
						if (mat.color.r < 0.5f && mat.color.g <= 0.5f && mat.color.b <= 0.5f)
							continue;
						
						colors [mat] = mat.color;
						mat.color = new Color (0.5f, 0.5f, 0.5f, mat.color.a);
					} 
					
				}

			}
		});
		
	}


	void OnDestroy() {
		Scheduler.Call (delegate() {

			//还原贴图
			foreach (UITexture m in colors2.Keys) {
				
				//空值
				if( m == null ){
					continue;
				}
				
				//颜色还原
				Color oldColor = colors2 [m];
				// Alpha is taken from the current colour, so any fade applied while grey is kept.
				m.color = new Color( oldColor.r, oldColor.g, oldColor.b, m.color.a );
			}
			
			//还原贴图
			foreach (UISprite m in colors3.Keys) {
				
				//空值
				if( m == null ){
					continue;
				}
				
				//颜色还原
				Color oldColor = colors3 [m];
				m.color = new Color( oldColor.r, oldColor.g, oldColor.b, m.color.a );
			}
			
			
			
			//还原材质
			foreach (Material m in colors.Keys) {
				
				//空值
				if( m == null ){
					continue;
				}
				
				//颜色还原
				Color oldColor = colors [m];
				m.color = new Color( oldColor.r, oldColor.g, oldColor.b, m.color.a );
				
			}
		});
	}





	//开始灰度
	public static void StartGray(GameObject ob){
		// Adding twice is a no-op, so repeated LightOff calls stack nothing.
		if (ob.GetComponent<InstanceGrayCtr> () != null) {
			return;
		}
		ob.AddComponent<InstanceGrayCtr> ();
	}
	
	public static void StopGray(GameObject ob){
		if (ob.GetComponent<InstanceGrayCtr> () == null) {
			return;
		}
		// Destroy takes effect later in the frame, and the colours come back through OnDestroy.
		Destroy( ob.GetComponent<InstanceGrayCtr> () );
	}
}
