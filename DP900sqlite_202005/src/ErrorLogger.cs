/*
 * Appends one timestamped line per call to errorLog.txt under MyFiles.myDataPath, and creates the
 * file first if it is absent.
 */
using System;
using System.IO;

namespace DP900sqlite_202005
{
    public static class ErrorLogger
    {
        public static void LogError(string errorMessage)
        {
            string logFilePath = MyFiles.myDataPath + "errorLog.txt";
            try
            {
                if (!File.Exists(logFilePath))
                {
                    using (File.Create(logFilePath)) { }
                }
                using (StreamWriter sw = File.AppendText(logFilePath))
                {
                    string timeStamp = DateTime.Now.ToString("yyMMdd HH:mm:ss");
                    sw.WriteLine($"{timeStamp}: {errorMessage}");
                }
            }
            catch (Exception ex)
            {
                // Any file error, such as a missing folder or a locked file, goes only to the
                // console, so callers never get an exception from logging.
                Console.WriteLine("Error writing to log file: " + ex.Message);
            }
        }
    }
}
