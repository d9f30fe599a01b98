/*
 * Marks one effect placement. InstanceEffectEditor.Save reads its path and transform.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InstanceEffectPath : MonoBehaviour {
	
	[SerializeField]
	public string path = string.Empty;				// 路径
}
