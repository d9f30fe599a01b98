/*
 * Loads the terrain for map mapName and initializes Map on wake, then advances Map every frame
 * through Scheduler.
 */
using UnityEngine;
using Logic;

public class MainCityLoader : MonoBehaviour 
{
	public string mapName = "980";
	
	void Awake()
	{
		Scheduler.Call(delegate() {
			Terrain.LoadTerrainInfo("etc/Terrains/map_"+mapName);
			Map.Init();
		});
	}
	
	// Update is called once per frame
	void Update()
	{
		Scheduler.Call(delegate() {
			Map.Update();
		});
	}
}
