namespace DP900Library
{
    public static class Enumerations
    {
        /// <summary>
        /// The value stored in RunModel.Position: the web pages show 1 as W and 2 as L.
        /// </summary>
        public enum PositionRaceWinner
        {
            winner = 1,
            loser = 2
        }
    }
}
