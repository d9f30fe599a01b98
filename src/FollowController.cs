/*
 * Moves this object each frame to follow target in x and z, plus offsets, keeping its own y. The
 * position is clamped so an orthographic view of the main camera's size stays inside the terrain.
 * Init computes the limits only once the terrain controller is ready. Until then xMin stays
 * float.MinValue and Update returns early. A child named MapMask, if found, is moved by how far
 * the clamp pulled the position from the target.
 */
using UnityEngine;

class FollowController : MonoBehaviour {
    public Transform target;
    private float xMin = float.MinValue;
    private float xMax = float.MaxValue;
    private float yMin = float.MinValue;
    private float yMax = float.MaxValue;
    public float xOffset = 0;
    public float yOffset = 0;
    private GameObject mapMask;
	void Update () {
		  Scheduler.Call(
            delegate ()
            {
                // float.MinValue marks the limits as unset, so Init is retried every frame until
                // the terrain is ready.
                if (xMin == float.MinValue)
	            {
	                Init();
	            }
                if (xMin == float.MinValue)
                {
                    return;
                }
                if ( target == null )
	            {
	                return;
	            }
	            Vector3 originalPos = transform.position;
	            Vector3 targetPos = target.transform.position;

	            // yMin and yMax bound world z, not y.
	            Vector3 newPos = new Vector3(LimitInRange(xMin, targetPos.x + xOffset, xMax), originalPos.y, LimitInRange(yMin, targetPos.z + yOffset, yMax));
	            if(mapMask != null)
	            {
	                // With zero offsets, target x 40 and xMax 30 give a mask local x of -10.
	                mapMask.transform.localPosition = new Vector3 ( LimitInRange(xMin,  targetPos.x + xOffset, xMax) - targetPos.x + xOffset,
	                                                                LimitInRange(yMin, targetPos.z + yOffset, yMax) - targetPos.z + yOffset, 
	                                                                mapMask.transform.localPosition.z);
	            }
	            if (!newPos.Equals(originalPos))
	            {
	                transform.position = newPos;
	            }
            }
        );
	}

    private void Init()
    {    
        if (target == null)
        {
            return;
        }
        if (!Client.TerrainController.readyForWork)
        {
            return;
        }
        Vector3 center = Client.TerrainController.center;
        float terrainExtentX = Client.TerrainController.extentX;
        float terrainExtentZ = Client.TerrainController.extentZ;

        // The x margin is ortho size × 4/3, the half-width of a 4:3 view; the z margin is the
        // half-height.
        float cameraAddX = Camera.main.orthographicSize * 4 / 3;
        float cameraAddZ = Camera.main.orthographicSize;
        // For example, centre x 0, extent 50 and ortho size 15 give a margin of 20 and x limits of
        // -30 to 30.
        xMin = center.x - terrainExtentX + cameraAddX;
        xMax = center.x + terrainExtentX - cameraAddX;
        yMin = center.z - terrainExtentZ + cameraAddZ;
        yMax = center.z + terrainExtentZ - cameraAddZ;

        mapMask = U3DUtil.FindChildDeep(gameObject, "MapMask");
    }

    private float LimitInRange(float min, float value, float max)
    {
        return System.Math.Min(System.Math.Max(min, value), max);
    }
}
