// Stand-in for Android.Media of Mono.Android: the recorder writes a real AMR file (its header when it starts, then
// one silent 20 ms frame for each 20 ms recorded when it stops), and a player plays a file for as long as its frames
// last, its Completion coming on the UI loop.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Android.Content;
using Android.OS;

namespace Android.Media
{
    public enum AudioSource
    {
        Mic = 1
    }

    public enum OutputFormat
    {
        ThreeGpp = 1
    }

    public enum AudioEncoder
    {
        AmrNb = 1
    }

    public enum RingtoneType
    {
        Notification = 2
    }

    public static class RingtoneManager
    {
        public static Net.Uri GetDefaultUri(RingtoneType type)
        {
            return Net.Uri.Parse("content://settings/system/notification_sound");
        }
    }

    public class MediaRecorder : Java.Lang.Object
    {
        internal const int HeaderSize = 6;
        internal const int FrameSize = 13;
        private readonly Stopwatch _clock = new Stopwatch();
        private string _path;

        public event EventHandler<ErrorEventArgs> Error;

        public void SetAudioSource(AudioSource audioSource)
        {
        }

        public void SetOutputFormat(OutputFormat outputFormat)
        {
        }

        public void SetAudioEncoder(AudioEncoder audioEncoder)
        {
        }

        public void SetOutputFile(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Nothing is checked here, where Android throws IllegalStateException if it comes before
        /// the output format is set.
        /// </summary>
        public void Prepare()
        {
        }

        public void Start()
        {
            // A raw AMR header is written whatever output format was set, whereas Android with
            // ThreeGpp writes a 3GP container.
            File.WriteAllText(_path, "#!AMR\n");
            _clock.Restart();
        }

        public void Stop()
        {
            var frame = new byte[FrameSize];
            frame[0] = 0x7c;
            using (var file = File.Open(_path, FileMode.Append))
                for (var i = 0; i < _clock.ElapsedMilliseconds / 20; i++)
                    file.Write(frame, 0, frame.Length);
            _clock.Reset();
        }

        public void Reset()
        {
        }

        public void Release()
        {
        }

        public class ErrorEventArgs : EventArgs
        {
        }
    }

    public class MediaPlayer : Java.Lang.Object
    {
        private readonly Stopwatch _clock = new Stopwatch();
        private Timer _timer;

        public event EventHandler Completion;

        public int Duration { get; private set; }

        public int CurrentPosition
        {
            get { return (int)Math.Min(_clock.ElapsedMilliseconds, Duration); }
        }

        public static MediaPlayer Create(Context context, Net.Uri uri)
        {
            var file = new FileInfo(uri.Path);
            return file.Exists ? new MediaPlayer { Duration = (int)Math.Max(0, file.Length - MediaRecorder.HeaderSize) / MediaRecorder.FrameSize * 20 } : null;
        }

        public void Start()
        {
            _clock.Start();
            _timer = new Timer(_ => Looper.MainLooper.Post(Complete), null, Duration - CurrentPosition, Timeout.Infinite);
        }

        public void Pause()
        {
            _clock.Stop();
            if (_timer != null)
                _timer.Dispose();
        }

        public void Stop()
        {
            // Stop only pauses here, so Start resumes; on Android a stopped player must be
            // prepared again or Start throws IllegalStateException.
            Pause();
        }

        public void Reset()
        {
            Pause();
            _clock.Reset();
        }

        public void Release()
        {
            Pause();
        }

        private void Complete()
        {
            if (!_clock.IsRunning)
                return;
            Pause();
            var handler = Completion;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
