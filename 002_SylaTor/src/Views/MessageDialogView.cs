/*
 * Builds and drives a compose panel where the user writes text or records audio, attaches files up
 * to a combined 5 MiB, picks protection options and sends. Other screens hand their results back
 * through shared preferences, and CheckPreferences copies them into the NewMessageModel and
 * updates the matching icons. Sending is a chain of commands on one Invoker: each finished command
 * lands in InvokerOnCommandFinished, which queues the next step until the upload completes, the
 * form is reset and SendingFinished is raised. A RecordAudio instance reports recording and
 * playback state through events, which are posted to the UI thread before views are touched. Which
 * of the send, attach-audio, record and encryption controls are visible encodes the current mode,
 * and several handlers read that visibility as state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Net;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using RentaTec.Command;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Xml;
using SylaTor.Activities;
using SylaTor.Adapters;
using SylaTor.Models;
using SylaTor.Session;
using SylaTor.Utils;
using Path = System.IO.Path;
using Uri = Android.Net.Uri;
using Utility = RentaTec.Utils.Utility;
using Information = RentaTec.DataAccessLayer.Information;
using EncryptedMessage = RentaTec.DataLayer.EncryptedMessage;

namespace SylaTor.Views
{
    /// <summary>
    /// Owns one inflated message_dialog view and all its listeners. The single-argument constructor
    /// only wires the UI; the two other overloads add the MessagesModel and header that the send
    /// handler and the command handler depend on.
    /// </summary>
    internal class MessageDialogView
    {
        /// <summary>
        /// Root of the inflated layout. The outbox constructor inserts the header at index 0, and
        /// many methods look up child views from it on demand.
        /// </summary>
        public View View { get; private set; }
        private MessagesModel _model;
        /// <summary>
        /// Resource string used as a marker address. When the header shows this value, the message
        /// goes to the secure box instead of to an address typed by the user.
        /// </summary>
        private readonly string SecureBag;
        public ImageButton _passwordIcon { get; private set; }
        public ImageButton _geoLocationIcon { get; private set; }
        public ImageButton _dotLockIcon { get; private set; }
        public EditText _subjectField { get; private set; }
        public EditText _textField { get; private set; }
        /// <summary>
        /// Draft being composed. It is replaced by a fresh instance after a successful upload, so
        /// no code should hold on to an older one.
        /// </summary>
        public NewMessageModel _newMessageModel { get; private set; }

        private readonly MessageHeaderView _header;
        private readonly MessagesActivity _activity;
        private readonly SharedPreferences _preferences;
        private readonly Invoker _invoker;
        /// <summary>
        /// Temporary encrypt.plist holding the encrypted protection data. It is kept in a field so
        /// the Upload stage can delete it once sending finishes.
        /// </summary>
        private FileManager _infoFile;

        private readonly LinearLayout _encryptionsLayout;
        private readonly LinearLayout _attachLayout;
        private readonly ImageButton _sendButton;
        private readonly ImageButton _attachAudioButton;

        private readonly LinearLayout _afterRecordLayout;
        private readonly ImageButton _recordButton;
        private readonly RecorderProgressBar _stopButton;

        private readonly ImageButton _playbackStopButton;
        private readonly ImageButton _playbackPlayButton;
        private readonly ProgressBar _playbackProgressBar;
        private readonly RecordAudio _recordAudio;

        /// <summary>
        /// Created on the first send and reused afterwards; ProgressBarVisibility and the command
        /// handler assume it exists by the time they run.
        /// </summary>
        private ProgressBarView _progressBar;

        /// <summary>
        /// Raised after the Upload stage has reset the form, which is the last step of a successful
        /// send.
        /// </summary>
        public event SendingFinishedEventHandler SendingFinished;

        public delegate void SendingFinishedEventHandler();

        /// <summary>
        ///     Basic constructor
        /// </summary>
        /// <param name="activity"></param>
        public MessageDialogView(Activity activity)
        {
            // The cast yields null for any other activity type, and almost every handler below
            // dereferences _activity, so the caller must pass a MessagesActivity.
            _activity = activity as MessagesActivity;
            // Read from resources once; every later check against it is plain string equality.
            SecureBag = _activity.Resources.GetString(Resource.String.message_list_id_3);
            _preferences = new SharedPreferences(_activity);

            _newMessageModel = new NewMessageModel();
            _invoker = new Invoker();
            // Every command result for this dialog arrives through this one handler, which
            // advances the send chain.
            _invoker.CommandFinished += InvokerOnCommandFinished;

            _recordAudio = new RecordAudio();

            // Inflated without a parent, so the caller must place View into its own hierarchy.
            View = activity.LayoutInflater.Inflate(Resource.Layout.message_dialog, null);

            _subjectField = View.FindViewById<EditText>(Resource.Id.messages_subject);
            _textField = View.FindViewById<EditText>(Resource.Id.messages_reader);

            _passwordIcon = View.FindViewById<ImageButton>(Resource.Id.messages_first_icon);
            _geoLocationIcon = View.FindViewById<ImageButton>(Resource.Id.messages_second_icon);
            _dotLockIcon = View.FindViewById<ImageButton>(Resource.Id.messages_third_icon);
            _encryptionsLayout = View.FindViewById<LinearLayout>(Resource.Id.messages_encryptions);
            _attachLayout = View.FindViewById<LinearLayout>(Resource.Id.messages_attach_layout);

            _recordButton = View.FindViewById<ImageButton>(Resource.Id.messages_record_start_button);
            _attachAudioButton = View.FindViewById<ImageButton>(Resource.Id.messages_attach_audio);
            _afterRecordLayout = View.FindViewById<LinearLayout>(Resource.Id.messages_record_after_layout);
            _sendButton = View.FindViewById<ImageButton>(Resource.Id.messages_send_button);
            _stopButton = View.FindViewById<RecorderProgressBar>(Resource.Id.messages_record_stop_button);

            _sendButton.Click += SendButtonOnClick;

            var attachIcon = View.FindViewById<ImageButton>(Resource.Id.messages_attach_icon);
            // Toggles the attachment options row between shown and gone.
            attachIcon.Click += delegate
            {
                _attachLayout.Visibility = _attachLayout.Visibility == ViewStates.Visible
                    ? ViewStates.Gone
                    : ViewStates.Visible;
            };

            var ccBccButton = View.FindViewById<ImageButton>(Resource.Id.messages_cc_bcc);
            // Despite the button's id, this toggles the subject field.
            ccBccButton.Click += delegate
            {
                _subjectField.Visibility = _subjectField.Visibility == ViewStates.Visible
                    ? ViewStates.Gone
                    : ViewStates.Visible;
            };

            var file = View.FindViewById<ImageButton>(Resource.Id.messages_file);
            file.Click += delegate { _activity.StartFile(); };

            var gallery = View.FindViewById<ImageButton>(Resource.Id.messages_gallery);
            gallery.Click += delegate { _activity.StartGallery(); };

            // Switches to audio mode. The hidden text field is what other handlers read as the
            // sign of this mode, and the send button is shown but stays disabled until a recording
            // starts.
            _attachAudioButton.Click += delegate
            {
                _textField.Visibility = ViewStates.Gone;
                _sendButton.Visibility = ViewStates.Visible;
                _sendButton.Enabled = false;
                _recordButton.Visibility = ViewStates.Visible;
                _attachAudioButton.Visibility = ViewStates.Gone;
                _encryptionsLayout.Visibility = ViewStates.Visible;
            };

            // Icons start in their unset form; CheckPreferences switches each one to its A variant
            // when the matching option is stored.
            _passwordIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreatePassword));
            _geoLocationIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreateGPS));
            _dotLockIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreateDotLock));

            _passwordIcon.Click += delegate { _activity.StartPassword(); };
            _geoLocationIcon.Click += delegate { _activity.StartMap(); };
            _dotLockIcon.Click += delegate { _activity.StartLockPattern(); };

            var expirationDate = View.FindViewById<ImageButton>(Resource.Id.messages_calendar);
            expirationDate.Click += delegate
            {
                // The current expiry is stored as a tick string so the date screen can start from
                // it; CheckPreferences turns it back into a date with Convert.ToInt64.
                _preferences["date"] = _newMessageModel.Date.Ticks.ToString();
                _activity.StartExpirationDate();
            };

            _subjectField.FocusChange += delegate(object sender, View.FocusChangeEventArgs args)
            {
                // Copies the subject into the draft when the field loses focus. The send handler
                // copies it again, so the draft is current either way.
                if (!args.HasFocus)
                {
                    _newMessageModel.Subject = _subjectField.Text;
                }
            };
            _textField.FocusChange += delegate(object sender, View.FocusChangeEventArgs args)
            {
                if (!args.HasFocus)
                {
                    _newMessageModel.Text = _textField.Text;
                }
            };

            // Swaps the attach-audio button for the send button and encryption row when text
            // appears, and swaps them back when the field is emptied.
            _textField.TextChanged += delegate
            {
                // A disabled field counts as filled, so an outbox reply whose preset text is
                // locked stays in send mode.
                if (_textField.Text.Length > 0 || !_textField.Enabled)
                {
                    // Acts only when all three controls are still in the empty-text arrangement,
                    // so later keystrokes do not redo the swap.
                    if (_attachAudioButton.Visibility != ViewStates.Gone &&
                        _sendButton.Visibility != ViewStates.Visible &&
                        _encryptionsLayout.Visibility != ViewStates.Visible)
                    {
                        _attachAudioButton.Visibility = ViewStates.Gone;
                        _sendButton.Visibility = ViewStates.Visible;
                        _encryptionsLayout.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // Empty text in an enabled field returns the panel to its starting
                    // arrangement.
                    _attachAudioButton.Visibility = ViewStates.Visible;
                    _sendButton.Visibility = ViewStates.Gone;
                    _encryptionsLayout.Visibility = ViewStates.Gone;
                }
            };

            // Starts a new recording and enables the send button, so a message can be sent while
            // recording; in that case the send handler stops the recorder first.
            _recordButton.Click += delegate
            {
                _recordButton.Visibility = ViewStates.Gone;
                _sendButton.Visibility = ViewStates.Visible;
                _sendButton.Enabled = true;
                _stopButton.Visibility = ViewStates.Visible;
                _stopButton.SetProgress(0);
                _recordAudio.StartRecording();
            };

            // Only asks the recorder to stop; the UI changes when RecordingStopped fires.
            _stopButton.Click += delegate { _recordAudio.StopRecording(); };

            // The event may be raised away from the UI thread, so view changes are posted with
            // RunOnUiThread. The finished recording then goes through TryToAddFile, which counts
            // it against the size limit.
            _recordAudio.RecordingStopped += delegate
            {
                _activity.RunOnUiThread(delegate
                {
                    _stopButton.Visibility = ViewStates.Gone;
                    _afterRecordLayout.Visibility = ViewStates.Visible;
                    TryToAddFile(_recordAudio.RecordedFile.FullPath);
                });
            };

            var deleteAudioButton = View.FindViewById<ImageButton>(Resource.Id.messages_delete_audio);
            deleteAudioButton.Click += delegate
            {
                _afterRecordLayout.Visibility = ViewStates.Gone;
                // The draft is keyed by bare file name, so the recording is removed by name, and
                // its length is subtracted only if it was actually present.
                if (_newMessageModel.Files.Remove(Path.GetFileName(_recordAudio.RecordedFile.FullPath)))
                {
                    _newMessageModel.FilesLength -= new FileInfo(_recordAudio.RecordedFile.FullPath).Length;
                }
                // Simulates a tap on the record button, which starts a fresh recording straight
                // away.
                _recordButton.PerformClick();
            };

            _playbackPlayButton = View.FindViewById<ImageButton>(Resource.Id.messages_record_play_button);
            _playbackStopButton = View.FindViewById<ImageButton>(Resource.Id.messages_record_playback_stop_button);
            _playbackProgressBar = View.FindViewById<ProgressBar>(Resource.Id.messages_record_playback_progress_bar);
            // Swaps play for stop before asking the recorder to play; progress then arrives
            // through PlaybackProgressUpdated.
            _playbackPlayButton.Click += delegate
            {
                _activity.RunOnUiThread(delegate
                {
                    _playbackPlayButton.Visibility = ViewStates.Gone;
                    _playbackStopButton.Visibility = ViewStates.Visible;
                });
                _recordAudio.StartPlayback();
            };

            _playbackStopButton.Click += delegate { StopPlayback(); };

            _recordAudio.Error += delegate(string reason)
            {
                Toast.MakeText(_activity, reason, ToastLength.Short).Show();
            };

            // Also runs when playback ends on its own, which is why StopPlayback posts its view
            // changes to the UI thread.
            _recordAudio.PlaybackStopped += StopPlayback;

            _recordAudio.PlaybackProgressUpdated += delegate(int progress)
            {
                _activity.RunOnUiThread(delegate
                {
                    _playbackProgressBar.Progress = progress;
                });
            };

            _recordAudio.RecordProgressUpdated += delegate(int progress)
            {
                _activity.RunOnUiThread(delegate
                {
                    _stopButton.SetProgress(progress);
                });
            };

            var currentTimeLabel = View.FindViewById<TextView>(Resource.Id.messages_record_current_time_node);
            _recordAudio.CurrentTimeChanged += delegate(DateTime time)
            {
                // "mm:ss" shows only the minutes within the hour, so a time of 1:02:05 is shown as
                // 02:05.
                _activity.RunOnUiThread(delegate { currentTimeLabel.Text = time.ToString("mm:ss"); });
            };

            var maxTimeLabel = View.FindViewById<TextView>(Resource.Id.messages_record_max_time_node);
            _recordAudio.MaxTimeChanged += delegate(DateTime time)
            {
                _activity.RunOnUiThread(delegate { maxTimeLabel.Text = time.ToString("mm:ss"); });
            };

            // Focus starts in the message text.
            _textField.RequestFocus();
        }

        /// <summary>
        /// Resets the playback buttons, time label and progress bar to idle, then stops the
        /// recorder's playback only if it is still playing. That check lets the method serve both
        /// the stop button and the PlaybackStopped event after playback ends naturally.
        /// </summary>
        private void StopPlayback()
        {
            _activity.RunOnUiThread(delegate
            {
                _playbackStopButton.Visibility = ViewStates.Gone;
                _playbackPlayButton.Visibility = ViewStates.Visible;
                View.FindViewById<TextView>(Resource.Id.messages_record_current_time_node).Text = "00:00";
                _playbackProgressBar.Progress = 0;
            });

            if (_recordAudio.IsPlaying)
            {
                _recordAudio.StopPlayback();
            }
        }

        /// <summary>
        ///     Constructor for inbox dialogues
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="model"></param>
        /// <param name="header"></param>
        public MessageDialogView(Activity activity, MessagesModel model, MessageHeaderView header)
            : this(activity)
        {
            // The inbox dialog follows the model's Address changes so the draft recipient matches
            // the conversation; see ModelOnPropertyChanged.
            _model = model;
            _model.PropertyChanged += ModelOnPropertyChanged;
            _header = header;
        }

        /// <summary>
        ///     Constructor for outbox dialogues
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="model"></param>
        /// <param name="address"></param>
        /// <param name="subject"></param>
        /// <param name="text"></param>
        /// <param name="id"></param>
        public MessageDialogView(Activity activity, string address, string subject, string text, int id,
            MessagesModel model)
            : this(activity)
        {
            // Unlike the inbox overload, this one does not subscribe to PropertyChanged, so the
            // recipient comes only from the header or from the address argument.
            _model = model;

            _header = new MessageHeaderView(_activity);

            // With no address, the user picks a recipient from a drop-down of contact names.
            // Otherwise the header shows the SecureBag marker, the draft is fixed to that address
            // and the secure box, the text is locked and no expiry can be chosen.
            if (string.IsNullOrEmpty(address))
            {
                var adapter = new DropDownListAdapter(_activity, Resource.Layout.dropdown_list_item,
                    Resource.Id.dropdown_item_first_line, Contacts.GetSingleton().GetNames());
                (View as ViewGroup).AddView(_header.SetElementsForDetails(adapter), 0);
            }
            else
            {
                (View as ViewGroup).AddView(_header.SetElementsForDetails(SecureBag), 0);
                _textField.Enabled = false;
                _newMessageModel.Address = address;
                _newMessageModel.Box = "secure";
                View.FindViewById<ImageButton>(Resource.Id.messages_calendar).Visibility = ViewStates.Gone;
            }
            // A preset subject or text locks the subject field.
            if (!string.IsNullOrEmpty(text) || !string.IsNullOrEmpty(subject))
            {
                _subjectField.Enabled = false;
            }
            // Setting the text raises TextChanged, so preset or locked text already shows the send
            // button.
            _subjectField.Text = subject;
            _textField.Text = text;
            // Restores the attachments cached for this message id.
            CheckFiles(id);
        }

        /// <summary>
        ///     Processing back to the previous view
        /// </summary>
        /// <returns></returns>
        public bool CanGoBack()
        {
            // Returns true in text mode so the caller may leave. In audio mode it restores text
            // mode instead, halts any recording, drops the recording from the draft and returns
            // false, so the back press is consumed.
            if (_textField.Visibility == ViewStates.Visible)
            {
                return true;
            }
            _textField.Visibility = ViewStates.Visible;
            _afterRecordLayout.Visibility = ViewStates.Gone;
            _sendButton.Visibility = ViewStates.Gone;
            _sendButton.Enabled = true;
            _recordButton.Visibility = ViewStates.Gone;
            _stopButton.Visibility = ViewStates.Gone;
            _attachAudioButton.Visibility = ViewStates.Visible;
            _encryptionsLayout.Visibility = ViewStates.Gone;

            if (_recordAudio.IsRecording)
            {
                _recordAudio.ForceStopRecording();
            }
            // The recording may not exist yet or may never have been added to the draft, so both
            // are checked before its length is subtracted; FileInfo.Length would throw for a
            // missing file.
            if (_recordAudio.RecordedFile != null && _recordAudio.RecordedFile.Exists &&
                _newMessageModel.Files.Remove(Path.GetFileName(_recordAudio.RecordedFile.FullPath)))
            {
                _newMessageModel.FilesLength -=
                    new FileInfo(_recordAudio.RecordedFile.FullPath).Length;
            }

            _recordAudio.OnExit();

            return false;
        }

        /// <summary>
        ///     Checks encryptions (it is called after return from encryption screen)
        /// </summary>
        public void CheckPreferences()
        {
            // Each protection option written by its own screen is copied into the draft. Its icon
            // switches to the A variant when the option is set and back to the plain one when it
            // is empty.
            var password = _preferences["password"];
            if (string.IsNullOrEmpty(password))
            {
                _newMessageModel.Password = string.Empty;
                _passwordIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreatePassword));
            }
            else
            {
                _newMessageModel.Password = password;
                _passwordIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreatePasswordA));
            }

            var location = _preferences["location"];
            if (string.IsNullOrEmpty(location))
            {
                _newMessageModel.Location = null;
                _geoLocationIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreateGPS));
            }
            else
            {
                // The location is stored serialized and rebuilt with Utility.DeSerialize.
                _newMessageModel.Location = Utility.DeSerialize<LocationModel>(location);
                _geoLocationIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreateGPSA));
            }

            var date = _preferences["date"];
            // Without a stored date, the draft keeps whatever expiry it already has.
            if (!string.IsNullOrEmpty(date))
            {
                _newMessageModel.Date = new DateTime(Convert.ToInt64(date));
            }

            var dotlock = _preferences["lockpattern"];
            if (string.IsNullOrEmpty(dotlock))
            {
                // An empty array, not null, marks "no pattern"; the send path treats both the same
                // way.
                _newMessageModel.DotLock = new int[] {};
                _dotLockIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreateDotLock));
            }
            else
            {
                // LockPatternModel parses the stored pattern string into the point array the draft
                // keeps.
                var patternModel = new LockPatternModel(dotlock);
                _newMessageModel.DotLock = patternModel.ToArray;
                _dotLockIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreateDotLockA));
            }

            var filePath = _preferences["file"];
            // Only null skips this. An empty string still goes to TryToAddFile, where new
            // FileInfo("") throws and the failure toast is shown. TryToAddFile also removes the
            // key, so a file is not offered again on the next call.
            if (filePath != null)
            {
                TryToAddFile(filePath);
            }
        }

        /// <summary>
        ///     Clears all encryptions from preferences
        /// </summary>
        private void ClearPreferences()
        {
            // Removes the protection options and expiry so the next message starts without them;
            // the "file" and "sesid" entries are left in place.
            _preferences.Remove("password");
            _preferences.Remove("date");
            _preferences.Remove("lockpattern");
            _preferences.Remove("location");
        }

        /// <summary>
        ///     Checks selected files for caching
        /// </summary>
        /// <param name="idInt"></param>
        public void CheckFiles(int idInt)
        {
            // Adds every file in this message id's attachments folder to the draft and the file
            // list while the running total stays under the limit. Files that would cross it are
            // skipped without a message.
            var fileManager = new FileManager(FileManager.BelnevikFolder.Attachments, idInt);
            var files = Directory.GetFiles(fileManager.Folder);

            foreach (var file in files)
            {
                var fileName = Path.GetFileName(file);
                var fileLength = new FileInfo(file).Length;

                // The limit is 5 << 20 = 5,242,880 bytes, compared strictly. For example, with 3
                // MiB counted, a 2.5 MiB file makes 5.5 MiB and is skipped, while a later 1 MiB
                // file is still added.
                if (_newMessageModel.FilesLength + fileLength < (5 << 20))
                {
                    _newMessageModel.FilesLength += fileLength;
                    _newMessageModel.Files.Add(fileName, new FileManager(file));
                    AddFile(file);
                }
            }
        }

        /// <summary>
        ///     Checks user uri for file and trying to add it to model
        /// </summary>
        /// <param name="uri"></param>
        private void TryToAddFile(Uri uri)
        {
            // Turns a content URI into a filesystem path by reading the MediaStore Data column of
            // the first row, then passes that path to the string overload.
            var projection = new[] {MediaStore.MediaColumns.Data};
            var cursor = _activity.ManagedQuery(uri, projection, null, null, null);
            var columnIndex = cursor.GetColumnIndex(MediaStore.MediaColumns.Data);
            cursor.MoveToFirst();

            TryToAddFile(cursor.GetString(columnIndex));
        }

        /// <summary>
        ///     Tryes to add file to message model
        /// </summary>
        /// <param name="file"></param>
        public void TryToAddFile(string file)
        {
            // Any exception, such as FileInfo.Length on a missing file, ends in the
            // file_doesnt_exists toast, and the draft is left as it was before the failing step.
            try
            {
                // The pending "file" preference is cleared first, so CheckPreferences does not
                // offer the same file again even if adding fails.
                _preferences.Remove("file");

                var fileName = Path.GetFileName(file);
                var fileLength = new FileInfo(file).Length;
                // Same 5,242,880-byte limit as CheckFiles. For example, a 1 MiB file on top of 4.5
                // MiB already attached is refused with the add_file_fatal toast.
                if (_newMessageModel.FilesLength + fileLength < (5 << 20))
                {
                    _newMessageModel.Files.Add(fileName, new FileManager(file));
                    _newMessageModel.FilesLength += fileLength;

                    // A .3gp file is counted in the draft and its size total but gets no row in
                    // the file list; the cant_add_audio toast is shown instead.
                    if (Path.GetExtension(file) != ".3gp")
                    {
                        Toast.MakeText(_activity, _activity.Resources.GetString(Resource.String.add_file_successful) + fileName,
                            ToastLength.Short).Show();
                        AddFile(file);
                    }
                    else
                    {
                        Toast.MakeText(_activity, _activity.Resources.GetString(Resource.String.cant_add_audio),
                            ToastLength.Short).Show();
                    }
                }
                else
                {
                    Toast.MakeText(_activity, _activity.Resources.GetString(Resource.String.add_file_fatal),
                        ToastLength.Short).Show();
                }
            }
            catch
            {
                Toast.MakeText(_activity, _activity.Resources.GetString(Resource.String.file_doesnt_exists),
                    ToastLength.Short).Show();
            }
        }

        /// <summary>
        ///     Adds file item to view
        /// </summary>
        /// <param name="file"></param>
        private void AddFile(string file)
        {
            // Inflates one list row, with an icon chosen by extension and the file name, and
            // appends it to the selected-files layout.
            var layout = View.FindViewById<LinearLayout>(Resource.Id.messages_selected_attach_files_layout);

            var linearLayout = _activity.LayoutInflater.Inflate(Resource.Layout.selected_file_item, null);
            var imageView = linearLayout.FindViewById<ImageView>(Resource.Id.files_item_image);
            imageView.SetImageResource(Utils.Utils.GetImageForExtension(Path.GetExtension(file)));
            var textView = linearLayout.FindViewById<TextView>(Resource.Id.files_item_text);
            textView.Text = Path.GetFileName(file);

            // Tapping a row opens the file in another app through ACTION_VIEW, with a MIME type
            // looked up from the extension without its leading dot.
            linearLayout.Click += delegate
            {
                var intent = new Intent();
                intent.SetAction(Intent.ActionView);

                var mimeType =
                    MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(file).TrimStart('.'));
                var uri = Uri.FromFile(new Java.IO.File(file));
                intent.SetDataAndType(uri, mimeType);

                // Starting an intent no app can handle throws ActivityNotFoundException, so
                // matching activities are queried first and a toast is shown when there are none.
                var activities = _activity.PackageManager.QueryIntentActivities(intent,
                    PackageInfoFlags.MatchDefaultOnly);

                if (activities.Count > 0)
                {
                    _activity.StartActivity(intent);
                }
                else
                {
                    Toast.MakeText(_activity, _activity.Resources.GetString(Resource.String.cant_open_file),
                        ToastLength.Short).Show();
                }
            };

            var removeFile = linearLayout.FindViewById<ImageButton>(Resource.Id.files_item_check_button);
            // Removing a file rebuilds the whole list. All rows are cleared, the entry and its
            // length leave the draft, and AddFile then recreates a row for each remaining entry,
            // iterating over a ToList copy of the keys.
            removeFile.Click += delegate
            {
                layout.RemoveAllViews();
                _newMessageModel.Files.Remove(Path.GetFileName(file));
                _newMessageModel.FilesLength -= new FileInfo(file).Length;

                foreach (var key in _newMessageModel.Files.Keys.ToList())
                {
                    AddFile(_newMessageModel.Files[key].FullPath);
                }
            };

            layout.AddView(linearLayout);
        }

        /// <summary>
        ///     Handler for update progress bar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="progressChangedEventArgs"></param>
        private void SetProgress(object sender, ProgressChangedEventArgs progressChangedEventArgs)
        {
            // Forwards the invoker's percentage to the progress view when one exists.
            if (_progressBar != null)
            {
                _progressBar.SetProgress(progressChangedEventArgs.ProgressPercentage);
            }
        }

        /// <summary>
        ///     Change progress bar visibility to true/false
        /// </summary>
        /// <param name="isVisibile"></param>
        private void ProgressBarVisibility(bool isVisibile)
        {
            // Showing the bar hides the header, subject, file list, encryption row and attachment
            // options, and subscribes SetProgress to the invoker. Hiding it unsubscribes, so calls
            // with true and false must alternate, or a second true adds a second handler.
            if (isVisibile)
            {
                View.FindViewById<LinearLayout>(Resource.Id.messages_header).Visibility = ViewStates.Gone;
                _subjectField.Visibility = ViewStates.Gone;
                View.FindViewById<LinearLayout>(Resource.Id.messages_selected_attach_files_layout).Visibility =
                    ViewStates.Gone;
                _encryptionsLayout.Visibility = ViewStates.Gone;
                _attachLayout.Visibility = ViewStates.Gone;
                _invoker.ProgressChanged += SetProgress;
                _progressBar.SetProgressBarVisibile(true);
                HideKeyboardListActivity.HideSoftKeyboard(_activity);
            }
            else
            {
                View.FindViewById<LinearLayout>(Resource.Id.messages_header).Visibility = ViewStates.Visible;
                View.FindViewById<LinearLayout>(Resource.Id.messages_selected_attach_files_layout).Visibility =
                    ViewStates.Visible;
                // The encryption row comes back only when there is text.
                if (_textField.Text.Length > 0)
                {
                    _encryptionsLayout.Visibility = ViewStates.Visible;
                }
                _invoker.ProgressChanged -= SetProgress;
                _progressBar.SetProgressBarVisibile(false);

                // A hidden text field means audio mode, so the panel returns to a disabled send
                // button beside the record button, ready for a new recording. Otherwise it returns
                // to text mode.
                if (_textField.Visibility != ViewStates.Visible)
                {
                    _afterRecordLayout.Visibility = ViewStates.Gone;
                    _stopButton.Visibility = ViewStates.Gone;
                    _recordButton.Visibility = ViewStates.Visible;
                    _attachAudioButton.Visibility = ViewStates.Gone;
                    _sendButton.Visibility = ViewStates.Visible;
                    _sendButton.Enabled = false;
                }
                else
                {
                    _afterRecordLayout.Visibility = ViewStates.Gone;
                    _stopButton.Visibility = ViewStates.Gone;
                    _recordButton.Visibility = ViewStates.Gone;
                    _textField.Visibility = ViewStates.Visible;
                    _attachAudioButton.Visibility = ViewStates.Visible;
                    _sendButton.Visibility = ViewStates.Gone;
                    _sendButton.Enabled = true;
                }

                // Remaining text overrides either arrangement and shows the send button, matching
                // what TextChanged would do.
                if (_textField.Text.Length > 0)
                {
                    _sendButton.Visibility = ViewStates.Visible;
                    _attachAudioButton.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        ///     Handler for send button
        ///     This method sends a request for send the message 
        ///     if the email is valid for all emails in list or one email
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void SendButtonOnClick(object sender, EventArgs eventArgs)
        {
            // A running recording is stopped before anything is read from the form.
            if (_recordAudio.IsRecording)
            {
                _recordAudio.StopRecording();
            }

            // Fields are copied here because the focus-change handlers copy them only when a field
            // loses focus.
            _newMessageModel.Subject = _subjectField.Text;
            _newMessageModel.Text = _textField.Text;

            _textField.ClearFocus();
            _subjectField.ClearFocus();
            _header.ClearFocus();

            // Set before any validation, so it stays true even when a check below returns early.
            _model.IsEncrypt = true;
            // Sending goes ahead with non-empty text, or in audio mode, where the text field is
            // hidden.
            if (_textField.Text != string.Empty || _textField.Visibility == ViewStates.Gone)
            {
                // The header address must look like an e-mail or be the SecureBag marker. With the
                // marker, the draft keeps the address set earlier by the constructor or
                // ModelOnPropertyChanged.
                if (Utility.EmailValidation(_header.Address) || _header.Address == SecureBag)
                {
                    if (_header.Address != SecureBag)
                    {
                        _newMessageModel.Address = _header.Address;
                    }
                    // A value that fails the stricter check is treated as a contact name and
                    // replaced by that contact's e-mail. Only if that also fails is the user sent
                    // back to an emptied address field.
                    if (!Utility.TrueEmailValidation(_newMessageModel.Address))
                    {
                        _newMessageModel.Address = Contacts.GetSingleton().GetEmailAddressForName(_newMessageModel.Address);
                        if (!Utility.TrueEmailValidation(_newMessageModel.Address))
                        {
                            _activity.ShowError(_activity.Resources.GetString(Resource.String.view_error_email));
                            _header.AddressText.Text = string.Empty;
                            _header.AddressText.RequestFocus();
                            return;
                        }
                    }
                    // The progress view is created once and added to the parent layout; later
                    // sends reuse it.
                    if (_progressBar == null)
                    {
                        _progressBar = new ProgressBarView(_activity, View);
                        var parentLayout = View.FindViewById<LinearLayout>(Resource.Id.message_dialog_parent);
                        parentLayout.AddView(_progressBar.View);
                    }
                    ProgressBarVisibility(true);
                    _progressBar.SetProgressBarHeader(_activity.Resources.GetString(Resource.String.send_mail_connection));
                    // First step of the chain: the MailCommand result comes back as
                    // CommandTypes.Mail in InvokerOnCommandFinished.
                    _invoker.Put(new MailCommand(_model.SesId, _newMessageModel.Address, _newMessageModel.Password, true));
                    return;
                }
            }

            // Reached when validation above failed or there was nothing to send, and the address
            // error takes priority over the empty-text error. Text with an address that passes
            // only the strict check shows neither message.
            if (!Utility.TrueEmailValidation(_header.Address))
            {
                _activity.ShowError(_activity.Resources.GetString(Resource.String.view_error_email));
                _header.AddressText.Text = string.Empty;
                _header.AddressText.RequestFocus();
            }
            else if (_textField.Text == string.Empty)
            {
                _activity.ShowError(_activity.Resources.GetString(Resource.String.message_empty));
                _textField.RequestFocus();
            }
        }

        /// <summary>
        ///     Handler for all UI changes
        ///     All changes are made here
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="propertyChangedEventArgs"></param>
        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only Address changes are handled. The SecureBag marker maps to the last logged-in
            // user's e-mail and the secure box; any other value becomes the recipient directly.
            switch (propertyChangedEventArgs.PropertyName)
            {
                case "Address":
                    if (_model.Address == SecureBag)
                    {
                        var information = new Information(Database.Singleton);
                        _newMessageModel.Address = information.GetLastLoggedInUser().Email;
                        _newMessageModel.Box = "secure";
                    }
                    else
                    {
                        _newMessageModel.Address = _model.Address;
                    }

                    // A known address is shown as a fixed label. Null switches the header to an
                    // editable field whose value is copied into the draft when it loses focus.
                    if (_model.Address != null)
                    {
                        var addressLabel = _header.AddressLabel;
                        addressLabel.Text = _model.Address;
                        addressLabel.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        _header.AddressLabel.Visibility = ViewStates.Gone;
                        _header.AddressText.Visibility = ViewStates.Visible;
                        _header.FocusChange += delegate(object o, View.FocusChangeEventArgs args)
                        {
                            if (!args.HasFocus)
                            {
                                _newMessageModel.Address = _header.Address;
                            }
                        };
                        _header.FocusableInTouchMode = true;
                    }
                    break;
            }
        }

        /// <summary>
        ///     Handler for payloads by command processors
        ///     All proccesed server responses are received here
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void InvokerOnCommandFinished(object sender, Invoker.InvokerEventArgs args)
        {
            // Advances the send chain by result type. A successful send runs Mail, Decryption with
            // a "registered" reply, EncryptText, Send, Decryption with a "url" reply, and finally
            // Upload. Errors arrive as Error, where a "100" result queues Start to obtain a new
            // session id.
            switch (args.CommandType)
            {
                case Invoker.CommandTypes.Start:
                    //read start response in XML and set the session id
                    var start = Xml.GetStart(Xml.ToXDocument(args.Result));
                    // The id is stored in preferences as well as on the model. Only the id is
                    // stored here; the send that failed is not queued again.
                    _preferences["sesid"] = start.SesId;
                    _model.SesId = start.SesId;
                    break;
                case Invoker.CommandTypes.Decryption:
                    // Decryption results are told apart by content: a reply containing "url"
                    // carries the upload path, and one containing "registered" carries the
                    // recipient's registration state. Because of the else-if, a reply matching
                    // both takes only the "url" branch.
                    if (args.Result.Contains("url"))
                    {
                        var send = Xml.GetSend(Xml.ToXDocument(args.Result));

                        // Any password, non-empty pattern or location counts as protection. Its
                        // encrypted form is then written to a temporary encrypt.plist that is
                        // uploaded with the message.
                        bool isEncryption = !string.IsNullOrEmpty(_newMessageModel.Password) ||
                                          (_newMessageModel.DotLock != null && _newMessageModel.DotLock.Length > 0) ||
                                          _newMessageModel.Location != null;
                        bool isFiles = _newMessageModel.Files.Count > 0;

                        // The four branches differ only in what UploadFileCommand receives: the
                        // info file, the attachment list, both or neither. The progress header
                        // changes only when attachments are uploaded.
                        if (isEncryption && isFiles)
                        {
                            _infoFile =
                                new FileManager("encrypt.plist", FileManager.BelnevikFolder.Temp, 0)
                                    {
                                        ReadWrite = Xml.ToUTF8(Xml.Info(
                                            _newMessageModel.EncryptedPassword,
                                            _newMessageModel.EncryptedLocation,
                                            _newMessageModel.EncryptedDotLock))
                                    };

                            _progressBar.SetProgressBarHeader(_activity.Resources.GetString(Resource.String.uploading_files));

                            _invoker.Put(new UploadFileCommand(_model.SesId, send.Path, _infoFile,
                                                               _newMessageModel.Files.Values.ToList()));
                        }
                        else if (isEncryption)
                        {
                            _infoFile =
                                new FileManager("encrypt.plist", FileManager.BelnevikFolder.Temp, 0)
                                    {
                                        ReadWrite = Xml.ToUTF8(Xml.Info(
                                            _newMessageModel.EncryptedPassword,
                                            _newMessageModel.EncryptedLocation,
                                            _newMessageModel.EncryptedDotLock))
                                    };

                            _invoker.Put(new UploadFileCommand(_model.SesId, send.Path, _infoFile, null));
                        }
                        else if (isFiles)
                        {
                            _progressBar.SetProgressBarHeader(_activity.Resources.GetString(Resource.String.uploading_files));

                            _invoker.Put(new UploadFileCommand(_model.SesId, send.Path, null,
                                                               _newMessageModel.Files.Values.ToList()));
                        }
                        else
                        {
                            _invoker.Put(new UploadFileCommand(_model.SesId, send.Path, null, null));
                        }
                    }
                    else if (args.Result.Contains("registered"))
                    {
                        var mail = Xml.GetMail(Xml.ToXDocument(args.Result));

                        // For a recipient who is not registered, a password is required unless the
                        // message goes to the secure box, and location or pattern protection is
                        // refused. Either failure hides the progress view and ends the chain.
                        if (!mail.IsRegistered)
                        {
                            if (string.IsNullOrEmpty(_newMessageModel.Password) && _newMessageModel.Box != "secure")
                            {
                                _activity.ShowError(
                                    _activity.Resources.GetString(Resource.String.message_without_password));
                                ProgressBarVisibility(false);
                                return;
                            }

                            if (_newMessageModel.Location != null || (_newMessageModel.DotLock != null && _newMessageModel.DotLock.Length > 0))
                            {
                                _activity.ShowError(
                                    _activity.Resources.GetString(Resource.String.message_password_and_location));
                                ProgressBarVisibility(false);
                                return;
                            }
                        }

                        _progressBar.SetProgressBarHeader(_activity.Resources.GetString(Resource.String.encrypt_text_progress));
                        // The plain text is encrypted next, and the ciphertext comes back as the
                        // EncryptText result.
                        _invoker.Put(new EncryptTextCommand(_newMessageModel.Text));
                    }

                    // The model takes the draft's recipient when it had no address of its own.
                    if (string.IsNullOrEmpty(_model.Address))
                    {
                        _model.Address = _newMessageModel.Address;
                    }
                    break;
                case Invoker.CommandTypes.Mail:
                    // Mail results are passed on to DecryptionCommand, whose output returns as a
                    // Decryption result.
                    _invoker.Put(new DecryptionCommand(args.Result));
                    break;
                case Invoker.CommandTypes.EncryptText:
                    _progressBar.SetProgressBarHeader(_activity.Resources.GetString(Resource.String.message_sending_progress));
                    // Expiry and send time are converted with Utility.ToLong. Fields an outgoing
                    // message has no value for are set to 0, null or empty.
                    var encryptedMessage = new EncryptedMessage
                    {
                        Address = _newMessageModel.Address,
                        Box = _newMessageModel.Box,
                        Download = null,
                        Expire = Utility.ToLong(_newMessageModel.Date),
                        FileName = string.Empty,
                        Id = 0,
                        PublicKey = string.Empty,
                        Size = null,
                        Subject = _newMessageModel.Subject,
                        Time = Utility.ToLong(DateTime.Now),
                        IsRead = false
                    };
                    // Mode is a set of flags, with one bit added per protection, so a password
                    // plus a location gives Password | Location. The pattern bit needs at least
                    // three points, while the upload step counts any non-empty pattern.
                    if (_newMessageModel.DotLock != null && _newMessageModel.DotLock.Length > 2)
                    {
                        encryptedMessage.Mode |= CryptoMode.Dot;
                    }
                    if (_newMessageModel.Location != null)
                    {
                        encryptedMessage.Mode |= CryptoMode.Location;
                    }
                    if (!string.IsNullOrEmpty(_newMessageModel.Password))
                    {
                        encryptedMessage.Mode |= CryptoMode.Password;
                    }
                    // args.Result here is the encrypted text returned by EncryptTextCommand.
                    _invoker.Put(new SendCommand(_model.SesId, encryptedMessage, args.Result));
                    break;
                case Invoker.CommandTypes.Send:
                    // The send reply also goes through DecryptionCommand, and its "url" reply
                    // starts the upload.
                    _invoker.Put(new DecryptionCommand(args.Result));
                    break;
                case Invoker.CommandTypes.Upload:
                    // Upload ends the chain. Preferences, fields, the temporary info file, icons
                    // and the file list are reset, a new draft keeps the model's address, and then
                    // SendingFinished is raised.
                    ClearPreferences();
                    _textField.Text = string.Empty;
                    _subjectField.Text = string.Empty;
                    if (_infoFile != null && _infoFile.Exists)
                    {
                        _infoFile.Delete();
                    }
                    ProgressBarVisibility(false);

                    // The draft is replaced rather than edited, so password, pattern, location,
                    // expiry and box all return to whatever a new NewMessageModel holds.
                    _newMessageModel = new NewMessageModel {Address = _model.Address};
                    _passwordIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreatePassword));
                    _geoLocationIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreateGPS));
                    _dotLockIcon.SetImageDrawable(_activity.Resources.GetDrawable(Resource.Drawable.CreateDotLock));
                    _newMessageModel.Files.Clear();
                    View.FindViewById<LinearLayout>(Resource.Id.messages_selected_attach_files_layout).RemoveAllViews();
                    _newMessageModel.FilesLength = 0;
                    OnSendingFinished();
                    break;
                case Invoker.CommandTypes.Error:
                    // Protection preferences are dropped on any error, so the user must choose
                    // them again.
                    ClearPreferences();
                    ProgressBarVisibility(false);
                    // MessageFromServer turns the raw result into text. "100" queues StartCommand,
                    // any other non-empty value is shown as an error, and an empty value shows
                    // nothing.
                    string faultResult = _activity.MessageFromServer(args.Result);
                    if (faultResult == "100")
                    {
                        _invoker.Put(new StartCommand());
                    }
                    else if (!string.IsNullOrEmpty(faultResult))
                    {
                        _activity.ShowError(faultResult);
                    }
                    break;
            }
        }

        protected virtual void OnSendingFinished()
        {
            // Copying the event into a local first means a concurrent unsubscribe cannot null it
            // between the check and the call.
            var handler = SendingFinished;
            if (handler != null) handler();
        }
    }
}
