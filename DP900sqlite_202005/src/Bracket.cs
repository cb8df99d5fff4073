using System.Collections.Generic;
using System.Linq;
using DP900Library;

namespace DP900sqlite_202005
{
    /// <summary>
    /// The current tournament's brackets, as the web pages show them.
    /// </summary>
    public static class Bracket
    {
        public static List<BracketModel> bracketList = new List<BracketModel>();

        public static void LoadBrackets()
        {
            bracketList = DataAccess.LoadBracketsList();
        }

        public static void SortListByRaceNumAndLane()
        {
            bracketList = bracketList.OrderBy(b => b.RaceNum).ThenBy(b => b.Lane).ToList();
        }

        /// <summary>
        /// The highest round in the list; 0 when it is empty.
        /// </summary>
        public static int GetCurrentRound()
        {
            return bracketList.Count == 0 ? 0 : bracketList.Max(b => b.Round);
        }
    }
}
