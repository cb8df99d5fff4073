/*
 * Copies every row of the Racer and Car tables from the database under the "DB900" connection
 * string into the one under "DB901". Each table is read with SELECT *, and the column names from
 * the reader's schema build one parameterized INSERT that is reused for every row. Rows are only
 * added: nothing in the destination is cleared or matched first, so a row whose key already exists
 * makes the INSERT throw.
 */
using System.Configuration;
using System.Data.SQLite;
using System.Linq;

namespace DP900sqlite_202005
{
  
        public class UpdateDatabase
        {
            public void Update()
            {
            // Define the connection strings for the source and destination databases
            string sourceConnectionString = ConfigurationManager.ConnectionStrings["DB900"].ConnectionString;
            string destinationConnectionString = ConfigurationManager.ConnectionStrings["DB901"].ConnectionString;
            
            // Transfer data from source database to destination database
            TransferTableData(sourceConnectionString, destinationConnectionString, "Racer", "Racer");
            TransferTableData(sourceConnectionString, destinationConnectionString, "Car", "Car");
        }
            
            private void TransferTableData(string sourceConnectionString, string destinationConnectionString, string sourceTableName, string destinationTableName)
            {
                using (SQLiteConnection sourceConnection = new SQLiteConnection(sourceConnectionString))
                using (SQLiteConnection destinationConnection = new SQLiteConnection(destinationConnectionString))
                {
                    sourceConnection.Open();
                    destinationConnection.Open();

                    using (var sourceCommand = new SQLiteCommand($"SELECT * FROM {sourceTableName}", sourceConnection))
                    using (SQLiteDataReader reader = sourceCommand.ExecuteReader())
                    using (var destinationCommand = new SQLiteCommand(destinationConnection))
                    {
                        // The INSERT uses the source's column names, so the destination table
                        // needs columns with those same names, or the command fails.
                        string[] columnNames = reader.GetSchemaTable().Rows.OfType<System.Data.DataRow>().Select(row => row["ColumnName"].ToString()).ToArray();

                        // Example: columns Id and Name give "INSERT INTO Car (Id, Name) VALUES
                        // (@Id, @Name)".
                        destinationCommand.CommandText = $"INSERT INTO {destinationTableName} ({string.Join(", ", columnNames)}) VALUES ({string.Join(", ", columnNames.Select(c => $"@{c}"))})";

                        foreach (string columnName in columnNames)
                        {
                            // Parameters are created once with type Object; only their values
                            // change for each row.
                            destinationCommand.Parameters.Add($"@{columnName}", System.Data.DbType.Object);
                        }

                        while (reader.Read())
                        {
                            foreach (string columnName in columnNames)
                            {
                                destinationCommand.Parameters[$"@{columnName}"].Value = reader[columnName];
                            }

                            // Each row is inserted on its own with no enclosing transaction, so a
                            // failure partway leaves the earlier rows in the destination.
                            destinationCommand.ExecuteNonQuery();
                        }
                    }
                }
            }
        }
}
