/*
 * Holds waypoint paths from its room to other rooms, and runs in the editor as well as in play.
 * CollectPoints rebuilds anchors from child transforms named after a destination room and a
 * waypoint index. GetPoints returns one destination's points in index order, and the static
 * GetPath finds a room through InstanceMap and reads them. While not playing, Update recollects
 * the points every frame and draws them as debug lines.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;

[ExecuteInEditMode]
public class InstanceAnchorPoint : MonoBehaviour {
	#region property
	[SerializeField]
	public Dictionary<int, Dictionary<int, Vector3>> anchors = new Dictionary<int, Dictionary<int, Vector3>>();

	public int rno {
		// Parsed from the parent object's name, which must be an integer string.
		get { return Convert.ToInt32(transform.parent.name); }
	}
	#endregion
	#region func

	void Awake() {
		Scheduler.Call(delegate{
			CollectPoints();
		});
	}

	/// <summary>
	/// Reads indices 1 to Count in order, so indices must run from 1 without gaps. Children 5_1,
	/// 5_2 and 5_3 give three points, while 5_1 and 5_3 throw KeyNotFoundException at index 2.
	/// Returns null for an unknown destination.
	/// </summary>
	public Vector3[] GetPoints(int toRno) {
		if(!anchors.ContainsKey(toRno))
			return null;

		List<Vector3> points = new List<Vector3>();
		for(int i = 1; i <= anchors[toRno].Count; i++)
			points.Add(anchors[toRno][i]);

		return points.ToArray();
	}

	void Update() {
		if(Application.isPlaying)
			return;

		CollectPoints();
		foreach(int toRno in anchors.Keys) {
			Vector3[] points = GetPoints(toRno);
			Vector3 start = GetNearestPoint(points[0], InstanceMap.GetArrestPoints(rno));
			Vector3 end = GetNearestPoint(points[points.Length - 1], InstanceMap.GetArrestPoints(toRno));

			for(int i = 0; i < points.Length - 1; i++)
				Debug.DrawLine(points[i], points[i + 1], Color.white);

			// GetNearestPoint returns Vector3.zero for a missing or empty list, so a zero point
			// means no link is drawn.
			if(start != Vector3.zero)
				Debug.DrawLine(start, points[0], Color.white);

			if(end != Vector3.zero)
				Debug.DrawLine(end, points[points.Length - 1], Color.white);
		}
	}

	public static Vector3 GetNearestPoint(Vector3 p, Vector3[] list) {
		if(list == null || list.Length == 0)
			return Vector3.zero;

		Vector3 nearest = list[0];
		float minDistance = Vector3.Distance(p, nearest);
		for(int i = 1; i < list.Length; i++) {
			float distance = Vector3.Distance(p, list[i]);
			if(minDistance > distance) {
				nearest = list[i];
				minDistance = distance;
			}
		}

		return nearest;
	}

	public static List<Vector3> GetPath(int fromRno, int toRno) {
		GameObject room = InstanceMap.FindRoom(fromRno).gameObject;
		Vector3[] points;

		// GetComponentInChildren skips inactive objects, so an inactive room is switched on for
		// the lookup and off again.
		if(room.activeInHierarchy) {
			points = room.GetComponentInChildren<InstanceAnchorPoint>().GetPoints(toRno);
		} else {
			room.SetActive(true);
			points = room.GetComponentInChildren<InstanceAnchorPoint>().GetPoints(toRno);
			room.SetActive(false);
		}

		if(points == null)
			return null;

		return new List<Vector3>(points);
	}

	public void CollectPoints() {
		anchors.Clear();
		foreach(Transform child in transform) {
			string[] parts = GameUtil.Explode(child.name, "_");
			int toRno = Convert.ToInt32(parts[0]);
			int index = Convert.ToInt32(parts[1]);

			if(!anchors.ContainsKey(toRno))
				anchors[toRno] = new Dictionary<int, Vector3>();

			Vector3 position = child.transform.position;
			// Z is set to 0 so the path lies in the XY plane; a repeated child name overwrites the
			// earlier position.
			anchors[toRno][index] = new Vector3(position.x, position.y, 0f);
		}
	}
	#endregion
}
