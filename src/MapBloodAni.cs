/*
 * Animates the small health markers of fighters on the battle map. The static Play, PlayCure and
 * PlayDie find the fighter by rid through CombatM and look up its MapFighterInfo by actor_type and
 * at. They give up when either is missing or inactive, and otherwise drive that object's own
 * MapBloodAni. A hit flashes the health sprite white and red, a cure sets the sprite directly, and
 * a death plays the two fade objects in turn before a redraw.
 */
using UnityEngine;
using System.Collections;
using Logic;

public class MapBloodAni : MonoBehaviour
{
    /// <summary>
    /// These are the two death fade objects; x1 must carry a Reduce whose isEnd holds back the
    /// second.
    /// </summary>
    public GameObject x1;
    public GameObject x2;
    public UISprite blood;
    /// <summary>
    /// Half-period of the hit flash in real seconds, since waits are divided by timeScale.
    /// </summary>
    public float interval = 0.1f;
    private bool bPlaying = false;
    /// <summary>
    /// Health from the last accepted hit; -1 means none recorded yet.
    /// </summary>
    private int currHp = -1;

    public bool IsPlaying
    {
        get { return bPlaying; }
    }

    public static void Play(string rid, int oldHp, int newHp)
    {
        Logic.Property fighter = Logic.CombatM.GetFighter(rid);
        if (fighter == null)
            return;
        int pos = fighter.Query<int>("at");
        int world = fighter.Query<int>("actor_type");
        MapFighterInfo fighterInfo = MapFighterInfo.GetMapFighterInfo(world, pos);
        if (fighterInfo == null || !fighterInfo.gameObject.activeInHierarchy)
            return;
        fighterInfo.GetComponent<MapBloodAni>().Play(oldHp, newHp);
    }

    public static void PlayCure(string rid, int newHp)
    {
        Logic.Property fighter = Logic.CombatM.GetFighter(rid);
        if (fighter == null)
            return;
        int pos = fighter.Query<int>("at");
        int world = fighter.Query<int>("actor_type");
        MapFighterInfo fighterInfo = MapFighterInfo.GetMapFighterInfo(world, pos);
        if (fighterInfo == null || !fighterInfo.gameObject.activeInHierarchy)
            return;
        // GetTextureIndex maps the health fraction to a sprite number; -1 leaves the marker
        // unchanged.
        int index = MapFighterInfo.GetTextureIndex((float)newHp / fighter.QueryAttrib("max_hp"));
        if (index != -1)
        {
            fighterInfo.blood.spriteName = "w" + index;
            // 治疗的显示
            fighterInfo.blood.color = Color.red;
        }
    }

    public static void PlayDie(string rid)
    {
        Logic.Property fighter = Logic.CombatM.GetFighter(rid);
        if (fighter == null)
            return;
        int pos = fighter.Query<int>("at");
        int world = fighter.Query<int>("actor_type");
        MapFighterInfo fighterInfo = MapFighterInfo.GetMapFighterInfo(world, pos);
        if (fighterInfo == null || !fighterInfo.gameObject.activeInHierarchy)
            return;
        fighterInfo.GetComponent<MapBloodAni>().Die();
    }

    public void Stop()
    {
        // An inactive object runs no coroutines, so there is nothing to stop.
        if (!gameObject.activeInHierarchy)
            return;
        StopAllCoroutines();
        Reduce[] reduces = GetComponents<Reduce>();
        foreach (Reduce reduce in reduces)
        {
            reduce.Stop();
        }
        bPlaying = false;
    }

    public void reSet()
    {
        currHp = -1;
    }

    private void Play(int oldHp, int newHp)
    {
        Logic.Property fighter = GetComponent<MapFighterInfo>().GetFighter();
        if (fighter == null)
            return;
        if (fighter.Query<int>("action/die") == 1)
        {
            GetComponent<MapFighterInfo>().Redraw();
            return;
        }

        // Once a hit is recorded, a report with more health than the last one is dropped, so
        // out-of-order updates cannot raise the marker. reSet puts currHp back to -1 so any value
        // is accepted again.
        if (currHp >= 0 && newHp > currHp)
            return;
             
        currHp = newHp;

        // Any running flash and Reduce effects are stopped first so that only the latest hit
        // animates.
        Stop();
        bPlaying = true;
        StartCoroutine(_Play(oldHp, newHp));
    }

    private void Die()
    {
        StopAllCoroutines();
        StartCoroutine(_Die());
    }

    private IEnumerator _Die()
    {
        try
        {
            x1.gameObject.SetActive(true);
            x1.GetComponent<NGUI_Fade>().Play();
            // Waits frame by frame until x1's Reduce reports its end, then starts x2 and redraws.
            while (!x1.GetComponent<Reduce>().isEnd)
                yield return null;
            x2.gameObject.SetActive(true);
            x2.GetComponent<NGUI_Fade>().Play();
            GetComponent<MapFighterInfo>().Redraw();
        }
        finally
        {
        }
    }

    private IEnumerator _Play(int oldHp, int newHp)
    {
        try
        {
            Logic.Property fighter = GetComponent<MapFighterInfo>().GetFighter();
            if (fighter == null)
            {
                bPlaying = false;
                yield break;
            }

            // If the fighter is already marked as dead, the marker is redrawn instead of flashing.
            if (fighter.Query<int>("action/die") == 1)
            {
                GetComponent<MapFighterInfo>().Redraw();
                yield break;
            }
            int index = MapFighterInfo.GetTextureIndex((float)newHp / fighter.QueryAttrib("max_hp"));
            if (index != -1) //根据当前血量更新图片
            {
                blood.gameObject.SetActive(true);
                blood.spriteName = "w" + index;
                blood.MakePixelPerfect();
                for (int i = 0; i < 5; i++)
                {
                    blood.color = Color.white;
                    // Dividing by timeScale keeps the flash length constant in real time. With
                    // interval 0.1 and timeScale 2, each wait is 0.05 scaled seconds, still 0.1
                    // real seconds, so five flashes take about one second plus 0.2.
                    yield return new WaitForSeconds(interval / Time.timeScale);
                    blood.color = Color.red;
                    yield return new WaitForSeconds(interval / Time.timeScale);
                }
                yield return new WaitForSeconds(0.2f / Time.timeScale);
            }

            // Leaves the sprite red, the resting colour that cures also use.
            blood.color = Color.red;
        }
        finally
        {
            // bPlaying is cleared on every normal exit, including the early breaks.
            bPlaying = false;
        }
    }

    private IEnumerator _Scale()
    {
        try
        {
            // Plays the Reduce flagged "1" for 0.2 real seconds, then switches to the one flagged
            // "2".
            Reduce target = null;
            Reduce[] reduces = GetComponents<Reduce>();
            foreach (Reduce reduce in reduces)
            {
                if (reduce.flag == "1")
                {
                    target = reduce;
                    break;
                }
            }
            target.Play(true);
            float total = 0;
            while (total < 0.2f)
            {
                total += Time.deltaTime / Time.timeScale;
                yield return null;
            }
            target.Stop();
            foreach (Reduce reduce in reduces)
            {
                if (reduce.flag == "2")
                {
                    target = reduce;
                    break;
                }
            }
            target.Play(true);
        }
        finally
        {
        }
    }
}
