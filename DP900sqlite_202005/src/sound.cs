/*
 * Speaks race results aloud when the hardware reports a finished race. The constructor subscribes
 * OnRaceCompleted to Globals.Hardware.RaceCompletedEvent and sets up one shared synthesizer. Each
 * completed race cancels any speech still queued, then queues ET, RT, speed and winner phrases as
 * the sound form's checkboxes allow, left lane before right.
 */
using System;
using System.Speech.Synthesis;
using DP900Library;

namespace DP900sqlite_202005
{
    class sound
    {
        /// <summary>
        /// Static, so all instances share one voice and one speech queue, and SpeakAsyncCancelAll
        /// in any handler clears that queue.
        /// </summary>
        static SpeechSynthesizer reader = new SpeechSynthesizer(); 
        public sound()
        {
            // Globals.Hardware must be set before construction, because the subscription reads it
            // here.
            Globals.Hardware.RaceCompletedEvent += new EventHandler<RaceCompletedEventArgs>(OnRaceCompleted);
            reader.SelectVoiceByHints(VoiceGender.Female, VoiceAge.Adult);
            reader.Volume = 100; //0..100
            reader.SetOutputToDefaultAudioDevice();
        }

        void OnRaceCompleted(object sender, RaceCompletedEventArgs args)
        {
            string results;
            int decimalPlaces= Helpers.StrToInt(Globals.FrmSettings.cmbDecimalPlaces.Text);  //set via form slider
            // Clears phrases left over from a previous race, so new results are not spoken after
            // stale ones.
            reader.SpeakAsyncCancelAll();
            if (Globals.FrmSound.chkET.Checked == true)
            {
                results = Helpers.RoundDown(args.runL.ET,decimalPlaces).ToString();
                reader.SpeakAsync("left lane ET");
                reader.SpeakAsync(results);
                results = Helpers.RoundDown(args.runR.ET, decimalPlaces).ToString();
                reader.SpeakAsync("right lane ET");
                reader.SpeakAsync(results);
            }
            if (Globals.FrmSound.chkRT.Checked == true)
            {
                results = Helpers.RoundDown(args.runL.RT, decimalPlaces).ToString();
                reader.SpeakAsync("left lane RT");
                reader.SpeakAsync(results);
                results = Helpers.RoundDown(args.runR.RT, decimalPlaces).ToString();
                reader.SpeakAsync("right lane RT");
                reader.SpeakAsync(results);
            }
            if (Globals.FrmSound.chkSpeed.Checked == true)
            {
                // Speed always uses one decimal place, whatever the decimal setting.
                results = Helpers.RoundDown(args.runL.Speed, 1).ToString();
                reader.SpeakAsync("left lane Speed");
                reader.SpeakAsync(results);
                results = Helpers.RoundDown(args.runR.Speed, 1).ToString();
                reader.SpeakAsync("right lane Speed");
                reader.SpeakAsync(results);
            }
            if (Globals.FrmSound.chkWinner.Checked == true)
            {
                // Any Position other than winner announces the right lane as the winner.
                if (args.runL.Position == (int)Enumerations.PositionRaceWinner.winner)
                {
                    reader.SpeakAsync("left lane won");
                }
                else
                {
                    reader.SpeakAsync("right lane won");
                }
           }
        }

    }//end of Class Files
} //end of namespace
