/*
 * Counts a money reward up in the value label over about two seconds of frames and sets bEnd when
 * done; a reward of zero or less skips the animation and ends at once.
 */
using System;
using System.Collections;
using UnityEngine;
using Logic;

public class CombatMoneyBonus : MonoBehaviour
{
    public bool bEnd = false;

    public void Draw(int money)
    {
        if (money <= 0)
        {
            bEnd = true;
            return;
        }
        Coroutine.DispatchService(_Play(money), gameObject, delegate()
        {
            this.bEnd = true;
        }, string.Empty);
    }


    private IEnumerator _Play(int money)
    {
        // Counting starts at 1, and the label is set to the exact amount afterwards because steps
        // can skip past it. For example, 250 at 60 fps steps by ceil(250/120) = 3: 1, 4, … 250.
        int currMoney = 1;
        float process = (1.0f / 0.5f) / Time.deltaTime;
        int addValue = (int)Math.Ceiling(money / process);
        if (addValue < 1)
            addValue = 1;
        StyledText st = U3DUtil.FindChild(gameObject, "icon/value").GetComponent<StyledText>();
        while (currMoney <= money)
        {
            st.refreshText("#3" + currMoney.ToString() + "G");
            currMoney = currMoney + addValue;
            yield return null;
        }
        st.refreshText("#3" + money.ToString() + "G");
        this.bEnd = true;
    }
}
