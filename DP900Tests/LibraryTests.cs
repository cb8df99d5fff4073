/*
 * Checks the data layer against one database that ProgramFixture builds for the "program"
 * collection, so all tests here share its rows and the static current tournament,
 * DataAccess.TournamentID. Names carry a new Guid so that rows left by other tests cannot match,
 * and tests that create tournaments put TournamentID back in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DP900Library;
using Xunit;

namespace DP900Tests
{
    [Collection("program")]
    public class LibraryTests
    {
        [Fact]
        public void UpgradeRunTwiceKeepsTheOneSeededTournament()
        {
            // Start already ran the upgrade; two more runs must keep the tournament count and the
            // single seeded tournament.
            int before = DataAccess.GetActiveAndCompletedTournaments().Count;
            DataAccess.UpgradeDataBase();
            DataAccess.UpgradeDataBase();
            List<TournamentModel> tournaments = DataAccess.GetActiveAndCompletedTournaments();
            Assert.Equal(before, tournaments.Count);
            Assert.Single(tournaments, t => t.Name == "From Old version");
        }

        [Fact]
        public void TournamentIsCreatedCurrentUpdatedAndListedByStatus()
        {
            int previous = DataAccess.TournamentID;
            try
            {
                // Creating the record makes it current: TournamentID moves to the new id, and the
                // Update calls below, which take no id, change that record.
                Assert.True(DataAccess.CreateNewBracketTournamentRecord("Spring", "Pro Tree", "Street"));
                int id = DataAccess.TournamentID;
                Assert.NotEqual(previous, id);
                DataAccess.UpdateTournamentTreeType("Full Tree");
                DataAccess.UpdateTournamentClassName("Gas");
                DataAccess.UpdateTournamentIndexTime("7.50");
                DataAccess.UpdateTournamentTournamentType(DataAccess.TournamentType.Top16);
                TournamentModel t = DataAccess.GetTournament();
                // A new tournament starts Active, and the type is stored as the enum's name,
                // Top16.
                Assert.Equal(new[] { "Spring", "Full Tree", "Gas", "7.50", "Top16", "Active" },
                    new[] { t.Name, t.TreeType, t.ClassId, t.IndexTime, t.TournamentType, t.Status });

                DataAccess.UpdateTournamentStatus(id, DataAccess.TournamentStatus.Completed);
                Assert.Contains(DataAccess.GetActiveAndCompletedTournaments(), x => x.ID == id);
                DataAccess.UpdateTournamentStatus(id, DataAccess.TournamentStatus.Inactive);
                Assert.DoesNotContain(DataAccess.GetActiveAndCompletedTournaments(), x => x.ID == id);
            }
            finally
            {
                DataAccess.TournamentID = previous;
            }
        }

        [Fact]
        public void RacerNamesAreUniqueAndBibMirrorsName()
        {
            // The Guid keeps the name unique, so the -1 below can only come from this test's own
            // first save.
            string name = "Racer" + Guid.NewGuid().ToString("N");
            long id = DataAccess.SaveRacer(new RacerModel { Name = name });
            Assert.True(id > 0);
            Assert.Equal(-1, DataAccess.SaveRacer(new RacerModel { Name = name }));
            Assert.Equal(name, DataAccess.GetRacerByBib(name).Name);
            // The 20-character prefix, Racer plus 15 hex digits, matches this racer alone, so
            // FindRacer finds a racer from part of a name.
            Assert.Equal(id, Assert.Single(DataAccess.FindRacer(name.Substring(0, 20))).id);
        }

        [Fact]
        public void MergeCarTwiceUpdatesOneRowAndCarsAreCleanedUp()
        {
            long racerId = DataAccess.SaveRacer(new RacerModel { Name = "Racer" + Guid.NewGuid().ToString("N") });
            long id = DataAccess.MergeCar(new CarModel { Name = "Merged", Racerid = racerId, Dialin = 8.5M });
            // A second merge with the same name and racer returns the same id and replaces the
            // dial-in, 8.5 becoming 9.25, instead of adding a row.
            Assert.Equal(id, DataAccess.MergeCar(new CarModel { Name = "Merged", Racerid = racerId, Dialin = 9.25M }));
            Assert.Equal(9.25M, Assert.Single(DataAccess.GetCarsByRacerid(racerId)).Dialin);

            DataAccess.DeleteRacerById(racerId);
            // The check is at least one because the shared database may hold other orphaned cars
            // as well.
            Assert.True(DataAccess.DeleteOrphanCars() >= 1);
            Assert.Null(DataAccess.GetCarById(id));

            string name = "ByName" + Guid.NewGuid().ToString("N");
            CarModel named = ProgramFixture.NewCar(name);
            Assert.Equal(named.id, DataAccess.DeleteCarByName(name).id);
            Assert.Null(DataAccess.GetCarById(named.id));
        }

        [Fact]
        public void ClassIsReadFromTheClassTable()
        {
            // A car is saved first so the database holds a car row beside the new class; the name
            // read back must be the class's.
            ProgramFixture.NewCar("NotAClass");
            long id = DataAccess.SaveClass(new ClassModel { Name = "Super Street" });
            Assert.Equal("Super Street", DataAccess.GetClassById(id).Name);
        }

        [Fact]
        public void OnlyTheCurrentTournamentsBracketsLoadAndAreUpdatedByCar()
        {
            int previous = DataAccess.TournamentID;
            try
            {
                long carId = ProgramFixture.NewCar("Bracketed").id;
                // The same car gets a bracket in an earlier tournament, which the load and the
                // update below must leave out.
                DataAccess.CreateNewBracketTournamentRecord("Earlier", "Pro Tree", "Street");
                DataAccess.SaveBrackets(new List<BracketModel> { new BracketModel { TournementId = DataAccess.TournamentID, CarId = carId, Name = "earlier" } });
                DataAccess.CreateNewBracketTournamentRecord("Brackets", "Pro Tree", "Street");
                int current = DataAccess.TournamentID;
                // The second row has another tournament id, so only the first loads, with RT's
                // four decimals kept.
                DataAccess.SaveBrackets(new List<BracketModel>
                {
                    new BracketModel { TournementId = current, Round = 1, CarId = carId, Name = "mine", RT = 0.0123M },
                    new BracketModel { TournementId = current + 1000, Round = 1, Name = "other" }
                });
                BracketModel loaded = Assert.Single(DataAccess.LoadBracketsList());
                Assert.Equal(new object[] { "mine", 0.0123M }, new object[] { loaded.Name, loaded.RT });

                // The car raced in the earlier tournament too; only this tournament's row changes.
                DataAccess.UpdateBracketByCarid(new BracketModel { TournementId = current, Round = 1, CarId = carId, Name = "mine", ET = 7.5M });
                Assert.Equal(7.5M, Assert.Single(DataAccess.LoadBracketsList()).ET);
            }
            finally
            {
                DataAccess.TournamentID = previous;
            }
        }

        [Fact]
        public void RunsLoadNewestFirstAndByDate()
        {
            CarModel car = ProgramFixture.NewCar("Dated");
            RunModel first = new RunModel { RacerId = car.Racerid, CarId = car.id, ET = 7.1M, Time = new DateTime(2001, 2, 3, 10, 0, 0) };
            RunModel second = new RunModel { RacerId = car.Racerid, CarId = car.id, ET = 7.2M, Time = new DateTime(2001, 2, 4, 10, 0, 0) };
            DataAccess.SaveRun(first);
            DataAccess.SaveRun(second);

            // SaveRun fills in each model's id; GetLastRaces(2) lists by Time, the newer run
            // first.
            Assert.Equal(new[] { second.id, first.id }, DataAccess.GetLastRaces(2).Select(r => r.id));
            // The end date without a time ends before that day's runs.
            RunModel found = Assert.Single(DataAccess.LoadRunsByDate("2001-02-03", "2001-02-04"));
            Assert.Equal(new object[] { first.id, 7.1M }, new object[] { found.id, found.ET });
            // The car's racer is new, so the name matches exactly these two runs.
            Assert.Equal(2, DataAccess.LoadRunsByName(DataAccess.GetRacerById(car.Racerid).Name).Count);
        }
    }
}
