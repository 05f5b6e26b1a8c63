/*
 * Unit tests for the shared library: the state controller, the update timer, batched frame-delay
 * processes, the object pool, weighted random choice, plist parsing, binary save and load, and
 * Unix time conversion. Most tests reset the engine and create only the singletons they use, and
 * then advance time frame by frame with Engine.Step or Host.Step. The one example test instead
 * runs a whole Game in example mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PelbeLor.Library;
using PelbeLor.Library.Data;
using PelbeLor.Library.Unity;
using UnityEngine;
using Xunit;

// the engine stand-in is one static world

public class LibraryTests
{
    /// <summary>
    /// kInvalid comes first, so it is the enum's default value, the state before any ChangeState.
    /// </summary>
    enum S { kInvalid, kA, kB }

    class Proc : IStateProcessor
    {
        public bool interruptable = true;
        /// <summary>
        /// Records B for Begin, U for each Update and E for End, so one string shows the order of
        /// the calls.
        /// </summary>
        public string log = "";
        public void Begin() { log += "B"; }
        public void Update(float dt) { log += "U"; }
        public void End() { log += "E"; }
        public bool IsInterruptable() { return interruptable; }
    }

    [Fact]
    public void StateController_InvalidStateRunsNothing_NonInterruptableNeedsForce()
    {
        var sc = new TStateController<S>();
        Proc inv = new Proc(), a = new Proc { interruptable = false }, b = new Proc();
        sc.AddState(S.kInvalid, inv); sc.AddState(S.kA, a); sc.AddState(S.kB, b);
        sc.Update(1);
        // Before any change, Update runs no processor, not even the one registered for kInvalid.
        Assert.Equal("", inv.log);

        Assert.Same(a, sc.ChangeState(S.kA));
        sc.Update(1);
        // A state that isn't interruptable refuses the change and returns null.
        Assert.Null(sc.ChangeState(S.kB));
        Assert.Equal(S.kA, sc.CurrentState);
        Assert.Same(b, sc.ChangeState(S.kB, true));
        // The forced change ends kA after its one Update and begins kB.
        Assert.Equal(("BUE", "B"), (a.log, b.log));
    }

    [Fact]
    public void StateControllerExample_WalksStopsAfter2sAndWalksAgain()
    {
        using var game = new Game(example: true);   // play/ --example
        var ex = Game.Active<StateControllerExample>();
        var animator = ex.GetComponent<Animator>();
        Host.Step(110);
        // Frames 110 and 130 bracket frame 120, which is 2 s if a step is 1/60 s, as Game.Until's
        // frame budget assumes.
        Assert.Equal(StateControllerExample.State.kWalk, ex.StateController.CurrentState);
        Host.Step(20);
        Assert.Equal(StateControllerExample.State.kStop, ex.StateController.CurrentState);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("StateControllerExampleStop"));
        Host.Step(120);
        Assert.Equal(StateControllerExample.State.kWalk, ex.StateController.CurrentState);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("StateControllerExampleWalk"));
    }

    [Fact]
    public void UpdateTimer_FiresOnceAfterItsTime_AndRestartsFromItsCallback()
    {
        Engine.Reset();
        TMonoSingleton<UpdateManager>.Create();
        var timer = new UpdateTimer();
        int fired = 0;
        Action onFinish = null;
        onFinish = () => { if (++fired == 1) timer.Start(1f, onFinish); };
        timer.Start(1f, onFinish);
        Engine.Step(55);
        // 55 frames is under a second, so the callback has not run yet.
        Assert.Equal(0, fired);
        Engine.Step(10);
        // At 65 frames the first second has passed, and the callback has restarted the timer.
        Assert.Equal(1, fired);
        Engine.Step(50);
        Assert.Equal(1, fired);
        Engine.Step(10);
        // The restarted timer fires near frame 120. The callback restarts it only when fired == 1,
        // so it fires no more.
        Assert.Equal(2, fired);
        Engine.Step(120);
        Assert.Equal(2, fired);

        float ratio = 0;
        // Half of a 1 s timer (30 frames) puts the progress ratio near 0.5.
        new UpdateTimer().Start(1f, null, (t, r) => ratio = r);
        Engine.Step(30);
        Assert.InRange(ratio, 0.45f, 0.55f);
    }

    [Fact]
    public void BatchProcessFrameDelaySet_RunsOneProcessAFrame_WithProgress()
    {
        Engine.Reset();
        string dir = Engine.ResourcesPath;
        Engine.ResourcesPath = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(Engine.ResourcesPath, "Box.prefab"), ".: PreloadTarget");
        try
        {
            TMonoSingleton<ResourceManager>.Create();
            TMonoSingleton<ProcessManager>.Create();
            var set = new BatchProcessFrameDelaySet();
            set.AddProcess(new ResourceLoadProcess("Box"));
            set.AddProcess(new InstantiateProcess("Box", true));
            set.AddProcess(new PreloadProcess("Box"));
            bool done = false;
            TMonoSingleton<ProcessManager>.Instance.StartProcess(set, () => done = true);
            // Starting the set runs the first process, the load, at once.
            Assert.Equal((1, 3), (set.CurrentIndex, set.Count));
            Assert.Null(GameObject.Find("Box"));
            Engine.Step();
            Assert.Equal(2, set.CurrentIndex);
            // The second step creates the instance, but its component has not been preloaded yet.
            Assert.False(GameObject.Find("Box").GetComponent<PreloadTarget>().loaded);
            Engine.Step();
            // All three processes have run, but the completion callback has not.
            Assert.Equal((3, false), (set.CurrentIndex, done));
            Assert.True(GameObject.Find("Box").GetComponent<PreloadTarget>().loaded);
            Engine.Step();
            // The callback comes one frame after the last process.
            Assert.True(done);
        }
        finally { Directory.Delete(Engine.ResourcesPath, true); Engine.ResourcesPath = dir; }
    }

    class PoolItem : MonoBehaviour, IObjectPool
    {
        public bool free = true;
        public bool isReusable() { return free; }
    }

    [Fact]
    public void ObjectPool_ReusesAFreeObjectBeforeCreatingOne()
    {
        Engine.Reset();
        // Creates 2 items up front, and the pop action marks each item it hands out as busy.
        var pool = new ObjectPool<PoolItem>(2, () => new GameObject("item").AddComponent<PoolItem>(), p => p.free = false);
        Assert.Equal(2, pool.m_objectPoolList.Count);
        PoolItem first = pool.PopObject(), second = pool.PopObject();
        Assert.NotSame(first, second);
        Assert.Equal(2, pool.m_objectPoolList.Count);
        pool.PopObject();
        // With no free item left, a third pop creates one more and grows the list to 3.
        Assert.Equal(3, pool.m_objectPoolList.Count);
        second.free = true;
        // A freed item is handed out again instead of a new one being created.
        Assert.Same(second, pool.PopObject());
        Assert.Equal(3, pool.m_objectPoolList.Count);
    }

    [Fact]
    public void WeightedPick_NeverReturnsAZeroWeight()
    {
        Engine.Reset();
        var list = new List<KeyValuePair<string, int>> { new("a", 0), new("b", 1), new("c", 0), new("d", 3) };
        var seen = new HashSet<string>();
        for (int i = 0; i < 500; i++) seen.Add(RandomUtil<string>.GenerateProbResult(list));
        // In 500 draws the chance that "b" (weight 1 against 3) never comes up is (3/4)^500, so
        // both nonzero weights show up and the zero weights never do.
        Assert.Equal(new HashSet<string> { "b", "d" }, seen);
    }

    [Fact]
    public void PList_ValueTypesAndKeyOrder_MalformedXmlFails()
    {
        PList Read(string xml) => new PList(XmlReader.Create(new StringReader(xml)));
        var p = Read("<plist version=\"1.0\"><dict><key>z</key><integer>3</integer><key>a</key><real>1.5</real>" +
            "<key>m</key><dict><key>s</key><string>hi</string><key>t</key><true/><key>f</key><false/></dict>" +
            "<key>l</key><array><integer>1</integer><string>x</string></array></dict></plist>");
        // Keys keep the order they have in the document and are not sorted.
        Assert.Equal(new[] { "z", "a", "m", "l" }, p.Keys);
        Assert.Equal(3, (int)p["z"]);
        Assert.Equal(1.5f, (float)p["a"]);
        var m = (PList)p["m"];
        Assert.Equal(("hi", true, false), ((string)m["s"], (bool)m["t"], (bool)m["f"]));
        // An array turns into a List<object> whose items keep their own types.
        Assert.Equal(new List<object> { 1, "x" }, (List<object>)p["l"]);
        // The inner dict is never closed, so reading the plist throws.
        Assert.ThrowsAny<XmlException>(() => Read("<plist><dict><key>a</key><integer>1</integer></plist>"));
    }

    [Serializable]
    class Saved { public int coin; public List<int> items; }

    [Fact]
    public void BinaryUtil_RoundTripsThroughBase64_AndGivesNullForBadBytes()
    {
        string text = Utility.BytesToBase64String(BinaryUtil<Saved>.Serialize(new Saved { coin = 7, items = new List<int> { 1, 2 } }));
        var back = BinaryUtil<Saved>.Deserialize(Utility.Base64StringToBytes(text));
        Assert.Equal((7, 2), (back.coin, back.items[1]));
        // Three bytes that don't form a valid object give null instead of an exception.
        Assert.Null(BinaryUtil<Saved>.Deserialize(new byte[] { 1, 2, 3 }));
        // One day after the epoch is 86400 seconds.
        Assert.Equal(86400, Utility.ConvertToUnixTimestamp(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc)));
        Assert.Equal(new DateTime(1970, 1, 2), Utility.ConvertFromUnixTimestamp(86400));
    }
}

public class PreloadTarget : MonoBehaviour, IPreloadable
{
    public bool loaded;
    /// <summary>
    /// Sets loaded and then calls the callback right away, which lets the batch move on to its next
    /// frame.
    /// </summary>
    public void Load(Action callback) { loaded = true; callback(); }
}
