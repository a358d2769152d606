/*
 * Keeps track of oversized picture overlays laid over single reels. Each prefab is instantiated
 * under a per-reel child of MainGameInterface.inst.BigPicTarget, recorded with its reel index and
 * a position offset, moved along with the reel, and destroyed on request. There are two lists.
 * BigPicGameObjects holds pictures that MoveBigPicture repositions. WildBigPicGameObjects holds
 * wild pictures placed without an offset until CleanWildBigPicture moves them into the first list.
 * ResetBigPicturePositionforNextRound re-bases the stored offsets from the current on-screen
 * positions, so the next MoveBigPicture continues from where each picture ended.
 */
using UnityEngine;
using System.Collections;

namespace STRIPPER
{
	public class MainGameReel : MonoBehaviour 
	{
		/// <summary>
		/// Each entry is a BigPictureInfo; MoveBigPicture, DeleBigPicture and
		/// ResetBigPicturePositionforNextRound cast every element to that type.
		/// </summary>
		public ArrayList BigPicGameObjects = new ArrayList();
		/// <summary>
		/// Holds WildPicObject entries from DoWildBigPicture until they are destroyed by reel index
		/// or moved into BigPicGameObjects.
		/// </summary>
		ArrayList WildBigPicGameObjects = new ArrayList();
		/// <summary>
		/// A null prefab is ignored. ImagePos picks both the parent child under BigPicTarget and
		/// the Game_Item.inst.targetObject entry whose y is used.
		/// </summary>
		public void DoBigPicture(GameObject BigPicName,int ImagePos,float defaultPosition)
		{
			if (null == BigPicName)
			{
				return;
			}

			GameObject _WildPictureTemp = GameObject.Instantiate(BigPicName) as GameObject;
			_WildPictureTemp.transform.SetParent(MainGameInterface.inst.BigPicTarget.transform.GetChild(ImagePos), false);
			float _PosY = Game_Item.inst.targetObject[ImagePos].GetComponent<RectTransform>().anchoredPosition.y;
			// Example: a reel column at y -200 with defaultPosition 337 places the picture at y
			// 137.
			float _PosFinal = _PosY + defaultPosition;
			_WildPictureTemp.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, _PosFinal);			

			BigPictureInfo _temp = new BigPictureInfo();
			_temp.ReelIndex = ImagePos;
			_temp.PictureObject = _WildPictureTemp;
			// Stores the gap between the value from SlotRun.inst.getReelPos and the placed y; e.g.
			// reel pos 500 and final y 137 store 363.
			_temp.PictureOrigPos = SlotRun.inst.getReelPos(ImagePos) - _PosFinal;
			BigPicGameObjects.Add(_temp);
		}

		/// <summary>
		/// Sets the y of each picture on reel index to exitPos minus its stored offset and keeps
		/// its x. With offset 363 and exitPos 500 the picture lands at 137, the y DoBigPicture gave
		/// it when the reel position was 500.
		/// </summary>
		public void MoveBigPicture(int index, float exitPos)
		{
			for (int i = 0; i < BigPicGameObjects.Count; ++i)
			{
				if (index == ((BigPictureInfo)BigPicGameObjects[i]).ReelIndex)
				{
					RectTransform _temp = (((BigPictureInfo)BigPicGameObjects[i]).PictureObject.GetComponent<RectTransform>());
					_temp.anchoredPosition = new Vector2(_temp.anchoredPosition.x,-((BigPictureInfo)BigPicGameObjects[i]).PictureOrigPos + exitPos);
				}
			}
		}
		/// <summary>
		/// With no argument every entry is destroyed and removed; otherwise only the entries whose
		/// PictureObject matches go.
		/// </summary>
		public void DeleBigPicture(GameObject go = null)
		{
			if (null == go) // delete all big wild.
			{
				// Always removing index 0 empties the list whatever its length.
				while (BigPicGameObjects.Count > 0)
				{
					Destroy(((BigPictureInfo)BigPicGameObjects[0]).PictureObject);
					BigPicGameObjects.RemoveAt(0);
				}
			}
			else
			{
				for (int i = 0; i < BigPicGameObjects.Count; ++i)
				{
					if (((BigPictureInfo)BigPicGameObjects[i]).PictureObject == go)
					{
						BigPicGameObjects.Remove(BigPicGameObjects[i]);
						Destroy(go);
					}
				}
			}
		}

		/// <summary>
		/// Unlike DoBigPicture, this keeps the position the prefab brings and stores no offset; the
		/// entry goes into WildBigPicGameObjects.
		/// </summary>
		public void DoWildBigPicture(GameObject BigPicName,int ImagePos,int pos = 0)
		{

			if (null == BigPicName)
			{
				return;
			}
			
			GameObject _WildPictureTemp = GameObject.Instantiate(BigPicName) as GameObject;
			_WildPictureTemp.transform.SetParent(MainGameInterface.inst.BigPicTarget.transform.GetChild(ImagePos), false);
			WildPicObject _PackBigWild = new WildPicObject();
			_PackBigWild.WildPic = _WildPictureTemp;
			_PackBigWild.Idx = ImagePos;
			WildBigPicGameObjects.Add(_PackBigWild);
		}

		/// <summary>
		/// Destroys wild pictures on PicSize consecutive reels starting at ReelPos; e.g. ReelPos 1
		/// and PicSize 3 clear reels 1, 2 and 3. A PicSize of zero or less does nothing.
		/// </summary>
		public void checkCoveredWildAndDestory(int ReelPos, int PicSize )
		{
			for (int i = ReelPos; i < ReelPos + PicSize; ++i)
			{
				DestoryCoveredWildBigPicture(i);
			}
		}
		//Clean wild picture before next win condition.
		public void CleanWildBigPicture()
		{
			// Moves every wild picture into BigPicGameObjects with PictureOrigPos left at 0 until
			// ResetBigPicturePositionforNextRound re-bases it.
			while ( WildBigPicGameObjects.Count > 0)
			{
				BigPictureInfo _temp = new BigPictureInfo();
				_temp.ReelIndex = ((WildPicObject)WildBigPicGameObjects[0]).Idx;
				_temp.PictureObject = ((WildPicObject)WildBigPicGameObjects[0]).WildPic;
				BigPicGameObjects.Add( _temp );
				WildBigPicGameObjects.RemoveAt(0);
			}
		}
		// every spin : pictureOrigPos ++.( not same prize).
		public void ResetBigPicturePositionforNextRound()
		{
			foreach(BigPictureInfo item in BigPicGameObjects)
			{
				// Negating the current y makes MoveBigPicture return the same y for exitPos 0;
				// e.g. y 137 stores -137, and -(-137) + 0 gives 137.
				item.PictureOrigPos = -item.PictureObject.GetComponent<RectTransform>().anchoredPosition.y;
			}
		}
		public void DestoryCoveredWildBigPicture(int ReelPos)
		{
			// Walks backwards so that RemoveAt does not shift entries still to be checked; several
			// pictures on one reel can be removed in a single pass.
			for (int i = WildBigPicGameObjects.Count - 1; i >= 0; --i)
			{
				if ( ((WildPicObject)WildBigPicGameObjects[i]).Idx == ReelPos)
				{
					Destroy(((WildPicObject)WildBigPicGameObjects[i]).WildPic);
					WildBigPicGameObjects.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Places the picture and stores its offset the same way as DoBigPicture, but the instance
		/// starts transparent and fades in over two seconds.
		/// </summary>
		public void fadeInWild(GameObject BigPicName, int ImagePos, float defaultPosition)
		{
			if (null == BigPicName)
			{
				return;
			}
			
			GameObject _WildPictureTemp = GameObject.Instantiate(BigPicName) as GameObject;
			_WildPictureTemp.transform.SetParent(MainGameInterface.inst.BigPicTarget.transform.GetChild(ImagePos), false);
			float _PosY = Game_Item.inst.targetObject[ImagePos].GetComponent<RectTransform>().anchoredPosition.y;
			float _PosFinal = _PosY + defaultPosition;
			_WildPictureTemp.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, _PosFinal);
			// The prefab must carry a CanvasGroup. Alpha starts at 0 so nothing shows before the
			// tween runs.
			_WildPictureTemp.GetComponent<CanvasGroup>().alpha = 0f;
			_WildPictureTemp.AddComponent<FadeIn>();

			// iTween drives a value from 0 to 1 over 2 seconds and sends fadeInUpdate and
			// fadeIncomplete to the instance itself, the object the FadeIn component was just
			// added to.
			iTween.ValueTo(_WildPictureTemp, iTween.Hash("from", 0, "time" , 2f, "to" , 1 ,
			                                         "onupdate" , "fadeInUpdate" ,
			                                             "onupdatetarget" , _WildPictureTemp,
			                                             "oncomplete", "fadeIncomplete",
			                                             "oncompletetarget", _WildPictureTemp
			                                             ));
			BigPictureInfo _temp = new BigPictureInfo();
			_temp.ReelIndex = ImagePos;
			_temp.PictureObject = _WildPictureTemp;
			_temp.PictureOrigPos = SlotRun.inst.getReelPos(ImagePos) - _PosFinal;
			BigPicGameObjects.Add(_temp);
		}
	}

	/// <summary>
	/// Record for one overlay: its reel, its instance, and the offset MoveBigPicture subtracts.
	/// </summary>
	public class BigPictureInfo {
		public int ReelIndex = 0;
		public int PictureSize = 0;
		public float PictureOrigPos = 0;
		public GameObject PictureObject;
	}
}
