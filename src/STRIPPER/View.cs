/*
 * Drives the visuals of the slot game: reel symbol sprites, win masks and prize animations, box
 * effects, question-mark symbols, lobby table tiles, main-game HUD texts, big-picture overlays and
 * the wild burst sequence. Most methods reach scene objects through Game_Item.inst,
 * MainGameInterface.inst or tag and name lookups and change them in place. HUD values are handed
 * to P_GameCtrl.instance.playerUI, and big-picture calls are forwarded to the MainGameReel
 * singleton. Spawned effects are removed through Control.inst._Clear, a delegate reassigned before
 * each call and invoked with a delay in seconds. The wild burst runs from WildBrust through a
 * coroutine that steps wildBrustFlowProcess six times, with iTween callbacks finishing it and
 * calling the stored callback.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;


namespace STRIPPER
{
	public class View : MonoBehaviour {

		/// <summary>
		/// Resolved through Singleton&lt;View&gt; on every access instead of being cached here.
		/// </summary>
		public static View inst { get { return Singleton<View>.inst; } }
		SlotRun slots;
		/// <summary>
		/// Found once by ProclaimSuperSpin under InFocus and reused afterwards.
		/// </summary>
		GameObject SuperSpinObject;
		/// <summary>
		/// Filled lazily in wildBrustFlowProcess from MainGameInterface.inst.WildBrustObject.
		/// </summary>
		GameObject BigWildTemp;
		/// <summary>
		/// The BigPicTarget transform; its children give the x positions the burst clone moves to.
		/// </summary>
		Transform BigWildObject;
		/// <summary>
		/// The burst clone created in step 0 and moved in steps 1 to 5; delewildBrust destroys it.
		/// </summary>
		public GameObject WildClone;
		/// <summary>
		/// Callback stored by WildBrust and called once delewildBrust has removed the clone.
		/// </summary>
		WildBrustComplete WildBrustOver;
							
		/// <summary>
		/// Reel holds one prize per row. Each row's symbol Image gets the showImage sprite indexed
		/// by that prize's enum value, and then SlotRun spins the reel with runState.
		/// </summary>
		public void DoRotate(int ReelNo, PrizeNo[] Reel, bool[] ReelQuestion, int runState = 0)
		{
			// reset image.
			for (int i = 0; i < Reel.Length; ++i) 
			{
				Image _ImageTemp = Game_Item.inst.allSymbol[ReelNo, i].GetComponent<Image>();
				_ImageTemp.sprite = Game_Item.inst.showImage[(int)Reel[i]];
			}
			
			// rotate reel.
			SlotRun.inst.SpinReel(ReelNo, runState);
		}

		/// <summary>
		/// Turns on the Win_Mask panel under SlotRun, then plays the prize animation for the cell;
		/// PrizeNo.Null is passed on as its integer value.
		/// </summary>
		public void DoWinPrize(int ReelNo, int ReelY, PrizeNo PrizeNoInt = PrizeNo.Null )
		{
			GameObject _Mask = GameObject.Find("SlotRun").transform.FindChild("Panel/Win_Mask").gameObject;
			_Mask.SetActive(true);
			DoWinPrizeAnimate(ReelNo, ReelY, (int)PrizeNoInt);
		}

		/// <summary>
		/// Undoes DoWinPrize. It clears spawned prize and box clones, hides the mask, and enables
		/// every symbol image over the grid sized by Model.inst._ReelList.
		/// </summary>
		public void DoWinPrizeDefault()
		{
			DoWinPrizeAnimate_Clean();

			GameObject _Mask = GameObject.Find("SlotRun").transform.FindChild("Panel/Win_Mask").gameObject;
			_Mask.SetActive(false);
			for (int x = 0; x < Model.inst._ReelList.Length; ++x)
			{
				for (int y = 0; y < Model.inst._ReelList[x].Reel.Length; ++y)
				{
 					Image _ImageOri = Game_Item.inst.allSymbol[x, y].GetComponent<Image>();
					_ImageOri.enabled = true;
				}
			}
		}

		/// <summary>
		/// Plays the jackpot box sound and places a JP effect under the child at index 2 of that
		/// reel's box wrapper, so the row is fixed.
		/// </summary>
		public void DoJackPotBox(int ReelNo)
		{
			Audio.inst.JP_Box();
			// do box.		
			RectTransform[] _Temp = Game_Item.inst._BoxWrap;
			GameObject _Pre = Game_Item.inst._EffectBox.JP;			
			GameObject _Clone = GameObject.Instantiate(_Pre) as GameObject;
			_Clone.transform.SetParent(_Temp[ReelNo].transform.GetChild(2).transform, false); 
		}
		/// <summary>
		/// Same steps as DoJackPotBox, with the bonus sound and the bonus prefab.
		/// </summary>
		public void DoBonusBox(int ReelNo)
		{
			// do box.
			Audio.inst.BonusBox();		
			RectTransform[] _Temp = Game_Item.inst._BoxWrap;
			GameObject _Pre = Game_Item.inst._EffectBox.Bonus;			
			GameObject _Clone = GameObject.Instantiate(_Pre) as GameObject;
			_Clone.transform.SetParent(_Temp[ReelNo].transform.GetChild(2).transform, false); 
		}

		/// <summary>
		/// Unlike the jackpot and bonus boxes, the row here is chosen by ReelY, and no sound is
		/// played.
		/// </summary>
		public void DoWinBox(int ReelNo, int ReelY)
		{
			// do box.			
			RectTransform[] _Temp = Game_Item.inst._BoxWrap;
			GameObject _Pre = Game_Item.inst._EffectBox.WinBox;			
			GameObject _Clone = GameObject.Instantiate(_Pre) as GameObject;
			_Clone.transform.SetParent(_Temp[ReelNo].transform.GetChild(ReelY).transform, false); 
		}

		/// <summary>
		/// Stops box audio, then queues an immediate clear for every clone under every row of every
		/// reel's box wrapper, three levels deep.
		/// </summary>
		public void DoBoxWrap_Clean()
		{
			Audio.inst.DeleteBoxAudio();

			RectTransform[] _Temp = Game_Item.inst._BoxWrap;
			for (int i  = 0; i < _Temp.Length; ++i ) // for ReelNo
			{
				Transform _ReelNoBox = _Temp[i].transform;
				for (int j  = 0; j < _ReelNoBox.childCount; ++j ) // for ReelY
				{
					Transform _ReelYBox = _ReelNoBox.GetChild(j);
					for (int k  = 0; k < _ReelYBox.childCount; ++k ) // for preb.
					{
						GameObject _CloneObject = _ReelYBox.GetChild(k).gameObject;

						// The delegate is reassigned before each invoke, so Control.inst._Clear is
						// left pointing at DoClear afterwards.
						Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
						Control.inst._Clear.Invoke(_CloneObject, 0f);
					}
				}
			}
		}
		// this func is run in "DoWinPrize", should not run it by reels rotate.
		public void DoWinPrizeAnimate(int ReelNo, int ReelY, int PrizeNoInt = 0, bool onRotate = false)
		{			
			
			// Clears any earlier clone in the cell, hides the reel's own symbol and spawns the
			// otherItem prefab for PrizeNoInt in the ReplicationTarget cell. targetObject children
			// are taken at ReelY + 1, while ReplicationTarget rows use ReelY directly.
			RectTransform[] _ReplicationTarget = Game_Item.inst.ReplicationTarget;
			Transform _ParentToSet = _ReplicationTarget[ReelNo].transform.GetChild(ReelY);
			DoClear(_ParentToSet);
			Image[] _OtherItem = Game_Item.inst.otherItem;
			Transform _OriSymbol = Game_Item.inst.targetObject[ReelNo].transform.GetChild(ReelY+1);
			_OriSymbol.GetComponent<Image>().enabled = false; // PrizeObject

			// With a null otherItem slot nothing is spawned, and the original symbol stays hidden
			// until DoWinPrizeDefault enables it again.
			if (null != _OtherItem[PrizeNoInt])
			{
				GameObject _ObjectTemp = GameObject.Instantiate(_OtherItem[PrizeNoInt].gameObject) as GameObject; // PrizeObject.
				
				_ObjectTemp.transform.SetParent(_ParentToSet, false);
				
				// The clone is reactivated with its Animator switched off; the Animator is only
				// enabled further down, once the prize type has been checked.
				_ObjectTemp.SetActive(false);
				Animator _Animator = _ObjectTemp.GetComponent<Animator>();
				_Animator.enabled = false;
				_ObjectTemp.SetActive(true);
				// Ordinary prizes just start their animation and keep the clone until a later
				// clean. Only jackpot and bonus schedule their own removal.
				if (PrizeNoInt != (int)PrizeNo.JackPot && PrizeNoInt != (int)PrizeNo.Bonus)
				{
					_Animator.enabled = true;
					return;
				}
				// decide wait time.
				float _WaitTime = 0f;
				// The wait is the length of the first clip whose name contains Long, or 0 if there
				// is none.
				if (null != FindClip(_Animator, "Long"))
				{
					_WaitTime = FindClip(_Animator, "Long").length;
				}

				// While reels rotate, the sound is muted and the short state is played. If a clip
				// containing Short exists, its length replaces the Long one.
				if (onRotate)
				{
					// disarm sound.
					if (null != _ObjectTemp.GetComponent<AudioSource>())
					{
						_ObjectTemp.GetComponent<AudioSource>().enabled = false;
					}
					
					_Animator.Play("short");
					
					if (null != FindClip(_Animator, "Short"))
					{
						_WaitTime = FindClip(_Animator, "Short").length;
					}
				}
				Debuger.Log("DoWinPrizeAnimate : WaitTime = "+_WaitTime );
				
				_Animator.enabled = true;
				// After the wait, the clone is cleared and the original symbol is passed to
				// DoOpenOriImage, both with the same delay; e.g. a 2.5 s clip delays both by 2.5
				// s.
				Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
				Control.inst._Clear.Invoke(_ObjectTemp, _WaitTime);

				// show original symbol again.
				Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoOpenOriImage);
				Control.inst._Clear.Invoke(_OriSymbol.gameObject, _WaitTime);
				
			}		
			
		}
		/// <summary>
		/// Returns the first clip in the runtime controller whose name contains _name, matched by
		/// case-sensitive substring, or null if no clip does.
		/// </summary>
		AnimationClip FindClip(Animator _Animator, string _name)
		{
			for (int i  = 0; i < _Animator.runtimeAnimatorController.animationClips.Length; ++i )
			{
				if ( _Animator.runtimeAnimatorController.animationClips[i].name.IndexOf(_name) != -1)
				{
					return _Animator.runtimeAnimatorController.animationClips[i];
				}
			}
			return null;
		}
		// this func is run in "DoWinPrize"(after rotate), should not run it by reels rotate.
		public void DoWinPrizeAnimate_Clean()
		{
			// Clean box.
			RectTransform[] _OtherItem = Game_Item.inst._BoxWrap;
			// Clean prize.
			RectTransform[] _ReplicationTarget = Game_Item.inst.ReplicationTarget;
			// For each reel, clears every clone under each ReplicationTarget row and under the
			// same row of _BoxWrap. The box wrapper is indexed with the same reel and row, so it
			// needs at least as many reels and rows as ReplicationTarget.
			for (int i  = 0; i < _ReplicationTarget.Length; ++i ) // reel
			{
				for (int j  = 0; j < _ReplicationTarget[i].transform.childCount; ++j ) // Y
				{
					for (int k  = 0; k < _ReplicationTarget[i].transform.GetChild(j).childCount; ++k ) // child
					{	
						GameObject _CloneObject = _ReplicationTarget[i].transform.GetChild(j).GetChild(k).gameObject;
						Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
						Control.inst._Clear.Invoke(_CloneObject, 0f);
					}
					for (int k  = 0; k < _OtherItem[i].transform.GetChild(j).childCount; ++k ) // child
					{	
						GameObject _CloneObject = _OtherItem[i].transform.GetChild(j).GetChild(k).gameObject;
						Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
						Control.inst._Clear.Invoke(_CloneObject, 0f);
					}
				}
			}
		}
		
		/// <summary>
		/// Rows flagged in the model's ReelQuestion for this reel show the Quest sprite and get a
		/// QuestPrize that remembers the previous sprite. Unflagged rows drop any QuestPrize and
		/// have their image enabled. Here targetObject children are indexed by the row directly.
		/// </summary>
		public void DoQuest(int ReelNo)
		{
			bool[] _ReelQuestionTemp = Model.inst._ReelList[ReelNo].ReelQuestion;
			
			for (int i = 0; i < _ReelQuestionTemp.Length; ++i)
			{
				GameObject _TargetObject = Game_Item.inst.targetObject[ReelNo].transform.GetChild(i).gameObject;
				Image _Image = _TargetObject.GetComponent<Image>();
				Sprite _OriImage = _Image.sprite;
				if (_ReelQuestionTemp[i])
				{
					_Image.sprite = Game_Item.inst.showImage[(int)PrizeNo.Quest];

					// attach a heart beat script fo show question mark.
					if (null == _TargetObject.GetComponent<QuestPrize>())
					{						
						_TargetObject.AddComponent<QuestPrize>();
					}
					// OriSprite takes whatever sprite the image held when this call began.
					_TargetObject.GetComponent<QuestPrize>().OriSprite = _OriImage;
				}
				else
				{
					// destroy heart beat script...
					if (null != _TargetObject.GetComponent<QuestPrize>())
					{						
						_TargetObject.GetComponent<QuestPrize>().DestroyQuest();
					}					
					_Image.enabled = !_ReelQuestionTemp[i];
				}
			}
		}

		/// <summary>
		/// Queues an immediate clear through Control for each direct child of Parent.
		/// </summary>
		public void DoClear(Transform Parent)
		{
			for (int i  = 0; i < Parent.childCount; ++i )
			{
				GameObject _CloneObject = Parent.GetChild(i).gameObject;				
				Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
				Control.inst._Clear.Invoke(_CloneObject, 0f);
			}
		}

		/// <summary>
		/// Takes the tile at TableIndex under the LobbyTable object, sets its state overlays,
		/// renames it, and fills its number, hold time and nickname texts.
		/// </summary>
		public void LobbyTable(int TableIndex, int TableState, string TableName, string TableNickname = "", int TableTimeHR = 0,
		                       int TableTimeMin = 0,int TableTimeSec = 0)
		{
			GameObject _Table = GameObject.FindWithTag("LobbyTable").transform.GetChild(TableIndex).gameObject;
			
			
			LobbyState(TableIndex, TableState);	
			
			string _StateHR = TableTimeHR.ToString();
			// Minutes are padded to two digits and hours are not, so 1 hour 5 minutes shows as
			// 1:05.
			string _StateMin = TableTimeMin.ToString("D2");
			
			
			// Change name && No.
			int _TableName =  pipe.StringToInt(TableName);
			
			// Example: if pipe.StringToInt returns 12, the tile is named LobbyMachine11.
			string TargetGOName = "LobbyMachine" + (_TableName - 1).ToString();
			_Table.name = TargetGOName;
			
			
			_Table.transform.FindChild("NO").GetComponent<Text>().text = TableName;
			_Table.transform.FindChild("Hold").FindChild("Time").GetComponent<Text>().text = _StateHR+":"+_StateMin;
			// change name.
			_Table.transform.FindChild("Name").GetComponent<Text>().text = TableNickname;
			// Whether the nickname shows follows Model.inst.isLobbyShowName.
			_Table.transform.FindChild("Name").gameObject.SetActive(Model.inst.isLobbyShowName);
		}

		private void LobbyState(int TableIndex, int LobbyState)
		{
			GameObject _Table = GameObject.
				FindWithTag("LobbyTable").gameObject.transform.GetChild(TableIndex).gameObject;

			// 0 hides both overlays, 1 shows Occupied only and 2 shows Hold only. Any other value
			// only logs and leaves the overlays as they were.
			switch (LobbyState)
			{
				// when it empty, show no image.
			case 0: //it's empty.
				_Table.transform.FindChild("Hold").gameObject.SetActive(false);				
				_Table.transform.FindChild("Occupied").gameObject.SetActive(false);				
				break;
			case 1: //occupied.
				_Table.transform.FindChild("Hold").gameObject.SetActive(false);
				_Table.transform.FindChild("Occupied").gameObject.SetActive(true);
				break;
			case 2://hold.
				_Table.transform.FindChild("Occupied").gameObject.SetActive(false);
				_Table.transform.FindChild("Hold").gameObject.SetActive(true);
				break;
			default:
				Debuger.Log(LobbyState);
				break;
			}
		}
		public void LobbyPage(string pageNO, string pageEnd)
		{
			Debug.Log("LobbyPage  @@ "+pageNO+ "   "+pageEnd);
		}
		public void LobbyLinkBonus(string LinkBonus, int JPSort = 0)
		{

			P_GameCtrl.instance.playerUI.upDataJP(LinkBonus, JPSort);
		}
		public void LobbyNowPoint(string NowPoint)
		{
			P_GameCtrl.instance.playerUI.upDataCoinTxt(NowPoint);
		}
		/// <summary>
		/// True when the LobbyTable group has exactly MachinePerPage children.
		/// </summary>
		public bool isLobbyMachineNeedSetup()
		{
			Transform _Group = GameObject.FindWithTag	("LobbyTable").transform;
			return _Group.childCount == Model.inst.MachinePerPage;
		}
		public void waitLoading()
		{
			// Loads and instantiates the Lobby/waitLoading resource; no reference to the instance
			// is kept here.
			UnityEngine.Object.Instantiate(Resources.Load("Lobby/waitLoading"));
		}

		#region MainGame
		public void MainGameJackpot(string LinkBonus, int JPSort = 0)
		{
			P_GameCtrl.instance.playerUI.upDataJP(LinkBonus,JPSort);
		}
		public void MainGamePlayerMoney(string PlayerMONEYText)
		{
			P_GameCtrl.instance.playerUI.upDataCoinTxt(PlayerMONEYText);
		}
		public void MainGameBets(string BetsText)
		{
			// Unlike the other HUD setters, the bet text is written straight to the BetsText child
			// of the DisplayText-tagged object.
			GameObject.FindWithTag("DisplayText").transform.FindChild("BetsText").GetComponent<Text>().text = BetsText;
		}
		public void MainGameTotalBet(string TotalBet)
		{
			P_GameCtrl.instance.playerUI.upDataTotalBetTxt(TotalBet);
		}
		public void MainGameDeposit(string DepositText)
		{
		}		
		public void MainGameWinMoney(string WINMoneyText)
		{
			P_GameCtrl.instance.playerUI.upDataWinCoinTxt(WINMoneyText);
		}
		public void MainGameTableNo(string TableNo)
		{
			P_GameCtrl.instance.playerUI.upDataMachineNo(TableNo);
		}
		public void MainGameLedMessage(string[] LedMessageText)
		{
			// The LedMessage is looked up by tag on every call.
			LedMessage LedMessageCtrl = GameObject.FindWithTag(	"LedMessageText").GetComponent<LedMessage>();	
			LedMessageCtrl.AddLedMessageText(LedMessageText);
		}		
		public void MainGameAwardMessage(string AwardMessageText)
		{
			LedMessage LedMessageCtrl = GameObject.FindWithTag(	"LedMessageText").GetComponent<LedMessage>();	
			LedMessageCtrl.AddAwardMessage( AwardMessageText);
		}

		// line effect.
		public void WinLine(int LineNo, bool LineOn)
		{
			// Does nothing unless both a MainGame object and a Lines-tagged object exist; LineNo
			// indexes the children of the latter.
			if (null != GameObject.Find("MainGame") && null != GameObject.FindWithTag("Lines")) 
			{
				GameObject gmTemp =GameObject.FindWithTag("Lines").transform.GetChild(LineNo).gameObject;
				gmTemp.SetActive(LineOn);
			}
		}
		// Big image...
		public void DoBigPicAdd(GameObject BigPicName,int ImagePos,float defaultPosition = 337f)
		{
			// The default offset of 337 is added to the reel column's y by
			// MainGameReel.DoBigPicture.
			Singleton<MainGameReel>.inst.DoBigPicture(BigPicName,ImagePos, defaultPosition);
		}
		public void DeleBigPicture(GameObject go = null)
		{
			Singleton<MainGameReel>.inst.DeleBigPicture(go);
		}
		public void checkCoveredWildAndDestory(int ReelPos, int PicSize )
		{
			Singleton<MainGameReel>.inst.checkCoveredWildAndDestory(ReelPos, PicSize);
		}
		public void DoWildBigPicture(GameObject BigPicName,int ImagePos,int pos = 0)
		{
			Singleton<MainGameReel>.inst.DoWildBigPicture(BigPicName, ImagePos, pos);
		}
		//Clean wild picture before next win condition.
		public void CleanWildBigPicture()
		{
			Singleton<MainGameReel>.inst.CleanWildBigPicture();
		}
		public void ResetBigPicturePositionforNextRound()
		{
			Singleton<MainGameReel>.inst.ResetBigPicturePositionforNextRound();
		}
		//button.
		public void MainGameSpinState(int SpinBTNState)
		{
			// 0 shows and enables spin and hides stop; 1 hides and disables spin; 2 shows and
			// enables stop; 3 disables stop; any other value changes nothing.
			switch (SpinBTNState)
			{
			case 0:  //gmae begin.
				P_GameCtrl.instance.playerUI.setSpinActive(true);
				P_GameCtrl.instance.playerUI.setSpinStopActive(false);
				P_GameCtrl.instance.playerUI.setSpinEnable(true);
				break;
			case 1: // if betmanager then rotate, thats want set other button active.
				P_GameCtrl.instance.playerUI.setSpinActive(false);
				P_GameCtrl.instance.playerUI.setSpinEnable(false);
				break;
			case 2: // reel rotate...
				P_GameCtrl.instance.playerUI.setSpinStopEnable(true);
				P_GameCtrl.instance.playerUI.setSpinStopActive(true);
				break;
			case 3:// reel stop.
				P_GameCtrl.instance.playerUI.setSpinStopEnable(false);
				break;
			default:
				break;
				
			}
		}
		//count screen...
		public float DoCountScreen(string CountName, bool SetAct = false, long CountNumber = 0,
		                          float CountupStartTime = 0, int MovieNum = 0)
		{
			// Passes every argument to the MainGameResultWindow singleton and returns its result.
			return Singleton<MainGameResultWindow>.inst.CommCountScreen(CountName,SetAct,CountNumber,CountupStartTime,MovieNum);
		}
		
		//bonus
		
		public void DoJackpotGame(int awarded, JackpotGameComplete function)
		{
			// The returned object must carry FlopGamePrefabs, which receives the completion
			// callback.
			GameObject _TempFlopGame = Singleton<SubGame>.inst.DoJackpotGame(awarded);
			
			_TempFlopGame.GetComponent<FlopGamePrefabs>().SetCompleteDelegate(function);
		}
		public void DeleJackpotGame()
		{
			// Destroys the object found in the scene by the name JackpotGame.
			Destroy(GameObject.Find("JackpotGame"));
		}
		public void BetText(bool isShow)
		{
		}
		public void DoFreeSpin(bool SetAct)
		{
			MainGameInterface.inst.FreeSpinUI.SetActive(SetAct);
		}
		public void DoJP(bool SetAct)
		{
			MainGameInterface.inst.Effs.transform.FindChild("EFF_JP").gameObject.SetActive(SetAct);
			MainGameInterface.inst.Effs.transform.FindChild("EFFCamera").gameObject.SetActive(SetAct);
			// Rebind runs after activation so the JP animator's bindings are reset each time.
			MainGameInterface.inst.Effs.transform.FindChild("EFF_JP").GetComponent<Animator>().Rebind();
		}
		public float ProclaimSuperSpin(bool SetAct = true)
		{
			// Found under InFocus on the first call and cached; later calls reuse that object.
			if (SuperSpinObject == null)
			{
				SuperSpinObject = GameObject.Find("InFocus").transform.FindChild("EFF_SuperSpin").gameObject;
			}
			// When SetAct is false the object is still activated before resetSuperSpin gets false.
			// The return value is SuperSpinTimeTotal.
			if (!SetAct)
			{
				SuperSpinObject.SetActive(true);
			}			
			SuperSpinObject.GetComponent<SuperSpinTransition>().resetSuperSpin(SetAct);
			return SuperSpinObject.GetComponent<SuperSpinTransition>().SuperSpinTimeTotal;
		}

		public void WildBrust(WildBrustComplete callBack)
		{
			// Only one callback is held, so a second call before completion replaces it.
			WildBrustOver = callBack;
			StartCoroutine(WildBrustCoroutine());
		}
		IEnumerator WildBrustCoroutine()
		{
			// resetWildBrust returns the opening length. The sound plays 0.3 s in, and the rest is
			// waited out; e.g. waitOpen 1.8 gives 0.3 s, then 1.5 s.
			float waitOpen = GameObject.Find("InFocus").transform.FindChild("EFF_WildBrust").
				GetComponent<WildBrustTransition>().resetWildBrust(true);

			yield return new WaitForSeconds(0.3f);
			Audio.inst.WildBrust();
			yield return new WaitForSeconds(waitOpen - 0.3f);

			float waitTime = 0.5f;
			// Six steps, 0 to 5, each followed by a 1.5 s wait. The 1 s moves of steps 1 to 4
			// therefore finish before the next step starts.
			for (int i  = 0; i < 6; ++i)
			{
				wildBrustFlowProcess(i);
				yield return new WaitForSeconds(1f + waitTime);
			}
			StopCoroutine(WildBrustCoroutine());
		}
		void wildBrustFlowProcess(int WildIndex)
		{
			if (BigWildTemp == null)
			{
				BigWildTemp = MainGameInterface.inst.WildBrustObject;
			}
			if (BigWildObject == null)
			{
				BigWildObject = MainGameInterface.inst.BigPicTarget.transform;
			}

			// Step 0 spawns the burst clone on BigPicTarget. Steps 1 to 4 move it to the x of
			// children 3, 2, 1 and 0 in turn and pass the step number to onWildBrust. Step 5
			// slides it to x -5000 over 2 s and then calls delewildBrust.
			switch (WildIndex)
			{
			case 0:
				WildClone = GameObject.Instantiate(BigWildTemp) as GameObject;
				WildClone.GetComponent<Animator>().enabled = true;
				WildClone.transform.SetParent(BigWildObject, false);
				Audio.inst.WildBrustPrize();
				break;
			case 1:
				iTween.MoveTo(WildClone, iTween.Hash("x",BigWildObject.GetChild(3).position.x,"time",1f,"onstart","startWildBrust",
				                                    "onstarttarget",gameObject,"oncomplete","onWildBrust"
				                                    ,"oncompleteparams",WildIndex,"onCompleteTarget",gameObject));
				break;
			case 2:
				iTween.MoveTo(WildClone, iTween.Hash("x",BigWildObject.GetChild(2).position.x,"time",1f,"onstart","startWildBrust",
				                                    "onstarttarget",gameObject,"oncomplete","onWildBrust"
				                                    ,"oncompleteparams",WildIndex,"onCompleteTarget",gameObject));
				break;
			case 3:
				iTween.MoveTo(WildClone, iTween.Hash("x",BigWildObject.GetChild(1).position.x,"time",1f,"onstart","startWildBrust",
				                                    "onstarttarget",gameObject,"oncomplete","onWildBrust"
				                                    ,"oncompleteparams",WildIndex,"onCompleteTarget",gameObject));
				break;
			case 4:
				iTween.MoveTo(WildClone, iTween.Hash("x",BigWildObject.GetChild(0).position.x,"time",1f,"onstart","startWildBrust",
				                                    "onstarttarget",gameObject,"oncomplete","onWildBrust"
				                                    ,"oncompleteparams",WildIndex,"onCompleteTarget",gameObject));
				break;
			case 5:
				iTween.MoveTo(WildClone, iTween.Hash("x", -5000, "easeType","Linear","time",2,"onstart","startWildBrust",
				                                    "onstarttarget",gameObject,"oncomplete","delewildBrust"
				                                    ,"onCompleteTarget",gameObject));
				break;
			default:
				Debug.LogError("opss!!!!Help me....View_MainGameTransition.cs : 60");
				break;
			}
		}
		void startWildBrust()
		{
			Audio.inst.WildBrustPrize();
			WildClone.GetComponent<Animator>().SetTrigger("Move");
		}
		/// <summary>
		/// Maps the step number to the reel the clone has just reached: step 1 reached child 3, so
		/// 1 becomes 3, 2 stays 2, 3 becomes 1 and 4 becomes 0.
		/// </summary>
		void onWildBrust(int Index)
		{
			switch (Index)
			{
			case 0:
				Index = 4;
				break;
			case 1:
				Index = 3;
				break;
			case 2:
				Index = 2;
				break;
			case 3:
				Index = 1;
				break;
			case 4:
				Index = 0;
				break;
			default:
				break;
			}
			// When that reel's same-prize entry is Wild, a big wild is added there with an offset
			// of minus the column's y, so DoBigPicture places it at y 0.
			if (Model.inst.ReelSamePrize[Index] == PrizeNo.Wild)
			{
				Singleton<View>.inst.DoBigPicAdd(MainGameInterface.inst.WildBrustObject,Index,
				                                 -Game_Item.inst.targetObject[Index].GetComponent<RectTransform>().anchoredPosition.y);				
			}
		}
		/// <summary>
		/// Restores main game audio, destroys the clone and calls the callback, which WildBrust
		/// must have stored.
		/// </summary>
		void delewildBrust()
		{
			Audio.inst.MainGame();
			Destroy(WildClone);
			WildBrustOver();
		}

		public void CleanWinLineCountBox()
		{
			// Find.
			Transform _InFocusObj = GameObject.Find("InFocus").transform;
			// clean.
			for (int i  = 0; i < _InFocusObj.childCount; ++i )
			{
				// Destroys every InFocus child named EFF_WinLineCount. Unity carries out Destroy
				// at the end of the frame, so the child indices stay valid during the loop.
				GameObject _ChildTemp = _InFocusObj.GetChild(i).gameObject;
				if (_ChildTemp.name == "EFF_WinLineCount")
				{
					Destroy(_ChildTemp);
				}
			}
		}

		#endregion
	}
}
