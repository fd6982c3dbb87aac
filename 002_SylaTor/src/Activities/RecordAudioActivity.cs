/*
 * Records microphone audio to a 3GP file, plays it back, and on save writes the file's path to the
 * "file" preference. One record button toggles _isRecording; a one-second timer advances the
 * elapsed time and size display and stops recording once the file reaches _maxFileSize. A second
 * one-second timer ticks the playback clock and progress. Both timers fire on worker threads, so
 * view updates go through RunOnUiThread. Back deletes the recording and OnDestroy releases any
 * recorder or player.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Widget;
using SylaTor.Session;
using RentaTec.Utils;
using SylaTor.Views;

namespace SylaTor.Activities
{
	[Activity(Label = "Record Audio Activity", ScreenOrientation = ScreenOrientation.Portrait)]
	public class RecordAudioActivity : Activity
	{
		private const string _timeFormat = "mm:ss";
		/// <summary>
		/// 1048576 bytes is 1024 × 1024, which the progress formula below treats as 100 percent.
		/// </summary>
		private const long _maxFileSize = 1048576;

		private RecorderProgressBar _recordButton;
		private Button _saveButton;
		private ImageButton _playButton;
		private ImageButton _pauseButton;
		private ImageButton _stopButton;
		private TextView _timeTextView;
		private TextView _fileSizeTextView;
		private TextView _recordTextView;

		private DateTime _currentTime;
		private DateTime _maxTime;
		private FileManager _file;
		private MediaRecorder _recorder;
		private MediaPlayer _player;

		private bool _isRecording;
		private SharedPreferences _preferences;

		private System.Timers.Timer _recorderTimer;
		private System.Timers.Timer _playbackTimer;

		protected override void OnCreate (Bundle bundle) {
			base.OnCreate(bundle);

			SetContentView (Resource.Layout.RecordAudioView);

			_preferences = new SharedPreferences(this);

			_isRecording = false;
			_recorderTimer = new System.Timers.Timer (1000) { AutoReset = true };
			_recorderTimer.Elapsed += (o, eventArgs) => {
				// _maxTime counts from midnight, so formatting it as mm:ss shows elapsed minutes
				// and seconds.
				_maxTime = _maxTime.AddSeconds(1);
				if(_file.Size < _maxFileSize) {
					RunOnUiThread(() => {
						_timeTextView.Text = _maxTime.ToString(_timeFormat);
						_fileSizeTextView.Text = _file.Size.FormatByteSize();
						// Size in MB times 100 gives the percent of the cap: 524288 bytes is 0.5
						// MB, shown as 50.
						_recordButton.SetProgress((int)((_file.Size / 1024f) / 1024f * 100f));
					});
				} else {
					// Stopped on the timer thread so no further tick can enter this branch before
					// the UI-thread work runs.
					_recorderTimer.Stop();
					RunOnUiThread(() => {						
						Toast.MakeText(this, Resources.GetString(Resource.String.more_than_1mb), ToastLength.Short).Show();
						// Repeats the label swap and flag flip of a record-button tap, since
						// recording ends here without a click.
						_recordTextView.Text = Resources.GetString(_isRecording ? Resource.String.sound_recorder_text_record : Resource.String.sound_recorder_text_recording);
						_isRecording = !_isRecording;
						StopRecording();
					});
				}
			};
			_playbackTimer = new System.Timers.Timer(1000) { AutoReset = true };
			_playbackTimer.Elapsed += (sender, args) => {
				_currentTime = _currentTime.AddSeconds(1);
					RunOnUiThread(() => 
					{
						_timeTextView.Text = _currentTime.ToString(_timeFormat);
						// Position over duration, both in milliseconds: 3000 of 12000 shows 25.
						_recordButton.SetProgress((int) ((double) _player.CurrentPosition / _player.Duration * 100));
					});
			};

			_recordButton = FindViewById<RecorderProgressBar>(Resource.Id.recordButton);
			_recordButton.Click += (sender, args) => {
				if (!_isRecording)
				{
					// Starting a new recording discards the previous file.
					if(_file != null) _file.Delete();

					// Dropping the time part resets the elapsed clock to 00:00.
					_maxTime = _maxTime.Date;
					_recorderTimer.Start();
					_recorder = new MediaRecorder();

					// MediaRecorder needs source, format, encoder and output file set in this
					// order before Prepare and Start.
					_recorder.SetAudioSource(AudioSource.Mic);
					_recorder.SetOutputFormat(OutputFormat.ThreeGpp);
					_recorder.SetAudioEncoder(AudioEncoder.AmrNb);
					_file = new FileManager("audio" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".3gp", FileManager.BelnevikFolder.Record);
					_recorder.SetOutputFile(_file.FullPath);
					_recorder.Prepare();
					_recorder.Start();
					// A recorder error simulates a tap, which takes the stop branch while
					// _isRecording is true.
					_recorder.Error += (o, eventArgs) => _recordButton.PerformClick ();

					// Playback and save stay disabled until recording stops.
					_saveButton.Enabled = _playButton.Enabled = _stopButton.Enabled = _pauseButton.Enabled = false;
				}
				else
				{
					StopRecording();
				}

				// The label is chosen from the flag before it flips: starting (false) shows the
				// recording text, stopping shows the record text.
				_recordTextView.Text = Resources.GetString(_isRecording
					? Resource.String.sound_recorder_text_record
					: Resource.String.sound_recorder_text_recording);

				_isRecording = !_isRecording;
			};

			_saveButton = FindViewById<Button>(Resource.Id.recordSaveBtn);
			_saveButton.Enabled = false;
			_saveButton.Click += (sender, args) => {
				// Save is only enabled by StopRecording, so a file exists by the time this runs.
				_preferences["file"] = _file.FullPath;
				Finish();
			};

			_playButton = FindViewById<ImageButton>(Resource.Id.playButton);
			_playButton.Enabled = false;
			_playButton.Click += (sender, args) => {
				if(_file.Exists) {
					// A new player is made when none exists or its position is 0; a paused player
					// with a later position resumes below instead.
					if(_player == null || _player.CurrentPosition == 0) {
						_player = MediaPlayer.Create(this, Android.Net.Uri.FromFile(new Java.IO.File(_file.FullPath)));
						_player.Completion += (o, eventArgs) => PlayCompleted ();
						_currentTime = _currentTime.Date;
						// Shows the total length with one second added: 4500 ms plus 1 s shows
						// 00:05.
						_timeTextView.Text = new DateTime ().AddMilliseconds (_player.Duration).AddSeconds (1).ToString (_timeFormat);
						_player.Start();
						_stopButton.Enabled = _pauseButton.Enabled = true;
						_playbackTimer.Start ();
						return;
					}
				}

				if(_file.Exists && _player.CurrentPosition > 0) {
					_player.Start();
					_stopButton.Enabled = _pauseButton.Enabled = true;
					_playbackTimer.Start();
					return;
				}
				// Reached when the file is missing.
				Toast.MakeText(this, Resources.GetString(Resource.String.record_file_not_record), ToastLength.Short).Show();
			};

			_stopButton = FindViewById<ImageButton>(Resource.Id.stopButton);
			_stopButton.Enabled = false;
			_stopButton.Click += (sender, args) => PlayCompleted ();

			_pauseButton = FindViewById<ImageButton>(Resource.Id.pauseButton);
			_pauseButton.Enabled = false;
			_pauseButton.Click += (sender, args) => {
				_playbackTimer.Stop();
				// Pause keeps the position, so the next play resumes from it.
				_player.Pause();
				_playButton.Enabled = true;
				_stopButton.Enabled = true;
				_pauseButton.Enabled = false;
			};

			_recordTextView = FindViewById<TextView>(Resource.Id.recordText);
			_timeTextView = FindViewById<TextView>(Resource.Id.timeView);
			_fileSizeTextView = FindViewById<TextView>(Resource.Id.fileSize);

			_currentTime = new DateTime ();
			_maxTime = new DateTime();
		}

		public override void OnBackPressed () {
			base.OnBackPressed();

			// Leaving without saving deletes the recording.
			if(_file != null && _file.Exists) _file.Delete();
		}

		protected override void OnDestroy () {
			// Releases the native recorder and player that MediaRecorder and MediaPlayer hold.
			if(_recorder != null) _recorder.Release();
			if(_player != null) _player.Release();
			_recorderTimer.Stop();
			_playbackTimer.Stop();
			base.OnDestroy();
		}

		private void PlayCompleted () {
			_playbackTimer.Stop();
			// Stop, Reset and Release, then null, so the next play creates a fresh player.
			_player.Stop();
			_player.Reset();
			_player.Release();
			_player = null;
			_playButton.Enabled = true;
			_stopButton.Enabled = false;
			_pauseButton.Enabled = false;
			_timeTextView.Text = "00:00";
			_recordButton.SetProgress(0);
		}

		private void StopRecording () {
			// The recorder is released and nulled; a new MediaRecorder is created for every
			// recording.
			_recorder.Stop();
			_recorder.Reset();
			_recorder.Release();
			_recorder = null;
			_saveButton.Enabled = _playButton.Enabled = true;
			_recorderTimer.Stop();
		}
	}
}
