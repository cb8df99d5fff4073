// Stand-in for System.Speech.Synthesis, which Mono does not have: only what sound.cs calls. The
// speaking is handed on to Debian's espeak-ng, one utterance after another.
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace System.Speech.Synthesis
{
    public enum VoiceGender { Female }

    public enum VoiceAge { Adult }

    public class SpeechSynthesizer
    {
        private readonly Queue<string> queue = new Queue<string>();
        private Process speaking;
        private bool isSpeaking;
        private string voice = "en";

        /// <summary>
        /// 0 to 100; handed to espeak-ng as its amplitude, whose default is 100.
        /// </summary>
        public int Volume { get; set; } = 100;

        public void SelectVoiceByHints(VoiceGender gender, VoiceAge age)
        {
            // espeak-ng's female variant; it has no ages, and speaks as an adult.
            voice = "en+f3";
        }

        public void SetOutputToDefaultAudioDevice()
        {
            // espeak-ng plays on the default audio device unless it is told to write a file.
        }

        /// <summary>
        /// Queues the text and returns at once; a background thread speaks the queue in order.
        /// </summary>
        public void SpeakAsync(string textToSpeak)
        {
            lock (queue)
            {
                queue.Enqueue(textToSpeak);
                if (isSpeaking)
                    return;
                isSpeaking = true;
            }
            new Thread(SpeakQueue) { IsBackground = true }.Start();
        }

        public void SpeakAsyncCancelAll()
        {
            lock (queue)
            {
                queue.Clear();
                try { speaking?.Kill(); }
                catch (InvalidOperationException) { }
            }
        }

        private void SpeakQueue()
        {
            while (true)
            {
                Process process;
                lock (queue)
                {
                    if (queue.Count == 0)
                    {
                        isSpeaking = false;
                        return;
                    }
                    string text = queue.Dequeue();
                    try
                    {
                        process = Process.Start(new ProcessStartInfo("espeak-ng", "--stdin -v " + voice + " -a " + Volume)
                        {
                            UseShellExecute = false,
                            RedirectStandardInput = true
                        });
                    }
                    catch (Win32Exception)
                    {
                        // No espeak-ng on this machine: the text is dropped.
                        continue;
                    }
                    process.StandardInput.WriteLine(text);
                    process.StandardInput.Close();
                    speaking = process;
                }
                process.WaitForExit();
            }
        }
    }
}
