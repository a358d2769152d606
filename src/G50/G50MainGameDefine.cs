/*
 * Bear type codes from BAR_NONE at -1 to BAR_COLOR at 7, plus a float odds table.
 */
using UnityEngine;

namespace G50
{
    public class G50MainGameDefine : MonoBehaviour
    {
        public enum BearType {
            BAR_NONE = -1,
            BAR_PINK = 0,
            BAR_GREEN,
            BAR_BLUE,
            BAR_ORANGE,
            BAR_PURPLE,
            BAR_WILD,
            BAR_BONUS,
            BAR_COLOR,           
        };

		public float[] OddsTable;
    }


}
