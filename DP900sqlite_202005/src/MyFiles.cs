using System;
using System.IO;

namespace DP900sqlite_202005
{
    public static class MyFiles
    {
        /// <summary>
        /// The folder Data beside the database, in the folder the program was started from.
        /// </summary>
        private static readonly string dataPath = Path.Combine(Environment.CurrentDirectory, "Data") + Path.DirectorySeparatorChar;

        /// <summary>
        /// The data folder, ending with the path separator; created when missing.
        /// </summary>
        public static string myDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }
    }
}
