/*
 * Binds the shared win count-up to STRIPPER's data. Each override goes straight to a singleton on
 * every access: win figures and the add counter in ServerModel.inst, count-up timing in
 * Model.inst, sound in Audio.inst. Nothing is cached, so the base PointAdd always sees the current
 * values.
 */
using System.Collections.Generic;

namespace STRIPPER
{
	/// <summary>The win count-up of the root PointAdd on STRIPPER's ServerModel, Model and Audio.</summary>
	public class PointAdd : global::PointAdd
	{
		protected override IList<long> WinPointSlice { get { return ServerModel.inst._machineBonus.WinPointSlice; } }
		protected override long RealWinPoint { get { return ServerModel.inst._machineBonus.RealWinPoint; } }
		protected override long RealNowPoint { get { return ServerModel.inst._machineBonus.RealNowPoint; } }
		/// <summary>
		/// The jackpot award, which FlopGamePrefabs later counts up on the Jackpot board.
		/// </summary>
		protected override long LaterWins { get { return ServerModel.inst._machineBonus.MyJP_WinPoint; } }
		/// <summary>
		/// The setters write into the shared server model, so any step the base class counts is
		/// seen by every other reader of _machineBonus.
		/// </summary>
		protected override long WinPoint { get { return ServerModel.inst._machineBonus.WinPoint; } set { ServerModel.inst._machineBonus.WinPoint = value; } }
		protected override long NowPoint { get { return ServerModel.inst._machineBonus.NowPoint; } set { ServerModel.inst._machineBonus.NowPoint = value; } }
		protected override int PointAddTimes { get { return ServerModel.inst._States.PointAddTimes; } set { ServerModel.inst._States.PointAddTimes = value; } }
		protected override int CountUpTimes { get { return Model.inst.CountUpTimes; } }
		protected override float CountUpInterval { get { return Model.inst.CountUpInterval; } }
		protected override void Sound(bool isPlay) { Audio.inst.PointAdd(isPlay); }
	}
}
