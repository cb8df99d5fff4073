/*
 * Checks RaceContoller's winner rules and speed maths and the rule properties of RunModel and
 * TournamentModel. Runs are built from a reaction time and a total time, ET being TT minus RT, and
 * race reads back the positions the controller wrote, 1 for the winner and 2 for the loser. xUnit
 * makes a new instance per test, so settings changed on controller stay in that test.
 */
using System;
using DP900Library;
using Xunit;

namespace DP900Tests
{
    [Collection("program")]
    public class RaceRulesTests
    {
        readonly RaceContoller controller = new RaceContoller();
        readonly long leftCar = ProgramFixture.NewCar("Left").id;
        readonly long rightCar = ProgramFixture.NewCar("Right").id;

        RunModel run(decimal rt, decimal tt, decimal dialin = 0, decimal speed = 0, long carId = 0)
        {
            return new RunModel { RT = rt, TT = tt, ET = tt - rt, Dialin = dialin, Speed = speed, CarId = carId };
        }

        /// <summary>
        /// Positions left then right after the race.
        /// </summary>
        int[] race(RunModel left, RunModel right)
        {
            // Left keeps a car id passed in, such as the bye car; right always gets its own car.
            if (left.CarId == 0) left.CarId = leftCar;
            right.CarId = rightCar;
            controller.ComputeRaceWinner(left, right);
            return new[] { left.Position, right.Position };
        }

        [Fact]
        public void ByeLosesWhateverTheOtherLaneRan()
        {
            long bye = ProgramFixture.NewCar("--BYE--").id;
            // The right lane's TT of 1000 is a did-not-finish, and the bye still loses.
            Assert.Equal(new[] { 2, 1 }, race(run(0.01M, 7.0M, carId: bye), run(0.01M, 1000M)));
        }

        [Fact]
        public void BothDidNotFinishTheRedLightLoses()
        {
            Assert.Equal(new[] { 2, 1 }, race(run(-0.01M, 1000M), run(0.02M, 1000M)));
            Assert.Equal(new[] { 1, 2 }, race(run(0.02M, 1000M), run(-0.01M, 1000M)));
            // One did not finish: it loses.
            Assert.Equal(new[] { 2, 1 }, race(run(0.02M, 1000M), run(0.03M, 9.0M)));
        }

        [Fact]
        public void BothRedTrueStartComparesRawReactionTimes()
        {
            // Less red after the dial-in is taken off: left.
            Assert.Equal(new[] { 1, 2 }, race(run(-0.05M, 7.5M, 7.0M), run(-0.01M, 8.5M, 8.0M)));
            controller.TrueStart = true;
            // With TrueStart the raw reaction times decide: -0.01 is nearer zero than -0.05, so
            // right wins.
            Assert.Equal(new[] { 2, 1 }, race(run(-0.05M, 7.5M, 7.0M), run(-0.01M, 8.5M, 8.0M)));
            // One red: the other lane wins.
            Assert.Equal(new[] { 1, 2 }, race(run(0.05M, 9.5M, 7.0M), run(-0.01M, 8.5M, 8.0M)));
        }

        [Fact]
        public void OneBreakoutLosesDespiteTheBetterMargin()
        {
            // Left's ET is 6.91 - 0.01 = 6.90, a breakout of 0.10 under 7.0; right's 8.08 stays
            // over 8.0.
            Assert.Equal(new[] { 2, 1 }, race(run(0.01M, 6.91M, 7.0M), run(0.02M, 8.10M, 8.0M)));
            // Both broke out: the smaller breakout wins.
            Assert.Equal(new[] { 1, 2 }, race(run(0.01M, 6.99M, 7.0M), run(0.01M, 7.90M, 8.0M)));
        }

        [Fact]
        public void MarginThenSpeedDecides()
        {
            RunModel left = run(0.01M, 7.0M);
            RunModel right = run(0.01M, 7.1M);
            Assert.Equal(new[] { 1, 2 }, race(left, right));
            // The margin is the difference of the total times, 7.1 - 7.0, positive for the winner.
            Assert.Equal(new[] { 0.1M, -0.1M }, new[] { left.WM, right.WM });
            // Equal margins: the higher speed, and equal speeds give the right lane.
            Assert.Equal(new[] { 1, 2 }, race(run(0.01M, 7.0M, speed: 100), run(0.01M, 7.0M, speed: 90)));
            Assert.Equal(new[] { 2, 1 }, race(run(0.01M, 7.0M, speed: 90), run(0.01M, 7.0M, speed: 90)));
        }

        [Fact]
        public void SpeedIsOverTheTrapInMphOrKph()
        {
            controller.SpeedTrapInInches = 66;
            // 66 inches is 5.5 feet; over 0.05 s that is 110 feet per second, or 75 mph; equal
            // times give 0.
            Assert.Equal(75M, controller.CalculateSpeed(1.00M, 1.05M));
            Assert.Equal(0M, controller.CalculateSpeed(1.05M, 1.05M));
            controller.MPH = false;
            // In km/h the same speed becomes 75 × 1.60934 = 120.7005.
            Assert.Equal(120.7005M, controller.CalculateSpeed(1.00M, 1.05M));
        }

        [Fact]
        public void ModelRules()
        {
            // RoundDown cuts toward negative infinity: -1.231 becomes -1.24, not -1.23.
            Assert.Equal(new[] { 4.56M, -1.24M }, new[] { RunModel.RoundDown(4.5678M, 2), RunModel.RoundDown(-1.231M, 2) });
            RunModel r = new RunModel { Dialin = 7.0M, ET = 7.0M, RT = 0, TT = 999.9M, IT1 = 1.2M };
            Assert.Equal(new[] { false, false, false }, new[] { r.Breakout, r.RedLight, r.DNF });
            r = new RunModel { Dialin = 7.0M, ET = 6.99M, RT = -0.01M, TT = 1000M, IT1 = 1.2M };
            // A negative RT, an ET under the dial-in and a TT of 1000 set all three flags, where
            // 999.9 did not set DNF.
            Assert.Equal(new[] { true, true, true }, new[] { r.Breakout, r.RedLight, r.DNF });
            // IT1_rt takes the reaction time off the first interval: 1.2 - (-0.01) = 1.21.
            Assert.Equal(1.21M, r.IT1_rt);

            TournamentModel t = new TournamentModel { ID = 7, Name = "Open", Time = new DateTime(2024, 3, 5, 14, 7, 0) };
            Assert.Equal(new[] { "240305-1407", "7-Open" }, new[] { t.FormattedTime, t.TimeName });
        }
    }
}
