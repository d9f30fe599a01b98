/*
 * Places a modal object in front of the camera along y and gives it a flat BoxCollider sized to
 * the orthographic camera's view, set just below the object's lowest bound. A static list holds
 * live modals in the order they were placed. The newest live entry decides the height of the next
 * modal. Dead entries are popped from the end first. OnDestroy removes the instance from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CModal : MonoBehaviour
{
	public const float START_DISTANCE_TO_CAMERA = 3.0f;
	public const float END_DISTANCE_TO_CAMERA = 1.0f;
	public const float DISTANCE_TO_GAMEOBJECT = 0.01f;
	/// <summary>
	/// Shared by every CModal, and ordered by placement. The last entry is the one the next modal
	/// is stacked against.
	/// </summary>
	private static List<CModal> modals = new List<CModal>();
	
	private void Start()
	{
		Scheduler.Call(
			new Scheduler.SafeCallFunc(
				delegate()
				{
					if (gameObject == null)
					{
						return;
					}
					// Default height when no earlier modal remains: 3 units below the camera.
					float posY = Camera.main.transform.position.y - CModal.START_DISTANCE_TO_CAMERA;
					GameObject tmp = null;
					if (modals.Count > 0)
					{
						tmp = modals[modals.Count - 1] ? modals[modals.Count - 1].gameObject : null;
						// Pops entries whose object has been destroyed, until a live one is found
						// or the list is empty.
						while (tmp == null)
						{
							modals.RemoveAt(modals.Count - 1);
							if (modals.Count > 0)
							{
								tmp = modals[modals.Count - 1] ? modals[modals.Count - 1].gameObject : null;
							}
							else
							{
								break;
							}
						}
						if (tmp != null)
						{
							// Sits at the previous modal's lowest bound, but never more than 1
							// unit below the camera. For example, camera y 10 and previous min y
							// 8.5 gives Max(8.5, 9) = 9.
							posY = Mathf.Max(GetBounds(tmp).min.y, Camera.main.transform.position.y - CModal.END_DISTANCE_TO_CAMERA);
						}
					}
					gameObject.transform.position = new Vector3(gameObject.transform.position.x, posY, gameObject.transform.position.z);
					float y = GetBounds(gameObject).min.y - DISTANCE_TO_GAMEOBJECT;
					BoxCollider col = gameObject.GetComponent<BoxCollider>();
					if (col == null)
					{
						col = gameObject.AddComponent<BoxCollider>();
					}
					// Centred under the camera's x and z, 0.01 below this object's lowest bound,
					// and converted into local space because BoxCollider.center is local.
					col.center = transform.InverseTransformPoint( new Vector3(Camera.main.transform.position.x, y, Camera.main.transform.position.z));
					col.size = new Vector3(Camera.main.orthographicSize * 2.0f * Camera.main.aspect, 0, // we want to make this a 2d plane; adjust as needed
							                    Camera.main.orthographicSize * 2.0f);
					modals.Add(this);
				}
			)
		);
	}
	
	private void OnDestroy()
	{
		Scheduler.Call(
			new Scheduler.SafeCallFunc(
				delegate()
				{
					modals.Remove(this);
				}
			)
		);
	}
	
	/// <summary>
	/// Merges the bounds of all renderers and colliders on the object and its children. The empty
	/// starting box is replaced while its extents are still zero, so the pivot point is not merged
	/// in. With none found, it returns a zero-size box at the object's position.
	/// </summary>
	private Bounds GetBounds(GameObject ob)
	{
		Bounds b = new Bounds();
		b.center = ob.transform.position;
		Renderer[] bounds = ob.GetComponentsInChildren<Renderer>();
		foreach ( Renderer bd in bounds )
		{
			if (b.extents == Vector3.zero)
			{
				b = bd.bounds;
			}
			b.Encapsulate(bd.bounds);
		}
		
		Collider[] cliders = ob.GetComponentsInChildren<Collider>();
		foreach ( Collider cd in cliders )
		{
			if (b.extents == Vector3.zero)
			{
				b = cd.bounds;
			}
			b.Encapsulate(cd.bounds);
		}
		
		return b;
	}
}
