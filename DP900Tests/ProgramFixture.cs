using System;
using System.IO;
using DP900Library;
using DP900sqlite_202005;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DP900Tests
{
    /// <summary>
    /// Runs the program's start, without its message loop, in a new folder: the database and the
    /// data folder are made there.
    /// </summary>
    public class ProgramFixture
    {
        public ProgramFixture()
        {
            string folder = Path.Combine(Path.GetTempPath(), "DP900Tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            Program.Start();
        }

        /// <summary>
        /// A car of a new racer, both saved.
        /// </summary>
        public static CarModel NewCar(string name)
        {
            long racerId = DataAccess.SaveRacer(new RacerModel { Name = "Racer" + Guid.NewGuid().ToString("N") });
            CarModel car = new CarModel { Name = name, Racerid = racerId };
            DataAccess.SaveCar(car);
            return car;
        }
    }

    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> { }
}
