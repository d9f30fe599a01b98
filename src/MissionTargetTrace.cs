/*
 * Wires the Shopping, Setting and Return buttons and a child TraceTarget button, and animates the
 * Return and Setting buttons. Shopping and TraceTarget only show an alert. Setting downloads the
 * system menu prefab and instantiates it under the main camera. Return asks for confirmation and
 * then enters the room found by type "世界地图". Move and ReverseMove set the shared bReserve flag and
 * start one coroutine per button. Each coroutine reads the flag once to choose between StartPos
 * and its own target, steps with Vector3.MoveTowards until U3DUtil.IsSamePoint holds, then snaps
 * to that target.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionTargetTrace : MonoBehaviour
{
    public CButton ShoppingBtn;
    public CButton SettingBtn;
    public CButton ReturnBtn;
    public Texture targetTexture;
    public Vector3 ReturnBtnTargetPos = new Vector3(15.1f, 9.31f, 21.63f);
    public Vector3 SettingBtnTargetPos = new Vector3(15.1f, 9.31f, 22.71f);
    public Vector3 StartPos = new Vector3(15.1f, 9.31f, 20.53f);
    public float ReturnBtnMovingSpeed = 20f;
    public float SettingBtnMovingSpeed = 20f;
    /// <summary>
    /// Chooses the direction of the button moves: true sends both buttons to StartPos, false sends
    /// them to their own target positions. It is read only when a coroutine starts, and a new call
    /// does not stop a move already running.
    /// </summary>
    private bool bReserve;

    // Use this for initialization
    private void Awake()
    {
        // The handlers are attached through Scheduler.Call, so clicks made before it runs reach
        // none of these handlers.
        Scheduler.Call(delegate()
        {
            ShoppingBtn.ClickHandler += OpenShoppingUI;
            SettingBtn.ClickHandler += OpenSettingUI;
            ReturnBtn.ClickHandler += ReturnBigMapUI;
            U3DUtil.FindChild(gameObject, "TraceTarget").GetComponent<CButton>().ClickHandler +=
                delegate(GameObject sender) { App.alart.Show("抱歉,本功能尚未开放"); };
        });
    }

    void OpenShoppingUI(GameObject sender)
    {
        App.alart.Show("抱歉,本功能尚未开放");
    }

    void OpenSettingUI(GameObject sender)
    {
        ResourceCtr.DownLoad("prefabs/system/SystemMenu",
            delegate(UnityEngine.Object prefab)
            {
                // The menu is instantiated under Camera.main's transform once the download
                // callback runs.
                GameObjectLoader.Instantiate(prefab as GameObject, Camera.main.transform);
            }
        );
    }

    void ReturnBigMapUI(GameObject sender)
    {
        // ReturnBigMap runs only from the dialog's callback.
        MenuFactory.ShowBoolDialog(string.Empty, "确定要返回世界地图？",
            delegate (GameObject dialog) { ReturnBigMap(); });
    }

    /// <summary>
    /// 返回世界地图
    /// </summary>
    void ReturnBigMap()
    {
        // The room is looked up by type and passed as a string to CmdEnterRoom.Go.
        Logic.Operation.CmdEnterRoom.Go(Logic.RoomM.GetRoomByType("世界地图").ToString());
    }
    /// <summary>
    /// 返回按钮的移动动画
    /// </summary>
    public void ReturnBtnMoveAnimation()
    {
        Coroutine.DispatchService(ReturnBtnMove(), gameObject);
    }

    public IEnumerator ReturnBtnMove()
    {
        Vector3 targetPos;
        if (bReserve)
        {
            targetPos = StartPos;
        }
        else
        {
            targetPos = ReturnBtnTargetPos;
        }

        while (!U3DUtil.IsSamePoint(ReturnBtn.transform.localPosition, targetPos))
        {
            // Speed is in units per second. At 20 with deltaTime 0.016, each frame moves at most
            // 0.32 units, so covering the 1.1 units from StartPos to ReturnBtnTargetPos takes 4
            // frames.
            ReturnBtn.transform.localPosition = Vector3.MoveTowards(ReturnBtn.transform.localPosition, targetPos,
                ReturnBtnMovingSpeed * Time.deltaTime);
            yield return null;
        }

        // Snaps to the exact target, whatever tolerance IsSamePoint uses.
        ReturnBtn.transform.localPosition = new Vector3(targetPos.x, targetPos.y, targetPos.z);
    }
    /// <summary>
    /// 设置按钮的移动动画
    /// </summary>
    public void SettingBtnMoveAnimation()
    {
        Coroutine.DispatchService(SettingBtnMove(), gameObject);
    }

    public IEnumerator SettingBtnMove()
    {
        Vector3 targetPos;
        if (bReserve)
        {
            targetPos = StartPos;
        }
        else
        {
            targetPos = SettingBtnTargetPos;
        }

        while (!U3DUtil.IsSamePoint(SettingBtn.transform.localPosition, targetPos))
        {
            // Same stepping as ReturnBtnMove, but with SettingBtnMovingSpeed; the two buttons move
            // on separate coroutines and can finish at different times.
            SettingBtn.transform.localPosition = Vector3.MoveTowards(SettingBtn.transform.localPosition, targetPos,
                SettingBtnMovingSpeed * Time.deltaTime);
            yield return null;
        }

        SettingBtn.transform.localPosition = new Vector3(targetPos.x, targetPos.y, targetPos.z);
    }

    /// <summary>
    /// 按钮移动
    /// </summary>
    public void Move()
    {
        bReserve = false;
        ReturnBtnMoveAnimation();
        SettingBtnMoveAnimation();
    }

    public void ReverseMove()
    {
        bReserve = true;
        ReturnBtnMoveAnimation();
        SettingBtnMoveAnimation();
    }
}
