/*
 * Edit-mode marker component with no behaviour of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InstanceFlagEditor : MonoBehaviour {
}
