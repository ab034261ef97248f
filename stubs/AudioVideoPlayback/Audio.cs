// Stand-in for Managed DirectX's AudioVideoPlayback Audio class: there is no sound device here.
// It opens the mp3, takes its real duration (NLayer), keeps time while "playing" and raises
// Ending after that time; Pause, Stop and Volume (-10000 silent ... 0 full) act on that clock.
using System;
using System.Threading;
using NLayer;

namespace Microsoft.DirectX.AudioVideoPlayback
{
    public class Audio : IDisposable
    {
        private Timer timer;
        private DateTime started;
        private double position;
        private bool playing;

        public Audio(string fileName)
        {
            using (MpegFile mpeg = new MpegFile(fileName))
            {
                Duration = mpeg.Duration.TotalSeconds;
            }
            timer = new Timer(delegate { End(); });
        }

        public event EventHandler Ending;

        /// <summary>Length in seconds.</summary>
        public double Duration { get; private set; }

        public int Volume { get; set; }

        public double CurrentPosition
        {
            get { return playing ? position + (DateTime.Now - started).TotalSeconds : position; }
        }

        public void Play()
        {
            lock (this)
            {
                if (playing)
                {
                    return;
                }
                playing = true;
                started = DateTime.Now;
                timer.Change(TimeSpan.FromSeconds(Math.Max(0, Duration - position)), Timeout.InfiniteTimeSpan);
            }
        }

        public void Pause()
        {
            lock (this)
            {
                position = CurrentPosition;
                playing = false;
                timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Stop()
        {
            lock (this)
            {
                Pause();
                position = 0;
            }
        }

        private void End()
        {
            lock (this)
            {
                if (!playing)
                {
                    return;
                }
                playing = false;
                position = Duration;
            }
            EventHandler ending = Ending;
            if (ending != null)
            {
                ending(this, EventArgs.Empty);
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
