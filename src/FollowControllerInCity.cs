/*
 * Keeps this camera rig on the local player's model in the city, also in the editor. Awake
 * publishes the instance and starts a coroutine that waits for the two model cameras under "/模型"
 * and appends them to otherCameras. Each frame, Update finds the player model once it exists, and
 * SetPos moves the rig onto it, clamps it to the map except on Android and iPhone, and copies the
 * resulting position to the other cameras.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

[ExecuteInEditMode]
public class FollowControllerInCity : MonoBehaviour
{
	public Transform target;
	public Transform ground;
	public Transform building;
	public Transform mask;
	public Camera[] otherCameras;
    public static FollowControllerInCity instance;
    void Awake()
    {
        instance = this;
        Coroutine.DispatchService(_AddModelCamera(),gameObject);
    }

    void Start()
    {
        Scheduler.Call(()=>
        {
        });
    }
    void Update()
    {
        Scheduler.Call(()=>
        {
            if (Terrain.mapId == -1)
                return;
            // The model is found by the local player's rid and kept once found, so the search
            // repeats only while target is null.
            if (target == null && CharModel.FindModel(Logic.ME.GetRid()) != null)
                target = CharModel.FindModel(Logic.ME.GetRid()).transform;
            if (target != null)
                SetPos(target.position);
        });
    }

    IEnumerator _AddModelCamera()
    {
        GameObject model_cam = GameObject.Find("/模型/模型相机");
        while (model_cam ==null)
        {
            yield return null;
            model_cam = GameObject.Find("/模型/模型相机");
        }       
        List<Camera> list = new List<Camera>(otherCameras);
        list.Add(model_cam.camera);       
        model_cam = GameObject.Find("/模型/模态相机");
        while (model_cam == null)
        {
            yield return null;
            model_cam = GameObject.Find("/模型/模态相机");
        }
        list.Add(model_cam.camera);
        // The array is replaced only after both cameras are found; until then SetPos moves only
        // the cameras set in the inspector.
        otherCameras = list.ToArray();
        
    }
    private Vector3 SetPos(Vector3 target)
    {
        // The map size in pixels takes 32 pixels per tile and is divided by Map.scale. The bounds
        // keep the centre at least half a screen width and 384 from each edge. Example: 100 tiles
        // wide, scale 2, screen 1024 gives x_1=512 and x_2=1600-512=1088.
        int w = Terrain.width * 32; int h = Terrain.height * 32;
        int x_1 = Screen.width / 2; int y_1 = 384;
        int x_2 = (int)(w / Map.scale - x_1); int y_2 = (int)(h / Map.scale - y_1);
		
        // On maps smaller than the screen, the upper bound is raised to the lower one, so the
        // centre is pinned at x_1 or y_1.
        if (x_2 < x_1)
            x_2 = x_1;
        if (y_2 < y_1)
            y_2 = y_1;

        base.transform.position = new Vector3(target.x, target.y, base.transform.position.z);
        // Clamping works on localPosition, in the parent's space, after the world position has
        // been set to the target with z kept.
        Vector3 p = base.transform.localPosition;
        if (Application.platform != RuntimePlatform.Android
            && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            if (p.x < x_1)
                p.x = x_1;
            else if (p.x > x_2)
                p.x = x_2;
            if (p.y < y_1)
                p.y = y_1;
            else if (p.y > y_2)
                p.y = y_2;
            base.transform.localPosition = p;
        }

		foreach(Camera cCamera in otherCameras) {
			if(cCamera != null) {
				cCamera.transform.position = base.transform.position;
			}
		}
        // Returns the local position, clamped only off mobile; Update ignores it.
        return p;
    }
}
