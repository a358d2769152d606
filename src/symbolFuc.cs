/*
 * Builds the symbol strips a reel shows while it spins into its result. Each strip ends with the
 * three symbols the server sent for that reel, read from SHModel.inst._ReelList. In RandomSymbol
 * the entries before them are mostly copies of those same symbols; in AnticipationSymbol they are
 * high-pay symbols only. isDraw decides, for reels 3 and 4, whether RandomSymbol makes every
 * earlier entry differ from the server symbol.
 */
using UnityEngine;

/// <summary>
/// symbol fuc.
/// </summary>
public class symbolFuc
{
    /// <summary>
    /// The RTP.
    /// </summary>
    public static float rate = 80 * 0.01f;

    /// <summary>
    /// Symbols the main game temp.
    /// </summary>
    static int[][] SymbolMainGameTemp = new int[][]  {
            new int[] { 0,1,2,3,4,5,6,7,11 },
            new int[] { 0,1,2,3,4,5,6,7,8,9,10,11},
            new int[] { 0,1,2,3,4,5,6,7,8,9,10,11},
            new int[] { 0,1,2,3,4,5,6,7,8,9,10,11},
            new int[] { 0,1,2,3,4,5,6,7,9,11},
            
    };

    /// <summary>
    /// The HI pay free spin temp.
    /// </summary>
    static int[][] Hi_PayFreeSpinTemp = new int[][]  {
            new int[] { 4,5,6,7},
            new int[] { 4,5,6,7},
            new int[] { 4,5,6,7},
            new int[] { 4,5,6,7},
            new int[] { 4,5,6,7 },            
    };


    /// <summary>
    /// 隨機出Loading的表。
    /// </summary>
    /// <returns>The symbol.</returns>
    /// <param name="size">Size.</param>
    /// <param name="index">圖檔類型。.</param>    
    public static int[] RandomSymbol(int size, int index)
    {
        // Both the Unity generator and a System.Random are seeded from a fresh Guid hash on every
        // call.
        UnityEngine.Random.seed = System.Guid.NewGuid().GetHashCode();
        int[] list = new int[size];
        int last3 = 3;
        // freq is the cube root of rate: 0.8^(1/3) is about 0.928, so each early entry copies the
        // server symbol about 93 percent of the time.
        float freq = Mathf.Pow(rate, 1.0f / 3.0f);
        float r;
        bool isDraw = false;
        // Only reels 3 and 4 can set isDraw. When it is true, every early entry takes the random
        // branch.
        if (index == 3 || index == 4)
        {
            isDraw = symbolFuc.isDraw(index);
        }
        System.Random rsA = new System.Random(System.Guid.NewGuid().GetHashCode());
        int l1 = SymbolMainGameTemp[index].Length;
        for (int i = 0; i < list.Length - last3; i++)
        {
            r = UnityEngine.Random.Range(0.0f, 1.0f);
            if (r < freq && (isDraw == false))
            {
                // Entry i mirrors server row i % 3, so the early part repeats the result's three
                // rows. A row flagged in ServerReelQuestion shows QuestID instead.
                if (SHModel.inst._ReelList[index].ServerReelQuestion[i % 3] == false)
                {
                    list[i] = SHModel.inst._ReelList[index].ServerReel[i % 3];
                }
                else
                {
                    list[i] = SHModel.inst.QuestID;
                }
            }
            else
            {
                int randomNext = SHModel.inst._ReelList[index].ServerReel[i % 3];
                // Redraws from the reel's table until the pick differs from that row's server
                // symbol. The loop ends only because each table holds other symbols.
                while (randomNext == SHModel.inst._ReelList[index].ServerReel[i % 3])
                {
                    randomNext = SymbolMainGameTemp[index][rsA.Next(l1)];
                }
                list[i] = randomNext;
            }
        }

        // The last three entries are ServerReel[0], [1] and [2] in order, so size must be at least
        // 3. With size 10, entries 7 to 9 hold them.
        for (int i = (list.Length - last3); i < list.Length; i++)
        {
            list[i] = SHModel.inst._ReelList[index].ServerReel[i - ((list.Length) - last3)];
        }

        return list;
    }

    /// <summary>
    /// Anticipations the symbol.
    /// </summary>
    /// <returns>The symbol.</returns>
    /// <param name="size">Size.</param>
    /// <param name="index">圖檔類型。.</param>    
    public static int[] AnticipationSymbol(int size, int index)
    {
        UnityEngine.Random.seed = System.Guid.NewGuid().GetHashCode();
        int[] list = new int[size];
        int last3 = 3;
        float freq = Mathf.Pow(rate, 1.0f / 3.0f);
        float r;
        System.Random rsA = new System.Random(System.Guid.NewGuid().GetHashCode());
        int l1 = Hi_PayFreeSpinTemp[index].Length;
        for (int i = 0; i < list.Length - last3; i++)
        {
            // Early entries are drawn only from ids 4 to 7, so index must stay within 0 to 4.
            list[i] = Hi_PayFreeSpinTemp[index][rsA.Next(l1)];
        }

        for (int i = (list.Length - last3); i < list.Length; i++)
        {
            list[i] = SHModel.inst._ReelList[index].ServerReel[i - ((list.Length) - last3)];
        }

        return list;
    }

    /// <summary>
    /// Determines whether this instance is draw the specified index.
    /// </summary>
    /// <returns><c>true</c> if this instance is draw the specified index; otherwise, <c>false</c>.</returns>
    /// <param name="index">Index.</param>
    public static bool isDraw(int index)
    {
        int JP_count = 0;
        int Bns_count = 0;

        // Counts every entry of each reel before index and nothing from later reels.
        for (int i = 0; i < index; i++)
        {
            foreach (int value in SHModel.inst._ReelList[i].ServerReel)
            {
                if (value == SHModel.inst.JPID)
                {
                    JP_count++;
                }

                if (value == SHModel.inst.BonusID)
                {
                    Bns_count++;
                }
            }
        }

        // Reel 3 draws when the first three reels hold 4 or more JPID symbols or 2 or more BonusID
        // symbols. Reel 4 draws only on 4 or more JPID symbols among the first four reels, and any
        // other index returns false. For example, one BonusID on reel 1 and one on reel 2 give
        // Bns_count 2, which returns true for reel 3.
        if (index == 3)
        {
            if (JP_count >= 4 || Bns_count >= 2)
            {
                return true;
            }
        }
        else if (index == 4)
        {
            if (JP_count >= 4)
            {
                return true;
            }
        }
        return false;
    }
}
