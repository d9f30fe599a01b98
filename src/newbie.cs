/*
 * Runs the client side of a scripted guide for new players. The current guide step is read from
 * the player's "newbie@<rid>" task state, and most members branch on that step or on the player's
 * "style" value. Position helpers map steps to fixed position ids and offsets. Condition helpers
 * check the carried baggage, attributes and lineage levels, and the many talk methods pick one
 * localized line per style. Init's handler resends a state change after login for steps 410 to
 * 440, and the record methods report guide operations to the server while the guide is active.
 */
using Logic;
using Logic.LPC;
using UnityEngine;

//!!
//!!!务必与后台的新手引导脚本保持一致（因为功能都写死在程序里了），这里不能改脚本提供的基础功能，比如任务、物品、属性给发及某些set
//!!
public static class NewBie
{
    private static ME.LoginOKHook loginOkHook = null;   //网络断开重连成功后执行
    /// <summary>
    /// Upper bound of the guide. InNewbie is true while Step is at most this value, and Init's
    /// login handler sends it as the new state. It is a public mutable field, so changing it at run
    /// time moves both at once.
    /// </summary>
    public static int MaxStep = 2000;

    /// <summary>
    /// Each call adds another handler to ME.eventLoginOK. Calling Init twice would send the state
    /// change twice on every login.
    /// </summary>
    public static void Init()
    {
        ME.eventLoginOK += () =>
        {
            // Only steps 410 through 440 inclusive trigger the send. A player outside that range
            // sends nothing, including one with no guide task, who reads as 999999.
            if (Step >= 410 && Step <= 440)
            {
                Operation.CmdNewbieChangeState.Go(MaxStep);                     //将连接断开时的状态补发至后台
            }
        };
    }
    //当前
    public static int Step
    {
        get
        {
            // The task key joins a fixed prefix with the player's rid, so each character has its
            // own guide task. The task is queried on every read; the step is never cached.
            LPCValue task = TaskM.GetTaskInfo("newbie@" + ME.GetRid());
            // A missing task, or a task without a "state" entry, yields 999999. That is above
            // MaxStep, so InNewbie reports false and every step-based branch below falls to its
            // default.
            if (task == null || task.AsMapping["state"] == null)
            {
                return 999999;
            }
            return task.AsMapping["state"].AsInt;
        }
    }

    public static bool InNewbie
    {
        // For example, step 380 gives true and step 2001 gives false. The 999999 sentinel gives
        // false as long as MaxStep stays below it.
        get { return Step <= MaxStep; }
    }

    /// <summary>
    /// 待机
    /// </summary>
    public static void Idle(CharModel m)
    {

        // Looks up the "stand" entry in the model's info. It is played only if the AnimationPlay
        // component reports a clip by that name; otherwise the model is left unchanged.
        var info = ModelM.GetModelInfo(m.modelID);
        string stand = info.Query<string>("stand");
        GameObject go = m.gameObject;
        AnimationPlay animPlay = go.GetComponent<AnimationPlay>();
        if (animPlay.Exist(stand))
        {
            animPlay.Play(stand, 0.1f, 1f);
        }

    }

    public static int GetMyPos()
    {
        // Step is read once into a local, so every comparison sees the same value. Steps below 30
        // and 30 to 49 are ranges, and every other id needs an exact match. Any step not listed,
        // such as 55 or 380, falls through to 710019. For example, step 71 gives 710023, while
        // steps 60 and 70 share 710010.
        int step = Step;
        if (step < 30)
            return 710003;
        else if (step < 50)
            return 710006;
        else if (step == 50)
            return 710009;
        else if (step == 60)
            return 710010;
        else if (step == 70)
            return 710010;
        else if (step == 71)
            return 710023;
        else if (step == 80)
            return 710011;
        else if (step == 90)
            return 710011;
        else if (step == 100)
            return 710011;
        else if (step == 110)
            return 710011;
        else if (step == 120)
            return 710015;
        else if (step == 130)
            return 710016;
        else if (step == 140)
            return 710016;
        else if (step == 150)
            return 710017;
        else if (step == 151)
            return 710017;
        else if (step == 160)
            return 710018;
        else if (step == 170)
            return 710018;
        else if (step == 180)
            return 710019;
        else if (step == 190)
            return 710018;
        else if (step == 200)
            return 720001;
        else if (step == 210)
            return 720001;
        else if (step == 220)
            return 720002;
        else if (step == 230)
            return 720003;
        else if (step == 240)
            return 720003;
        else if (step == 250)
            return 720005;
        else if (step == 260)
            return 720006;
        else if (step == 270)
            return 720006;
        else if (step == 280)
            return 720008;
        else if (step == 290)
            return 720009;
        else if (step == 300)
            return 720010;
        else if (step == 310)
            return 720010;
        else if (step == 320)
            return 720012;
        else if (step == 330)
            return 720013;
        else if (step == 340)
            return 720014;
        else if (step == 350)
            return 720014;
        else if (step == 360)
            return 720014;
        else if (step == 370)
            return 720014;
        else
            return 710019;
    }

    //不根据寻路位置的台阶偏移，单独处理个别步骤用此方法
    public static Vector3 GetMyPosOffset()
    {
        // Only steps 190 and 210 get an offset; every other step returns Vector3.zero. Unlike
        // GetMyPos, Step is re-read for each comparison.
        if (Step == 190)
        {
            return new Vector3(-0.35f, 0.22f, 0);
        }
        else if (Step == 210)
        {
            return new Vector3(0.3f, 0.1f, 0);
        }
        return Vector3.zero;
    }

    public static int GetFollowPos()
    {
        // The position checks run before the step checks. Step 50 gives 710009 and returns 710006,
        // and step 120 gives 710015 and returns 710011. Step 190 returns 710019, although GetMyPos
        // gave 710018. Step 210 returns its own 720001. Any other case returns one less than
        // GetMyPos; for example, step 80 gives 710011 - 1 = 710010.
        int p = GetMyPos();
        if (p == 710009)
        {
            return 710006;
        }
        else if (p == 710015)
        {
            return 710011;
        }
        else if (Step == 190)
        {
            return 710019;
        }
        else if (Step == 210)
        {
            return p;
        }
        return p - 1;
    }

    public static bool HadEquip()
    {
        // This style-to-class-id table is repeated in EquipName, so both must change together. A
        // style outside 1 to 5 leaves classId at 0.
        int classId = 0;
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                classId = 44000;
                break;
            case 3:
                classId = 44002;
                break;
            case 4:
                classId = 44008;
                break;
            case 2:
                classId = 44004;
                break;
            case 5:
                classId = 44006;
                break;
        }
        // Scans page 1 of the carried baggage and returns false on the first item whose class id
        // matches. True means no matching item was found, which includes an empty page.
        foreach (Logic.Property p in Logic.ME.user.baggage.GetPageCarry(1).Values)
        {
            if (p.GetClassID() == classId)
            {
                return false;
            }
        }
        return true;
    }

    public static bool HadEquip3()
    {
        foreach (Logic.Property p in Logic.ME.user.baggage.GetPageCarry(1).Values)
        {
            // Matches by localized name against three fixed strings rather than by class id. It
            // returns false on the first hit and true if none of them is carried on page 1.
            if (p.GetName() == L.NewBie_1 || p.GetName() == L.NewBie_2 || p.GetName() == L.NewBie_3)
            {
                return false;
            }
        }
        return true;
    }

    public static bool LowLineage()
    {
        // True while the "lineage_point" attribute is below 300 (0x12c).
        return Logic.ME.user.QueryAttrib("lineage_point") < 0x12c;
    }

    public static bool LowFaith()
    {
        // True while the "faith" attribute is below 500 (0x1f4).
        return Logic.ME.user.QueryAttrib("faith") < 0x1f4;
    }

    public static string EquipName()
    {
        int classId = 0;
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                classId = 44000;
                break;
            case 3:
                classId = 44002;
                break;
            case 4:
                classId = 44008;
                break;
            case 2:
                classId = 44004;
                break;
            case 5:
                classId = 44006;
                break;
        }
        // Returns the basic "name" of the class id chosen by style. For a style outside 1 to 5, it
        // queries class id 0.
        return Logic.PropertyM.BasicQuery(classId, "name").AsString;
    }

    public static bool HadLineageUp()
    {
        // With no lineage record the result is false.
        LPCValue lineage = Logic.LineageM.GetLineage(Logic.ME.GetRid());
        if (lineage == null)
        {
            return false;
        }
        // Each key of the lineage mapping is used as a lineage type and its level is queried. The
        // first level of 3 or more returns true; if none reaches 3, the result is false.
        foreach (int lt in lineage.AsMapping.Keys)
        {
            if (Logic.LineageM.GetLineageLevel(Logic.ME.GetRid(), lt) > 2)
            {
                return true;
            }
        }
        return false;
    }

    public static bool HadFaith()
    {
        // True while "faith" is below 1000 (0x3e8). LowFaith tests the same attribute against a
        // lower limit of 500.
        return Logic.ME.user.QueryAttrib("faith") < 0x3e8;
    }

    public static string SoliderTalk1(out int soundId)
    {
        // Style chooses both the text and a sound id, which is returned through the out parameter.
        // Style 6 and any unknown style set soundId to 0, and an unknown style also returns an
        // empty string. Styles 3, 4 and 2 pass a bracketed hex tag as format argument {0} of their
        // localized text.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 9;
                return L.NewBie_4;
            case 3:
                soundId = 10;
                return string.Format(L.NewBie_5, "[e4751b]");
            case 4:
                soundId = 11;
                return string.Format(L.NewBie_6, "[8e8e8e]");
            case 2:
                soundId = 12;
                return string.Format(L.NewBie_7, "[8e8e8e]");
            case 5:
                soundId = 13;
                return L.NewBie_8;
            case 6:
                soundId = 0;
                return L.NewBie_188;
        }
        soundId = 0;
        return string.Empty;
    }

    public static string SoliderTalk2(out int soundId)
    {
        // Same shape as SoliderTalk1, with sound ids 15 to 19 for styles 1, 3, 4, 2 and 5 in that
        // order, and 0 for style 6.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 15;
                return L.NewBie_9;
            case 3:
                soundId = 16;
                return string.Format(L.NewBie_10, "[e4751b]");
            case 4:
                soundId = 17;
                return string.Format(L.NewBie_11, "[8e8e8e]");
            case 2:
                soundId = 18;
                return string.Format(L.NewBie_12, "[8e8e8e]");
            case 5:
                soundId = 19;
                return L.NewBie_13;
            case 6:
                soundId = 0;
                return L.NewBie_189;
        }
        soundId = 0;
        return string.Empty;
    }

    public static string CureTalk1(out int soundId)
    {
        // Sound ids run from 29 to 33 for the five styles, and style 6 gets 0. Here style 1 also
        // passes a tag argument.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 29;
                return string.Format(L.NewBie_14, "[8e8e8e]");
            case 3:
                soundId = 30;
                return string.Format(L.NewBie_15, "[e4751b]");
            case 4:
                soundId = 31;
                return string.Format(L.NewBie_16, "[8e8e8e]");
            case 2:
                soundId = 32;
                return string.Format(L.NewBie_17, "[8e8e8e]");
            case 5:
                soundId = 33;
                return L.NewBie_18;
            case 6:
                soundId = 0;
                return L.NewBie_190;
        }
        soundId = 0;
        return string.Empty;
    }

    public static string CureTalk2(out int soundId)
    {
        // Sound ids run from 35 to 39. Styles 1 and 4 call string.Format with no arguments, so
        // their text must not contain a {0} placeholder or the call throws FormatException.
        // Doubled braces in that text are also collapsed to single ones.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                soundId = 35;
                return string.Format(L.NewBie_19);
            case 3:
                soundId = 36;
                return string.Format(L.NewBie_20, "[e4751b]");
            case 4:
                soundId = 37;
                return string.Format(L.NewBie_21);
            case 2:
                soundId = 38;
                return string.Format(L.NewBie_22, "[8e8e8e]");
            case 5:
                soundId = 39;
                return L.NewBie_23;
            case 6:
                soundId = 0;
                return L.NewBie_191;
        }
        soundId = 0;
        return string.Empty;
    }

    public static string ReputationTalk1()
    {
        // Returns text only, with no sound id. In most of the talk methods that follow, style 3
        // passes the [e4751b] tag and style 2 the [8e8e8e] tag as {0}, while the other styles pass
        // none. An unknown style returns an empty string.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_24);
            case 3:
                return string.Format(L.NewBie_25, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_26);
            case 2:
                return string.Format(L.NewBie_27, "[8e8e8e]");
            case 5:
                return L.NewBie_28;
            case 6:
                return L.NewBie_192;
        }
        return string.Empty;
    }

    public static string ReputationTalk2()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_29);
            case 3:
                return string.Format(L.NewBie_30, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_31);
            case 2:
                return string.Format(L.NewBie_32, "[8e8e8e]");
            case 5:
                return L.NewBie_33;
            case 6:
                return L.NewBie_193;
        }
        return string.Empty;
    }

    public static string SkillTalk()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_34);
            case 3:
                return string.Format(L.NewBie_35, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_36);
            case 2:
                return string.Format(L.NewBie_37, "[8e8e8e]");
            case 5:
                return L.NewBie_38;
            case 6:
                return L.NewBie_194;
        }
        return string.Empty;
    }

    public static string LineageTalk()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_39);
            case 3:
                return string.Format(L.NewBie_40, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_41);
            case 2:
                return string.Format(L.NewBie_42, "[8e8e8e]");
            case 5:
                return L.NewBie_43;
            case 6:
                return L.NewBie_196;
        }
        return string.Empty;
    }

    public static string FirstLineage()
    {
        // Unlike its neighbours, every style here passes the same [e4751b] tag as {0}.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_44, "[e4751b]");
            case 3:
                return string.Format(L.NewBie_45, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_46, "[e4751b]");
            case 2:
                return string.Format(L.NewBie_47, "[e4751b]");
            case 5:
                return string.Format(L.NewBie_48, "[e4751b]");
            case 6:
                return string.Format(L.NewBie_197, "[e4751b]");
        }
        return string.Empty;
    }

    public static string SecondSceneTalk1()
    {
        // Style 6 returns NewBie_198, the same key that CityTalk1 uses for style 6, so editing
        // that text changes both lines.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_49);
            case 3:
                return string.Format(L.NewBie_50, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_51);
            case 2:
                return string.Format(L.NewBie_52, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_53);
            case 6:
                return string.Format(L.NewBie_198);
        }
        return string.Empty;
    }

    public static string SecondSceneTalk2()
    {
        // There is no case for style 6 here, so style 6 gets an empty string just like an unknown
        // style.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_54);
            case 3:
                return string.Format(L.NewBie_55, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_56);
            case 2:
                return string.Format(L.NewBie_57, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_58);
        }
        return string.Empty;
    }

    public static string MiracleTalk1()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_59);
            case 3:
                return string.Format(L.NewBie_60, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_61);
            case 2:
                return string.Format(L.NewBie_62, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_63);
            case 6:
                return string.Format(L.NewBie_201);
        }
        return string.Empty;
    }

    public static string MiracleTalk2()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_64);
            case 3:
                return string.Format(L.NewBie_65, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_66);
            case 2:
                return string.Format(L.NewBie_67, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_68);
            case 6:
                return string.Format(L.NewBie_202);
        }
        return string.Empty;
    }

    public static string BossTalk1()
    {
        // There is no style 6 case, so style 6 returns an empty string.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_69);
            case 3:
                return string.Format(L.NewBie_70, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_71);
            case 2:
                return string.Format(L.NewBie_72, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_73);
        }
        return string.Empty;
    }

    public static string BossTalk2()
    {
        // As in BossTalk1, style 6 has no case and returns an empty string.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_74);
            case 3:
                return string.Format(L.NewBie_75, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_76);
            case 2:
                return string.Format(L.NewBie_77, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_78);
        }
        return string.Empty;
    }

    public static string CityTalk1()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_79);
            case 3:
                return string.Format(L.NewBie_80, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_81);
            case 2:
                return string.Format(L.NewBie_82, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_83);
            case 6:
                return string.Format(L.NewBie_198);
        }
        return string.Empty;
    }

    public static string CityTalk2()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_84);
            case 3:
                return string.Format(L.NewBie_85, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_86);
            case 2:
                return string.Format(L.NewBie_87, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_88);
            case 6:
                return string.Format(L.NewBie_199);
        }
        return string.Empty;
    }

    public static string CityTalk3()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_89);
            case 3:
                return string.Format(L.NewBie_90, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_91);
            case 2:
                return string.Format(L.NewBie_92, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_93);
            case 6:
                return string.Format(L.NewBie_200);
        }
        return string.Empty;
    }

    public static string Instance1()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_94);
            case 3:
                return string.Format(L.NewBie_95, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_96);
            case 2:
                return string.Format(L.NewBie_97, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_98);
            case 6:
                return string.Format(L.NewBie_203);
        }
        return string.Empty;
    }

    public static string Instance2()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_99);
            case 3:
                return string.Format(L.NewBie_100, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_101);
            case 2:
                return string.Format(L.NewBie_102, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_103);
            case 6:
                return string.Format(L.NewBie_204);
        }
        return string.Empty;
    }

    public static string GetPet1()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_104);
            case 3:
                return string.Format(L.NewBie_105, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_106);
            case 2:
                return string.Format(L.NewBie_107, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_108);
            case 6:
                return string.Format(L.NewBie_205);
        }
        return string.Empty;
    }

    public static string GetPet2()
    {
        // Style 6 returns NewBie_205, the same text that GetPet1 returns for style 6.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_174);
            case 3:
                return string.Format(L.NewBie_175, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_176);
            case 2:
                return string.Format(L.NewBie_177, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_178);
            case 6:
                return string.Format(L.NewBie_205);
        }
        return string.Empty;
    }

    public static string GetSoulDialog()
    {
        // Only style 2 passes a tag here; style 3 formats its text with no argument.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_109);
            case 3:
                return string.Format(L.NewBie_110);
            case 4:
                return string.Format(L.NewBie_111);
            case 2:
                return string.Format(L.NewBie_112, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_113);
            case 6:
                return string.Format(L.NewBie_206);
        }
        return string.Empty;
    }

    public static string CityTalk4()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_114);
            case 3:
                return string.Format(L.NewBie_115, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_116);
            case 2:
                return string.Format(L.NewBie_117, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_118);
            case 6:
                return string.Format(L.NewBie_207);
        }
        return string.Empty;
    }

    public static string CityTalk5()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_119);
            case 3:
                return string.Format(L.NewBie_120, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_121);
            case 2:
                return string.Format(L.NewBie_122, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_123);
            case 6:
                return string.Format(L.NewBie_208);
        }
        return string.Empty;
    }

    public static string CityTalk6()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_124);
            case 3:
                return string.Format(L.NewBie_125, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_126);
            case 2:
                return string.Format(L.NewBie_127, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_128);
            case 6:
                return string.Format(L.NewBie_209);
        }
        return string.Empty;
    }

    public static string CityTalk7()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_129);
            case 3:
                return string.Format(L.NewBie_130, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_131);
            case 2:
                return string.Format(L.NewBie_132, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_133);
            case 6:
                return string.Format(L.NewBie_210);
        }
        return string.Empty;
    }

    public static string CityTalk8()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_134);
            case 3:
                return string.Format(L.NewBie_135, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_136);
            case 2:
                return string.Format(L.NewBie_137, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_138);
            case 6:
                return string.Format(L.NewBie_211);
        }
        return string.Empty;
    }

    public static string CityTalk9()
    {
        // Style 6 uses NewBie_195, which lies outside the numbering of its neighbouring keys.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_139);
            case 3:
                return string.Format(L.NewBie_140, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_141);
            case 2:
                return string.Format(L.NewBie_142, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_143);
            case 6:
                return string.Format(L.NewBie_195);
        }
        return string.Empty;
    }

    public static string CityTalk10()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_144);
            case 3:
                return string.Format(L.NewBie_145, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_146);
            case 2:
                return string.Format(L.NewBie_147, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_148);
            case 6:
                return string.Format(L.NewBie_215);
        }
        return string.Empty;
    }

    public static string CityTalk11()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_149);
            case 3:
                return string.Format(L.NewBie_150, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_151);
            case 2:
                return string.Format(L.NewBie_152, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_153);
            case 6:
                return string.Format(L.NewBie_216);
        }
        return string.Empty;
    }

    public static string CityTalk12()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_154);
            case 3:
                return string.Format(L.NewBie_155, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_156);
            case 2:
                return string.Format(L.NewBie_157, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_158);
            case 6:
                return string.Format(L.NewBie_217);
        }
        return string.Empty;
    }

    public static string CityTalk13()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_159);
            case 3:
                return string.Format(L.NewBie_160, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_161);
            case 2:
                return string.Format(L.NewBie_162, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_163);
            case 6:
                return string.Format(L.NewBie_218);
        }
        return string.Empty;
    }

    public static string CityTalk14()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_164);
            case 3:
                return string.Format(L.NewBie_165, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_166);
            case 2:
                return string.Format(L.NewBie_167, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_168);
            case 6:
                return string.Format(L.NewBie_219);
        }
        return string.Empty;
    }

    public static string InstanceTalk1()
    {
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_179);
            case 3:
                return string.Format(L.NewBie_180, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_181);
            case 2:
                return string.Format(L.NewBie_182, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_183);
            case 6:
                return string.Format(L.NewBie_213);
        }
        return string.Empty;
    }

    public static string InstanceTalk2()
    {
        // Style 5 returns NewBie_188, the same key that SoliderTalk1 returns for style 6.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_184);
            case 3:
                return string.Format(L.NewBie_185, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_186);
            case 2:
                return string.Format(L.NewBie_187, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_188);
            case 6:
                return string.Format(L.NewBie_214);
        }
        return string.Empty;
    }

    public static string RefitTalk()
    {
        // Same style switch as the other talk methods; an unknown style returns an empty string.
        switch (Logic.ME.user.Query<int>("style"))
        {
            case 1:
                return string.Format(L.NewBie_169);
            case 3:
                return string.Format(L.NewBie_170, "[e4751b]");
            case 4:
                return string.Format(L.NewBie_171);
            case 2:
                return string.Format(L.NewBie_172, "[8e8e8e]");
            case 5:
                return string.Format(L.NewBie_173);
            case 6:
                return string.Format(L.NewBie_212);
        }
        return string.Empty;
    }

    //操作记录工具：主要是引导中NPC点击（会打开菜单）、菜单的选择
    public static void RecordNewbieOp(string op, string extraInfo)
    {
        // Sends only while InNewbie holds. The current step is sent as a string, together with the
        // caller's op and extraInfo.
        if (InNewbie)
        {
            // Any exception from building or sending the command is logged and swallowed, so
            // recording does not interrupt the caller.
            try
            {
                Logic.Operation.CmdRecordNewbieOperStep.Go(Step.ToString(), op, extraInfo);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static void RecordNewbieMenuSelect(string op, LPCValue selectItem)
    {
        // Menu selections are recorded only for steps 381 through MaxStep (2000 by default).
        if (InNewbie && Step > 380)
        {
            try
            {
                // Content stays empty when the current menu has no "content" entry, so the record
                // may carry only the selection.
                string content = string.Empty;
                if (MenuM.CurrMenu.AsMapping.ContainsKey("content"))
                {
                    content = MenuM.CurrMenu.AsMapping["content"].AsString;
                    if (content.Length > 10)    //防止NPC对话很长
                    {
                        // For example, 25 characters of content become the first 10 characters
                        // plus "...", 13 in total. Content of exactly 10 characters is kept whole.
                        content = content.Substring(0, 10) + "...";
                    }
                }
                // The item's "name" takes precedence over its "type", and an item with neither
                // adds nothing. The selection is appended directly after the content with no
                // separator, giving something like "abcdefghij...selected=x".
                if (selectItem.AsMapping.ContainsKey("name"))
                {
                    content = content + "selected=" + selectItem.AsMapping["name"].AsString;
                }
                else if (selectItem.AsMapping.ContainsKey("type"))
                {
                    content = content + "selected_type=" + selectItem.AsMapping["type"].AsString;
                }
                Logic.Operation.CmdRecordNewbieOperStep.Go(Step.ToString(), op, content);
            }
            catch (System.Exception e)
            {
                // Any failure while reading the menu, reading the item or sending is logged here
                // and not rethrown.
                Debug.LogException(e);
            }
        }
    }
}
