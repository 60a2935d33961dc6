// Stand-in for NAudio.WinMM's WaveOut, which plays through Windows' winmm.dll. There is no sound
// device here: this player reads the stream on its own thread at the pace of its wave format,
// as a device would, and throws the samples away.
using System;
using System.Threading;

namespace NAudio.Wave
{
    public class WaveOut : IWavePlayer
    {
        private IWaveProvider provider;
        private Thread player;
        private volatile bool stopRequested;

        public float Volume { get; set; } = 1;

        public PlaybackState PlaybackState { get; private set; }

        public WaveFormat OutputWaveFormat => provider.WaveFormat;

        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public void Init(IWaveProvider waveProvider)
        {
            provider = waveProvider;
        }

        public void Play()
        {
            if (PlaybackState == PlaybackState.Stopped)
            {
                stopRequested = false;
                player = new Thread(PlayThread) { IsBackground = true };
                player.Start();
            }
            PlaybackState = PlaybackState.Playing;
        }

        public void Pause()
        {
            if (PlaybackState == PlaybackState.Playing)
            {
                PlaybackState = PlaybackState.Paused;
            }
        }

        public void Stop()
        {
            stopRequested = true;
            if (player != null && player != Thread.CurrentThread)
            {
                player.Join();
            }
        }

        private void PlayThread()
        {
            // A tenth of a second of sound a step.
            byte[] buffer = new byte[Math.Max(provider.WaveFormat.AverageBytesPerSecond / 10, provider.WaveFormat.BlockAlign)];
            Exception error = null;
            try
            {
                while (!stopRequested)
                {
                    if (PlaybackState == PlaybackState.Paused)
                    {
                        Thread.Sleep(10);
                    }
                    else if (provider.Read(buffer, 0, buffer.Length) > 0)
                    {
                        Thread.Sleep(100);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            PlaybackState = PlaybackState.Stopped;
            PlaybackStopped?.Invoke(this, new StoppedEventArgs(error));
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
