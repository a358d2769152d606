/*
 * Serializable per-machine runtime flags and counters; the two five-element slot arrays hold one
 * entry per slot, and OnSlotShow resets RunbarSendTime to zero on exit.
 */
using System;
[Serializable]
public class MachineState
{
	public  bool[] isSlotRotate = new bool[5]{false,false,false,false,false};
	public int[] SlotRotateTime = new int[5]{0,0,0,0,0}; //每個slot會動的時間Array
	public int AliveCheck ;
	public int NetworkLoad;
	public int loadTimes;
	public int getTimes;
	public int SetTokenTime;
	public int FreeSpinTime = -1;//FreeSpin里程碑時間
	public string FSMState;//FSM的狀態
	public int SpinState;
	public int WinLineShowTimes =0; //主遊戲秀獎項計時
	public bool isCountBoard;
	public bool isCarousel;
	public int RunbarSendTime;
	public int CheckNormalCountBoardTimes;
	public int PointAddTimes;
}
