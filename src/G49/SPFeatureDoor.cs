/*
 * Controls the feature door's GameObject. open() plays the door sound and shows the door.
 * openChoseAnim passes the call on to SPBonusGame, which shows the box pick. close() hides the
 * door.
 */
using UnityEngine;

namespace G49
{
    public class SPFeatureDoor : MonoBehaviour
    {

        void init()
        {

        }
       /// <summary>
        /// 啟動大門
       /// </summary>
        public void open()
        {
            init();
			Audio.inst.OpenDoorSound();
            transform.gameObject.SetActive(true);
        }

        public void openChoseAnim()
        {
            SPMainGame.instance.bonusGame.openChoseAnim();
        }
        public void close()
        {
            transform.gameObject.SetActive(false);
        }
    }
}
