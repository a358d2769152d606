// Game 47 (STRIPPER, scene "MainGameScene"), issue 9: the jobs T1-T21 played through the program.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using S = STRIPPER;

public class StripperTests
{
    [Fact]
    public void Debug()
    {
        Harness.Start();
        Harness.Login("g47t1");
        Assert.True(Harness.EnterGame(47));
        Harness.Run(8f);
        Harness.Screen.Click("LobbyMachine0");
        Harness.Run(3f);
        System.Console.WriteLine("STATE " + S.ServerModel.inst._States.FSMState);
        var sb = Engine.Objects.First(g => Engine.PathOf(g).EndsWith("SPIN/Button"));
        System.Console.WriteLine("BTN " + Engine.PathOf(sb) + " " + sb.GetComponent<Button>().interactable + " " + sb.GetComponent<Button>().onClick.GetPersistentEventCount()+ " ui=" + Engine.PathOf(P_GameCtrl.instance.playerUI.gameObject) + " RT=" + S.ServerModel.inst._States.RunbarSendTime + " NP=" + S.ServerModel.inst._machineBonus.RealNowPoint + " TB=" + S.ServerModel.inst._machineBonus.TotalBet+ " info=" + S.Alert.inst.isInfo());
        Harness.Screen.Click("SPIN/Button");
        Harness.Run(1f);
        System.Console.WriteLine("STATE " + S.ServerModel.inst._States.FSMState);
        Harness.Run(12f);
        System.Console.WriteLine("STATE " + S.ServerModel.inst._States.FSMState);
        foreach (var g in Engine.Objects.Where(g => g.name.Contains("SPIN"))) System.Console.WriteLine("OBJ " + Engine.PathOf(g) + " " + g.activeInHierarchy);
        lock (Harness.Log) foreach (var l in Harness.Log) System.Console.WriteLine("LOG " + l);
    }
}
