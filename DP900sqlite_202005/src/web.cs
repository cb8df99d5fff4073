/*
 * Publishes race results as three auto-refreshing HTML pages and uploads them with Ftp2. Each
 * RaceCompletedEvent from Globals.Hardware rewrites three files under MyFiles.myDataPath: the live
 * page for the two runs just finished, the bracket page for the current round, and the log of
 * recent runs. Only after that are the three files uploaded. The pages share one header and
 * footer, lay text out in fixed columns inside a pre block and HTML-encode names. Two static
 * helpers build a simple response page and find the local IPv4 address.
 */
using System;
using System.Net;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;

using DP900Library;
using DGextensions;


namespace DP900sqlite_202005
{
    class web
    {
        /// <summary>
        /// The meta refresh makes a browser reload the page every 3 seconds, so viewers see new
        /// results without doing anything. strHTMLend closes the pre, body and html elements opened
        /// here.
        /// </summary>
        string strRefresh = "<html>  <head>  <title>PelrazoRacing.com</title><link rel=\"stylesheet\" href=\"z.css\"><meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\"><meta http-equiv=\"refresh\" content=\"3\" /> <pre class=\"tab\"> </head> <body>";
        string strHTMLend = "</pre></body></html>";

        public web()
    {
            

            // Removing before adding keeps this object's handler attached only once, even if this
            // line runs again.
            Globals.Hardware.RaceCompletedEvent -= OnRaceCompleted;
            Globals.Hardware.RaceCompletedEvent += OnRaceCompleted;
        }

        void OnRaceCompleted(object sender, RaceCompletedEventArgs e)
        {
            updateLiveRaceData(e);
            UpdateHTMLfileByRacenumAndLane( e);

            UpdateLoggedRaces();
            Ftp2 ftp = new Ftp2();
            // Uploads run after all three files are written and closed, so each upload sends the
            // finished page.
            string file = MyFiles.myDataPath + @"aLiveRaceData.html";
            ftp.UploadFtpFile(file);
            file = MyFiles.myDataPath + @"aLoggedRaces.html"; 
            ftp.UploadFtpFile(file);
            file = MyFiles.myDataPath + @"aBracket.html";
            ftp.UploadFtpFile(file);
        }


        /// <summary>
        /// Members that share a value (3, 4 or 10) are aliases, so converting such a number back to
        /// p yields only one of their names.
        /// </summary>
        enum p
        {
            id = 3,
            pos = 4,
            name = 16,
            total = 4,
            add = 3,
            laptime = 10,
            time  = 10,
            best  = 10,
        }


        private void updateLiveRaceData(RaceCompletedEventArgs e)
        {
            // Left values fill 10 characters, the label sits in the next 10, and right values fill
            // 14.
            int padleft = 10;
            int padcenter = 10;
            int padright = 14;

            string str = "";
            RacerModel r1 = DataAccess.GetRacerById(e.runL.RacerId);
            RacerModel r2 = DataAccess.GetRacerById(e.runR.RacerId);
            CarModel c1 = DataAccess.GetCarById(e.runL.CarId);
            CarModel c2 = DataAccess.GetCarById(e.runR.CarId);
            int dec = Helpers.StrToInt(Globals.FrmSettings.cmbDecimalPlaces.Text);
            // Printed to the places it rounds to: 3 gives "0.000"; any other value, including an
            // empty box, gives four places.
            string strFormat3or4 = dec == 3 ? "0.000" : "0.0000";
            // The rounded values are stored back on e's runs before they are printed.
            e.runL.RT = Helpers.RoundDown(e.runL.RT, dec);
            e.runR.RT = Helpers.RoundDown(e.runR.RT, dec);
            e.runL.ET = Helpers.RoundDown(e.runL.ET, dec);
            e.runR.ET = Helpers.RoundDown(e.runR.ET, dec);
            
            // Padding comes before encoding, so a name containing a character such as & still
            // fills its column once the browser decodes the entity. A racer or car that is no
            // longer stored leaves its column blank.
            str += WebUtility.HtmlEncode((r1?.Name ?? "").PadRight(padleft));
            str += "RACER".PadCenter(padcenter);
            str += WebUtility.HtmlEncode((r2?.Name ?? "").PadRight(padright));
            str += "<br>";

            str += WebUtility.HtmlEncode((c1?.Name ?? "").PadRight(padleft));
            str += "CAR".PadCenter(padcenter);
            str += WebUtility.HtmlEncode((c2?.Name ?? "").PadRight(padright));
            str += "<br>";

            str += e.runL.RT.ToString(strFormat3or4).PadRight(padleft);
            str += "RT".PadCenter(padcenter);
            str += e.runR.RT.ToString(strFormat3or4).PadRight(padright);
            str += "<br>";

            str += e.runL.IT1_rt.ToString(strFormat3or4).PadRight(padleft);
            str += "60".PadCenter(padcenter);
            str += e.runR.IT1_rt.ToString(strFormat3or4).PadRight(padright);
            str += "<br>";

            str += e.runL.ET.ToString(strFormat3or4).PadRight(padleft);
            str += "ET".PadCenter(padcenter);
            str += e.runR.ET.ToString(strFormat3or4).PadRight(padright);
            str += "<br>";

            // Speed shows at most two decimals, e.g. 187.456 prints as 187.46 and 187.5 as 187.5.
            str += e.runL.Speed.ToString("0.##").PadRight(padleft);
            str += "MPH".PadCenter(padcenter);
            str += e.runR.Speed.ToString("0.##").PadRight(padright);
            str += "<br>";

            str += "<br>";
            str += "PelrazoRacing.com";
            str += "<br>";
            using (StreamWriter outputFile = new StreamWriter(MyFiles.myDataPath + @"aLiveRaceData.html"))
            {
                outputFile.WriteLine(strRefresh);

                // The timestamp uses two-digit year, month and day, then 24-hour time.
                outputFile.WriteLine(DateTime.Now.ToString("yyMMdd HH:mm:ss") + "<br>");
                outputFile.WriteLine(str);
                outputFile.WriteLine(strHTMLend);
            }
        }

        string header()
        {
            return "";
        }

        public void UpdateLoggedRaces()
        {
            List<RunModel> runs = DataAccess.GetLastRaces(10);
            string rows = "";
            string row;
            // pos is set only when Position is winner, loser or 0. Any other value keeps the
            // previous row's mark, starting from "0".
            string pos = "0";

            foreach (var run in runs)
            {
                if (run.Position == (int)Enumerations.PositionRaceWinner.winner)
                    pos = "W";
                if (run.Position == (int)Enumerations.PositionRaceWinner.loser)
                    pos = "L";
                if (run.Position == 0)
                    pos = "";
                RacerModel r1 = DataAccess.GetRacerById(run.RacerId);
                CarModel c1 = DataAccess.GetCarById(run.CarId);
                // A run whose racer or car is no longer stored is left out of the log.
                if (c1 != null && r1 != null)
                {
                    // RT always shows three decimals, e.g. -0.0009 prints as -0.001. ET uses
                    // #.###, so 0.5 prints as .5. Speed is zero-padded to three digits, so 95.27
                    // prints as 095.3.
                    row = run.id.ToString().PadRight(6) +
                        run.LaneNum.ToString().PadRight(2) +
                        WebUtility.HtmlEncode(r1.Name.PadExact(16)) +
                        WebUtility.HtmlEncode(c1.Name.PadExact(16)) +
                        run.RT.ToString("0.000").PadRight(10) +
                        run.ET.ToString("#.###").PadRight(10) +
                        run.Speed.ToString("000.0").PadRight(10) +
                        pos;

                    rows = rows + row + "<br>";
                }
            }

            // Header widths follow the row fields: 6, 2, 16 and 16, then three 10-character
            // columns.
            string columnHeaders = "ID".PadRight(6)
                + "L".PadRight(2)
                + "RACER".PadExact(16)
                + "CAR".PadExact(16)
                + "RT".PadExact(10)
                + "ET".PadExact(10)
                + "SPEED".PadExact(10)
                + "WIN<br>";


            string topsect = "<div class=\"bracket\">" +
                DateTime.Now.ToString("yyMMdd HH:mm:ss") + "<br>" +
                columnHeaders + rows +
                "</div>";

            using ( StreamWriter outputFile = new StreamWriter(MyFiles.myDataPath + @"aLoggedRaces.html"))
            {
                outputFile.WriteLine(strRefresh);
                outputFile.WriteLine(topsect);
                outputFile.WriteLine(strHTMLend);
            }
        }

        public void UpdateHTMLfileByRacenumAndLane(RaceCompletedEventArgs e)
        {
            // Loading comes first so that the sort and the page work on the current bracket
            // entries.
            Bracket.LoadBrackets();
            Bracket.SortListByRaceNumAndLane();
            UpdateBracketPage();
        }


        void UpdateBracketPage()
        {
            string rows = "";
            string row;
            string pos = "0";


            int round = Bracket.GetCurrentRound();

            foreach (DP900Library.BracketModel br in Bracket.bracketList)
            {
                // Win 1 marks W, 2 marks L and 0 leaves the mark blank; any other value keeps the
                // previous entry's mark. An entry is listed only if it is in the round
                // GetCurrentRound returned and its racer is still stored.
                if (br.Win == 1)
                    pos = "W";
                if (br.Win == 2)
                    pos = "L";
                if (br.Win == 0)
                    pos = "";
                if (br.Round == round)
                {
                    RacerModel r1 = DataAccess.GetRacerById(br.RacerId);

                    if (r1 != null)
                    {
                        row =
                        br.Round.ToString().PadRight(3) +
                        br.RaceNum.ToString().PadRight(4) +
                        WebUtility.HtmlEncode(r1.Name.PadExact(16)) +
                        WebUtility.HtmlEncode(br.Name.PadExact(16)) +
                        br.Lane.ToString().PadRight(2) +
                        pos;

                        rows = rows + row + "<br>";
                    }
                }
            }


            string topsect = "<div class=\"bracket\">" +
                DateTime.Now.ToString("yyMMdd HH:mm:ss") + "<br>" +
                rows +
                "</div>";

            using ( StreamWriter outputFile = new StreamWriter(MyFiles.myDataPath + @"aBracket.html"))
            {
                outputFile.WriteLine(strRefresh);
                outputFile.WriteLine(topsect);
                outputFile.WriteLine(strHTMLend);
            }
        }




        /// <summary>
        /// Ignores the request and returns a fixed page showing the current local time.
        /// </summary>
        public static string SendResponse(HttpListenerRequest request)
    {
        return string.Format("<HTML><BODY>My web page.<br>{0}</BODY></HTML>", DateTime.Now);
    }

    public static string LocalIP()
    {
        // Connecting a UDP socket sends no packet. It only makes the system pick the outgoing
        // route, and the local endpoint of that route gives the machine's IPv4 address.
        using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
        {
            socket.Connect("8.8.8.8", 65530);
            IPEndPoint endPoint  = socket.LocalEndPoint as IPEndPoint;
            return endPoint.Address.ToString();
        }

    }
}
}
