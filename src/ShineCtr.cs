/*
 * Pulses the brightness of an attached UISprite or UITexture. Awake saves the widget color and
 * starts the Shine coroutine through Coroutine.DispatchService. OnDestroy, via Scheduler.Call,
 * puts that saved color back. StartShine replaces any existing instance, and StopShine removes it.
 */
using UnityEngine;
using System.Collections;

public class ShineCtr : MonoBehaviour {
	#region property
	private Color color;
	public int speed = 1;
	#endregion
	#region func

	public static void StartShine(GameObject go) {
		if(go.GetComponent<ShineCtr>() != null)
			DestroyImmediate(go.GetComponent<ShineCtr>());
		
		go.AddComponent<ShineCtr>();
	}

	public static void StopShine(GameObject go) {
		ShineCtr sm = go.GetComponent<ShineCtr>();
		if(sm != null)
			Destroy(sm);
	}

	/// <summary>
	/// A sprite takes precedence over a texture; with neither, nothing is saved and no pulse
	/// starts.
	/// </summary>
	void Awake() {
		UISprite us = gameObject.GetComponent<UISprite>();
		UITexture ut = gameObject.GetComponent<UITexture>();

		if(us != null) {
			Color nowColor = us.color;
			color = new Color(nowColor.r,nowColor.g,nowColor.b,nowColor.a);
			Coroutine.DispatchService(Shine(), gameObject, null, string.Empty);
		} else if(ut != null) {
			Color nowColor = ut.color;
			color = new Color(nowColor.r,nowColor.g,nowColor.b,nowColor.a);
			Coroutine.DispatchService(Shine(), gameObject, null, string.Empty);
		}
	}

	void OnDestroy() {
		Scheduler.Call(delegate{
			UISprite us = gameObject.GetComponent<UISprite>();
			UITexture ut = gameObject.GetComponent<UITexture>();
			
			if(us != null)
				us.color = new Color(color.r,color.g,color.b,color.a);
			else if(ut != null)
				ut.color = new Color(color.r,color.g,color.b,color.a);
		});
	}

	IEnumerator Shine() {
		// Takes the red channel as the current level and writes it to all three channels with
		// alpha 1, so the widget shows grey and opaque while shining. At speed 1 and 60 fps the
		// level moves about 0.017 per frame, so going from 1 to 0.5 takes about 30 frames.
		Color c = GetObColor();
		bool down = true;

		while(true) {
			// Unity's overloaded == is true once this component is destroyed, which ends the loop.
			if(this == null) {
				yield break;
			}

			if(down) {
				c = GetObColor();
				float t = c.r;
				t -= Time.deltaTime * speed;
				if(t < 0.5f) {
					t = 0.5f;
					down = false;
				}
				SetObColor(new Color(t,t,t,1));
			} else {
				c = GetObColor();
				float t = c.r;
				t += Time.deltaTime * speed;
				if(t > 1) {
					t = 1;
					down = true;
				}
				SetObColor(new Color(t,t,t,1));
			}

			yield return null;
		}
	}

	Color GetObColor() {
		if(gameObject.GetComponent<UISprite>() != null) {
			return gameObject.GetComponent<UISprite>().color;
		} else if(gameObject.GetComponent<UITexture>() != null) {
			return gameObject.GetComponent<UITexture>().color;
		}   
		return new Color(0.5f,0.5f,0.5f,1);
	}

	void SetObColor(Color color) {
		if(gameObject.GetComponent<UISprite>() != null) {
			gameObject.GetComponent<UISprite>().color = color;
		} else if(gameObject.GetComponent<UITexture>() != null) {
			gameObject.GetComponent<UITexture>().color = color;
		}   
	}
	#endregion
}
