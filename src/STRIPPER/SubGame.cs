/*
 * Spawns the jackpot sub-game from MainGameInterface's prefab, names the copy JackpotGame and
 * passes the awarded value to FlopGamePrefabs as YouWinWhich.
 */
using UnityEngine;

namespace STRIPPER
{
	/// <summary>
	/// 各種Sub 小遊戲
	/// </summary>
	public class SubGame : MonoBehaviour 
	{
		public GameObject DoJackpotGame (int awarded)
		{
			GameObject JackpotGame = Instantiate (MainGameInterface.inst.JackpotGame) as GameObject;
			JackpotGame.name = "JackpotGame";
			JackpotGame.GetComponent <FlopGamePrefabs> ().YouWinWhich = awarded;	
			return JackpotGame;
		}
	}
}
