/*
 * Keeps a static anchor so that Attack can instantiate prefabs under it and Close can pass them to
 * U3DUtil.DelayDestroy, while ShowBlack toggles a shared black backdrop. Attack returns null and
 * Close does nothing until some Awake has set instance.
 */
using UnityEngine;

public class FullScreenHardPoint : MonoBehaviour
{
	public static FullScreenHardPoint instance;
	static GameObject mask;

	void Awake()
	{
		instance = this;

		// attacher may not be init, create mask
		if( mask != null )
			return ;

		// Because mask is static, only the first Awake builds it: a 1x1 black texture with a 2000
		// scale, at z 500, left inactive until ShowBlack(true).
		mask = new GameObject();
		mask.name = "Mask";
		mask.transform.parent = transform;
		mask.layer = LayerMask.NameToLayer( "newUI" );
		mask.transform.localPosition = new Vector3( 0f, 0f, 500f );
		mask.transform.localScale = new Vector3( 2000f, 2000f, 1f );
		Texture2D mask_tex = new Texture2D(1,1);
		mask_tex.SetPixel( 0,0, new Color( 0f, 0f, 0f, 1f ) );
		mask_tex.Apply();
		mask.AddComponent<UITexture>().mainTexture = mask_tex;
		mask.SetActive( false );
	}

	public static GameObject Attack( GameObject prefab )
	{
		if( instance == null )
			return null;

		GameObject ret = GameObjectLoader.Instantiate( prefab, instance.transform );
		return ret;
	}

	public static void Close()
	{
		if( instance == null )
			return ;

		foreach( Transform me in instance.transform )
		{
			// The mask is itself a child, so it is skipped and survives every Close.
			if( me.gameObject != mask )
				U3DUtil.DelayDestroy( me.gameObject );
		}
	}

	public static void ShowBlack( bool show )
	{
		if( mask != null )
		{
			mask.SetActive( show );
		}
	}
}
