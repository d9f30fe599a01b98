/*
 * Decides what the scene shows first on Awake: the instance result if a report is pending, the
 * raffle if the user has LOTTERY status, or moor progress if moor_bonus is non-empty. Otherwise it
 * uses whatever AutoOpen picks and falls back to WorldMapControl.Show. AutoOpen reads the
 * world_map code from ME.dbase, and the constants below are its values.
 */
using Logic;
using UnityEngine;

/// <summary>
/// 某武学副本的单机场景
/// </summary>
public class WorldMapOpenStandalon : MonoBehaviour
{
    #region Field

    /// <summary>
    /// 正常进入剧情推图
    /// </summary>
    public static readonly int NORMAL = 1;
    /// <summary>
    /// 魔界异变
    /// </summary>
    public static readonly int ABYSS = 2;
    /// <summary>
    /// 逍遥通关 及任务副本
    /// </summary>
    public static readonly int TASK = 3;
    /// <summary>
    /// Further world_map codes that AutoOpen recognises.
    /// </summary>
    public static readonly int SEARCH = 4;
    public static readonly int DEMON = 5;
    public static readonly int ESCORT = 6;
    #endregion

    #region IMonoBehaviour

    void Awake()
    {
        if (InstanceM.isOnReporting)
        {

            InstanceMap.ShowResult();
            return;
        }

        if (ME.user.status.CheckStatus("LOTTERY"))
        {
            OpenRaffle();
            return;
        }

        LPCValue moor = Logic.ME.user.Query("moor_bonus");
        if (moor != null && moor.IsArray && moor.AsArray.Count > 0)
        {

            InstanceMoorProgress.ShowMoorProgress(0, delegate()
            {
            });
            
            return;
        }

        if (!AutoOpen())
            WorldMapControl.Show();
    }

    #endregion

    #region Static and Class

    public static void OpenRaffle()
    {
        // Returns without instantiating when a raffle UI or report confirmation already exists.
        // Otherwise it ends the reporting state before creating the raffle.
        FullScreenUICtr.Open("prefabs/instance/InstanceRaffle", delegate(GameObject prefab)
        {
            if (InstanceRaffleUI.instance != null || ComfirmReport.instance != null)
                return;

            GameObject fullScreen = FullScreenHardPoint.instance.gameObject;
            InstanceM.isOnReporting = false;
            GameObjectLoader.Instantiate(prefab, fullScreen.transform).name = "InstanceRaffle";
        });
    }

    /// <summary>
    /// Returns true when it has handled the opening, which stops Awake from calling Show. When
    /// rob_lineage_show is set it returns true without opening anything. Devil data outside the
    /// Pathing scene takes priority and is deleted, so it triggers only once.
    /// </summary>
    public static bool AutoOpen()
    {
        if (SceneM.CurrScene != "Pathing" &&
            (ME.user.Query("devil") != null || ME.user.Query("treasure_devil") != null))
        {
            ME.user.Delete("devil");
            ME.user.Delete("treasure_devil");
            WorldMapControl.isTaskInstance = true;
            DemonCity.Show(DemonCityM.MaxLayer);

            return true;
        }

        if (ME.dbase.Query("world_map", 0) == NORMAL)
        {
            WorldMapControl.Show();
            return true;
        }
        if (ME.dbase.Query("world_map", 0) == ABYSS)
        {
            // Sets the flag so that, once the world map opens, JumpPage selects the Hell tab.
            WorldMapControl.isTaskInstance = true;
            
            InstancePanel2.Show(AbyssM.CurrLayer,Logic.InstanceM.InstanceType.ABYSS);
            return true;
        }
        if (ME.dbase.Query("world_map", 0) == TASK)
        {
            WorldMapControl.isTaskInstance = true;
            WorldMapControl.Show();
            return true;
        }
        // Sets the flag that makes JumpPage try the Moor tab.
        if (ME.dbase.Query("world_map", 0) == SEARCH)
        {
            WorldMapControl.isSearchInstance = true;
            WorldMapControl.Show();
            return true;
        }
        if (ME.dbase.Query("world_map", 0) == DEMON)
        {
            WorldMapControl.Show();
            return true;
        }
        if (ME.dbase.Query("world_map", 0) == ESCORT)
        {
            WorldMapControl.Show();
            return true;
        }
        if (ME.user.Query("rob_lineage_show") != null)
        {
            return true;
        }

        return false;
    }

    #endregion
}
