/*
 * Holds per-racer counters such as cars entered, cars left and back-to-back counts, with no
 * database mapping attributes.
 */
namespace DP900Library
{
    public class bRacerModel
    {
        public long racerid { get; set; }

        public int totalCars { get; set; }

        public int CarsLeft { get; set; }

        public int currentBackToBack { get; set; }

        public int worstBacktoBack { get; set; }

        public int TotalBacktoBack { get; set; }

        public int lastRaceNum { get; set; }
    }
}
