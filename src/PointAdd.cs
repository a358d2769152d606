using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The win count-up, added to Control's object for one result (NewWinGold) and removed by DoExit.
/// SetMyPin(pin) counts the shown win (WinPoint) up to the lines won so far, the WinPointSlice
/// entries 0..pin; pin -1, the last slice or a pin past the slices count it up to the server's
/// figure RealWinPoint. The shown balance NowPoint moves with it and reaches, with the win, the
/// balance this spin has reached: RealNowPoint less the feature wins the server has booked but the
/// game has not shown yet (LaterWins: jackpot, bonus pick, lucky wheel; the game's OnSlotStop shows
/// them). Each count takes CountUpTimes steps of CountUpInterval seconds with the PointAdd
/// sound, and every call advances _States.PointAddTimes. This one works on the root game's
/// SHServerModel / SHModel / Audio; STRIPPER.PointAdd gives it STRIPPER's.
/// </summary>
public class PointAdd : MonoBehaviour
{
	bool counting;

	MachineBonus Bonus { get { return SHServerModel.inst._machineBonus; } }

	protected virtual IList<long> WinPointSlice { get { return Bonus.WinPointSlice; } }
	protected virtual long RealWinPoint { get { return Bonus.RealWinPoint; } }
	protected virtual long RealNowPoint { get { return Bonus.RealNowPoint; } }
	protected virtual long LaterWins { get { return Bonus.MyJP_WinPoint + Bonus.MyFreeGame1_WinPoint + Bonus.MyFreeGame2_WinPoint; } }
	protected virtual long WinPoint { get { return Bonus.WinPoint; } set { Bonus.WinPoint = value; } }
	protected virtual long NowPoint { get { return Bonus.NowPoint; } set { Bonus.NowPoint = value; } }
	protected virtual int PointAddTimes { get { return SHServerModel.inst._States.PointAddTimes; } set { SHServerModel.inst._States.PointAddTimes = value; } }
	protected virtual int CountUpTimes { get { return SHModel.inst.CountUpTimes; } }
	protected virtual float CountUpInterval { get { return SHModel.inst.CountUpInterval; } }
	protected virtual void Sound(bool isPlay) { Audio.inst.PointAdd(isPlay); }

	public void SetMyPin(int pin)
	{
		IList<long> slices = WinPointSlice;
		long winGoal = RealWinPoint;
		if (pin >= 0 && pin < slices.Count - 1)
		{
			winGoal = 0;
			for (int i = 0; i <= pin; i++)
			{
				winGoal += slices[i];
			}
		}
		PointAddTimes++;

		StopAllCoroutines();
		StartCoroutine(CountUp(winGoal, RealNowPoint - LaterWins - (RealWinPoint - winGoal)));
	}

	IEnumerator CountUp(long winGoal, long nowGoal)
	{
		long winFrom = WinPoint, nowFrom = NowPoint;
		if (winFrom == winGoal && nowFrom == nowGoal)
		{
			yield break;
		}
		int times = CountUpTimes;
		counting = true;
		Sound(true);
		for (int step = 1; step <= times; step++)
		{
			yield return new WaitForSeconds(CountUpInterval);
			WinPoint = winFrom + (winGoal - winFrom) * step / times;
			NowPoint = nowFrom + (nowGoal - nowFrom) * step / times;
		}
		WinPoint = winGoal;
		NowPoint = nowGoal;
		counting = false;
		Sound(false);
	}

	public void DoExit()
	{
		StopAllCoroutines();
		if (counting)
		{
			counting = false;
			Sound(false);
		}
		Destroy(this);
	}
}
