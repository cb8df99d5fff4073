/*
 * Holds a fixed list of tips and returns one of them chosen at random.
 */
using System;
using System.Collections.Generic;

namespace DP900sqlite_202005.Forms
{


    public static class TipOfTheDay
    {
        static List<string> tips = new List<string>() {
            "This software supports Slotcar hardware DP2000/DP3000, wireless systems DP900 and wired outdoor systems DP500",
            "Make sure you timeout setting is long enough for your races",
            "Now supports simultaneous tournaments, you can run several classes and switch between them.",
            "Visit the support section on the website for the latest documention",
            "Did you know you can annouce ETs automatically after a race, see Sound menu",
        };

        public static string GetRandomTip()
        {
            Random rnd = new Random();
            // Next(tips.Count) returns 0 to Count-1, so with five tips the index is 0 to 4. An
            // empty list would make Next return 0, and indexing would then throw.
            return tips[rnd.Next(tips.Count)];
        }
    }


}
