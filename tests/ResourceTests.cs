/*
 * Covers three pieces: ResourceCtr's load queues, EffectHintTool's effect attach and detach, and
 * the Coroutine service. Time advances only when Frames runs Coroutine.Update and then
 * Engine.Frame n times. Loads wait in per-priority queues that GetCount reports, and they finish
 * only as frames pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ResourceTests
{
    // Scheduler.Update drives the game's coroutine service each frame
    static void Frames(int n)
    {
        // Each frame steps the coroutines before the engine frame. The tests rely on two frames
        // being enough to finish an undelayed load.
        for (int i = 0; i < n; i++)
        {
            Coroutine.Update();
            Engine.Frame();
        }
    }

    [Fact]
    public void EffectPrefabComesUpWithItsComponentsUnderTheButton()
    {
        GameObject btn = new GameObject("activeBtn");
        btn.layer = 5;
        // Attaching only queues a NORMAL-priority load, so the effect object stays null until
        // frames run.
        EffectHintTool.Get(btn).AttachEffect("EffectPrefabs/ef_ui_008_1", btn.transform, new Vector3(-162.5f, 49.5f, 0));
        Assert.Equal(1, ResourceCtr.GetCount(ResourceCtr.PRIORITY.NORMAL));
        Assert.Null(EffectHintTool.Get(btn).effectOb);

        // After two frames the effect exists under the button with the button's layer 5 and the
        // given local position, and the queue is empty.
        Frames(2);
        GameObject effect = EffectHintTool.Get(btn).effectOb;
        Assert.NotNull(effect);
        Assert.Equal(0, ResourceCtr.GetCount(ResourceCtr.PRIORITY.NORMAL));
        Assert.Same(btn.transform, effect.transform.parent);
        Assert.NotNull(effect.GetComponent<Animation>());
        Assert.Equal(5, effect.layer);
        Assert.Equal(new Vector3(-162.5f, 49.5f, 0), effect.transform.localPosition);

        EffectHintTool.Get(btn).DetachEffect();
        Frames(1);
        // Unity's overloaded equality makes a destroyed object compare equal to null.
        Assert.True(effect == null);
    }

    [Fact]
    public void DownloadsRunByPriorityAndDelay()
    {
        // an earlier test's screens may still have loads queued
        Assert.True(Program.RunUntil(() => ResourceCtr.GetCount(ResourceCtr.PRIORITY.HIGHT) + ResourceCtr.GetCount(ResourceCtr.PRIORITY.NORMAL) + ResourceCtr.GetCount(ResourceCtr.PRIORITY.LOW) == 0, 1000));
        // The four loads of one asset are queued in the order LOW, delayed HIGHT, HIGHT, NORMAL.
        // The undelayed ones still finish high, normal, low, and the loaded object is a TextAsset.
        List<string> order = new List<string>();
        ResourceCtr.DownLoad("etc/game/send", ob => order.Add("low"), ResourceCtr.PRIORITY.LOW);
        ResourceCtr.DownLoad("etc/game/send", ob => order.Add("late"), ResourceCtr.PRIORITY.HIGHT, 300);
        ResourceCtr.DownLoad("etc/game/send", ob => order.Add("high " + (ob is TextAsset)), ResourceCtr.PRIORITY.HIGHT);
        ResourceCtr.DownLoad("etc/game/send", ob => order.Add("normal"), ResourceCtr.PRIORITY.NORMAL);
        Frames(2);
        Assert.Equal(new[] { "high True", "normal", "low" }, order);
        // The delayed load is still counted under HIGHT, and it finishes within the next ten
        // frames.
        Assert.Equal(1, ResourceCtr.GetCount(ResourceCtr.PRIORITY.HIGHT));
        Frames(10);
        Assert.Equal("late", order[3]);
    }

    static IEnumerator Count(List<string> log, string name, int n)
    {
        for (int i = 0; i < n; i++)
        {
            log.Add(name + i);
            yield return null;
        }
    }

    static IEnumerator Nested(List<string> log)
    {
        // Yielding an IEnumerator runs it to its end before the outer routine goes on, so "after"
        // comes after inner1.
        yield return Count(log, "inner", 2);
        log.Add("after");
    }

    [Fact]
    public void ACoroutineRunsItsNestedStepsAndStopsWithItsOwnerOrByName()
    {
        List<string> log = new List<string>();
        bool done = false;
        // The third argument runs once the whole routine has finished.
        Coroutine.DispatchService(Nested(log), null, () => done = true);
        Frames(3);
        Assert.Equal(new[] { "inner0", "inner1", "after" }, log);
        Assert.True(done);

        // a destroyed owner stops its coroutines; one stopped by its name goes too
        log.Clear();
        GameObject owner = new GameObject("owner");
        Coroutine.DispatchService(Count(log, "owned", 5), owner);
        Coroutine.DispatchService(Count(log, "named", 5), null, null, "CoroutineTest");
        // The owner is destroyed and the named routine stopped before any frame runs. Each routine
        // logs only its first entry, and nothing more appears in the next three frames.
        Object.DestroyImmediate(owner);
        Coroutine.Stop("CoroutineTest");
        Frames(3);
        Assert.Equal(new[] { "owned0", "named0" }, log);
    }
}
