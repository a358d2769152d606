// The shared pieces the games stand on: the state machine's order of OnExit/OnEnter, pipe's
// number, time and MD5 formats, and the root game's win count-up (PointAdd) in the engine stand-in.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SharedTests
{
    class Recorder : IState
    {
        public string name;
        public List<string> log;
        public System.Action onEnter;
        public void OnEnter(string prevState) { log.Add(name + ".enter(" + prevState + ")"); if (onEnter != null) onEnter(); }
        public void OnExit(string nextState) { log.Add(name + ".exit(" + nextState + ")"); }
        public void OnUpdate() { log.Add(name + ".update"); }
    }

    static FiniteStateMachine Machine(List<string> log, params Recorder[] states)
    {
        FiniteStateMachine fsm = new FiniteStateMachine();
        foreach (Recorder s in states) { s.log = log; fsm.Register(s.name, s); }
        return fsm;
    }

    [Fact]
    public void EntryStateIsEnteredOnTheFirstUpdateAndLeftBeforeTheNextOne()
    {
        List<string> log = new List<string>();
        FiniteStateMachine fsm = Machine(log, new Recorder { name = "Intro" }, new Recorder { name = "Lobby" });

        fsm.EntryPoint("Intro");
        Assert.Empty(log);
        fsm.Update();
        fsm.Enter("Lobby");
        fsm.Update();

        Assert.Equal(new[] { "Intro.enter()", "Intro.update", "Intro.exit(Lobby)", "Lobby.enter(Intro)", "Lobby.update" }, log);
    }

    [Fact]
    public void EnterInsideOnEnterEndsInTheLastStateAndReenteringRunsOnEnterAgain()
    {
        List<string> log = new List<string>();
        FiniteStateMachine fsm = null;
        Recorder stop = new Recorder { name = "OnSlotStop" };
        fsm = Machine(log, new Recorder { name = "OnSlotShow" }, stop, new Recorder { name = "OnRotate" });
        stop.onEnter = () => { stop.onEnter = null; fsm.Enter("OnRotate"); };

        fsm.Enter("OnSlotShow");
        fsm.Enter("OnSlotStop");
        fsm.Update();
        fsm.Enter("OnRotate");

        Assert.Equal(new[] { "OnSlotShow.enter()", "OnSlotShow.exit(OnSlotStop)", "OnSlotStop.enter(OnSlotShow)",
            "OnSlotStop.exit(OnRotate)", "OnRotate.enter(OnSlotStop)", "OnRotate.update",
            "OnRotate.exit(OnRotate)", "OnRotate.enter(OnRotate)" }, log);
    }

    [Fact]
    public void AmountsAreShownWithThousandsSeparators()
    {
        Assert.Equal("0", pipe.GetStringFromNumber(0));
        Assert.Equal("1,234,567", pipe.GetStringFromNumber(1234567));
    }

    [Fact]
    public void EmptyOrMalformedServerFiguresReadAsZero()
    {
        Assert.Equal(12, pipe.StringToInt("12"));
        Assert.Equal(0, pipe.StringToInt(""));
        Assert.Equal(9876543210L, pipe.GetLongFromString("9876543210"));
        Assert.Equal(0L, pipe.GetLongFromString("x"));
        Assert.Equal(0f, pipe.StringToFloat(""));
    }

    [Fact]
    public void KeepTimeInSecondsSplitsIntoHoursMinutesAndSeconds()
    {
        // as KeepTimePipe does it: milliseconds / 1000, written without decimals
        string seconds = pipe.GetStringFromFloat(pipe.StringToFloat("3725400") / 1000);
        Assert.Equal("3725", seconds);
        Assert.Equal(1, pipe.GetTimeFromMS(seconds, 1));
        Assert.Equal(2, pipe.GetTimeFromMS(seconds, 2));
        Assert.Equal(5, pipe.GetTimeFromMS(seconds, 3));
    }

    [Fact]
    public void PasswordHashIsLowerCaseHexMd5()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", pipe.Md5Sum("abc"));
    }

    [Fact]
    public void PointAddCountsTheWinUpLineByLineToTheServersFigure()
    {
        Engine.Reset();
        PointAdd counter = null;
        Engine.Build(() => {
            GameObject model = new GameObject("Model");
            model.AddComponent<SHServerModel>();
            model.AddComponent<SHModel>();
            new GameObject("Audio").AddComponent<Audio>();
            counter = new GameObject("Control").AddComponent<PointAdd>();
        });
        Audio.inst._clips.PointAdd.Loop = true;
        MachineBonus bonus = SHServerModel.inst._machineBonus;
        bonus.WinPointSlice = new long[] { 200, 300 };
        bonus.RealWinPoint = 500;
        bonus.NowPoint = 10000;
        bonus.RealNowPoint = 10450;

        counter.SetMyPin(SHServerModel.inst._States.PointAddTimes);
        for (int i = 0; i < 3; i++) Engine.Frame(0.05f);
        Assert.InRange(bonus.WinPoint, 1, 199);
        for (int i = 0; i < 10; i++) Engine.Frame(0.05f);
        Assert.Equal(200, bonus.WinPoint);
        Assert.Equal(10150, bonus.NowPoint);

        counter.SetMyPin(SHServerModel.inst._States.PointAddTimes);
        for (int i = 0; i < 12; i++) Engine.Frame(0.05f);
        Assert.Equal(500, bonus.WinPoint);
        Assert.Equal(10450, bonus.NowPoint);
        Assert.Equal(2, SHServerModel.inst._States.PointAddTimes);
    }
}
