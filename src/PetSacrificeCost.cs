using UnityEngine;

/// <summary>
/// Holds a cost's resource icon and required amount. It has no behavior.
/// </summary>
public class PetSacrificeCost : MonoBehaviour
{
	//资源图片
	public UITexture icon;
	//需求数量 gem/money
	public UILabel price;
}
