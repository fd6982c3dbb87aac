/*
 * Turns IMessage items into list rows, picking the incoming, outgoing or secure layout from the
 * message's Box value and whether the item is an EncryptedMessage or a DecryptedMessage. GetView
 * first tries to keep or refill a recycled row; if that row doesn't fit, it inflates a fresh
 * layout. A Create method then finds the child views, stores them in a ViewHolder under the
 * messageLayoutBase tag, sets boolean layout tags and wires handlers that stay with the view. A
 * Reuse method then binds one message into that holder, which is why Create must run before Reuse
 * on a new view. Taps, decrypting, forwarding and deletion are passed on to the
 * SeparatedMessageAdapter, MessagesActivity and the Invoker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Java.Lang;
using RentaTec.Command;
using RentaTec.DataLayer;
using RentaTec.Utils;
using SylaTor.Activities;
using SylaTor.Utils;
using SylaTor.Views;
using Exception = System.Exception;
using Object = Java.Lang.Object;

namespace SylaTor.Adapters
{
    /// <summary>
    /// Adapter over IMessage items that builds and refills message rows; each row's state lives in
    /// view tags rather than in this class.
    /// </summary>
    public class MessageAdapter : ArrayAdapter<IMessage>
    {
        /// <summary>
        /// Constructor the Xamarin runtime uses when wrapping an existing Java peer; it leaves
        /// every field below unset.
        /// </summary>
        public MessageAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {

        }

        /// <summary>
        /// The hosting context cast to Activity, used for inflating, resources, RunOnUiThread and
        /// the MessagesActivity calls; it is null when the context isn't an Activity.
        /// </summary>
        private readonly Activity _activity;
        /// <summary>
        /// Receives the DeleteCommand built in TrashButtonPushed.
        /// </summary>
        private readonly Invoker _invoker;
        /// <summary>
        /// Set by every context constructor, though TrashButtonPushed creates its own
        /// SharedPreferences instead of reading this one.
        /// </summary>
        private Session.SharedPreferences _preferences;

        /// <summary>
        /// Each context constructor repeats the same three field assignments; only the constructor
        /// that takes a SeparatedMessageAdapter also fills _baseAdapter.
        /// </summary>
        public MessageAdapter(Context context, int textViewResourceId) : base(context, textViewResourceId)
        {
            _activity = context as Activity;
            _invoker = new Invoker();
            _preferences = new Session.SharedPreferences(_activity);
        }
        public MessageAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId)
        {
            _activity = context as Activity;
            _invoker = new Invoker();
            _preferences = new Session.SharedPreferences(_activity);
        }
        public MessageAdapter(Context context, int textViewResourceId, IMessage[] objects) : base(context, textViewResourceId, objects)
        {
            _activity = context as Activity;
            _invoker = new Invoker();
            _preferences = new Session.SharedPreferences(_activity);
        }
        public MessageAdapter(Context context, int resource, int textViewResourceId, IMessage[] objects) : base(context, resource, textViewResourceId, objects)
        {
            _activity = context as Activity;
            _invoker = new Invoker();
            _preferences = new Session.SharedPreferences(_activity);
        }

        /// <summary>
        /// The outer adapter that GetView and the row handlers call for ViewClicked,
        /// RemoveActiveView and NotifyDataSetChanged; only the constructor right below assigns it,
        /// so the other constructors leave it null.
        /// </summary>
        private SeparatedMessageAdapter _baseAdapter;
        /// <summary>
        /// The constructor that links this adapter to a SeparatedMessageAdapter, which every Reuse
        /// method and row click handler calls into.
        /// </summary>
        public MessageAdapter(Context context, int textViewResourceId, IList<IMessage> objects, SeparatedMessageAdapter baseAdapter) : base(context, textViewResourceId, objects)
        {
            _activity = context as Activity;
            _invoker = new Invoker();
            _preferences = new Session.SharedPreferences(_activity);
            _baseAdapter = baseAdapter;
        }

        public MessageAdapter(Context context, int resource, int textViewResourceId, IList<IMessage> objects) : base(context, resource, textViewResourceId, objects)
        {
            _activity = context as Activity;
            _invoker = new Invoker();
            _preferences = new Session.SharedPreferences(_activity);
        }

        /// <summary>
        /// Returns the row for a position in three stages: it hands back a recycled row unchanged
        /// if it already shows this exact message, then tries to refill a recycled row whose layout
        /// tags match, and otherwise inflates a new layout and runs the matching Create and Reuse
        /// pair. A Box value other than "in", "out" or "secure" matches no case and returns
        /// convertView as it was, which may be null.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            var message = GetItem(position);

            // The holder is read from the messageLayoutBase tag that every Create method sets on
            // its view.
            if (view != null)
            {
                var holder = view.GetTag(Resource.Id.messageLayoutBase) as ViewHolder;

                // This is a reference comparison, so the early return only happens when the
                // recycled row still holds the very same message object and needs no rebinding.
                if (holder != null && holder.Message == message)
                {
                    return view;
                }
            }

            switch (message.Box)
            {
                // Incoming rows use InMessageLayout. CreateInMessage takes a flag that picks
                // between the lock-and-decrypt wiring for an encrypted item and the attachment,
                // audio and action-button wiring for a decrypted one.
                case "in":
                    // With no recycled row to reuse, the layout is inflated and fully built for
                    // this message.
                    if (view == null)
                    {
                        view = _activity.LayoutInflater.Inflate(Resource.Layout.InMessageLayout, null);

                        if (message as EncryptedMessage != null)
                        {
                            CreateInMessage(view, message, true);
                            ReuseInMessage(view, message as EncryptedMessage);
                        }
                        else
                        {
                            CreateInMessage(view, message, false);
                            ReuseInMessage(view, message as DecryptedMessage);
                        }
                    }
                    else
                    {
                        // The tags are read into locals whose names don't follow the tag ids:
                        // secure holds the MessageIsUnSecure tag and unsecure holds the
                        // MessageIsSecure tag. The conditions below are written in terms of these
                        // locals.
                        var encrypt = (bool)view.GetTag(Resource.Id.MessageIsSet);
                        var secure = (bool)view.GetTag(Resource.Id.MessageIsUnSecure);
                        var unsecure = (bool) view.GetTag(Resource.Id.MessageIsSecure);

                        // An encrypted message can refill the recycled row only when MessageIsSet
                        // is true, the MessageIsUnSecure tag is true and the MessageIsSecure tag
                        // is false. The break leaves the switch and returns the refilled row.
                        if (encrypt)
                        {
                            if (secure && !unsecure)
                            {
                                if (message as EncryptedMessage != null)
                                {
                                    ReuseInMessage(view, message as EncryptedMessage);
                                    break;
                                }
                            }
                        }
                        // A decrypted message can refill the row only when MessageIsSet is true
                        // and both other tags are false, and only if it has no file name.
                        // Attachment views and audio controls are added only inside
                        // CreateInMessage, so a message with files always gets a freshly built
                        // row.
                        if (encrypt && !secure && !unsecure)
                        {
                            if (message as DecryptedMessage != null)
                            {
                                if (string.IsNullOrEmpty(message.FileName))
                                {
                                    ReuseInMessage(view, message as DecryptedMessage);
                                    break;
                                }
                            }
                        }

                        // Every recycled row that didn't match falls through to here, so it is
                        // dropped and a new one is built exactly as in the null case.
                        view = _activity.LayoutInflater.Inflate(Resource.Layout.InMessageLayout, null);
                        if (message as EncryptedMessage != null)
                        {
                            CreateInMessage(view, message, true);
                            ReuseInMessage(view, message as EncryptedMessage);
                        }
                        else
                        {
                            CreateInMessage(view, message, false);
                            ReuseInMessage(view, message as DecryptedMessage);
                        }

                    }
                    break;
                // Outgoing rows use OutMessageLayout. The same CreateOutMessage call serves both
                // message kinds, and the choice between kinds is made only by the ReuseOutMessage
                // overload.
                case "out":
                    if (view == null)
                    {
                        view = _activity.LayoutInflater.Inflate(Resource.Layout.OutMessageLayout, null);
                        CreateOutMessage(view);

                        var eOutMessage = message as EncryptedMessage;
                        if (eOutMessage != null)
                        {
                            ReuseOutMessage(view, eOutMessage);
                        }
                        else
                        {
                            ReuseOutMessage(view, message as DecryptedMessage);
                        }

                    }
                    else
                    {
                        // A recycled outgoing row is refilled only when its MessageIsSet tag is
                        // false; when the tag is true, a new OutMessageLayout is built instead.
                        var isSecured = (bool)view.GetTag(Resource.Id.MessageIsSet);

                        if (!isSecured)
                        {
                            var eOutMessage = message as EncryptedMessage;
                            if (eOutMessage != null)
                            {
                                ReuseOutMessage(view, eOutMessage);
                            }
                            else
                            {
                                ReuseOutMessage(view, message as DecryptedMessage);
                            }
                        }
                        else
                        {
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.OutMessageLayout, null);
                            CreateOutMessage(view);

                            var eOutMessage = message as EncryptedMessage;
                            if (eOutMessage != null)
                            {
                                ReuseOutMessage(view, eOutMessage);
                            }
                            else
                            {
                                ReuseOutMessage(view, message as DecryptedMessage);
                            }
                        }

                    }
                    break;
                // Secure rows share InMessageLayout with incoming rows. An encrypted item gets the
                // secure holder from CreateSecureMessage, while a decrypted item is bound with the
                // plain incoming ReuseInMessage.
                case "secure":
                    if (view == null)
                    {
                        view = _activity.LayoutInflater.Inflate(Resource.Layout.InMessageLayout, null);
                        // On a new view, a decrypted item is bound into the holder built by
                        // CreateSecureMessage, which leaves the audio controls unset but has every
                        // field the decrypted ReuseInMessage uses.
                        CreateSecureMessage(view);

                        if (message as EncryptedMessage != null)
                        {
                            ReuseSecureMessage(view, message as EncryptedMessage);
                        }
                        else
                        {
                            ReuseInMessage(view, message as DecryptedMessage);
                        }
                    }
                    else
                    {
                        // Unlike the "in" case, these locals match their tag ids.
                        var encrypt = (bool)view.GetTag(Resource.Id.MessageIsSet);
                        var secure = (bool)view.GetTag(Resource.Id.MessageIsSecure);
                        var unsecure = (bool)view.GetTag(Resource.Id.MessageIsUnSecure);

                        // There are two ways to reuse a recycled row: an encrypted item when
                        // MessageIsSet and MessageIsSecure are both true, or a decrypted item
                        // without a file name when MessageIsSet and MessageIsUnSecure are both
                        // true. Any other combination rebuilds the row below.
                        if (encrypt && secure && message as EncryptedMessage != null)
                        {
                            ReuseSecureMessage(view, message as EncryptedMessage);
                        }
                        else if (encrypt && unsecure && message as DecryptedMessage != null && string.IsNullOrEmpty(message.FileName))
                        {
                            ReuseInMessage(view, message as DecryptedMessage);
                        }
                        else
                        {
                            // On a rebuild, a decrypted item gets the full incoming holder from
                            // CreateInMessage, unlike the new-view path above.
                            view = _activity.LayoutInflater.Inflate(Resource.Layout.InMessageLayout, null);
                            if (message as EncryptedMessage != null)
                            {
                                CreateSecureMessage(view);
                                ReuseSecureMessage(view, message as EncryptedMessage);
                            }
                            else
                            {
                                CreateInMessage(view, message, false);
                                ReuseInMessage(view, message as DecryptedMessage);
                            }
                        }
                        
                    }
                    break;
            }

            return view;
        }

        /// <summary>
        /// Builds the holder for an encrypted message in the secure box and attaches a tap handler
        /// that swaps the decrypt and trash buttons. It leaves the row tagged as secure and set,
        /// and it doesn't set the MessageIsUnSecure tag.
        /// </summary>
        private void CreateSecureMessage(View view)
        {
            var holder = new ViewHolder(this)
            {
                SubjectLabel = view.FindViewById<TextView>(Resource.Id.subjectLabel),
                TextLabel = view.FindViewById<TextView>(Resource.Id.textLabel),
                DecryptButton = view.FindViewById<ImageButton>(Resource.Id.decryptImageButton),
                TrashButton = view.FindViewById<TrashButton>(Resource.Id.trashImageButton),
                TimeLabel = view.FindViewById<TextView>(Resource.Id.timeLabel),
                ExpirationLabel = view.FindViewById<TextView>(Resource.Id.expireLabel),
                PasswordImage = view.FindViewById<ImageView>(Resource.Id.smallPasswdImage),
                LockPatternImage = view.FindViewById<ImageView>(Resource.Id.smallLockPatternImage),
                LocationImage = view.FindViewById<ImageView>(Resource.Id.smallLocationImage),
                ExpirationImage = view.FindViewById<ImageView>(Resource.Id.smallExpiredImage),
                SmallTrashButton = view.FindViewById<TrashButton>(Resource.Id.SmallTrashButton),
                ForwardButton = view.FindViewById<ImageButton>(Resource.Id.forwardMailButton),
                AddToSecureBagButton = view.FindViewById<ImageButton>(Resource.Id.addToSecureBagButton),
                SecureBagIcon = view.FindViewById<ImageView>(Resource.Id.secureBagIcon),
                FileAttachedIcon = view.FindViewById<ImageView>(Resource.Id.attachedFileIcon),
                ActionButtonLayout = view.FindViewById<RelativeLayout>(Resource.Id.actionButtonLayout)
            };

            // The secure-bag icon is shown only on rows built here.
            holder.SecureBagIcon.Visibility = ViewStates.Visible;

            // This handler stays with the view for as long as it is recycled. It reads the holder
            // from the tag at tap time, so it always acts on whatever message the row shows now.
            view.Click += (sender, args) =>
            {
                _baseAdapter.ViewClicked(view);

                var holder2 = (ViewHolder) view.GetTag(Resource.Id.messageLayoutBase);

                // The buttons are swapped only once ShowProgressBar has created a progress bar and
                // that bar is not visible. Before the first decrypt attempt, ProgressBar is null,
                // so a tap only notifies the base adapter.
                if ((holder2.ProgressBar != null && holder2.ProgressBar.View.Visibility != ViewStates.Visible))
                {
                    if (holder2.DecryptButton.Visibility == ViewStates.Visible)
                    {
                        holder2.TrashButton.Visibility = ViewStates.Visible;
                        holder2.DecryptButton.Visibility = ViewStates.Invisible;
                    }
                    else
                    {
                        holder2.TrashButton.Visibility = ViewStates.Invisible;
                        holder2.DecryptButton.Visibility = ViewStates.Visible;
                    }
                }
            };

            // These tags are what GetView's "secure" branch checks before it reuses this row for
            // another encrypted message.
            view.SetTag(Resource.Id.MessageIsSecure, true);
            view.SetTag(Resource.Id.MessageIsSet, true);
            view.SetTag(Resource.Id.messageLayoutBase, holder);
        }

        /// <summary>
        /// Builds the holder for an incoming row. With isEncrypt true, it wires only the
        /// decrypt/trash toggle. With isEncrypt false, it builds attachment views or audio playback
        /// from the message's download folder and wires the action-button panel, forward and
        /// secure-bag buttons. Since all of this belongs to one message's files, GetView won't
        /// reuse such a row for a decrypted message that has a file name.
        /// </summary>
        private void CreateInMessage(View view, IMessage message, bool isEncrypt)
        {
            var holder = new ViewHolder(this)
            {
                SubjectLabel = view.FindViewById<TextView>(Resource.Id.subjectLabel),
                TextLabel = view.FindViewById<TextView>(Resource.Id.textLabel),
                DecryptButton = view.FindViewById<ImageButton>(Resource.Id.decryptImageButton),
                TrashButton = view.FindViewById<TrashButton>(Resource.Id.trashImageButton),
                TimeLabel = view.FindViewById<TextView>(Resource.Id.timeLabel),
                ExpirationLabel = view.FindViewById<TextView>(Resource.Id.expireLabel),
                PasswordImage = view.FindViewById<ImageView>(Resource.Id.smallPasswdImage),
                LockPatternImage = view.FindViewById<ImageView>(Resource.Id.smallLockPatternImage),
                LocationImage = view.FindViewById<ImageView>(Resource.Id.smallLocationImage),
                ExpirationImage = view.FindViewById<ImageView>(Resource.Id.smallExpiredImage),
                SmallTrashButton = view.FindViewById<TrashButton>(Resource.Id.SmallTrashButton),
                ForwardButton = view.FindViewById<ImageButton>(Resource.Id.forwardMailButton),
                AddToSecureBagButton = view.FindViewById<ImageButton>(Resource.Id.addToSecureBagButton),
                FileAttachedIcon = view.FindViewById<ImageView>(Resource.Id.attachedFileIcon),
                PlayButton = view.FindViewById<ImageButton>(Resource.Id.PlayPauseButton),
                PlayMaxTime = view.FindViewById<TextView>(Resource.Id.MaxTimeLabel),
                PlayProgress = view.FindViewById<ProgressBar>(Resource.Id.PlaybackProgress),
                PlayCurrentTime = view.FindViewById<TextView>(Resource.Id.CurrentTimeLabel),
                ActionButtonLayout = view.FindViewById<RelativeLayout>(Resource.Id.actionButtonLayout)
            };

            // The encrypted path marks the row with MessageIsUnSecure true, and the decrypted path
            // marks it false. GetView uses that tag to tell the two apart when recycling.
            if (isEncrypt)
            {
                // Unlike the secure row's handler, this one also swaps the decrypt and trash
                // buttons while no progress bar exists yet. It still blocks the swap while a
                // progress bar is visible.
                view.Click += (sender, args) =>
                {
                    _baseAdapter.ViewClicked(view);
                    var holder2 = (ViewHolder) view.GetTag(Resource.Id.messageLayoutBase);

                    if ((holder2.ProgressBar != null && holder2.ProgressBar.View.Visibility != ViewStates.Visible) || holder2.ProgressBar == null)
                    {
                        if (holder2.DecryptButton.Visibility == ViewStates.Visible)
                        {
                            holder2.TrashButton.Visibility = ViewStates.Visible;
                            holder2.DecryptButton.Visibility = ViewStates.Invisible;
                        }
                        else
                        {
                            holder2.TrashButton.Visibility = ViewStates.Invisible;
                            holder2.DecryptButton.Visibility = ViewStates.Visible;
                        }
                    }
                };

                view.SetTag(Resource.Id.MessageIsUnSecure, true);
            }
            else
            {
                // Only an exact empty string skips attachment building, so a null FileName also
                // goes down the file path.
                if (message.FileName != string.Empty)
                {
                    // Files are listed from the folder FileManager returns for the Download kind
                    // and this message's Id; each one is either hooked up as audio or shown as an
                    // attachment tile.
                    var folder = new FileManager(FileManager.BelnevikFolder.Download, message.Id);
                    var fileContainer = view.FindViewById<LinearLayout>(Resource.Id.fileScrollLayout);

                    var files = Directory.GetFiles(folder.Folder);
                    foreach (var file in files)
                    {
                        // Files ending in ".3gp" (the check is case-sensitive) are treated as
                        // recorded audio and wired to the holder's single set of Play controls. If
                        // a folder holds more than one, each file attaches its own handlers to
                        // those same controls.
                        if (file.EndsWith(".3gp"))
                        {
                            // The RecordAudio instance is captured by the handlers below, so it
                            // lives as long as the row's views and handlers do.
                            var audio = new RecordAudio { RecordedFile = new FileManager(file, FileManager.BelnevikFolder.Download, message.Id) };
                            // Every audio callback posts its UI update through RunOnUiThread, so
                            // the views are only touched on the UI thread whichever thread raises
                            // the event.
                            audio.MaxTimeChanged += time =>
                            {
                                _activity.RunOnUiThread(() => { holder.PlayMaxTime.Text = time.ToString("mm:ss"); });
                            };
                            audio.CurrentTimeChanged += time =>
                            {
                                _activity.RunOnUiThread(() => { holder.PlayCurrentTime.Text = time.ToString("mm:ss"); });
                            };
                            // The progress value is added to the bar rather than set, so the bar
                            // adds up increments until PlaybackStopped sets it back to 0.
                            audio.PlaybackProgressUpdated += progress =>
                            {
                                _activity.RunOnUiThread(() => { holder.PlayProgress.IncrementProgressBy(progress); });
                            };
                            // On stop, the bar, the play icon and the current-time label go back
                            // to their starting state.
                            audio.PlaybackStopped += () =>
                            {
                                _activity.RunOnUiThread(() => 
                                    { holder.PlayProgress.Progress = 0; holder.PlayButton.SetImageResource(Resource.Drawable.play); holder.PlayCurrentTime.Text = "00:00"; });
                            };

                            // The playback controls are only made visible when an audio file is
                            // found; otherwise they keep whatever visibility the layout gives
                            // them.
                            holder.PlayButton.Visibility = ViewStates.Visible;
                            holder.PlayMaxTime.Visibility = ViewStates.Visible;
                            holder.PlayProgress.Visibility = ViewStates.Visible;
                            holder.PlayCurrentTime.Visibility = ViewStates.Visible;
                            holder.PlayButton.Clickable = true;
                            // The duration label is filled right away from the file, before
                            // MaxTimeChanged has fired.
                            holder.PlayMaxTime.Text = audio.Duration.ToString("mm:ss");


                            // Tapping the button toggles playback on IsPlaying.
                            holder.PlayButton.Click += (sender, args) =>
                                {
                                    // The pause icon is set on every tap, including a tap that
                                    // stops playback; the play icon only comes back from the
                                    // PlaybackStopped handler.
                                    _activity.RunOnUiThread(() => { holder.PlayButton.SetImageResource(Resource.Drawable.pause); });

                                    if (audio.IsPlaying)
                                    {
                                        audio.StopPlayback();
                                    }
                                    else
                                    {
                                        audio.StartPlayback();
                                    }
                                };
                        }
                        else
                        {
                            // Any file that isn't audio gets its own inflated AttachedFileView
                            // tile, which is added to fileScrollLayout.
                            var fileView = _activity.LayoutInflater.Inflate(Resource.Layout.AttachedFileView, null);
                            var image = fileView.FindViewById<ImageView>(Resource.Id.messageImage);
                            var textView = fileView.FindViewById<TextView>(Resource.Id.imageText);

                            // The extension is upper-cased and its dot removed before it is
                            // compared, so "photo.jpeg" gives "JPEG" and "scan.Png" gives "PNG"; a
                            // file with no extension gives an empty string and gets the generic
                            // icon.
                            var ext = System.IO.Path.GetExtension(file).ToUpper().Trim('.');

                            // Image files are shown as a centred thumbnail above their name. The
                            // tile's orientation is switched to vertical, and both children are
                            // centred by editing their LinearLayout parameters.
                            if (ext == "JPG" || ext == "JPEG" || ext == "GIF" || ext == "PNG" || ext == "BMP")
                            {
                                (fileView as LinearLayout).Orientation = Orientation.Vertical;
                                var lp = image.LayoutParameters as LinearLayout.LayoutParams;
                                lp.Gravity = GravityFlags.Center;
                                image.LayoutParameters = lp;

                                var lp2 = textView.LayoutParameters as LinearLayout.LayoutParams;
                                lp2.Gravity = GravityFlags.Center;
                                textView.SetPadding(Utils.Utils.ConvertDpToPixel(5, _activity), Utils.Utils.ConvertDpToPixel(5, _activity), 0, 0);
                                textView.LayoutParameters = lp2;

                                // 200 dp is turned into pixels once, and that value is used both
                                // as the decode limit and as the ImageView's maximum height, so
                                // the bitmap and the view agree on size.
                                var maxHeight = Utils.Utils.ConvertDpToPixel(200, _activity);

                                // The image is decoded with the pixel height limit rather than at
                                // full size.
                                var bitmap = Utility.DecodeFile(file, maxHeight);
                                image.SetImageBitmap(bitmap);
                                image.SetMaxHeight(maxHeight);
                                image.SetScaleType(ImageView.ScaleType.FitCenter);
                            }
                            else
                            {
                                // Other files get an icon chosen by Utils.GetImageForExtension
                                // from the raw extension, dot included.
                                image.SetImageResource(Utils.Utils.GetImageForExtension(System.IO.Path.GetExtension(file)));
                            }
                            textView.Text = System.IO.Path.GetFileName(file);

                            // Tapping a tile opens the file with a viewing app chosen by the
                            // system.
                            fileView.Click += (sender, args) =>
                            {
                                var intent = new Intent();
                                intent.SetAction(Intent.ActionView);
                                // The MIME type is looked up from the lower-cased extension
                                // without its dot, which is the form MimeTypeMap expects.
                                var mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(System.IO.Path.GetExtension(file).ToLower().TrimStart('.'));
                                    var uri = Android.Net.Uri.FromFile(new Java.IO.File(file));

                                intent.SetDataAndType(uri, mimeType);

                                // QueryIntentActivities with MatchDefaultOnly checks that some app
                                // can handle the intent before it is started, since StartActivity
                                // with no handler would throw.
                                var activities =
                                    _activity.PackageManager.QueryIntentActivities(intent,
                                        PackageInfoFlags.MatchDefaultOnly);

                                // When no app can open the file, a short noAppAvailable toast is
                                // shown instead.
                                if (activities.Count > 0)
                                {
                                    _activity.StartActivity(intent);
                                }else {
                                                Toast.MakeText(_activity, _activity.Resources.GetString(Resource.String.noAppAvailable), ToastLength.Short).Show();
                                }
                            };

                            // Each tile is added to the container once, here at creation; the
                            // Reuse methods never rebuild these tiles.
                            fileContainer.AddView(fileView);
                        }
                    }
                }
                else
                {
                    // When there is no file name, the whole attachment strip is collapsed.
                    var fileContainer = view.FindViewById<LinearLayout>(Resource.Id.fileScrollLayout);
                    fileContainer.Visibility = ViewStates.Gone;
                }

                // Tapping a decrypted incoming row notifies the base adapter, then toggles the
                // action-button panel between Visible and Gone and resizes the bubble to suit.
                view.Click += (sender, args) =>
                {
                    _baseAdapter.ViewClicked(view);

                    var holder2 = (ViewHolder) view.GetTag(Resource.Id.messageLayoutBase);
                        // The toggle reads the holder from the tag, while the code below uses the
                        // captured holder. Both refer to the same object, since this view's tag is
                        // never given a different holder.
                        if (holder2.ActionButtonLayout.Visibility == ViewStates.Visible)
                        {
                            holder2.ActionButtonLayout.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            holder2.ActionButtonLayout.Visibility = ViewStates.Visible;
                        }
                    

                    var messageLayout = view.FindViewById<MessageLayout>(Resource.Id.messageLayout);
                    var messageLayoutParams = messageLayout.LayoutParameters;

                    // When the panel opens, the small trash button is shown. If the bubble is
                    // shorter than the panel, it is stretched to MatchParent and the inner
                    // attachedMessageLayout is set to WrapContent.
                    if (holder2.ActionButtonLayout.Visibility == ViewStates.Visible)
                    {
                        holder.SmallTrashButton.Visibility = ViewStates.Visible;
                        // Measure(0, 0) passes an UNSPECIFIED size of 0 for both axes, so
                        // MeasuredHeight is the panel's natural height before it is laid out. For
                        // example, a 60 px bubble next to a 90 px panel gets stretched.
                        holder.ActionButtonLayout.Measure(0, 0);
                        if (messageLayout.Height < holder.ActionButtonLayout.MeasuredHeight)
                        {
                            messageLayoutParams.Height = ViewGroup.LayoutParams.MatchParent;
                            messageLayout.LayoutParameters = messageLayoutParams;

                            var attachMessageLayout = view.FindViewById<RelativeLayout>(Resource.Id.attachedMessageLayout);
                            var attachMessageLayoutParam = attachMessageLayout.LayoutParameters;
                            attachMessageLayoutParam.Height = ViewGroup.LayoutParams.WrapContent;
                            attachMessageLayout.LayoutParameters = attachMessageLayoutParam;
                        }
                    }
                    else
                    {
                        // When the panel closes, the small trash button is hidden and the bubble
                        // goes back to WrapContent. The attachedMessageLayout height set above is
                        // left as it is.
                        holder.SmallTrashButton.Visibility = ViewStates.Invisible;
                        messageLayoutParams.Height = ViewGroup.LayoutParams.WrapContent;
                        messageLayout.LayoutParameters = messageLayoutParams;
                    }
                };

                // The small trash button deletes whatever message the holder shows at the moment
                // it is tapped.
                holder.SmallTrashButton.ClickedEvent += (sender, args) =>
                {
                    TrashButtonPushed(holder.Message);
                };

                // Forwarding opens the new-message dialog with "FWD: " before the subject, the
                // original text and the Id, and null as the last argument.
                holder.ForwardButton.Click += (sender, args) =>
                {
                    (_activity as MessagesActivity).ShowNewMessageDialog("FWD: " + holder.Message.Subject, holder.Message.Text, holder.Message.Id, null);
                };
                // This opens the same dialog with the unchanged subject and the message's Address
                // as the last argument.
                holder.AddToSecureBagButton.Click += (sender, args) =>
                {
                    (_activity as MessagesActivity).ShowNewMessageDialog(holder.Message.Subject, holder.Message.Text, holder.Message.Id, holder.Message.Address);
                };

                // This marks the row as decrypted-incoming, which is one of the conditions
                // GetView's "in" branch checks before reusing it for another decrypted message.
                view.SetTag(Resource.Id.MessageIsUnSecure, false);
            }

            // Both incoming variants end here, so every row from CreateInMessage carries
            // MessageIsSet true and its holder.
            view.SetTag(Resource.Id.MessageIsSet, true);
            view.SetTag(Resource.Id.messageLayoutBase, holder);
        }

        /// <summary>
        /// Builds the smaller holder for outgoing rows: subject, check mark, trash, time and
        /// expiry, with no decrypt or action-button controls. It sets only the MessageIsSecure tag
        /// (false) and the holder.
        /// </summary>
        private void CreateOutMessage(View view)
        {
            var holder = new ViewHolder(this)
            {
                SubjectLabel = view.FindViewById<TextView>(Resource.Id.subjectLabel),
                CheckMarkImage = view.FindViewById<ImageView>(Resource.Id.checkMarkImage),
                TrashButton = view.FindViewById<TrashButton>(Resource.Id.trashImageButton),
                TimeLabel = view.FindViewById<TextView>(Resource.Id.timeLabel),
                ExpirationLabel = view.FindViewById<TextView>(Resource.Id.expireLabel)
            };

            // A tap notifies the base adapter and toggles the trash button between Gone and
            // Visible. ReuseOutMessage starts it as Invisible, so the first tap makes it Visible.
            view.Click += (sender, args) =>
            {
                _baseAdapter.ViewClicked(view);
                var holder2 = (ViewHolder)view.GetTag(Resource.Id.messageLayoutBase);
                holder2.TrashButton.Visibility = holder2.TrashButton.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
              
            };

            // MessageIsSet is not written here, although GetView's "out" branch reads it from
            // recycled rows.
            view.SetTag(Resource.Id.MessageIsSecure, false);
            view.SetTag(Resource.Id.messageLayoutBase, holder);
        }

        /// <summary>
        /// Binds an encrypted message into a secure holder. Only the subject, the lock-type icons
        /// and the attachment icon are shown; text, time and expiry stay hidden until the message
        /// is decrypted.
        /// </summary>
        private void ReuseSecureMessage(View view, EncryptedMessage message)
        {
            // Every Reuse method first lets the base adapter drop this view from its active set
            // before the view is given a different message.
            _baseAdapter.RemoveActiveView(view);

            var holder = (ViewHolder)view.GetTag(Resource.Id.messageLayoutBase);

            // A non-null Message means an earlier Reuse has added a trash handler to this holder.
            // That handler is removed before a new one is added, so one tap doesn't delete through
            // several handlers.
            if (holder.Message != null)
            {
                holder.TrashButton.ClickedEvent -= holder.TrashButton.GetFirstEventHandler;
            }

            // The handlers read holder.Message when they fire, so this assignment is what points
            // them at the new item.
            holder.Message = message;

            if (!string.IsNullOrEmpty(message.Subject) && message.Subject.Length > 0)
            {
                holder.SubjectLabel.Text = message.Subject;
                holder.SubjectLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.SubjectLabel.Visibility = ViewStates.Gone;
            }

            // The action panel always starts collapsed on a freshly bound row.
            holder.ActionButtonLayout.Visibility = ViewStates.Gone;

            holder.FileAttachedIcon.Visibility = string.IsNullOrEmpty(message.FileName) ? ViewStates.Gone : ViewStates.Visible;

            holder.DecryptButton.Visibility = ViewStates.Visible;
            holder.TrashButton.Visibility = ViewStates.Gone;
            // Mode is treated as a flag set. Each of Password, Location and LockPattern picks the
            // selected or deselected icon independently, so a mode holding Password and
            // LockPattern highlights those two and dims the location icon.
            holder.PasswordImage.SetImageDrawable((message.Mode & Message.PasswordType.Password) != 0
                ? _activity.Resources.GetDrawable(Resource.Drawable.passwordIconSelected)
                : _activity.Resources.GetDrawable(Resource.Drawable.passwordIconDeselected));
            holder.LocationImage.SetImageDrawable((message.Mode & Message.PasswordType.Location) != 0
                ? _activity.Resources.GetDrawable(Resource.Drawable.watchIconSelected)
                : _activity.Resources.GetDrawable(Resource.Drawable.watchIconDeselected));
            holder.LockPatternImage.SetImageDrawable((message.Mode & Message.PasswordType.LockPattern) != 0
                ? _activity.Resources.GetDrawable(Resource.Drawable.lockpatternIconSelected)
                : _activity.Resources.GetDrawable(Resource.Drawable.lockpatternIconDeselected));
            // For secure encrypted rows, text, expiry and time are all collapsed, unlike the
            // incoming encrypted binding.
            holder.TextLabel.Visibility = ViewStates.Gone;
            holder.ExpirationLabel.Visibility = ViewStates.Gone;
            holder.TimeLabel.Visibility = ViewStates.Gone;

            // This adds the trash handler that the next Reuse on this holder will remove.
            holder.TrashButton.ClickedEvent += (sender, args) =>
            {
                TrashButtonPushed(holder.Message);
            };
            // The previous click delegate is kept on the holder so that exactly that instance can
            // be detached; detaching a new lambda would have no effect.
            if (holder.DecryptClickHandler != null)
            {
                holder.DecryptButton.Click -= holder.DecryptClickHandler;
            }
            // Decrypting a secure message shows or creates the row's progress bar and passes true
            // as the second argument to DecryptButtonOnClick.
            holder.DecryptClickHandler = (sender, args) =>
            {
                var activity = _activity as MessagesActivity;
                var progressBar = ShowProgressBar(view, holder);
                activity.DecryptButtonOnClick(holder.Message as EncryptedMessage, true, progressBar);
            };

            holder.DecryptButton.Click += holder.DecryptClickHandler;
        }

        /// <summary>
        /// Binds an encrypted incoming message: subject, lock-type icons, time and remaining
        /// expiry, a red or grey background by how close expiry is, and decrypt handlers for both
        /// tap and long press.
        /// </summary>
        private void ReuseInMessage(View view, EncryptedMessage message)
        {
            _baseAdapter.RemoveActiveView(view);

            var holder = (ViewHolder)view.GetTag(Resource.Id.messageLayoutBase);

            if (holder.Message != null)
            {
                holder.TrashButton.ClickedEvent -= holder.TrashButton.GetFirstEventHandler;
            }

            holder.Message = message;
            // Subject is read without a null check here, unlike in ReuseSecureMessage.
            if (message.Subject.Length > 0)
            {
                holder.SubjectLabel.Text = message.Subject;
                holder.SubjectLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.SubjectLabel.Visibility = ViewStates.Gone;
            }

            holder.ActionButtonLayout.Visibility = ViewStates.Gone;

            holder.FileAttachedIcon.Visibility = string.IsNullOrEmpty(message.FileName)
                ? ViewStates.Gone
                : ViewStates.Visible;

            holder.DecryptButton.Visibility = ViewStates.Visible;
            holder.TrashButton.Visibility = ViewStates.Gone;
            holder.PasswordImage.SetImageDrawable((message.Mode & Message.PasswordType.Password) != 0
               ? _activity.Resources.GetDrawable(Resource.Drawable.passwordIconSelected)
               : _activity.Resources.GetDrawable(Resource.Drawable.passwordIconDeselected));
            holder.LocationImage.SetImageDrawable((message.Mode & Message.PasswordType.Location) != 0
                ? _activity.Resources.GetDrawable(Resource.Drawable.watchIconSelected)
                : _activity.Resources.GetDrawable(Resource.Drawable.watchIconDeselected));
            holder.LockPatternImage.SetImageDrawable((message.Mode & Message.PasswordType.LockPattern) != 0
                ? _activity.Resources.GetDrawable(Resource.Drawable.lockpatternIconSelected)
                : _activity.Resources.GetDrawable(Resource.Drawable.lockpatternIconDeselected));
            holder.TextLabel.Visibility = ViewStates.Gone;
            // Time and Expire go through ToDateTime. Time is shown as 24-hour "HH:mm", for example
            // 14:05, and Expire is formatted by ToRemaining.
            holder.TimeLabel.Text = message.Time.ToDateTime().ToString("HH:mm");
            holder.ExpirationLabel.TextFormatted = message.Expire.ToRemaining();

            // The long-press handler is tracked on the holder just like the click handler, so
            // reusing the row never adds a second one.
            if (holder.DecryptLongClickHandler != null)
            {
                holder.DecryptButton.LongClick -= holder.DecryptLongClickHandler;
            }
            // A long press calls DecryptButtonOnClick with true, while a normal tap below passes
            // false; both use the same progress bar.
            holder.DecryptLongClickHandler = (sender, args) =>
            {
                var activity = _activity as MessagesActivity;
                var progressBar = ShowProgressBar(view, holder);
                activity.DecryptButtonOnClick(holder.Message as EncryptedMessage, true, progressBar);
            };

            holder.DecryptButton.LongClick += holder.DecryptLongClickHandler;

            if (holder.DecryptClickHandler != null)
            {
                holder.DecryptButton.Click -= holder.DecryptClickHandler;
            }
            holder.DecryptClickHandler = (sender, args) =>
            {
                var activity = _activity as MessagesActivity;
                var progressBar = ShowProgressBar(view, holder);
                activity.DecryptButtonOnClick(holder.Message as EncryptedMessage, false, progressBar);
            };

            holder.DecryptButton.Click += holder.DecryptClickHandler;

            // This trash handler is removed by the next Reuse on this holder.
            holder.TrashButton.ClickedEvent += (sender, args) =>
            {
                TrashButtonPushed(holder.Message);
            };

            // Expire is turned into a DateTime once and used for the background colour below.
            var expireDate = message.Expire.ToDateTime();

            // Anything that expires within the next 24 hours, or has already expired, gets the red
            // background. For example, an expiry 5 hours from now is earlier than now plus one
            // day, so it is red, while one 3 days away stays grey.
            if (expireDate.Ticks < DateTime.Now.AddDays(1).Ticks)
            {
                var messageLayout = view.FindViewById<MessageLayout>(Resource.Id.messageLayout);
                var arrowLayout = view.FindViewById<TriangleLayout>(Resource.Id.rightArrowLayout);

                // The red uses an alpha of 122 out of 255, so it is drawn roughly half
                // transparent. The bubble and its arrow are given the same colour so they look
                // like one shape.
                messageLayout.BackgroundColor = new Color(236, 29, 35, 122);
                arrowLayout.BackgroundColor = new Color(236, 29, 35, 122);
            }
            else
            {
                var messageLayout = view.FindViewById<MessageLayout>(Resource.Id.messageLayout);
                var arrowLayout = view.FindViewById<TriangleLayout>(Resource.Id.rightArrowLayout);

                // The three-argument Color is fully opaque grey, which also resets a recycled row
                // that was red before.
                messageLayout.BackgroundColor = new Color(221, 221, 221);
                arrowLayout.BackgroundColor = new Color(221, 221, 221);
            }
        }

        /// <summary>
        /// Binds a decrypted message into an incoming or secure holder: subject, text, time and
        /// expiry. The action panel is collapsed, the lock-icon strip hidden, the attachment strip
        /// collapsed when there is no file, and the background is chosen by expiry.
        /// </summary>
        private void ReuseInMessage(View view, DecryptedMessage message)
        {
            _baseAdapter.RemoveActiveView(view);

            var holder = (ViewHolder)view.GetTag(Resource.Id.messageLayoutBase);

            if (holder.Message != null)
            {
                holder.TrashButton.ClickedEvent -= holder.TrashButton.GetFirstEventHandler;
            }

            holder.Message = message;

            if (message.Subject.Length > 0)
            {
                holder.SubjectLabel.Text = message.Subject;
                holder.SubjectLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.SubjectLabel.Visibility = ViewStates.Gone;
            }

            // Text is shown only when non-empty. Like Subject, it is read without a null check.
            if (message.Text.Length > 0)
            {
                holder.TextLabel.Text = message.Text;
                holder.TextLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.TextLabel.Visibility = ViewStates.Gone;
            }

            holder.TimeLabel.Text = message.Time.ToDateTime().ToString("HH:mm");
            // Expiry text is shown only for a positive Expire outside the secure box. Secure-box
            // rows and an Expire of 0 get no expiry label, though the background colour below
            // still depends on Expire.
            if (message.Expire > 0 && message.Box != "secure")
            {
                holder.ExpirationLabel.TextFormatted = message.Expire.ToRemaining();
                holder.ExpirationLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.ExpirationLabel.Visibility = ViewStates.Gone;
            }

            // The secure-bag button is hidden for messages already in the secure box.
            holder.AddToSecureBagButton.Visibility = message.Box == "secure" ? ViewStates.Gone : ViewStates.Visible;
            
            holder.ActionButtonLayout.Visibility = ViewStates.Gone;
            // The small trash button is made invisible rather than gone, so it still takes up its
            // space while the panel is closed.
            holder.SmallTrashButton.Visibility = ViewStates.Invisible;

            // The password, pattern and location icons only make sense before decrypting, so their
            // strip is hidden.
            var iconLayout = view.FindViewById<LinearLayout>(Resource.Id.smallIconLayout);
            
            iconLayout.Visibility = ViewStates.Gone;

            // This handler reacts to the large trash button. The small one has its own handler
            // from CreateInMessage, which stays attached for the life of the view.
            holder.TrashButton.ClickedEvent += (sender, args) =>
            {
                TrashButtonPushed(holder.Message);
            };
            var expireDate = message.Expire.ToDateTime();

            if (expireDate.Ticks < DateTime.Now.AddDays(1).Ticks)
            {
                var messageLayout = view.FindViewById<MessageLayout>(Resource.Id.messageLayout);
                var arrowLayout = view.FindViewById<TriangleLayout>(Resource.Id.rightArrowLayout);

                messageLayout.BackgroundColor = new Color(236, 29, 35, 122);
                arrowLayout.BackgroundColor = new Color(236, 29, 35, 122);
            }
            else
            {
                var messageLayout = view.FindViewById<MessageLayout>(Resource.Id.messageLayout);
                var arrowLayout = view.FindViewById<TriangleLayout>(Resource.Id.rightArrowLayout);

                messageLayout.BackgroundColor = new Color(221, 221, 221);
                arrowLayout.BackgroundColor = new Color(221, 221, 221);
            }
            // The strip is only collapsed here, never shown. A row with files is always built
            // fresh by CreateInMessage, so its strip keeps the visibility it got there.
            if (string.IsNullOrEmpty(message.FileName))
            {
                var fileViewLayout = view.FindViewById<LinearLayout>(Resource.Id.fileScrollLayout);
                fileViewLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Binds a decrypted outgoing message: subject, an always-visible check mark, time,
        /// remaining expiry, an invisible trash button and the expiry-based background.
        /// </summary>
        public void ReuseOutMessage(View view, DecryptedMessage message)
        {
            _baseAdapter.RemoveActiveView(view);

            var holder = (ViewHolder)view.GetTag(Resource.Id.messageLayoutBase);

            if (holder.Message != null)
            {
                holder.TrashButton.ClickedEvent -= holder.TrashButton.GetFirstEventHandler;
            }

            holder.Message = message;
            if (message.Subject.Length > 0)
            {
                holder.SubjectLabel.Text = message.Subject;
                holder.SubjectLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.SubjectLabel.Visibility = ViewStates.Gone;
            }

            // A decrypted outgoing row always shows the check mark, unlike the encrypted overload
            // below.
            holder.CheckMarkImage.Visibility = ViewStates.Visible;

            holder.TimeLabel.Text = message.Time.ToDateTime().ToString("HH:mm");
            holder.ExpirationLabel.TextFormatted = message.Expire.ToRemaining();

            // The trash button starts Invisible, and the CreateOutMessage tap handler toggles it.
            holder.TrashButton.Visibility = ViewStates.Invisible;
            holder.TrashButton.ClickedEvent += (sender, args) =>
            {
                TrashButtonPushed(holder.Message);
            };

            // This uses the same rule as the incoming rows: red when expiry is less than one day
            // away, grey otherwise.
            var expireDate = message.Expire.ToDateTime();

            if (expireDate.Ticks < DateTime.Now.AddDays(1).Ticks)
            {
                var messageLayout = view.FindViewById<MessageLayout>(Resource.Id.messageLayout);
                var arrowLayout = view.FindViewById<TriangleLayout>(Resource.Id.rightArrowLayout);

                messageLayout.BackgroundColor = new Color(236, 29, 35, 122);
                arrowLayout.BackgroundColor = new Color(236, 29, 35, 122);
            }
            else
            {
                var messageLayout = view.FindViewById<MessageLayout>(Resource.Id.messageLayout);
                var arrowLayout = view.FindViewById<TriangleLayout>(Resource.Id.rightArrowLayout);

                messageLayout.BackgroundColor = new Color(221, 221, 221);
                arrowLayout.BackgroundColor = new Color(221, 221, 221);
            }
        }

        /// <summary>
        /// Binds an encrypted outgoing message in the same way as the decrypted overload, except
        /// that the check mark depends on Download.
        /// </summary>
        public void ReuseOutMessage(View view, EncryptedMessage message)
        {
            _baseAdapter.RemoveActiveView(view);

            var holder = (ViewHolder)view.GetTag(Resource.Id.messageLayoutBase);

            if (holder.Message != null)
            {
                holder.TrashButton.ClickedEvent -= holder.TrashButton.GetFirstEventHandler;
            }

            holder.Message = message;
            if (message.Subject.Length > 0)
            {
                holder.SubjectLabel.Text = message.Subject;
                holder.SubjectLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                holder.SubjectLabel.Visibility = ViewStates.Gone;
            }

            // The check mark is shown only when Download has a value, whatever that value is.
            if (!message.Download.HasValue)
            {
                holder.CheckMarkImage.Visibility = ViewStates.Gone;
            }
            else
            {
                holder.CheckMarkImage.Visibility = ViewStates.Visible;
            }

            holder.TimeLabel.Text = message.Time.ToDateTime().ToString("HH:mm");
            holder.ExpirationLabel.TextFormatted = message.Expire.ToRemaining();

            holder.TrashButton.Visibility = ViewStates.Invisible;
            holder.TrashButton.ClickedEvent += (sender, args) =>
            {
                TrashButtonPushed(holder.Message);
            };

            var expireDate = message.Expire.ToDateTime();

            if (expireDate.Ticks < DateTime.Now.AddDays(1).Ticks)
            {
                var messageLayout = view.FindViewById<MessageLayout>(Resource.Id.messageLayout);
                var arrowLayout = view.FindViewById<TriangleLayout>(Resource.Id.rightArrowLayout);

                messageLayout.BackgroundColor = new Color(236, 29, 35, 122);
                arrowLayout.BackgroundColor = new Color(236, 29, 35, 122);
            }
            else
            {
                var messageLayout = view.FindViewById<MessageLayout>(Resource.Id.messageLayout);
                var arrowLayout = view.FindViewById<TriangleLayout>(Resource.Id.rightArrowLayout);

                messageLayout.BackgroundColor = new Color(221, 221, 221);
                arrowLayout.BackgroundColor = new Color(221, 221, 221);
            }
        }

        /// <summary>
        /// Creates the row's ProgressBarView on first use and returns the same one afterwards, so
        /// repeated decrypt attempts don't stack bars in progressLayout.
        /// </summary>
        private ProgressBarView ShowProgressBar(View view, ViewHolder holder)
        {
            ProgressBarView bar;
            // The bar is created lazily: one ProgressBarView per holder, added once to the row's
            // progressLayout and stored on the holder, which the tap handlers read.
            if (holder.ProgressBar == null)
            {
                var barLayout = view.FindViewById<LinearLayout>(Resource.Id.progressLayout);
                bar = new ProgressBarView(_activity, view);
                barLayout.AddView(bar.View);
                holder.ProgressBar = bar;
                // While the bar is visible the decrypt button is hidden, and it comes back when
                // the bar hides, so the user can't start a second decrypt during the first.
                var barVisibilityEvent = new ProgressBarView.VisibilityChangedEvent(visible =>
                {
                    holder.DecryptButton.Visibility = visible ? ViewStates.Invisible : ViewStates.Visible;
                });
                bar.VisibilityChanged += barVisibilityEvent;
            }
            else
            {
                // On later calls the stored bar is returned unchanged, and its visibility handler
                // is already attached.
                bar = holder.ProgressBar;
            }

            return bar;
        }
        
        /// <summary>
        /// Removes the message from this adapter, asks the base adapter to redraw, then queues a
        /// DeleteCommand carrying the "sesid" preference value.
        /// </summary>
        private void TrashButtonPushed(IMessage message)
        {
            // The list is updated before the command is handed to the invoker, so the row
            // disappears without waiting on the delete.
            this.Remove(message);
            _baseAdapter.NotifyDataSetChanged();

            // A new SharedPreferences is made for this read, and "sesid" is the key used to get
            // the session value passed to DeleteCommand.
            var sharedPreferences = new Session.SharedPreferences(_activity);
            var sId = sharedPreferences["sesid"];
            this._invoker.Put(new DeleteCommand(sId, message));
        }

        /// <summary>
        /// Keeps a row's child views, its current message and the delegates that must be detached
        /// on reuse. It derives from Java.Lang.Object because View.SetTag only accepts Java
        /// objects.
        /// </summary>
        public class ViewHolder : Object
        {
            /// <summary>
            /// The message now shown in the row. It is null until the first Reuse call, and the
            /// Reuse methods use that to decide whether an old trash handler needs removing.
            /// </summary>
            public IMessage Message { get; set; }

            public TextView SubjectLabel { get; set; }
            public TextView TextLabel { get; set; }
            public TextView TimeLabel { get; set; }
            public TextView ExpirationLabel { get; set; }
            public ImageView PasswordImage { get; set; }
            public ImageView LockPatternImage { get; set; }
            public ImageView LocationImage { get; set; }
            public ImageView ExpirationImage { get; set; }
            public ImageView CheckMarkImage { get; set; }
            public ImageView SecureBagIcon { get; set; }
            public ImageView FileAttachedIcon { get; set; }

            public ImageButton DecryptButton { get; set; }
            public TrashButton TrashButton { get; set; }
            public RelativeLayout ActionButtonLayout { get; set; }
            public ImageButton ForwardButton { get; set; }
            public ImageButton AddToSecureBagButton { get; set; }
            public TrashButton SmallTrashButton { get; set; }

            /// <summary>
            /// Set only by the constructor.
            /// </summary>
            public MessageAdapter Adapter { get; private set; }
            /// <summary>
            /// The click delegate currently attached to DecryptButton, kept so the next Reuse can
            /// remove that exact instance.
            /// </summary>
            public EventHandler DecryptClickHandler { get; set; }
            /// <summary>
            /// The long-press delegate currently attached to DecryptButton, kept for the same
            /// reason; only the encrypted incoming binding sets it.
            /// </summary>
            public EventHandler<View.LongClickEventArgs> DecryptLongClickHandler { get; set; }

            /// <summary>
            /// Null until ShowProgressBar first runs for this row; the tap handlers check it before
            /// swapping the decrypt and trash buttons.
            /// </summary>
            public ProgressBarView ProgressBar { get; set; }

            /// <summary>
            /// The audio controls are filled in only by CreateInMessage and are wired only when the
            /// message folder holds a ".3gp" file.
            /// </summary>
            public ImageButton PlayButton { get; set; }
            public ProgressBar PlayProgress { get; set; }
            public TextView PlayCurrentTime { get; set; }
            public TextView PlayMaxTime { get; set; }

            public ViewHolder(MessageAdapter adapter)
            {
                Adapter = adapter;
            }
        }
            
    }
}
