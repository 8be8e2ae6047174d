// Stand-in for Discord.Net's voice audio (namespace Discord.Audio): the PCM stream of a voice
// channel is appended to "<channel name>.pcm" in the stand-in's folder, where it can be measured.
using System;
using System.IO;

namespace Discord.Audio
{
    public enum AudioApplication
    {
        Voice,
        Music,
        Mixed,
    }

    public interface IAudioClient
    {
        AudioOutStream CreatePCMStream(AudioApplication application, int? bitrate = null, int bufferMillis = 1000, int packetLoss = 30);
    }

    /// <summary>送信専用のストリーム</summary>
    public abstract class AudioOutStream : Stream
    {
        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }

    internal class AudioClient : IAudioClient
    {
        private string pcmPath;

        public AudioClient(string pcmPath)
        {
            this.pcmPath = pcmPath;
        }

        /// <summary>
        /// Ignores all four arguments and appends the raw bytes to the file; Discord.Net's stream
        /// encodes the PCM to Opus with these settings and sends it to the voice channel.
        /// </summary>
        public AudioOutStream CreatePCMStream(AudioApplication application, int? bitrate = null, int bufferMillis = 1000, int packetLoss = 30)
        {
            // 48 kHz, 16-bit, stereo の PCM をそのままファイルへ追記する
            return new PcmFileStream(new FileStream(pcmPath, FileMode.Append, FileAccess.Write));
        }
    }

    internal class PcmFileStream : AudioOutStream
    {
        private FileStream file;

        public PcmFileStream(FileStream file)
        {
            this.file = file;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            file.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            file.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                file.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
