/*
 * Sets the main texture of two optional UIAtlas materials from Resources. The loaded textures are
 * kept in static fields, so all instances reuse one load per atlas.
 */
using UnityEngine;

public class CommonAtlas : MonoBehaviour
{
    public UIAtlas commonAtlas1;
    public UIAtlas commonAtlas2;

    //2014.9.15 相同的Atlas公用一个texture
    private static Texture commonAtlasPng1;
    private static Texture commonAtlasPng2;

	void Awake ()
    {
        if (commonAtlas1 != null)
        {
            // Loads only while the static field is null, so a destroyed texture is loaded again.
            if (commonAtlasPng1 == null)
            {
                commonAtlasPng1 = Resources.Load("Textures/Atlas/CommonAtlas1") as Texture;
            }
            commonAtlas1.spriteMaterial.mainTexture = commonAtlasPng1;
        }
        
        if (commonAtlas2 != null)
        {
            if (commonAtlasPng2 == null)
            {
                commonAtlasPng2 = Resources.Load("Textures/Atlas/CommonAtlas2") as Texture;
            }
            commonAtlas2.spriteMaterial.mainTexture = commonAtlasPng2;
        }
	}
}
