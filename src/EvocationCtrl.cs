/*
 * Sets itself as the shared instance on start and, by the evocation mode option, either requests
 * evocation info and shows the old UI (mode 0) or shows the new UI.
 */
using UnityEngine;
using Logic;

public class EvocationCtrl : MonoBehaviour 
{
    public static EvocationCtrl instance;
    public GameObject newUI;
    public GameObject oldUI;

    void Start() 
    {
        instance = this;
        if (OptionM.evocationMode == 0)
        {
            Operation.CmdRequestEvocationInfo.Go();
            oldUI.SetActive(true);
        }
        else
        {
            newUI.SetActive(true);
        }
    }

	void Update () 
    {
	
	}
}
