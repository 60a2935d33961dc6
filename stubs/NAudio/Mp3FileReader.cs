// Stand-in for NAudio.WinMM's Mp3FileReader, which decodes through Windows' msacm32.dll. This
// one decodes the mp3 with the managed NLayer decoder and hands on 32-bit IEEE float samples.
// Only the members that the game calls are here.
using NLayer;

namespace NAudio.Wave
{
    public class Mp3FileReader : WaveStream
    {
        private readonly MpegFile mpegFile;

        public Mp3FileReader(string mp3FileName)
        {
            mpegFile = new MpegFile(mp3FileName);
            WaveFormat = WaveFormat.CreateIeeeFloatWaveFormat(mpegFile.SampleRate, mpegFile.Channels);
        }

        public override WaveFormat WaveFormat { get; }

        public override long Length => mpegFile.Length;

        public override long Position
        {
            get { return mpegFile.Position; }
            set { mpegFile.Position = value; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return mpegFile.ReadSamples(buffer, offset, count);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mpegFile.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
