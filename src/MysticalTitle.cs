/*
 * Shows a countdown in freshTime every frame, chosen by MysticalShop.singleton.shopType. The VIP
 * tab gets fixed text, the activity tab gets the time to the activity's end, and every other tab
 * gets the time to the next refresh. The current activity name is cached here, and MysticalShop
 * updates it when activity data arrives.
 */
using UnityEngine;
using Logic.LPC;

public class MysticalTitle : MonoBehaviour {

    public UILabel vipLevel;
    public UILabel freshTime;

    public static string curActivityName;

	void Start () {
        vipLevel.text = string.Empty;
        curActivityName = Logic.MysticalShopM.GetCurActivityName();
	}

    // Update is called once per frame
    void Update()
    {
        Scheduler.Call(delegate() {
            if (MysticalShop.singleton.shopType == "vipShop") {
                freshTime.text = L.MysticalTitle_3;
                return;
            }
            int time;
            string label;
            if (MysticalShop.singleton.shopType == "activity") {
                time = Logic.MysticalShopM.GetEndTimeActivityShop(MysticalTitle.curActivityName) - Logic.Communicate.ServerTime;
                label = L.MysticalTitle_2;
            }
            else {
                time = Logic.MysticalShopM.GetNextRefreshTime() - Logic.Communicate.ServerTime;
                label = L.MysticalTitle_1;  
            }

            // Seconds are shown as two-digit hours, minutes and seconds: 3725 gives 01, 02, 05.
            if(time > 0){
                freshTime.text = string.Format(label, ((int)(time/3600)).ToString("D2"), ((int)((time%3600)/60)).ToString("D2"), ((int)(time%60)).ToString("D2"));
            }else if (MysticalShop.singleton.shopType == "activity") {
                freshTime.text = string.Empty;
            }else{
                freshTime.text = string.Format(label, 0.ToString("D2"), 0.ToString("D2"), 0.ToString("D2"));
            }
        });
    }

    void UpdateData(object para, object[] list)
    {
        if (Logic.ME.user.Query("charge_vip/level") == null) {
            this.vipLevel.text = "VIP.0";
        }
        else {
            this.vipLevel.text = "VIP." + Logic.VipM.GetUserVipRankLevel().ToString();
        }
    }
}
