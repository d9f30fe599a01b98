/*
 * A menu button, hidden at first, that bobs up and down once shown and turns a click or the Escape
 * key into a menu selection. Start subscribes to the background button's click and records the
 * starting position. Show stores the menu item mapping that the next click sends to the menu
 * logic.
 */
using UnityEngine;
using System.Collections;
using Logic.LPC;

public class NextPageButton : MonoBehaviour
{
    const float zOffset = 10f;
    public GameObject bg;

    Vector3 localStartPos;
    public GameObject anim;
    /// <summary>
    /// Starts as an empty mapping, so a click before Show skips SelectMenuItem because the count
    /// check fails.
    /// </summary>
    LPCValue itemArg = LPCValueFactory.CreateMapping();
    void Awake()
    {
        // The button stays hidden until Show activates it.
        gameObject.SetActive(false);

    }

    void Start()
    {
        Scheduler.Call(delegate
        {
            CButton bButton = bg.GetComponent<CButton>();
            bButton.ClickHandler += ClickHandler;

            localStartPos = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
        });
    }

    // Update is called once per frame
    void Update()
    {
        Scheduler.Call(delegate
        {
            // PingPong rises from 0 to zOffset and back. For example, at Time.time 0.3 the input
            // is 15, which gives 10 - 5 = 5 units above the start.
            float z2 = Mathf.PingPong(Time.time * 50, zOffset);      
            transform.localPosition = new Vector3(transform.localPosition.x, localStartPos.y + z2, transform.localPosition.z);

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape takes the same path as a mouse click.
                OnClick();
            }
        });
    }

    void OnClick()
    {
        ClickHandler(gameObject);
    }

    void ClickHandler(GameObject ob)
    {
        if (itemArg != null && itemArg.AsMapping != null && itemArg.AsMapping.Count > 0)
        {
            Logic.MenuM.SelectMenuItem(itemArg);
        }
        // A "close" type hides the whole menu. Any other type only hides this button.
        if (itemArg.AsMapping["type"] != null && itemArg.AsMapping["type"].AsString == "close")
        {
            MenuFactory.HideMenu();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator _go()
    {
        var range =  anim.GetComponent<UIPanel>().clipRange;
        while (anim.GetComponent<UIPanel>().clipRange.w > 0)
        {
            Debug.Log("anim.GetComponent<UIPanel>().clipRange.w = " + anim.GetComponent<UIPanel>().clipRange.w);
            anim.GetComponent<UIPanel>().clipRange = new Vector4(range.x, range.y, range.z, range.w  - Time.deltaTime);
            yield return 0;
        }
    }

    /// <summary>
    /// The mapping replaces the previous argument and is used by the next click.
    /// </summary>
    public void Show(LPCValue item)
    {
        itemArg = item;
        gameObject.SetActive(true);
    }
}
