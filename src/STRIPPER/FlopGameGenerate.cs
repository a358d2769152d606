/*
 * Produces a shuffled list of jackpot indices for a flop reveal that always ends with the selected
 * jackpot.
 */
using UnityEngine;
using System.Collections;

namespace STRIPPER
{
    public class FlopGameGenerate
    {
        //答案數量
        public static ArrayList GenerateDrama(int TotalJackpot, int SelectedJackpot, int JackpotLimit)
        {
            ArrayList Drama = new ArrayList();
            ArrayList ListComplete = new ArrayList();
            for (int i = 0; i < TotalJackpot; i++)
            {
                int Distribute;
                // When SelectedJackpot lies within 0..TotalJackpot-1, the final append brings it
                // to exactly JackpotLimit entries, while every other index gets 0 to
                // JackpotLimit-1 because Random.Range's integer upper bound is exclusive; e.g.
                // limit 3 gives the others 0–2 entries and the selected one 3.
                if (i == SelectedJackpot)
                    Distribute = JackpotLimit - 1;
                else
                    Distribute = UnityEngine.Random.Range(0, JackpotLimit);
                for (int j = 0; j < Distribute; j++)
                    ListComplete.Add(i);
            }
            while (ListComplete.Count > 0)
            {
                int RandomPick = UnityEngine.Random.Range(0, ListComplete.Count);
                Drama.Add(ListComplete[RandomPick]);
                ListComplete.RemoveAt(RandomPick);
            }
            Drama.Add(SelectedJackpot); //最後必為SelectedJackpot
            return Drama;
        }
    }
}
