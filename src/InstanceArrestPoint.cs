/*
 * In the editor, collects the world x/y of the children named "1" to childCount, in that order,
 * into points with z set to 0, and draws a red marker at each. GetPoints finds a room's component
 * and returns its points, caching the array on the room.
 */
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
public class InstanceArrestPoint : MonoBehaviour {

	public Vector3[] points = null;

	void Update () {

		//设计逻辑
		if (Application.isPlaying) {
			return;
		}

		//找到格式
		List<Vector3> list = new List<Vector3> ();
		// Children must be named "1" through childCount with no gaps, because each one is looked
		// up by its number as a string.
		for(int i = 1; i <= transform.childCount; i ++)
		{
			//名字
			Transform t = transform.FindChild(i.ToString());
			list.Add(new Vector3(t.transform.position.x, t.transform.position.y, 0f));
		}
		points = list.ToArray ();

		//预览
		foreach (Vector3 point in points) {
			// d is half the marker size. The six lines join the four corners of a square 0.04
			// wide, drawing its edges and both diagonals.
			float d = 0.02f;
			Debug.DrawLine( point - new Vector3(d, d),  point + new Vector3(d, d), Color.red );
			Debug.DrawLine( point - new Vector3(d, d),  point - new Vector3(d, -d), Color.red );
			Debug.DrawLine( point - new Vector3(d, d),  point + new Vector3(d, -d), Color.red);
			Debug.DrawLine( point - new Vector3(d, -d), point + new Vector3(d, -d), Color.red );
			Debug.DrawLine( point - new Vector3(d, -d), point + new Vector3(d, d), Color.red );
			Debug.DrawLine( point + new Vector3(d, -d), point + new Vector3(d, d), Color.red );
		}
	}

	public static Vector3[] GetPoints(int rno){

		//驻点获取
		InstanceArrestPoint ap = null;

		//空值
		InstanceRoom trs = InstanceMap.FindRoom (rno);
		if( trs == null ){
			Debug.LogError ( string.Format("房间{0}不存在", rno));
			// A missing room gives a one-element array at the origin, while a room with no points
			// gives null further down.
			return new Vector3[]{ new Vector3(0f, 0f) };
		}

		//找到gameobject
		GameObject gameob = trs.gameObject;

		//找到缓存中的结点
		//这种驻点
		if (trs.ArrestPoints != null) {
			// An array cached by an earlier call is returned without searching the hierarchy
			// again.
			return trs.ArrestPoints;
		}

		//找到孩子元素
		if (gameob.activeInHierarchy) {		//激活状态直接找到孩子元素
			
			// In play mode the room's own children are searched. In the editor the search uses the
			// fixed scene path with the room number appended.
			if (Application.isPlaying) {
				ap = U3DUtil.GetComponentInChildren<InstanceArrestPoint> (gameob);
			} else if (GameObject.Find( "Map/格子/格子元素/" + rno) != null) {
				//编辑模式没有
				ap = GameObject.Find( "Map/格子/格子元素/" + rno).GetComponentInChildren<InstanceArrestPoint> ();
			}

		} else {
			//非激活状态先激活
			gameob.SetActive(true);

			if (Application.isPlaying) {
				ap = U3DUtil.GetComponentInChildren<InstanceArrestPoint> (gameob);
			} else if (GameObject.Find( "Map/格子/格子元素/" + rno) != null) {
				//编辑模式没有
				ap = GameObject.Find( "Map/格子/格子元素/" + rno).GetComponentInChildren<InstanceArrestPoint> ();
			}

			//关掉
			gameob.SetActive(false);
		}

		//空值
		if (ap == null || ap.points.Length == 0) {
			Debug.LogError ("副本房间没有驻点：" + rno);
			return null;
		}

		//设置房间驻点缓存
		trs.ArrestPoints = ap.points;

		//驻点
		return ap.points;
	}
}
