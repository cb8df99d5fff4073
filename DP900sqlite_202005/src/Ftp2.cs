/*
 * Sends files and text to an FTP server using the login fields set below. UploadFtpFile copies a
 * local file into the track's cloud folder, CreateFtpDirectory makes that folder, and
 * AppendDataToFtpFile adds text to a log file in the server root. The folder name is shared
 * through the CloudDirectory setting, which GetRandomDirectoryName fills and saves, so an upload
 * after CreateFtpDirectory lands in the folder it made. Errors inside the try blocks are caught
 * and dropped, so callers get no sign of failure.
 */
using DP900sqlite_202005.Properties;
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace DP900sqlite_202005
{
    public class Ftp2
    {
        string myCloudPath = "notrackname";  
        //our ftp login info
        string ftpPassword = "YOUR_FTP_PASSWORD";
        string ftpServer = "cloudhost.example";
        string ftpUserName = "cloud@cloudhost.example";
        public void UploadFtpFile(string pathfileName)
        {
            // Read again on every upload, so a folder name saved by GetRandomDirectoryName is used
            // even by a new Ftp2 instance, and the field's starting value is replaced here.
            myCloudPath = Properties.Settings.Default.CloudDirectory;
            FtpWebRequest request;
            //check if string pathfilename is actually a full path, and just take filename
            string name = Path.GetFileName(pathfileName);

            // Only the file name is kept, so a local path ending in run.csv is uploaded as run.csv
            // inside the cloud folder.
            request = WebRequest.Create(new Uri(string.Format(@"ftp://" + ftpServer + "/" + myCloudPath + "/" + name))) as FtpWebRequest;
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.UseBinary = true;
            request.UsePassive = true;
            request.KeepAlive = true;

            request.Credentials = new NetworkCredential(ftpUserName, ftpPassword);
            request.ConnectionGroupName = "group";
            try
            {
                using (FileStream fs = File.OpenRead(pathfileName))
                {
                    // The whole file is read into memory, sized by its length, before the request
                    // stream is opened.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    fs.Close();
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(buffer, 0, buffer.Length);
                        requestStream.Flush();
                        requestStream.Close();
                    }
                    // GetResponse finishes the upload, and the empty using block disposes the
                    // response.
                    using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void CreateFtpDirectory(string directoryPath)
        {
            // Sets myCloudPath to the saved or newly made name. If the folder already exists, the
            // server's WebException is swallowed, so repeated calls for the same name end quietly.
            myCloudPath = GetRandomDirectoryName();
            /* Create an FTP Request */
            try
            {
                FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + ftpServer + "/" + myCloudPath));
                ftpRequest.Method = WebRequestMethods.Ftp.MakeDirectory;
                ftpRequest.Credentials = new NetworkCredential(ftpUserName, ftpPassword);

                /* Establish Return Communication with the FTP Server */
                using (FtpWebResponse response = (FtpWebResponse)(ftpRequest.GetResponse()))
                {
                    //do nothing
                }
            }
            catch (WebException)
            {
                //do nothing
            }
        }
        private string GetRandomDirectoryName()
        {
            string cloudDirectory = DP900sqlite_202005.Properties.Settings.Default.CloudDirectory; //string keeps track of it at end of each day, we'll reuse same name all day for a track
            // A saved name of five or more characters is reused. A null or shorter name, for
            // example "1234", gets a new one.
            if (cloudDirectory == null || cloudDirectory.Length < 5)  //6 chars long from original generation
            {
                var random = new Random();
                // The upper bound of Next is exclusive, so the name falls in 100000 to 999999 and
                // always has six digits. It is saved at once so later runs reuse it.
                cloudDirectory = random.Next(100000, 1000000).ToString();  // 6 chars long
                DP900sqlite_202005.Properties.Settings.Default.CloudDirectory = cloudDirectory;
                DP900sqlite_202005.Properties.Settings.Default.Save();
            }
            return cloudDirectory;
        }


        public void AppendDataToFtpFile(string dataToAppend)
        {
            // The log file sits in the server root, not in the cloud folder, and AppendFile adds
            // to its end.
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + ftpServer + "/log.txt"));
            ftpRequest.Method = WebRequestMethods.Ftp.AppendFile;
            ftpRequest.Credentials = new NetworkCredential(ftpUserName, ftpPassword);

            try
            {
                // Text is sent as UTF-8 bytes with no line break added, so callers must supply
                // their own.
                byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(dataToAppend);
                using (Stream requestStream = ftpRequest.GetRequestStream())
                {
                    requestStream.Write(fileBytes, 0, fileBytes.Length);
                }

                using (FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse())
                {
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
