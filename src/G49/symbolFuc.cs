/*
 * Builds the symbol strips that reels scroll through during a spin. Each strip always ends with
 * the three symbols the server chose for that reel in Model.inst._ReelList. RandomSymbol fills the
 * earlier cells either with copies of the server symbols or with different ones; isDraw lets reels
 * 3 and 4 turn the copies off. AnticipationSymbol fills the earlier cells only from a smaller
 * per-reel pool.
 */
using UnityEngine;

namespace G49
{
    public class symbolFuc
    {
        /// <summary>
        /// Each filler cell copies the server symbol with probability rate^(1/3), so three such
        /// cells all copy with probability rate. For example, 0.8 gives about 0.928 per cell.
        /// </summary>
        public static float rate = 0.8f;

        /// <summary>
        /// Per-reel pools for filler that differs from the server symbol, indexed by reel, so index
        /// must be 0 to 4.
        /// </summary>
        private static int[][] SymbolMainGameTemp = new int[][]
        {
            new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 11 },
            new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 },
            new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 },
            new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 },
            new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 9, 11 }
        };

        private static int[][] Hi_PayFreeSpinTemp = new int[][]
        {
            new int[] { 4, 5, 6, 7 },
            new int[] { 4, 5, 6, 7 },
            new int[] { 4, 5, 6, 7 },
            new int[] { 4, 5, 6, 7 },
            new int[] { 4, 5, 6, 7 }
        };

        /// <summary>
        /// 產生一條滾輪的符號，最後三格為伺服器結果
        /// </summary>
        public static int[] RandomSymbol(int size, int index)
        {
            // Reseeds Unity's global generator, which affects every other user of
            // UnityEngine.Random.
            Random.seed = System.Guid.NewGuid().GetHashCode();
            int[] symbols = new int[size];
            int visibleCount = 3;
            float hitRate = Mathf.Pow(rate, 1f / 3f);
            bool forceMiss = false;
            if (index == 3 || index == 4)
            {
                // Only reels 3 and 4 check the earlier reels; when forceMiss is true, every filler
                // cell takes the differing branch.
                forceMiss = isDraw(index);
            }
            System.Random random = new System.Random(System.Guid.NewGuid().GetHashCode());
            int poolSize = SymbolMainGameTemp[index].Length;
            var reel = Model.inst._ReelList[index];

            // A filler cell at i uses server position i % 3. With size 9, cells 0 to 5 follow
            // positions 0, 1, 2, 0, 1, 2.
            for (int i = 0; i < symbols.Length - visibleCount; i++)
            {
                float roll = Random.Range(0f, 1f);
                if (roll < hitRate && !forceMiss)
                {
                    // A position flagged in ServerReelQuestion shows symbol 11 instead of the
                    // server symbol.
                    if (!reel.ServerReelQuestion[i % 3])
                    {
                        symbols[i] = reel.ServerReel[i % 3];
                    }
                    else
                    {
                        symbols[i] = 11;
                    }
                }
                else
                {
                    int symbol = reel.ServerReel[i % 3];
                    // Redraws until the symbol differs from the server symbol at that position.
                    // Every pool holds several distinct values, so the loop ends.
                    while (symbol == reel.ServerReel[i % 3])
                    {
                        symbol = SymbolMainGameTemp[index][random.Next(poolSize)];
                    }
                    symbols[i] = symbol;
                }
            }

            // Places the server result in order at the end of the strip. With size 9,
            // ServerReel[0..2] fills cells 6 to 8, so size must be at least 3.
            for (int i = symbols.Length - visibleCount; i < symbols.Length; i++)
            {
                symbols[i] = reel.ServerReel[i - (symbols.Length - visibleCount)];
            }
            return symbols;
        }

        /// <summary>
        /// 產生聽牌時的滾輪符號，最後三格為伺服器結果
        /// </summary>
        public static int[] AnticipationSymbol(int size, int index)
        {
            Random.seed = System.Guid.NewGuid().GetHashCode();
            int[] symbols = new int[size];
            int visibleCount = 3;
            System.Random random = new System.Random(System.Guid.NewGuid().GetHashCode());
            // Unlike RandomSymbol, this draws from the pool without regard to the server symbols.
            int poolSize = Hi_PayFreeSpinTemp[index].Length;

            for (int i = 0; i < symbols.Length - visibleCount; i++)
            {
                symbols[i] = Hi_PayFreeSpinTemp[index][random.Next(poolSize)];
            }

            for (int i = symbols.Length - visibleCount; i < symbols.Length; i++)
            {
                symbols[i] = Model.inst._ReelList[index].ServerReel[i - (symbols.Length - visibleCount)];
            }
            return symbols;
        }

        /// <summary>
        /// 依前面滾輪上符號9與符號10的數量判斷此滾輪是否需要避開中獎
        /// </summary>
        public static bool isDraw(int index)
        {
            // Counts symbols 9 and 10 across the server results of every reel before index.
            int count9 = 0;
            int count10 = 0;
            for (int reelIndex = 0; reelIndex < index; reelIndex++)
            {
                foreach (int symbol in Model.inst._ReelList[reelIndex].ServerReel)
                {
                    if (symbol == 9)
                    {
                        count9++;
                    }
                    if (symbol == 10)
                    {
                        count10++;
                    }
                }
            }

            // Reel 3 avoids copies after four or more 9s or two or more 10s on reels 0 to 2. Reel
            // 4 checks only for four or more 9s on reels 0 to 3, and any other index returns
            // false.
            if (index == 3)
            {
                if (count9 >= 4 || count10 >= 2)
                {
                    return true;
                }
            }
            else if (index == 4 && count9 >= 4)
            {
                return true;
            }
            return false;
        }
    }
}
