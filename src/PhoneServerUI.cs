/*
 * Builds the server picker: a paged row of zones and, under the chosen zone, a list of servers,
 * each drawn by a PhoneServerInfoCtr. Open loads the zones, seeds the selection from the
 * recommended server and redraws. Clicking a zone rebuilds the server list; clicking a server
 * records it in the shared static selected and redraws its sibling rows. The sure button saves
 * that selection, refreshes PhoneRecommendServer and hides the picker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class PhoneServerInfoCtr : MonoBehaviour 
{
    public UILabel label;
    public UISprite newFlag;
    public UISprite flag;
    public UISprite selectFlag;
    
    string _server;
    public string server
    {
        get
        {
            return _server;
        }
        set
        {
            _server = value;
            
        }
    }
    
    public void Redraw()
    {
        // Indexing throws if GetDistInfo lacks NewServer or Status. Status "4" draws the
        // maintenance sprite with a gray name; any other status draws the idle sprite with a green
        // name, wrapped in NGUI color tags closed by [-].
        Dictionary<string, string> dist = ServerListM.GetDistInfo(server);
        newFlag.gameObject.SetActive(dist["NewServer"] == "1");

        const string GRAY = "[8e8e8e]";
        const string GREEN = "[b6ff83]";
        
        if (dist["Status"] == "4")
        {	//维护
            flag.spriteName = "维护";
            label.text = string.Format("{0}{1}[-]", GRAY, server);
        }
        else
        {
            flag.spriteName = "空闲";
            label.text = string.Format("{0}{1}[-]", GREEN, server);
        }
        
        // The check mark follows the shared static selection, so after a redraw only the matching
        // row shows it.
        selectFlag.gameObject.SetActive(PhoneServerInfoCtr.selected == server);
    }
    
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
        // Servers with no info or in maintenance cannot be chosen; otherwise the choice is stored
        // and every server row under the same parent redraws to move the mark.
        GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {

            Dictionary<string, string> dist = ServerListM.GetDistInfo(server);
            if (dist == null || dist["Status"] == "4")
            {
                return;
            }
            selected = server;

            foreach(PhoneServerInfoCtr tmp in U3DUtil.GetComponentsInChildren<PhoneServerInfoCtr>(transform.parent.gameObject))
            {
                tmp.Redraw();
            }
        };
    }

    /// <summary>
    /// Shared by all rows and by PhoneServerUI; holds a server name, not an index.
    /// </summary>
    public static string selected;
}


public class PhoneServerUI : MonoBehaviour 
{
    /// <summary>
    /// Zones per page; the arrows and Redraw use it to find the first zone of a page as page *
    /// PAGE_SIZE.
    /// </summary>
    private const int PAGE_SIZE = 3;
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void Awake()
    {
        Scheduler.Call(() =>
                       {
                           instance = this;
                           instance.gameObject.SetActive(false);
                           
                           arrawL.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) 
                           {
                               if (page > 0)
                               {
                                   page--;
                                   Redraw();
                               }
                           };
                           
                           arrawR.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) 
                           {
                               // E.g. with 7 zones on page 2, (2+1)*3 = 9 >= 7, so the right arrow
                               // stops there.
                               if ((page + 1) * PAGE_SIZE >= zones.Length)
                               {
                                   return;
                               }
                               page++;
                               Redraw();
                           };

                           closeButton.ClickHandler += delegate(GameObject sender) {
                               instance.gameObject.SetActive(false);
                           };
                           
                           sureButton.ClickHandler += delegate(GameObject sender) {
                               // Open seeds selected with the recommended dist, so confirming
                               // without a click keeps that server.
                               PlayerPrefs.SetString("recommend_server", WWW.EscapeURL(PhoneServerInfoCtr.selected));
                               PhoneRecommendServer.instance.Redraw();
                               instance.gameObject.SetActive(false);
                           };
                       });
    }

    public static void Open()
    {
        if (instance == null)
            return;
        instance.zones = ServerListM.GetAllZones();

        // The first zone is picked only on the first open; later opens keep the last zone clicked.
        if (string.IsNullOrEmpty(instance.selectZone))
        {
            instance.selectZone = instance.zones[0];
        }
        
        string recommendServer = string.Empty;
        if (GameSetting.RecommendServer != null && GameSetting.RecommendServer.ContainsKey("dist"))
        {
            recommendServer = GameSetting.RecommendServer["dist"];
        }
        
        // Each open resets the mark to the recommended server and drops any unconfirmed click.
        PhoneServerInfoCtr.selected = recommendServer;
        
        instance.gameObject.SetActive(true);
        instance.Redraw();

    }

    private void Redraw()
    {
        // Equal to PAGE_SIZE, so the slots filled match the page step.
        const int PAGE_PER_LINE = 3;
        // clean zoneList
        foreach(Transform trans in zoneRoot)
        {
            // The arrow objects live under zoneRoot and are kept; every other child is destroyed
            // before the rebuild.
            if (trans.name.StartsWith("arraw"))
            {
                continue;
            }
            Destroy(trans.gameObject);
        }
        
        for (int i = 0; i < PAGE_PER_LINE; ++i)
        {
            // The last page may hold fewer zones, e.g. 7 zones on page 2 fill one slot.
            if (zones.Length <= i + page * PAGE_SIZE)
            {
                break;
            }
            
            GameObject zone = GameObjectLoader.InstantiateLayer(zonePrefab, zoneRoot);
            zone.name = zones[i + page * PAGE_SIZE];
            // The three slots sit at x = -225, 0 and 225.
            zone.transform.localPosition = new Vector3(-225 + i * 225, zone.transform.localPosition.y, zone.transform.localPosition.z);
            zone.GetComponentInChildren<UILabel>().text = zone.name;
            zone.GetComponentInChildren<CButton>().ClickHandler += delegate(GameObject sender) {
                // The button's parent is the zone object, named after its zone, so a click selects
                // that zone and rebuilds both lists.
                selectZone = sender.transform.parent.name;
                Redraw();
            };
            
            U3DUtil.FindChild(zone, "select").SetActive(zone.name == selectZone);
        }

        arrawL.spriteName = page <= 0 ?"翻页2（置灰）":"翻页2"; 
        arrawR.spriteName = (page + 1) * PAGE_SIZE >= zones.Length ?"翻页2（置灰）":"翻页2"; 

        foreach(Transform trans in serverRoot)
        {
            // Destroy takes effect only at the end of the frame, so old rows are deactivated first
            // to hide them now.
            trans.gameObject.SetActive(false);
            Destroy(trans.gameObject);
        }
        
        int nIndex = 0;
        foreach (string server in ServerListM.GetDists(selectZone))
        {
            GameObject info = GameObjectLoader.InstantiateLayer(serverPrefab, serverRoot);
            if (info.GetComponent<UIPanel>() != null)
            {
                DestroyObject(info.GetComponent<UIPanel>());
            }
            info.GetComponent<PhoneServerInfoCtr>().server = server;
            info.GetComponent<PhoneServerInfoCtr>().Redraw();
            // Four-digit zero-padded names keep name order equal to creation order: 0010 sorts
            // after 0009, while 10 would sort before 9.
            info.name = nIndex.ToString().PadLeft(4, '0');
            nIndex++;
        }

        DelayResort();
        // Repositions now and again 0.2 s later through Invoke, after the destroyed rows are gone.
        instance.Invoke("DelayResort", 0.2f);
    }

    private void DelayResort()
    {
        // Asks the grid to lay its rows out again and resets the scroll view to its start.
        serverRoot.GetComponent<UIGrid>().repositionNow = true;
        NGUITools.FindInParents<UIDraggablePanel>(serverRoot.gameObject).ResetPosition();
    }

    private static PhoneServerUI instance;

    public Transform zoneRoot;
    public Transform serverRoot;
    public GameObject zonePrefab;
    public GameObject serverPrefab;

    public UISprite arrawL;
    public UISprite arrawR;


    public CButton closeButton;
    public CButton sureButton;


    private string[] zones;
    private string selectZone;

    /// <summary>
    /// Zone page index; Open does not reset it, so the picker reopens on the last page viewed.
    /// </summary>
    private int page;
}
