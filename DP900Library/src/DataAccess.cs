/*
 * Reads and writes racers, cars, classes, runs, brackets and tournaments in a SQLite database,
 * using Dapper for hand-written SQL and Dapper.Contrib for get, insert, update and delete by key.
 * Each query or command runs on a connection opened inside the calling method and disposed before
 * it returns, so no connection or transaction is held between calls. The static TournamentID is
 * the shared state: CreateNewBracketTournamentRecord sets it, and the tournament update methods
 * and most bracket methods filter on it, so a current tournament must be chosen before those run.
 * UpgradeDataBase brings an older schema forward by adding columns and the Tournament table.
 * Failures are handled per method: some show a message box, some return null, false, 0 or -1, and
 * the rest let the exception reach the caller.
 */
using Dapper;
using Dapper.Contrib.Extensions;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;


namespace DP900Library
{
    /// <summary>
    /// All members are static, so callers use this class as one shared data layer without creating
    /// an instance.
    /// </summary>
    public class DataAccess
    {

        /// <summary>
        /// Id of the current Tournament row, read by GetTournament, the UpdateTournament setters,
        /// LoadBracketsList, DeleteAllBrackets and UpdateBracketByCarid. It stays 0 until
        /// CreateNewBracketTournamentRecord or a caller assigns it, and those methods act only on
        /// rows that carry whatever id it holds at the time of the call.
        /// </summary>
        public static int TournamentID;

        /// <summary>
        /// The column adders return false when their ALTER fails, for example because the column
        /// already exists, and the results are ignored, so this can run on every start. Where
        /// CreateTournamentTable has just built the table, it already added TournamentType and
        /// IndexTime, so the final call fails and returns false. On an older Tournament table
        /// without those columns, the final call is the one that adds them.
        /// </summary>
        public static void UpgradeDataBase()
        {
            AddRTFieldToBracketTable();
            AddETFieldToBracketTable();
            AddSpeed2FieldToRunTable();
            CreateTournamentTable();
            AddTournamentTypeAndIndexTimeToTournamentTable();
        }



        /// <summary>
        /// Reads the named entry from the application's configuration file. If no entry has that
        /// name, the indexer yields null and reading ConnectionString throws
        /// NullReferenceException.
        /// </summary>
        private static string LoadConnectionString(string id = "default")
        {
            return ConfigurationManager.ConnectionStrings[id].ConnectionString;
        }

        public static void RemoveBibColumnInTableRacer()
        {
        }

        public static void AddTimeFieldToRunTable()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                // Unlike the other column adders, this one has no try/catch and is not called from
                // UpgradeDataBase, so running it on a run table that already has a time column
                // throws.
                cnn.Execute("ALTER TABLE run ADD COLUMN time TEXT");
            }
        }

        /// <summary>
        /// Returns true when the column was added and false on any failure. Running it again
        /// against an upgraded database gives false rather than an exception.
        /// </summary>
        public static bool AddRTFieldToBracketTable()
        {
            try
            {
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    cnn.Execute("ALTER TABLE bracket ADD COLUMN RT TEXT");
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same pattern as AddRTFieldToBracketTable, for the bracket table's ET column.
        /// </summary>
        public static bool AddETFieldToBracketTable()
        {
            try
            {
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    cnn.Execute("ALTER TABLE bracket ADD COLUMN ET TEXT");
                }
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Same pattern again, for the run table's SPEED2 column.
        /// </summary>
        public static bool AddSpeed2FieldToRunTable()
        {
            try
            {
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    cnn.Execute("ALTER TABLE run ADD COLUMN SPEED2 TEXT");
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void CreateTournamentTable()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {

                // Looks the table up in sqlite_master, so the CREATE and the seed record happen
                // only on a database that has no Tournament table yet.
                if (cnn.ExecuteScalar<int>("SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name='Tournament'") == 0)
                {
                    cnn.Execute(@"CREATE TABLE Tournament (
                            Id INTEGER PRIMARY KEY AUTOINCREMENT,
                            Name TEXT,
                            ClassId TEXT,
                            TreeType TEXT,
                            Time TEXT,
                            Status TEXT
                              )");
                  // Seeding a first tournament also sets TournamentID to that row, so the bracket
                  // calls that filter by TournamentID have a current tournament right after the
                  // upgrade. The insert writes every TournamentModel column, so the added columns
                  // must be there first.
                  AddTournamentTypeAndIndexTimeToTournamentTable();
                  CreateNewBracketTournamentRecord("From Old version","select","select");
                }

            }
        }

        /// <summary>
        /// The two ALTER statements run in one command, and any failure, such as an existing
        /// column, is caught and reported as false.
        /// </summary>
        public static bool AddTournamentTypeAndIndexTimeToTournamentTable()
        {
            try
            {
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    string sqlStatement = @"
                    ALTER TABLE tournament ADD COLUMN TournamentType TEXT;
                    ALTER TABLE tournament ADD COLUMN IndexTime TEXT";
                    cnn.Execute(sqlStatement);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// String values stored in Tournament.Status. CreateNewBracketTournamentRecord writes
        /// "Active", and GetActiveAndCompletedTournaments filters on the literals "Active" and
        /// "Completed", so rows marked Inactive or Deleted are left out of that list.
        /// </summary>
        public static  class TournamentStatus
        {
            public const string Active = "Active";
            public const string Inactive = "Inactive";
            public const string Completed = "Completed";
            public const string Deleted = "Deleted";
        }

        /// <summary>
        /// String values meant for the Tournament.TournamentType column, which
        /// UpdateTournamentTournamentType writes.
        /// </summary>
        public static class TournamentType
        {
            public const string Bracket = "Bracket";
            public const string Top16 = "Top16";
        }

        /// <summary>
        /// Targets the id passed in, not TournamentID. An id with no row changes nothing and gives
        /// no message; only an exception is shown in a message box, and it is not rethrown.
        /// </summary>
        public static void UpdateTournamentStatus(int tournamentId, string newStatus)
        {
            try
            {
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    string sqlStatement = "UPDATE Tournament SET Status = @Status WHERE ID = @TournamentId";
                    cnn.Execute(sqlStatement, new { Status = newStatus, TournamentId = tournamentId });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error updating tournament status: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        /// <summary>
        /// Reads the current tournament row, changes one field and writes the whole row back
        /// through Dapper.Contrib. When TournamentID matches no row, Get returns null and nothing
        /// is written.
        /// </summary>
        public static void UpdateTournamentTreeType(string treetype)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var existingData = cnn.Get<TournamentModel>(TournamentID);
                if (existingData != null)
                {
                    existingData.TreeType = treetype;
                    cnn.Update<TournamentModel>(existingData);
                }
            }
        }

        /// <summary>
        /// Same read-change-write pattern as UpdateTournamentTreeType, applied to ClassId, which
        /// receives a class name here.
        /// </summary>
        public static void UpdateTournamentClassName(string classname)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var existingData = cnn.Get<TournamentModel>(TournamentID);
                if (existingData != null)
                {
                    existingData.ClassId = classname;
                    cnn.Update<TournamentModel>(existingData);
                }
            }
        }


        /// <summary>
        /// Same pattern, applied to IndexTime.
        /// </summary>
        public static void UpdateTournamentIndexTime(string indextime)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var existingData = cnn.Get<TournamentModel>(TournamentID);
                if (existingData != null)
                {
                    existingData.IndexTime = indextime;
                    cnn.Update<TournamentModel>(existingData);
                }
            }
        }


        /// <summary>
        /// Same pattern, applied to TournamentType, normally one of the TournamentType constants.
        /// </summary>
        public static void UpdateTournamentTournamentType(string tournamenttype)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var existingData = cnn.Get<TournamentModel>(TournamentID);
                if (existingData != null)
                {
                    existingData.TournamentType = tournamenttype;
                    cnn.Update<TournamentModel>(existingData);
                }
            }
        }


        /// <summary>
        /// Inserts a new tournament stamped with the local time and status "Active", then makes it
        /// the current tournament. On failure it returns false and leaves TournamentID unchanged.
        /// </summary>
        public static bool CreateNewBracketTournamentRecord(string name, String treeType,string classid)
        {
            try
            {
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {

                    TournamentModel tournament = new TournamentModel
                    {
                        Name = name,
                        Time = DateTime.Now,
                        Status = "Active",
                        TreeType = treeType,
                        ClassId = classid
                    };

                    // Insert on a single entity returns the new row id as long; the cast to int is
                    // what the static TournamentID holds.
                    TournamentID = (int)cnn.Insert(tournament);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }



        /// <summary>
        /// Returns the current tournament, or null when TournamentID matches no row or the query
        /// fails; in the failure case a message box is shown first.
        /// </summary>
        public static TournamentModel GetTournament()
        {
            try
            {
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    string sqlStatement = "SELECT * FROM Tournament WHERE ID = @aTournamentID";
                    return cnn.QueryFirstOrDefault<TournamentModel>(sqlStatement, new { aTournamentID = TournamentID });
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading tournaments: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }




        /// <summary>
        /// Returns an empty list when no tournament has either status, and null after an error
        /// message, so callers must handle both.
        /// </summary>
        public static List<TournamentModel> GetActiveAndCompletedTournaments()
        {
            try
            {
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    string sqlStatement = "SELECT * FROM Tournament WHERE Status IN ('Active', 'Completed')";
                    return cnn.Query<TournamentModel>(sqlStatement).ToList();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading tournaments: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }




        /// <summary>
        /// SQLite's EXISTS gives 0 or 1, which Dapper maps to false or true. This and the three
        /// checks below tell a caller whether a car or racer id is still referenced by any bracket
        /// or run row, across all tournaments.
        /// </summary>
        public static bool CaridExistInBracket(long id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                       return cnn.QuerySingleOrDefault<bool>("SELECT EXISTS(SELECT 1 FROM bracket WHERE CarID = @CarID)", new { CarID = id });
            }
        }


        public static bool CaridExistInRun(long id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.QuerySingleOrDefault<bool>("SELECT EXISTS(SELECT 1 FROM run WHERE CarID = @CarID)", new { CarID = id });
            }
        }

        public static bool RaceridExistInBracket(long id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.QuerySingleOrDefault<bool>("SELECT EXISTS(SELECT 1 FROM bracket WHERE RacerID = @RacerID)", new { RacerID = id });
            }
        }



        public static bool RaceridExistInRun(long id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.QuerySingleOrDefault<bool>("SELECT EXISTS(SELECT 1 FROM run WHERE RacerID = @RacerID)", new { RacerID = id });
            }
        }


        /// <summary>
        /// Only brackets whose tournementid equals the current TournamentID are returned.
        /// </summary>
        public static List<BracketModel> LoadBracketsList()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<BracketModel>("SELECT * FROM Bracket WHERE tournementid = @TournamentId", new { TournamentId = TournamentID }).ToList();
            }
        }



        /// <summary>
        /// Inserts the whole list inside one explicit transaction opened with "begin" and closed
        /// with "end". The connection is opened by hand so both commands and the inserts share it.
        /// If an insert throws, "end" is never executed and the transaction is not committed.
        /// </summary>
        public static void SaveBrackets(List<BracketModel> bracket)
        {
            using (SQLiteConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                cnn.Open();
                var transaction = new SQLiteCommand("begin", cnn);
                transaction.ExecuteNonQuery();
                cnn.Insert(bracket);
                var commit = new SQLiteCommand("end", cnn);
                commit.ExecuteNonQuery();
                cnn.Close();
            }
        }


        /// <summary>
        /// Each bracket is updated on its own with no surrounding transaction, so a failure part
        /// way through leaves the earlier updates saved.
        /// </summary>
        public static void UpdateBrackets(List<BracketModel> bracket)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                foreach (BracketModel p in bracket)
                {
                    cnn.Update(p);
                }
            }
        }


        /// <summary>
        /// A null bracket is skipped without error; a connection is still opened.
        /// </summary>
        public static void UpdateBracket(BracketModel bracket)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                if (bracket != null)
                {

                    cnn.Update(bracket);

                }
            }
        }



        /// <summary>
        /// Deletes every bracket row in every tournament, unlike DeleteAllBrackets, which limits
        /// itself to the current tournament.
        /// </summary>
        public static void DeleteAllBrackets_231216()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                string sqlStatement = $"DELETE FROM Bracket";
                cnn.Execute(sqlStatement);
            }
        }




        /// <summary>
        /// Removes only the brackets of the current TournamentID.
        /// </summary>
        public static void DeleteAllBrackets()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                string sqlStatement = $"DELETE FROM Bracket WHERE TournementId = @ID";
                cnn.Execute(sqlStatement, new { ID = TournamentID });
            }
        }




        /// <summary>
        /// Returns the car's run with the highest id, or null when there is none. For runs with ids
        /// 4, 9 and 7, Max gives 9 and First returns that run. With no runs, Max on the empty list
        /// throws and the catch returns null.
        /// </summary>
        public static RunModel GetLastRunByCarid(long carid)
        {
            try
            {


                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {


                    var runs = cnn.Query<RunModel>("SELECT * From run WHERE Carid=@carid", new { carid }).ToList();

                    long idFound = runs.Max(x => x.id);


                    RunModel output = runs.First(x => x.id == idFound);

                    return output;
                }
            }
            catch
            {
                return null;
            }
        }




        public static void UpdateBracketByCarid(BracketModel bracket)
        {
            BracketModel tempBracket;
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                 // This takes the first bracket holding the car in the current tournament. A
                 // bracket with this CarId must exist there, because otherwise tempBracket is null
                 // and the Id copy throws.
                 tempBracket = cnn.Query<BracketModel>("SELECT * FROM Bracket WHERE carid=@carid AND tournementid=@TournamentId", new { carid = bracket.CarId, TournamentId = TournamentID }).FirstOrDefault();
            }
            // The caller's object takes over the stored row's Id, then UpdateBracket writes all
            // its fields to that row, so any field the caller left unset overwrites the stored
            // value.
            bracket.Id = tempBracket.Id;
            UpdateBracket(bracket);
        }

        /// <summary>
        /// Looks the row up by the bracket's own Id and copies that same Id back. A bracket whose
        /// Id has no row leaves tempBracket null, and the Id copy throws.
        /// </summary>
        public static void UpdateBracketByRecord(BracketModel bracket)
        {
            BracketModel tempBracket;

            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                tempBracket = cnn.Query<BracketModel>("SELECT * FROM Bracket WHERE id=@id", new { id = bracket.Id }).FirstOrDefault();
            }
            bracket.Id = tempBracket.Id;
            UpdateBracket(bracket);
        }



        /// <summary>
        /// Racer rows are removed without touching cars; cars left without a racer can be cleared
        /// afterwards with DeleteOrphanCars.
        /// </summary>
        public static void DeleteAllRacers()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                string sqlStatement = $"DELETE FROM Racer";
                cnn.Execute(sqlStatement);
            }
        }


        public static List<RacerModel> LoadRacers()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                cnn.Open();
                return cnn.GetAll<RacerModel>().ToList();
            }
        }

        /// <summary>
        /// Returns -1 when a racer with exactly this name already exists, the new row id after a
        /// successful insert, and 0 after showing a message when anything throws.
        /// </summary>
        public static long SaveRacer(RacerModel racer)
        {
            try {
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    // The duplicate check runs on its own connection through GetRacerByName,
                    // before this method's connection is used for the insert.
                    var index = GetRacerByName(racer.Name);
                    if (index != null)
                    {
                        return -1;
                    }
                    else
                    {
                        // Bib is always overwritten with Name before saving, here and in
                        // MergeRacer, UpdateRacer and the list-based SaveRacer, so GetRacerByBib
                        // finds such racers by their name.
                        racer.Bib = racer.Name;
                        return cnn.Insert(racer);
                    }
                }
            }
            catch 
            { 
            MessageBox.Show("Problem in DataAccess.SaveRacer.. Name was used before try different name. Contact Pelrazo");
            return 0;}
        }



        public static void MergeRacer(RacerModel racer)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                // An id of 0 marks a racer not yet stored. Any other id is treated as an existing
                // row. An error in either branch is shown, and nothing is stored.
                if (racer.id == 0)
                {
                    try
                    {
                        // Bib mirrors Name in both branches, matching the other racer save paths.
                        racer.Bib = racer.Name;
                        cnn.Insert(racer);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Problem in DataAccess.MergeRacer: " + ex.Message);
                        return;
                    }
                    
                }
                else
                {
                    try
                    {
                        racer.Bib = racer.Name;
                        cnn.Update(racer);
                    }
                    catch (Exception ex) { MessageBox.Show("Problem in DataAccess.MergeRacer: " + ex.Message); return; }
                }
            }
        }

        /// <summary>
        /// Writes every field of the racer to the row with its id, after copying Name into Bib.
        /// Exceptions reach the caller.
        /// </summary>
        public static void UpdateRacer(RacerModel racer)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                racer.Bib = racer.Name;
                cnn.Update(racer);
            }
        }

        /// <summary>
        /// Inserts the list exactly as given: Bib is not copied from Name here, and there is no
        /// transaction around the inserts.
        /// </summary>
        public static void SaveRacers(List<RacerModel> racers)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                cnn.Insert(racers);
            }
        }




        /// <summary>
        /// Returns 0 for a null racer. Otherwise it inserts, stores the new id on the object and
        /// appends it to the bound list, so a grid bound to that list shows the row at once. No
        /// duplicate-name check is made.
        /// </summary>
        public static long SaveRacer(RacerModel racer, BindingList<RacerModel> racerModels)
        {
            if (racer == null)
                return 0;

            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                racer.Bib = racer.Name;

                long id = cnn.Insert(racer);
                racer.id = id;
                racerModels.Add(racer);
                return id;
            }
        }

        /// <summary>
        /// Dapper.Contrib deletes by key, so a stub carrying only the id is enough. The result is
        /// false when no row had that id.
        /// </summary>
        public static bool DeleteRacerById(long id)
        {
            bool success = false;
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var racer = new RacerModel();
                racer.id = id;
                success = cnn.Delete(racer);
            }
            return success;
        }

        public static RacerModel GetRacerById(long id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<RacerModel>("SELECT * FROM RACER WHERE Id=@Id", new { Id = id }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the first racer with this Bib, or null when none exists.
        /// </summary>
        public static RacerModel GetRacerByBib(string bib)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<RacerModel>("SELECT * FROM RACER WHERE Bib=@bib", new { bib }).FirstOrDefault();
            }
        }

        public static List<RacerModel> FindRacer (string name)
        {
            // The wildcard is appended here and again in the parameter, so "Jo" becomes "Jo%%",
            // which matches every name starting with "Jo". SQLite's LIKE ignores ASCII letter
            // case, so "jo" matches "John" too.
            name = name + "%";

            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<RacerModel>("select * from Racer WHERE name like @name", new { name = name + "%" }).ToList();
            }
        }
        
        /// <summary>
        /// Exact match on Name. When several racers share a name, the first row returned is used,
        /// and SaveRacer treats any match as a duplicate.
        /// </summary>
        public static RacerModel GetRacerByName(string name)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<RacerModel>("SELECT * FROM RACER WHERE Name=@name", new { name }).FirstOrDefault();
    
            }


        }


        /// <summary>
        /// The name is passed to LIKE unchanged, so callers must add their own % or _ wildcards;
        /// without them this acts as a whole-name match that ignores ASCII case.
        /// </summary>
        public static RacerModel GetRacerByLikeName(string name)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<RacerModel>("SELECT * FROM RACER WHERE Name LIKE @name", new { name }).FirstOrDefault();

            }

        }

        /// <summary>
        /// Deletes each car whose Racerid no longer matches any racer and returns how many were
        /// removed. It runs one racer lookup per car.
        /// </summary>
        public static int DeleteOrphanCars()
        {

            List<CarModel> carModels = LoadCars();

            int deleted = 0;
            // The loop walks backwards so that RemoveAt(i) shifts only entries already visited.
            // For three cars where index 1 is orphaned, it checks 2, then removes 1, then checks
            // 0.
            for (int i = carModels.Count - 1; i >= 0; i--)
            {
                RacerModel racer = GetRacerById(carModels[i].Racerid);
                if (racer == null)
                {
                    DataAccess.DeleteCarById(carModels[i].id);
                    carModels.RemoveAt(i);
                    deleted = deleted + 1;
                }
            }

            return deleted;

        }
        
         /// <summary>
         /// Deletes the first car with exactly this name and returns it, or returns null when none
         /// exists. The delete runs on a second connection opened by DeleteCarById.
         /// </summary>
         public static CarModel DeleteCarByName(string carName)
        {
            CarModel car;
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                car =  cnn.Query<CarModel>("SELECT * FROM Car WHERE name=@name", new { name = carName }).FirstOrDefault();

                if (car != null)
                {
                    DeleteCarById(car.id);
                }
            }
            return car;

        }

        public static List<CarModel> LoadCars()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
            
                    return cnn.GetAll<CarModel>().ToList();
              
            }

        }

        public static void SaveCars(List<CarModel> cars)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
               cnn.Insert(cars);
            }
        }
        public static CarModel GetCarByCarNameAndRacerId(string name, long racerid)
        {
            // -1 is the value SaveRacer returns for a duplicate name, so that racer id
            // short-circuits to null without a query.
            if (racerid == -1)
                return null;

            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {

                // Cars are fetched by name only; the racer filter is applied in memory, returning
                // the first car of that racer or null.
                IEnumerable<CarModel> matches  = cnn.Query<CarModel>("SELECT * FROM CAR WHERE Name=@name", new { name });
                try
                {
                    return matches.FirstOrDefault(x => x.Racerid == racerid);

                }
                catch
                {
                  
                }

                return null;
            }
        }




        /// <summary>
        /// Same as GetCarByCarNameAndRacerId but with LIKE, so the caller's name may carry
        /// wildcards and ASCII case is ignored.
        /// </summary>
        public static CarModel GetCarByLikeCarNameAndRacerId(string name, long racerid)
        {
            if (racerid == -1)
                return null;

            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {

                IEnumerable<CarModel> matches = cnn.Query<CarModel>("SELECT * FROM CAR WHERE Name LIKE @name", new { name });
                try
                {
                    return matches.FirstOrDefault(x => x.Racerid == racerid);

                }
                catch
                {

                }

                return null;
            }
        }


        public static CarModel GetCarByCarNameAndRacerBib(string carName, string bib)
        {

            // Only the empty string returns early; a null car name goes on to the queries.
            if (carName == "")
                return null;

            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var racerObj = cnn.Query<RacerModel>("SELECT * FROM Racer WHERE Bib=@bib", new { bib }).FirstOrDefault();
                // A racer with this bib must exist, or racerObj is null and reading its id throws.
                // First also throws when that racer has no car whose name equals carName exactly.
                var car = cnn.Query<CarModel>("SELECT * FROM Car WHERE racerid=@racerid", new { racerid = racerObj.id }).First(x => x.Name == carName);
                return car;
            }


        }





        public static CarModel GetCarByCarNameAndRacerName(string carName, string racerName)
        {

            if (carName == "")
                return null;

            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var racerObj = cnn.Query<RacerModel>("SELECT * FROM RACER WHERE name=@racerName", new { racerName }).FirstOrDefault();
                // As with the bib lookup, the racer must exist, but a missing car here gives null
                // because FirstOrDefault is used.
                var car = cnn.Query<CarModel>("SELECT * FROM Car WHERE racerid=@racerid", new { racerid = racerObj.id }).FirstOrDefault(x => x.Name == carName);
                return car;
            }

        }



        public static CarModel GetCarByCarNumAndRacerBib(string carNum, string racerBib)
        {

            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var racerObj = cnn.Query<RacerModel>("SELECT * FROM Racer WHERE Bib=@racerBib", new { racerBib }).FirstOrDefault();
                // The car is chosen by its Num text. The racer must exist, and First throws when
                // no car of that racer has this number.
                var car = cnn.Query<CarModel>("SELECT * FROM Car WHERE racerid=@racerid", new { racerid = racerObj.id }).First(x => x.Num == carNum);
                return car;
            }

        }


        /// <summary>
        /// Returns the new row id; no check is made for an existing car with the same name and
        /// racer.
        /// </summary>
        public static long SaveCar(CarModel car)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Insert(car);
            }
        }

        public static long MergeCar(CarModel car)
        {
            if (car.id == 0)
            {
                // Perform a true merge operation
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    // Dapper takes @Name and @Racerid from the car object's own properties, so an
                    // unsaved car is matched to an existing row by that name and racer pair.
                    var existingRecord = cnn.QueryFirstOrDefault<CarModel>(
                        "SELECT * FROM car WHERE Name = @Name AND Racerid = @Racerid", car);

                    if (existingRecord == null)
                    {
                        cnn.Insert(car);
                        // The returned car.id holds the new key only if Insert writes it back into
                        // the object.
                        return car.id;
                    }
                    else
                    {
                        // The unsaved car takes over the existing row's id, so the update
                        // overwrites that row instead of adding a duplicate.
                        car.id = existingRecord.id;
                        cnn.Update(car);
                        return car.id;
                    }
                }
            }
            else
            {
                // Perform the update operation
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    cnn.Update(car); // This updates an existing record
                    return car.id;
                }
            }
        }



        public static List<CarModel> GetCarsByRacerid(long id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<CarModel>("SELECT * FROM CAR WHERE Racerid=@id", new { id }).ToList();
            }
        }

        /// <summary>
        /// Runs the same query as GetCarsByRacerid and returns a plain List, not a BindingList.
        /// </summary>
        public static List<CarModel> GetCarsBindingByRacerid(long id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<CarModel>("SELECT * FROM CAR WHERE Racerid=@id", new { id }).ToList();
            }
        }


        /// <summary>
        /// Returns the number of cars found for the racer before the delete. ToList never yields
        /// null, so the null check always passes and a racer with no cars gives 0.
        /// </summary>
        public static int DeleteCarsByRacerid(long id)
        {
            var numdeleted = 0;
            var cars = GetCarsByRacerid(id);
            if (cars != null)
            {
                numdeleted = cars.Count;
                using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
                {
                    cnn.Delete(cars);
                }
            }
            return numdeleted;
        }
        /// <summary>
        /// Deletes by key using a stub that carries only the id; a missing id is ignored.
        /// </summary>
        public static void DeleteCarById(long id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var car = new CarModel();
                car.id = id;
                cnn.Delete(car);
            }
        }

        /// <summary>
        /// Empties the Car table for every racer.
        /// </summary>
        public static void DeleteAllCars()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                string sqlStatement = $"DELETE FROM Car";
                cnn.Execute(sqlStatement);
            }
        }
        
        /// <summary>
        /// Returns null when no car has this id.
        /// </summary>
        public static CarModel GetCarById(long id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<CarModel>("SELECT * FROM CAR WHERE Id=@id", new { id = id }).FirstOrDefault();
            }
        }



        /// <summary>
        /// Writes every field of the car to the row with its id. Exceptions reach the caller.
        /// </summary>
        public static void UpdateCar(CarModel car)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                cnn.Update(car);
            }
        }

        /// <summary>
        /// The race argument is not read. The result is the number of rows in Race, so five rows
        /// give 5 whatever their ids are.
        /// </summary>
        public static long GetLastRaceNum(RaceModel race)
      {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return  cnn.ExecuteScalar<long>("SELECT COUNT(*) FROM Race");
            }

            
        }

        /// <summary>
        /// Wraps the rows in a BindingList so a bound control reflects later Add and Remove calls,
        /// as done by SaveClassBinding and DeleteClass.
        /// </summary>
        public static BindingList<ClassModel> LoadClasses()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {



                return new BindingList<ClassModel>(cnn.GetAll<ClassModel>().ToList());
            }

        }

        public static List<ClassModel> LoadClassesList()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {



                return cnn.GetAll<ClassModel>().ToList();
            }

        }

        /// <summary>
        /// Inserts the class, stores the new id on it and appends it to the bound list.
        /// </summary>
        public static long SaveClassBinding(ClassModel carClass, BindingList<ClassModel> classModels)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                long id = cnn.Insert(carClass);
                carClass.id = id;
                classModels.Add(carClass);
                return id;
            }
        }

        /// <summary>
        /// Like SaveClassBinding but without touching any list; the new id is also written onto the
        /// object.
        /// </summary>
        public static long SaveClass(ClassModel carClass)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                long id = cnn.Insert(carClass);
                carClass.id = id;
                return id;
            }
        }

        /// <summary>
        /// An id of 0 inserts and any other id updates. Errors in either branch are swallowed with
        /// no message, so a caller cannot tell whether anything was saved.
        /// </summary>
        public static void MergeClass(ClassModel carClass)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                if (carClass.id == 0)
                {
                    try
                    {
                        cnn.Insert(carClass);

                    }
                    catch { return; }
                }
                else
                {
                    try
                    {
                        cnn.Update(carClass);

                    }
                    catch { return; }
                }
            }
        }




        public static ClassModel GetClassById(long id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                // Queries the CarClass table; null when no class has this id.
                return cnn.Query<ClassModel>("SELECT * FROM CarClass WHERE Id=@id", new { id = id }).FirstOrDefault();
            }
        }




        /// <summary>
        /// Deletes the row by key, then removes the matching entry from the bound list. When the
        /// list has no such id, First throws and the empty catch ignores it, leaving the database
        /// delete in place.
        /// </summary>
        public static void DeleteClass(long deleteid, BindingList<ClassModel> classModels)
        {


            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var carClass = new ClassModel();
                carClass.id = deleteid;
                cnn.Delete(carClass);


                try
                {
                    classModels.Remove(classModels.Where(classModel => classModel.id == deleteid).First());
                }
                catch
                { 
                }
            }


        }


        /// <summary>
        /// Same key-based delete as DeleteClass without updating any list.
        /// </summary>
        public static void DeleteClassById(long deleteid)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                var carClass = new ClassModel();
                carClass.id = deleteid;
                cnn.Delete(carClass);
            }
        }
        /// <summary>
        /// Inserts the run, writes the new id onto it and, when a list is given, appends the run so
        /// bound controls show it.
        /// </summary>
        public static long SaveRun(RunModel Run, BindingList<RunModel> RunModels= null)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                long id = cnn.Insert(Run);
                Run.id = id;
                if (RunModels != null)
                {
                    RunModels.Add(Run);
                }
                return id;
            }
        }


        /// <summary>
        /// Returns null when no run has this id.
        /// </summary>
        public static RunModel GetRunById(int id)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<RunModel>("SELECT * FROM Run WHERE Id=@Id", new { Id = id }).FirstOrDefault();
            }
        }

        public static List<RunModel> LoadRuns()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.GetAll<RunModel>().ToList();
            }

        }
        /// <summary>
        /// Empties the Run table for every car and racer.
        /// </summary>
        public static void DeleteAllRuns()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                string sqlStatement = $"DELETE FROM Run";
                cnn.Execute(sqlStatement);
            }



        }
        public static BindingList<RunModel> LoadRunsBinding()
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return new BindingList<RunModel>(cnn.GetAll<RunModel>().ToList());
            }
        }


        /// <summary>
        /// The inner query keeps the newest numberOfRaces runs by id, and the outer query orders
        /// them newest first. With 3 and ids 1 to 10, the result is 10, 9, 8. SQLite reads a
        /// negative LIMIT as no limit, so a negative count returns every run.
        /// </summary>
        public static List<RunModel>GetLastRaces(int numberOfRaces)
        {
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
               return cnn.Query<RunModel>("SELECT* FROM(  SELECT* FROM run ORDER BY id DESC LIMIT "+ numberOfRaces.ToString()+") ORDER BY id DESC").ToList();
            }
        }
        /// <summary>
        /// Uses the first racer found by the prefix search in FindRacer and returns that racer's
        /// runs newest first, or an empty list when no name matches. Other racers whose names share
        /// the prefix are not included.
        /// </summary>
        public static List<RunModel> LoadRunsByName(string name)
        {
           var racers = FindRacer(name);
           if (racers.Count==0)
                return new List<RunModel>();
           var racerid = racers[0].id;

            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                return cnn.Query<RunModel>("SELECT* FROM(  SELECT* FROM run WHERE racerid ='"+ racerid.ToString() + "') ORDER BY id DESC").ToList();
            }
         

        }
        public static List<RunModel> LoadRunsByDate(string date1, string date2)
        {
            
            using (IDbConnection cnn = new SQLiteConnection(LoadConnectionString()))
            {
                // The time column is compared as text. Appending a space to date1 leaves out a
                // stored value equal to the bare date1 but keeps one with a space and a clock part
                // after it. date2 is used as given, so a stored value that extends date2 with more
                // text sorts above it and is excluded.
                return cnn.Query<RunModel>("SELECT* FROM(  SELECT* FROM run WHERE time BETWEEN @date1 AND @date2) ORDER BY id DESC", new { date1 = date1 + " ", date2 }).ToList();
            }
        }
        
    }
}
