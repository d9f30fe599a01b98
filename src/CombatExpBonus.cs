/*
 * Shows one fighter's experience gain after combat. Draw fills in the icon, level, current
 * experience with the gain, and the amount needed for the next level; PlayEffect then counts the
 * gain into the current total and plays a level-up pulse once the total passes the threshold. The
 * gain is worked out from the before and after snapshots across any levels crossed. Callers can
 * poll bEnd to learn the effect has finished. Draw must run before PlayEffect because it sets the
 * fields the animation uses.
 */
using System;
using System.Collections;
using UnityEngine;
using Logic;

public class CombatExpBonus : MonoBehaviour
{
    /// <summary>
    /// Set true when there is nothing to animate or once the animation has run; nothing here resets
    /// it to false.
    /// </summary>
    public bool bEnd = false;

    /// <summary>
    /// These start at -1 until Draw fills them; _Play then counts addExp down to 0 while raising
    /// currExp, currLevel and nextExp.
    /// </summary>
    private int addExp = -1;
    private int currLevel = -1;
    private int currExp = -1;
    private int nextExp = -1;
    /// <summary>
    /// Kept from Draw so GetExpBonus and _Play can pick the user or pet experience table.
    /// </summary>
    private Property target;

    /// <summary>
    /// odata and ndata are the fighter's before and after snapshots and must hold level and exp
    /// entries.
    /// </summary>
    public void Draw(Property fighter, LPC.LPCMapping odata, LPC.LPCMapping ndata)
    {
        this.target = fighter;
        // The download callbacks capture this object and skip it when it compares null, which in
        // Unity includes a destroyed object.
        GameObject ob = U3DUtil.FindChild(this.gameObject, "iconBackground/icon");
        if (PropertyM.IsUser(fighter))
        {
            ResourceCtr.DownLoad(TextureLoader.GetPlayerSmallIcon(fighter.GetClassID()),
                delegate(UnityEngine.Object texture)
                {
                    if (ob == null)
                        return;
                    ob.renderer.material.mainTexture = texture as Texture;
                });
        }
        else
        {
            ResourceCtr.DownLoad(TextureLoader.GetMonsterIconbyClassId(fighter.GetClassID()),
                delegate(UnityEngine.Object texture)
                {
                    if (ob != null)
                        ob.renderer.material.mainTexture = texture as Texture;
                });
        }
        // GetExpBonus reads target, so target has to be set first, as it is above.
        this.addExp = GetExpBonus(odata, ndata);
        this.currLevel = odata["level"].AsInt;
        this.currExp = odata["exp"].AsInt;
        // The threshold is the table value for level + 1, from the user table for players and the
        // pet table otherwise.
        this.nextExp = PropertyM.IsUser(fighter) ? ExpM.GetUserExp(this.currLevel + 1) : ExpM.GetPetExp(this.currLevel + 1);
        InitData(this.currLevel, this.currExp, this.addExp, this.nextExp);
    }

    public void PlayEffect()
    {
        // With no positive gain there is nothing to count up, so the effect ends at once.
        if (this.addExp <= 0)
        {
            this.bEnd = true;
            return;
        }
        Coroutine.DispatchService(_Play(), gameObject, delegate()
        {
            this.bEnd = true;
        }, string.Empty);
    }

    // expAdd <= 0 代表没有增加经验
    private void InitData(int level, int exp, int expAdd, int nextExp)
    {
        GameObject ob = U3DUtil.FindChild(gameObject, "level");
        ob.GetComponent<StyledText>().refreshText("#1" + level.ToString());
        ob = U3DUtil.FindChild(gameObject, "exp");
        string str = expAdd > 0 ? (exp.ToString() + "+" + expAdd.ToString()) : exp.ToString();
        ob.GetComponent<StyledText>().refreshText("#1" + str);
        ob = U3DUtil.FindChild(gameObject, "next");
        ob.GetComponent<StyledText>().refreshText("#1" + nextExp.ToString());
    }

    /// <summary>
    /// On the same level the gain is the exp difference. Otherwise it adds the table value for each
    /// level entered and treats exp as progress within a level. For example, a user going from
    /// level 3 exp 50 to level 4 exp 10 gains GetUserExp(4) + 10 - 50.
    /// </summary>
    private int GetExpBonus(LPC.LPCMapping odata, LPC.LPCMapping ndata)
    {
        int nlv = ndata["level"].AsInt;
        int olv = odata["level"].AsInt;
        if (olv == nlv)
            return ndata["exp"].AsInt - odata["exp"].AsInt;
        int bonus = 0;
        while (olv < nlv)
        {
            if (PropertyM.IsUser(target))
                bonus += ExpM.GetUserExp(olv + 1);
            else
                bonus += ExpM.GetPetExp(olv + 1);
            olv++;
        }
        return bonus + ndata["exp"].AsInt - odata["exp"].AsInt;
    }

    private IEnumerator _Play()
    {
        string expStr = string.Empty;
        // 经验值增加到显示界面
        float process = (1.0f / 0.5f) / Time.deltaTime;
        int addValue = (int)Math.Ceiling(addExp / process);
        if (addValue < 1)
            addValue = 1;
        GameObject ob;
        ob = U3DUtil.FindChild(gameObject, "exp");
        while (addExp > 0)
        {
            addExp = addExp - addValue;
            // The last step may overshoot; adding addValue + addExp, with addExp now negative,
            // adds only what was left.
            if (addExp < 0)
            {
                currExp += addValue + addExp;
                addExp = 0;
            }
            else
                currExp += addValue;
            expStr = currExp.ToString() + "+" + addExp.ToString();
            ob.GetComponent<StyledText>().refreshText("#1" + expStr);
            yield return null;
        }
        expStr = currExp.ToString();
        ob.GetComponent<StyledText>().refreshText("#1" + expStr);

        // 升级动画
        bool isLevelUp = false;
        // Overflow is carried through as many levels as needed. For example, currExp 120 against
        // nextExp 100 becomes one level up with 20 left and the next level's threshold.
        while (currExp >= nextExp)
        {
            isLevelUp = true;
            currLevel++;
            currExp -= nextExp;
            nextExp = PropertyM.IsUser(target) ? ExpM.GetUserExp(currLevel + 1) : ExpM.GetPetExp(currLevel + 1);
        }
        ob = U3DUtil.FindChild(gameObject, "levelUp");
        if (isLevelUp)
        {
            // addExp is 0 here, so the exp label shows no plus part.
            InitData(currLevel, currExp, addExp, nextExp);
            ob.renderer.enabled = true;
            float size = 1.5f;
            float speed = 2f;
            Vector3 oldScale = ob.transform.localScale;
            // The marker pops to 1.5 times in x and z and shrinks back at a speed that rises 0.5
            // per frame. It then bounces to 1.1 and settles at 1.
            ob.transform.localScale = new Vector3(oldScale.x * size, oldScale.y, oldScale.z * size);
            ob.renderer.enabled = true;
            while (size > 1.0f)
            {
                size -= Time.deltaTime * speed;
                speed += 0.5f;
                if (size < 1.0f)
                    size = 1.0f;
                ob.transform.localScale = new Vector3(oldScale.x * size, oldScale.y, oldScale.z * size);
                yield return null;
            }
            size = 1.0f;
            while (size < 1.1f)
            {
                size += Time.deltaTime * 3;
                ob.transform.localScale = new Vector3(oldScale.x * size, oldScale.y, oldScale.z * size);
                yield return null;
            }
            while (size > 1.0f)
            {
                size -= Time.deltaTime * 3;
                if (size < 1.0f)
                    size = 1.0f;
                ob.transform.localScale = new Vector3(oldScale.x * size, oldScale.y, oldScale.z * size);
                yield return null;
            }
        }

        this.bEnd = true;
    }

}
