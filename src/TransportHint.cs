/*
 * Combines the static isShow flags of five other button hints into one marker with an effect.
 */
using UnityEngine;
using Logic;

public class TransportHint : MonoBehaviour
{
    public GameObject hint;

    public static bool isShow = false;
    void Start()
    {
        Scheduler.Call(
        () =>
        {
            CheckHints();
        });
    }

    public void CheckHints()
    {
        // Any one of the five flags shows the marker; all must be false to hide it.
        if (BankBtnHint.isShow||PetRecruitBtnHint.isShow||MysticalShopHint.isShow||ArenaBtnHint.isShow||EvocationBtnHint.isShow){
            isShow = true;
            hint.SetActive(true);
            EffectHintTool.Get(hint).Play("EffectPrefabs/ef_ui_012");
        }
        else {
            isShow = false;
            hint.SetActive(false);
        }
    }
    /// <summary>
    /// Same condition as CheckHints but without touching the marker, for callers such as
    /// WorldMapHomeHint.
    /// </summary>
    public bool isConditionOk()
    {
        if (BankBtnHint.isShow||PetRecruitBtnHint.isShow||MysticalShopHint.isShow||ArenaBtnHint.isShow||EvocationBtnHint.isShow)
        {
            return true;
        }
        return false;
    }
    public void ForceUnActive(){
        if(hint!=null){
            hint.SetActive(false);
        }
    }
}
