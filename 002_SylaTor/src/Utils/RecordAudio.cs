/*
 * Records a voice message into an audio file of the Record folder and plays a recorded or received one. Once a
 * second it reports the time and the progress; the timer's events come on a worker thread. Recording stops by
 * itself when the file reaches 1 MiB.
 */
using System;
using System.Timers;
using Android.App;
using Android.Media;
using RentaTec.Utils;

namespace SylaTor.Utils
{
    public class RecordAudio
    {
        /// <summary>
        /// 1 MiB is both the cap at which Tick stops a recording and the 100 of the record
        /// progress.
        /// </summary>
        private const long MaxFileSize = 1048576;
        /// <summary>
        /// Shared by recording and playback: each start resets _time and starts the timer, and each
        /// stop stops it.
        /// </summary>
        private readonly Timer _timer = new Timer(1000) { AutoReset = true };
        private MediaRecorder _recorder;
        private MediaPlayer _player;
        /// <summary>
        /// Elapsed time as an offset from DateTime's zero value, so 65 ticks read as 00:01:05.
        /// </summary>
        private DateTime _time;

        public RecordAudio()
        {
            _timer.Elapsed += (sender, args) => Tick();
        }

        public event Action RecordingStopped;

        public event Action<string> Error;

        public event Action PlaybackStopped;

        public event Action<int> PlaybackProgressUpdated;

        public event Action<int> RecordProgressUpdated;

        public event Action<DateTime> CurrentTimeChanged;

        public event Action<DateTime> MaxTimeChanged;

        public FileManager RecordedFile { get; set; }

        public bool IsRecording
        {
            // The recorder and player fields are non-null exactly while their activity runs; each
            // stop path clears its field before anything else.
            get { return _recorder != null; }
        }

        public bool IsPlaying
        {
            get { return _player != null; }
        }

        public DateTime Duration
        {
            get
            {
                // Builds a new player on every read, only to take its length in milliseconds; with
                // no file the length is zero.
                var player = CreatePlayer();
                return new DateTime().AddMilliseconds(player == null ? 0 : player.Duration);
            }
        }

        public void StartRecording()
        {
            try
            {
                // A new take replaces the last one, so the previous file is deleted before a new
                // name is made.
                if (RecordedFile != null)
                    RecordedFile.Delete();
                RecordedFile = new FileManager("audio" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".3gp", FileManager.BelnevikFolder.Record);
                var recorder = new MediaRecorder();
                recorder.SetAudioSource(AudioSource.Mic);
                recorder.SetOutputFormat(OutputFormat.ThreeGpp);
                recorder.SetAudioEncoder(AudioEncoder.AmrNb);
                recorder.SetOutputFile(RecordedFile.FullPath);
                recorder.Prepare();
                recorder.Start();
                // Assigned only after Start succeeds, so on a failure IsRecording stays false and
                // the exception message goes to Error.
                _recorder = recorder;
                _time = new DateTime();
                _timer.Start();
            }
            catch (Exception e)
            {
                OnError(e.Message);
            }
        }

        public void StopRecording()
        {
            if (!IsRecording)
                return;
            // RecordingStopped fires only for a recording that was actually running.
            ForceStopRecording();
            var handler = RecordingStopped;
            if (handler != null)
                handler();
        }

        /// <summary>
        /// Stops without announcing it, for a recording that is thrown away.
        /// </summary>
        public void ForceStopRecording()
        {
            // Expects a running recording, which StopRecording and OnExit check through
            // IsRecording. Clearing _recorder first makes IsRecording false at once, so a Tick
            // that follows will not stop it again.
            var recorder = _recorder;
            _recorder = null;
            _timer.Stop();
            recorder.Stop();
            recorder.Release();
        }

        public void StartPlayback()
        {
            var player = CreatePlayer();
            if (player == null)
            {
                OnError("No recording to play.");
                return;
            }
            // When the end of the file is reached, the player stops and releases itself, which
            // also raises PlaybackStopped.
            player.Completion += (sender, args) => StopPlayback();
            var maxTimeChanged = MaxTimeChanged;
            if (maxTimeChanged != null)
                maxTimeChanged(new DateTime().AddMilliseconds(player.Duration));
            _player = player;
            _time = new DateTime();
            player.Start();
            _timer.Start();
        }

        public void StopPlayback()
        {
            var player = _player;
            if (player == null)
                return;
            _player = null;
            _timer.Stop();
            player.Stop();
            player.Release();
            var handler = PlaybackStopped;
            if (handler != null)
                handler();
        }

        public void OnExit()
        {
            // Throws the recording away without raising RecordingStopped, then stops playback,
            // which returns at once when nothing plays.
            if (IsRecording)
                ForceStopRecording();
            StopPlayback();
        }

        private MediaPlayer CreatePlayer()
        {
            return RecordedFile == null ? null : MediaPlayer.Create(Application.Context, Android.Net.Uri.FromFile(new Java.IO.File(RecordedFile.FullPath)));
        }

        private void Tick()
        {
            // Time is counted in whole ticks rather than read from the device, so it grows by one
            // second per Elapsed event.
            _time = _time.AddSeconds(1);
            var currentTimeChanged = CurrentTimeChanged;
            if (currentTimeChanged != null)
                currentTimeChanged(_time);
            // Read once, so the check and the use below see the same player even if playback stops
            // in between.
            var player = _player;
            if (IsRecording)
            {
                var size = RecordedFile.Size;
                var recordProgressUpdated = RecordProgressUpdated;
                if (recordProgressUpdated != null)
                    recordProgressUpdated((int)(size * 100 / MaxFileSize));
                if (size >= MaxFileSize)
                    StopRecording();
            }
            else if (player != null)
            {
                var playbackProgressUpdated = PlaybackProgressUpdated;
                if (playbackProgressUpdated != null)
                    playbackProgressUpdated(player.CurrentPosition * 100 / Math.Max(1, player.Duration));
            }
        }

        private void OnError(string reason)
        {
            var handler = Error;
            if (handler != null)
                handler(reason);
        }
    }
}
