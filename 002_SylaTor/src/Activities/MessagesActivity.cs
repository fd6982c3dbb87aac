/*
 * Shows the message list for the selected address by merging stored encrypted and decrypted
 * messages, sorting them newest first and grouping them by date, and runs the steps that turn an
 * encrypted message into a decrypted one. Work is queued on an Invoker, and
 * InvokerOnCommandFinished passes each finished command's result on to the next command according
 * to its CommandType. ModelOnPropertyChanged reacts to changes in the shared MessagesModel. One
 * message is decrypted at a time, taken from the head of _messagesToDecrypt. Its password,
 * location and lock pattern answers come back from other activities through SharedPreferences,
 * read in OnResume, and CancelDecryption resets this state and starts the next queued message. A
 * sign-in check runs on create and on a new intent, and a positive result triggers the first
 * reload.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Android.Widget;
using Java.Lang;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using SylaTor.Adapters;
using SylaTor.Models;
using SylaTor.Utils;
using SylaTor.Views;
using Action = System.Action;
using Boolean = Java.Lang.Boolean;
using Convert = System.Convert;
using DateTime = System.DateTime;

namespace SylaTor.Activities
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using System.IO;
  using System.Linq;

  using Android.Content.PM;
  using Android.Util;
  using Android.Views;

  using RentaTec.Command;
  using RentaTec.Utils.Xml;

  using SylaTor.Session;

  using Xml = RentaTec.Utils.Xml.Xml;

  /// <summary>
  /// The intent filter lets other apps share an image into this activity; OnCreate picks up the
  /// shared stream from the SEND intent's extras.
  /// </summary>
  [Activity(
    Label = "Messages",
    WindowSoftInputMode = SoftInput.StateHidden,
    ScreenOrientation = ScreenOrientation.Portrait)]
  [IntentFilter(
    new[] { "android.intent.action.SEND" },
    Categories = new[] { "android.intent.category.DEFAULT" },
    DataMimeType = "image/*",
    Label = "Belnevik")]
  public class MessagesActivity : HideKeyboardListActivity, ILocationListener
  {
    // Request code for the gallery chooser; OnActivityResult only handles results carrying this
    // code.
    private readonly int PICK_IMAGE = 1;
    // Holds all per-screen state: session id, address, filter, the message list, and the fields of
    // the decryption currently in progress.
    private MessagesModel _model;
    private SharedPreferences _preferences;
    // Runs queued commands and reports each result to InvokerOnCommandFinished, where the
    // CommandType decides the next step.
    private Invoker _invoker;
    private Database _database;
    private MessageHeaderView _header;
    private System.Timers.Timer _timer;
    // Points at the downloaded info file while the DownloadInfo result is being read; that file is
    // deleted once it has been parsed.
    private FileManager _infoFile;
    private PullToRefreshListView _pullToRefresh;
    private SeparatedMessageAdapter _adapter;
    private View _addressee;
    // Composer docked in the layout; it is used whenever no pop-up composer is open.
    private MessageDialogView _newMessageBottom;
    // Non-null only while the dialog from ShowNewMessageDialog is open; OnResume and StartFile
    // then prefer it over the docked composer.
    private MessageDialogView _newMessagePopUp;
    
    // Pending decryptions in click order; index 0 is the one running, and CancelDecryption removes
    // it and invokes the next.
    private IList<Action> _messagesToDecrypt;

    protected override void OnCreate(Bundle savedInstanceState)
    {
      base.OnCreate(savedInstanceState);

      // FLAG_SECURE keeps the window out of screenshots and off non-secure displays.
      Window.AddFlags(WindowManagerFlags.Secure);

      SetContentView(Resource.Layout.Messages);
      // Zero animation ids turn off the enter and exit transition.
      OverridePendingTransition(0, 0);

      _database = Database.Singleton;
      _preferences = new SharedPreferences(this);

      _model = new MessagesModel();
      _model.PropertyChanged += ModelOnPropertyChanged;

      _invoker = new Invoker();
      _invoker.CommandFinished += InvokerOnCommandFinished;

      _messagesToDecrypt = new List<Action>();

      _model.SesId = _preferences["sesid"];

      // Without a stored session id or a loaded contacts singleton the user is sent to sign in;
      // the return keeps the rest of setup from running on a finishing activity.
      if (string.IsNullOrEmpty(_model.SesId) || RentaTec.DataAccessLayer.Contacts.GetSingleton() == null)
      {
        StartActivity(typeof(SignInActivity));
        Finish();
        return;
      }

      // Get contact for showing
      var address = _preferences["address"];

      // An "address" extra, as sent from a notification, overrides the address stored in
      // preferences.
      var addr = string.Empty;
      if (Intent.Extras != null)
      {
        addr = Intent.Extras.GetString("address");
      }

      if (!string.IsNullOrEmpty(addr))
      {
        address = addr;
      }

      // Get filter for messages
      var filter = _preferences["filter"];
      // The filter is read once and then removed, so it applies only to this launch.
      if (!string.IsNullOrEmpty(filter))
      {
        _preferences.Remove("filter");
      }

      Utility.FilterType filterType;
      // When filter is null or doesn't match a member name, TryParse fails and sets filterType to
      // the enum's default value.
      Enum.TryParse(filter, out filterType);

      _model.FilterType = filterType;

      _header = new MessageHeaderView(this);

      _newMessageBottom = new MessageDialogView(this, _model, _header);
      _newMessageBottom.SendingFinished += Reload;
      // Inserted at child index 1 of the top layout with a layout weight of 0.1.
      FindViewById<ViewGroup>(Resource.Id.MessagesTopLayout).AddView(_newMessageBottom.View, 1, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 0.1f));

      // Set messages list
      _pullToRefresh = ListView as PullToRefreshListView;
      if (_pullToRefresh != null)
      {
        // Set listener
        var listener = new RefreshListener(this);
        _pullToRefresh.SetOnRefreshListener(listener);

        _pullToRefresh.ItemsCanFocus = true;
        // With a known address the header shows that contact's details; otherwise it shows a
        // drop-down of contact names narrowed by the current FilterType.
        _addressee = !string.IsNullOrEmpty(address) ? _header.SetElementsForDetails((address ?? string.Empty).ToLower()) : _header.SetElementsForDetails(new DropDownListAdapter(this, Resource.Layout.ListDropDown1, Resource.Id.TextView1, RentaTec.DataAccessLayer.Contacts.GetSingleton().GetNames(_model.FilterType)));
        _pullToRefresh.AddHeaderView(_addressee);

        var footer = LayoutInflater.Inflate(Resource.Layout.MessagesFooter, null);
        // The footer is added but invisible, so it keeps its space in the list without showing
        // content.
        footer.Visibility = ViewStates.Invisible;
        _pullToRefresh.AddFooterView(footer);
      }

      // If activity started from notification
      if (!string.IsNullOrEmpty(addr))
      {
        _model.Address = addr;
      }
      else
      {
        // The model's Address change is handled by ModelOnPropertyChanged, which loads the
        // messages and sets the list adapter, so this runs after the header and footer are
        // attached.
        _model.Address = _preferences["address"] == null ? null : _preferences["address"].ToLower();
      }

      // Drops keys left over from earlier composing or decryption so they don't leak into this
      // session.
      ClearPreferences();

      // A shared image arrives as a content Uri in EXTRA_STREAM and is copied or resolved into a
      // file path by TryToAddFile.
      if (Intent.Action == Intent.ActionSend && Intent.Extras.ContainsKey(Intent.ExtraStream))
      {
        TryToAddFile((Android.Net.Uri)Intent.Extras.GetParcelable(Intent.ExtraStream), Intent.Type);
      }

      var notificationManager = GetSystemService(NotificationService) as NotificationManager;
      // A missing "notifid" converts to 0 and the loop is skipped; with "3" the notifications
      // tagged with the package name plus address and ids 0, 1 and 2 are cancelled.
      var id = Convert.ToInt32(_preferences["notifid"]);
      for (var i = 0; i < id; i++)
      {
        // cancel notification
        notificationManager.Cancel(Application.Context.PackageName + address, i);
      }

      // The result arrives as CheckIfSignedIn in InvokerOnCommandFinished, which either goes to
      // the start screen or calls Reload.
      _invoker.Put(new CheckIfSignedInCommand());
    }
    
    // Unsubscribes the push handler added in OnResume, so a paused activity doesn't start reloads.
    protected override void OnPause()
    {
      base.OnPause();
      _preferences.Remove("address");
      Utils.Utils.PushNotificationReceived -= Reload;
    }

    // Reuses the activity for a new intent: builds a fresh model and decryption queue but keeps
    // the same invoker, header view and composers.
    protected override void OnNewIntent(Intent intent)
    {
      base.OnNewIntent(intent);
      _model = new MessagesModel();
      _model.PropertyChanged += ModelOnPropertyChanged;
      _messagesToDecrypt = new List<Action>();

      _model.SesId = _preferences["sesid"];

      if (string.IsNullOrEmpty(_model.SesId) || RentaTec.DataAccessLayer.Contacts.GetSingleton() == null)
      {
        StartActivity(typeof(SignInActivity));
        Finish();
        return;
      }

      // Get contact for showing
      var address = string.Empty;
      if (intent.Extras != null)
      {
        address = intent.Extras.GetString("address");
      }

      // A new intent always resets the filter to All instead of reading the stored filter.
      _model.FilterType = Utility.FilterType.All;

      _pullToRefresh = ListView as PullToRefreshListView;
      if (_pullToRefresh != null)
      {
        // The adapter is detached before the header is swapped; setting Address below rebuilds the
        // adapter through ModelOnPropertyChanged.
        _pullToRefresh.Adapter = null;

        _pullToRefresh.RemoveHeaderView(_addressee);

        _addressee = !string.IsNullOrEmpty(address) ? _header.SetElementsForDetails((address ?? string.Empty).ToLower()) : _header.SetElementsForDetails(new DropDownListAdapter(this, Resource.Layout.ListDropDown1, Resource.Id.TextView1, RentaTec.DataAccessLayer.Contacts.GetSingleton().GetNames(_model.FilterType)));
        _pullToRefresh.AddHeaderView(_addressee);
      }

      // Only the intent extra counts here; without one the address is an empty string.
      _model.Address = address;

      ClearPreferences();

      var notificationManager = GetSystemService(NotificationService) as NotificationManager;
      var id = Convert.ToInt32(_preferences["notifid"]);
      for (var i = 0; i < id; i++)
      {
        // cancel notification
        notificationManager.Cancel(Application.Context.PackageName + address, i);
      }

      _invoker.Put(new CheckIfSignedInCommand());
    }

    // Reads answers written by the decryption activities: a missing key means no answer yet, an
    // empty string means the user cancelled, and any other value is passed to the model, whose
    // change handler continues ShowNextDecryption.
    protected override void OnResume()
    {
      base.OnResume();

      var messagePassword = _preferences["password_decrypt"];
      if (messagePassword != null)
      {
        // Each key is removed once read, so the same answer isn't applied twice on a later resume.
        _preferences.Remove("password_decrypt");
        if (messagePassword == string.Empty)
        {
          CancelDecryption();
        }
        else
        {
          _model.PasswordDecrypt = messagePassword;
        }
      }

      var messageLockPattern = _preferences["lockpattern_decrypt"];
      if (messageLockPattern != null)
      {
        _preferences.Remove("lockpattern_decrypt");
        if (messageLockPattern == string.Empty)
        {
          CancelDecryption();
        }
        else
        {
          // Java's parseBoolean yields true only for "true", ignoring case; any other text becomes
          // false, which ShowNextDecryption reports as a failed lock pattern.
          _model.LockpatternDecrypt = Java.Lang.Boolean.ParseBoolean(messageLockPattern);
        }
      }

      // Only the active composer rereads its preferences, such as options chosen in the password,
      // map or file activities.
      if (_newMessagePopUp != null)
      {
        _newMessagePopUp.CheckPreferences();
      }
      else
      {
        _newMessageBottom.CheckPreferences();
      }

      Utils.Utils.PushNotificationReceived += Reload;
    }

    // Leaves only when the docked composer allows it; before leaving it cancels the running
    // decryption, detaches handlers and empties the queue so no queued decryption starts later.
    public override void OnBackPressed()
    {
      if (_newMessageBottom.CanGoBack())
      {
        CancelDecryption();

        Utils.Utils.PushNotificationReceived -= Reload;
        _invoker.ProgressChanged -= InvokerOnProgressChanged;
        _invoker.CommandFinished -= InvokerOnCommandFinished;
        _messagesToDecrypt.Clear();

        base.OnBackPressed();
      }
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      ClearPreferences();
    }

    // Removes the composer option keys and any unread decryption answers.
    private void ClearPreferences()
    {
      _preferences.Remove("password");
      _preferences.Remove("date");
      _preferences.Remove("lockpattern");
      _preferences.Remove("location");

      // if decryption was cancelled
      _preferences.Remove("password_decrypt");
      _preferences.Remove("lockpattern_decrypt");
      _preferences.Remove("lockpattern_decrypt_in");
    }

    // Queues a ReloadCommand unless the invoker reports a reload, refresh or expire command as
    // active, which keeps pull-to-refresh and push notifications from stacking duplicate reloads.
    private void Reload()
    {
      if (
        !_invoker.IsCommandActive(new ReloadCommand(_model.SesId))
        && !_invoker.IsCommandActive(new RefreshCommand(null, 0))
        && !_invoker.IsCommandActive(new ExpiredCommand()))
      {
        _invoker.Put(new ReloadCommand(_model.SesId));
      }
    }

    // Turns a content Uri into a local path for the docked composer. It first tries the media Data
    // column; if that is empty it copies the stream into the cache folder; if the query returns no
    // row it falls back to the Uri's own path.
    private void TryToAddFile(Android.Net.Uri uri, string dataType = "")
    {
      var project = new[] { Android.Provider.MediaStore.Images.Media.InterfaceConsts.Data };

      var cursor = ContentResolver.Query(uri, project, null, null, null);
      if (cursor != null && cursor.MoveToFirst())
      {
        var columnIndex = cursor.GetColumnIndexOrThrow(Android.Provider.MediaStore.Images.Media.InterfaceConsts.Data);
        var file = cursor.GetString(columnIndex);
        if (string.IsNullOrEmpty(file))
        {
          // "_display_name" is the OpenableColumns display-name column; a failure here only leaves
          // fileName empty.
          var selectedFileColumns = new[] { "_display_name" };
          var cursorName = ContentResolver.Query(uri, selectedFileColumns, null, null, null);
          var fileName = string.Empty;
          try
          {
            cursorName.MoveToFirst();
            fileName = DisplayFileName(cursorName.GetString(0));
            cursorName.Close();
          }
          catch (Exception)
          {
            // Doesn't matter. Problem with resolver.
          }

          var extension = MimeTypeMap.Singleton.GetExtensionFromMimeType(dataType);
          // The copy needs either a known extension for the MIME type or at least a type/subtype
          // string to take the extension from.
          if (!string.IsNullOrEmpty(extension) || (dataType ?? string.Empty).Contains("/"))
          {
            var dataExtension = MimeTypeMap.Singleton.GetExtensionFromMimeType(dataType);
            if (string.IsNullOrEmpty(dataExtension) && dataType.Contains("/"))
            {
              // With no mapped extension the subtype is used, e.g. "image/heic" gives "heic".
              dataExtension = dataType.Substring(dataType.IndexOf("/") + 1);
            }

            // Without a display name the file is named from the current time, e.g. 05 March 2024
            // at 14:07:09 gives "05032024020709.heic", because hh is the 12-hour field.
            var tempFile = new FileManager(string.IsNullOrEmpty(fileName) ? DateTime.Now.ToString("ddMMyyyyhhmmss") + "." + dataExtension : fileName, FileManager.BelnevikFolder.Cache);
            using (var inputStream = ContentResolver.OpenInputStream(uri))
            using (var outputStream = new FileStream(tempFile.FullPath, FileMode.CreateNew, FileAccess.Write))
            {
              inputStream.CopyTo(outputStream);
            }

            file = tempFile.FullPath;
          }
          else
          {
            // For an unknown type a toast is shown and the cursor is closed here, since the return
            // skips the close at the end.
            Toast.MakeText(this, Resources.GetString(Resource.String.unknown), ToastLength.Short).Show();
            cursor.Close();
            return;
          }
        }

        _newMessageBottom.TryToAddFile(file);
      }
      else
      {
        _newMessageBottom.TryToAddFile(uri.Path);
      }

      if (cursor != null)
      {
        cursor.Close();
      }
    }

    // Keeps only the last path segment, e.g. "a/b/photo.jpg" gives "photo.jpg"; "." and ".."
    // become empty so the caller falls back to a timestamp name.
    private static string DisplayFileName(string name)
    {
      var fileName = Path.GetFileName(name ?? string.Empty);
      return fileName == "." || fileName == ".." ? string.Empty : fileName;
    }

    // Opens a composer in a dialog for the given subject, text, id and optional virtual address.
    // Cancelling clears _newMessagePopUp; finishing a send dismisses the dialog, clears it and
    // reloads the list.
    public void ShowNewMessageDialog(string subject, string text, int id, string virtualAddress = null)
    {
      _newMessagePopUp = new MessageDialogView(this, virtualAddress, subject, text, id, _model);
      var dialog = new Dialog(this, Resource.Style.DialogTheme);
      dialog.SetContentView(_newMessagePopUp.View);
      dialog.SetCanceledOnTouchOutside(true);
      dialog.Show();
      dialog.CancelEvent += (sender, args) => _newMessagePopUp = null;
      _newMessagePopUp.SendingFinished += () =>
      {
        dialog.Dismiss();
        _newMessagePopUp = null;
        Reload();
      };
    }

    // The progress helpers do nothing when no decryption has set a progress bar on the model.
    private void SetProgressBarMessage(string message)
    {
      if (_model.ProgressBar != null)
      {
        _model.ProgressBar.SetProgressBarHeader(message);
      }
    }

    private void HideProgressBar()
    {
      if (_model.ProgressBar != null)
      {
        _model.ProgressBar.SetProgressBarVisibile(false);
      }
    }

    private void InvokerOnProgressChanged(object sender, ProgressChangedEventArgs progressChangedEventArgs)
    {
      if (_model.ProgressBar != null)
      {
        _model.ProgressBar.SetProgress(progressChangedEventArgs.ProgressPercentage);
      }
    }
    #region Decryption

    // Starts the decryption only when no message is in progress; setting _model.Message then
    // drives the "Message" case of ModelOnPropertyChanged. Progress events are attached only when
    // a progress bar is given, and CancelDecryption detaches them.
    private void Decrypt(RentaTec.DataLayer.EncryptedMessage message, bool isTemporary, ProgressBarView progressBar)
    {
      if (_model.Message == null)
      {
        if (progressBar != null)
        {
          _invoker.ProgressChanged += InvokerOnProgressChanged;
          _model.ProgressBar = progressBar;
          SetProgressBarMessage(Resources.GetString(Resource.String.progress_pull_from_server));
        }
        _model.Message = message;
        _model.IsTemporary = isTemporary;
        _model.IsEncrypt = false;
      }
    }

    // A message whose mode includes the Decrypted flag is refused with an error. Otherwise the
    // call is queued and the head of the queue is invoked: if another message is still decrypting,
    // its Decrypt call returns without effect because _model.Message is set, and the new entry
    // waits for CancelDecryption.
    public void DecryptButtonOnClick(RentaTec.DataLayer.EncryptedMessage message, bool isTemporary, ProgressBarView progressBar)
    {
      // Check if haven't access rights
      if ((message.Mode & CryptoMode.Decrypted) == CryptoMode.Decrypted)
      {
        ShowError(Resources.GetString(Resource.String.message_can_not_decrypt));
        progressBar.SetProgressBarVisibile(false);
      }
      else
      {
        _messagesToDecrypt.Add(() => Decrypt(message, isTemporary, progressBar));
        progressBar.SetProgressBarHeader(Resources.GetString(Resource.String.progress_pull_from_server));
        progressBar.SetProgressBarVisibile(true);
        _messagesToDecrypt[0]();
      }
    }

    #region Location Manager

    // Accepts a last known fix newer than 900,000 ms (15 × 60 × 1000) and checks it at once;
    // otherwise it registers this activity for updates, and OnLocationChanged receives the next
    // fix.
    private void CheckLocation(Location location, string provider, LocationManager manager)
    {
      // Provider enabled and location didn't change more than 15 minuts
      if (location != null && location.Time > JavaSystem.CurrentTimeMillis() - 15 * 60 * 1000)
      {
        OnLocationChanged(location);
      }
      else
      {
        manager.RequestLocationUpdates(provider, -1, -1, this);
      }
    }

    #endregion

    // Asks for one missing factor per call, in this order: password, location, lock pattern. Each
    // answer sets a model property whose change handler calls back here, so repeated calls walk
    // through the factors until the final branch decrypts or cancels.
    private void ShowNextDecryption()
    {
      // Password decryption
      if (_model.InfoXml.CryptKey && string.IsNullOrEmpty(_model.PasswordDecrypt))
      {
        StartActivity(typeof(PasswordDecryptionActivity));
      }
      // Location decryption
      else if (_model.InfoXml.Location != null && _model.LocationDecrypt == null)
      {
        var manager = GetSystemService(LocationService) as LocationManager;
        // The network provider is tried before GPS; with both off the user is asked to open
        // location settings.
        if (manager.IsProviderEnabled(LocationManager.NetworkProvider))
        {
          CheckLocation(manager.GetLastKnownLocation(LocationManager.NetworkProvider), LocationManager.NetworkProvider, manager);
        }
        else if (manager.IsProviderEnabled(LocationManager.GpsProvider))
        {
          CheckLocation(manager.GetLastKnownLocation(LocationManager.GpsProvider), LocationManager.GpsProvider, manager);
        }
        else
        {
          var alertBuilder = new AlertDialog.Builder(this);
          alertBuilder.SetTitle(Resources.GetString(Resource.String.information));
          alertBuilder.SetMessage(Resources.GetString(Resource.String.location_service_disabled_information));
          // Opening settings cancels the current decryption, so the message must be tapped again
          // afterwards.
          alertBuilder.SetPositiveButton(Resources.GetString(Resource.String.enable_location_service), (sender, args) =>
          {
            CancelDecryption();
            var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            StartActivity(intent);
          });
          alertBuilder.SetNegativeButton(Resources.GetString(Resource.String.cancel), (sender, args) => (sender as AlertDialog).Dismiss());
          var alert = alertBuilder.Create();
          alert.Show();
        }
      }
      // LockPattern decryption
      else if (_model.InfoXml.LockPattern != null && _model.LockpatternDecrypt == null)
      {
        // The stored pattern is converted to a number and passed through preferences to the lock
        // pattern activity, which answers through "lockpattern_decrypt".
        _preferences["lockpattern_decrypt_in"] = LockPatternModel.ConvertToUlong(_model.InfoXml.LockPattern).ToString();
        StartActivity(typeof(LockPatternDecryptionActivity));
      }
      else
      {
        SetProgressBarMessage(Resources.GetString(Resource.String.progress_decryption));

        // Each flag set in the message's Mode must have a matching result: Password needs a
        // non-empty PasswordDecrypt, Location a true LocationDecrypt, and Timer a true
        // LockpatternDecrypt. Unset flags need nothing.
        if ((_model.Message.Mode & CryptoMode.Password) != CryptoMode.Password
          || ((_model.Message.Mode & CryptoMode.Password) == CryptoMode.Password && !string.IsNullOrEmpty(_model.PasswordDecrypt)))
        {
          if ((_model.Message.Mode & CryptoMode.Location) == CryptoMode.Location && _model.LocationDecrypt != null && _model.LocationDecrypt.Value
            || (_model.Message.Mode & CryptoMode.Location) != CryptoMode.Location)
          {
            if ((_model.Message.Mode & CryptoMode.Timer) == CryptoMode.Timer && _model.LockpatternDecrypt != null && _model.LockpatternDecrypt.Value
              || (_model.Message.Mode & CryptoMode.Timer) != CryptoMode.Timer)
            {
              DecryptMessage();
              return;
            }
          }
        }

        // A false location or lock pattern result gets its own error message; any failing path
        // ends in CancelDecryption.
        if (_model.LocationDecrypt == false)
        {
          ShowError(Resources.GetString(Resource.String.location_decryption_failed));
        }
        else if (_model.LockpatternDecrypt == false)
        {
          ShowError(Resources.GetString(Resource.String.lockpattern_decryption_failed));
        }

        CancelDecryption();
      }
    }

    // Resets every per-message decryption field and moves the queue on: the finished head is
    // removed and the next entry, if any, starts at once.
    private void CancelDecryption()
    {
      HideProgressBar();

      _invoker.ProgressChanged -= InvokerOnProgressChanged;
      _model.ProgressBar = null;
      _model.Message = null;
      _model.LocationDecrypt = null;
      _model.LockpatternDecrypt = null;
      _model.PasswordDecrypt = null;
      _model.InfoXml = null;

      if (_messagesToDecrypt.Count > 0)
      {
        _messagesToDecrypt.RemoveAt(0);

        if (_messagesToDecrypt.Count > 0)
        {
          _messagesToDecrypt[0]();
        }
      }
    }

    // Queues the mail request, then text decryption, then the file download when the info and
    // message both name a file. Their results are handled in the Mail, DecryptText and
    // DownloadFile cases.
    private void DecryptMessage()
    {
      SetProgressBarMessage(Resources.GetString(Resource.String.progress_pull_mail));
      _invoker.Put(new MailCommand(_model.SesId, _model.Message.Address, _model.PasswordDecrypt, true));
      _invoker.Put(new DecryptTextCommand(_model.Message.Text));
      if (_model.DownloadFile != null && !string.IsNullOrEmpty(_model.DownloadFile.UrlFile) && !string.IsNullOrEmpty(_model.Message.FileName))
      {
        _invoker.Put(new DownloadFile(
            _model.SesId,
            _model.Message.Id,
            _model.DownloadFile,
            _model.Message.FileName,
            true));
      }
    }

    #endregion

    private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      switch (propertyChangedEventArgs.PropertyName)
      {
        // A new message list rebuilds the adapter and ends the pull-to-refresh spinner on the UI
        // thread.
        case "Messages":
          // Refresh adapter
          RefreshAdapter();

          var listView = ListView as PullToRefreshListView;
          // Refresh list if it defined as Android-Belnevik list
          if (listView != null)
          {
            RunOnUiThread(listView.OnRefreshComplete);
          }
          break;
        case "Message":
          if (_model.Message != null)
          {
            // If message isn't new, then get mail
            if (_model.Message.Mode != CryptoMode.None || !string.IsNullOrEmpty(_model.Message.FileName))
            {
              _invoker.Put(new DownloadCommand(_model.SesId, _model.Message.Id));
            }
            else
            {
              DecryptMessage();
            }
          }
          break;
        case "Address":

          // If activity is answering on message (Android side) address should be search for this address
          if (!string.IsNullOrEmpty(_preferences["search"]))
          {
            _model.Messages = GetMessagesContains(_preferences["search"]);
            // If there isn't result, get all messages for this address
            if (_model.Messages.Count == 0)
            {
              _model.Messages = GetMessages;
            }

            _preferences.Remove("search");
          }
          else
          {
            _model.Messages = GetMessages;
          }

          RefreshAdapter();
          break;
        // Each decryption answer continues ShowNextDecryption only when it is set;
        // CancelDecryption's resets to null are ignored.
        case "PasswordDecrypt":
          if (_model.PasswordDecrypt != null)
          {
            ShowNextDecryption();
          }

          break;
        case "LockpatternDecrypt":
          if (_model.LockpatternDecrypt != null)
          {
            ShowNextDecryption();
          }

          break;
        case "LocationDecrypt":
          if (_model.LocationDecrypt != null)
          {
            ShowNextDecryption();
          }

          break;
      }
    }

    // Get all messages for contact
    public JavaList<IMessage> GetMessages
    {
      get
      {
        // Get encrypted messages
        var myDatabase = new RentaTec.DataAccessLayer.EncryptedMessage(_database);
        var list = myDatabase.GetMessagesForAddress(_model.Address, _model.FilterType);
        var res = list.Cast<IMessage>().ToList();
        if (_model.FilterType != Utility.FilterType.Encrypt)
        {
          // Get decrypted messages
          var database = new RentaTec.DataAccessLayer.DecryptedMessage(_database);
          var messages = database.GetMessagesForAddress(_model.Address);
          res.AddRange(messages);
        }

        return SortList(res);
      }
    }

    // Get all messages with defined text for contact
    public JavaList<IMessage> GetMessagesContains(string text)
    {
      // Get encrypted messages
      var myDatabase = new RentaTec.DataAccessLayer.EncryptedMessage(_database);
      var list = myDatabase.GetMessagesForAddressFromSearchText(_model.Address, text, _model.FilterType);
      var res = list.Cast<IMessage>().ToList();
      if (_model.FilterType != Utility.FilterType.Encrypt)
      {
        // Get decrypted messages
        var database = new RentaTec.DataAccessLayer.DecryptedMessage(_database);
        var messages = database.GetMessagesForAddressFromSearchText(_model.Address, text, _model.FilterType);
        res.AddRange(messages);
      }

      return SortList(res);
    }

    // Sort messages
    private JavaList<IMessage> SortList(IEnumerable<IMessage> list)
    {
      // Sort them by date
      var messages = list.OrderByDescending(o => o.Time);
      return new JavaList<IMessage>(messages);
    }

    // Organize all messages by their date
    private Dictionary<string, JavaList<IMessage>> SeparateList(IEnumerable<IMessage> messages)
    {
      var separated = new Dictionary<string, JavaList<IMessage>>();

      foreach (var message in messages)
      {
        var date = Utility.ToDateTime(message.Time).ToString(Utils.Utils.DateFormat.ShortDatePattern);

        JavaList<IMessage> list;
        separated.TryGetValue(date, out list);
        if (list != null)
        {
          list.Add(message);
        }
        else
        {
          list = new JavaList<IMessage>(new[] { message });
          separated.Add(date, list);
        }
      }

      return separated;
    }

    // Rebuilds the sectioned adapter from _model.Messages with one MessageAdapter per date. Off
    // the main thread it reposts itself through RunOnUiThread, because list views may only be
    // changed on the UI thread.
    private void RefreshAdapter()
    {
      if (MainLooper.Thread == Thread.CurrentThread())
      {
        _adapter = new SeparatedMessageAdapter(this);
        _model.SeparatedMessages = SeparateList(_model.Messages);
        foreach (var key in _model.SeparatedMessages.Keys)
        {
          var messageAdapter = new MessageAdapter(this, Android.Resource.Layout.SimpleListItem1, _model.SeparatedMessages[key], _adapter);
          _adapter.AddSection(key, messageAdapter);
        }

        ListAdapter = _adapter;
      }
      else
      {
        RunOnUiThread(RefreshAdapter);
      }
    }

    // Moves each result to the next step by command type. The decryption chain runs Download,
    // Decryption, DownloadInfo, then ShowNextDecryption, Mail, DecryptText and DownloadFile,
    // ending with DecryptFile. The reload chain runs Reload, Decryption, Refresh, then Auto or a
    // reload from the database, with Expire also queued.
    private void InvokerOnCommandFinished(object sender, Invoker.InvokerEventArgs args)
    {
      switch (args.CommandType)
      {
        case Invoker.CommandTypes.Start:
          if (string.IsNullOrEmpty(args.Result))
          {
            return;
          }

          // A new session id from the server is stored in preferences and in the model, so later
          // commands use it.
          var start = Xml.GetStart(Xml.ToXDocument(args.Result));
          _preferences["sesid"] = start.SesId;
          _model.SesId = start.SesId;
          break;
        case Invoker.CommandTypes.Decryption:
          // If respond is reference to a file (info.xml)
          if (args.Result.Contains("url_info"))
          {
            _model.DownloadFile = Xml.GetDownload(Xml.ToXDocument(args.Result));
            if (!string.IsNullOrEmpty(_model.DownloadFile.UrlInfo))
            {
              _invoker.Put(new DownloadInfoFile(
                  _model.SesId,
                  _model.Message.Id,
                  _model.DownloadFile));
            }
            else
            {
              DecryptMessage();
            }
          }
          // If respond is messages list
          else if (args.Result.Contains("box"))
          {
            // A "box" reply lists messages on the server. A non-empty list is merged by
            // RefreshCommand against the highest stored id; an empty one just ends the spinner.
            var res = Xml.GetFiles(Xml.ToXDocument(args.Result));
            var list = res.List.Cast<IMessage>().ToList();
            if (list.Count > 0)
            {
              _invoker.Put(new RefreshCommand(list, MaxId));
            }
            else
            {
              var listView = ListView as PullToRefreshListView;
              if (listView != null)
              {
                RunOnUiThread(listView.OnRefreshComplete);
              }
            }

            _invoker.Put(new ExpiredCommand());
          }

          // If no address was set, the header's address is adopted after the first server reply.
          if (_model.Address == null)
          {
            _model.Address = _header.Address;
          }

          break;
        case Invoker.CommandTypes.Mail:
          SetProgressBarMessage(Resources.GetString(Resource.String.decoding));
          break;
        case Invoker.CommandTypes.DecryptText:
          // Success is an empty result or one starting with "SEND"; the four-character prefix is
          // cut off, e.g. "SENDhello" becomes "hello".
          if (args.Result == string.Empty || args.Result.StartsWith("SEND"))
          {
            // Create new decrypted message
            var message = new RentaTec.DataLayer.DecryptedMessage
            {
              Address = _model.Message.Address,
              Box = _model.Message.Box,
              Expire = _model.Message.Expire,
              FileName = _model.Message.FileName,
              Id = _model.Message.Id,
              Subject = _model.Message.Subject,
              Text = string.IsNullOrEmpty(args.Result) ? string.Empty : args.Result.Substring(4),
              Time = _model.Message.Time
            };
            var dateString = Utility.ToDateTime(_model.Message.Time).ToString(Utils.Utils.DateFormat.ShortDatePattern);

            // Update message in the adapter
            var index = _model.SeparatedMessages[dateString].IndexOf(_model.Message);
            _model.SeparatedMessages[dateString].RemoveAt(index);
            _model.SeparatedMessages[dateString].Insert(index, message);

            // Permanent messages outside the "secure" box are deleted on the server and saved
            // decrypted locally; temporary or secure ones are only marked as read.
            if (!_model.IsTemporary && _model.Message.Box != "secure")
            {
              // Remove encrypt message
              _invoker.Put(new DeleteCommand(_model.SesId, _model.Message));

              // Save decrypted message in database
              _invoker.Put(new InsertCommand(message));
            }
            else
            {
              _invoker.Put(new UpdateReadMessage(message.Id));
            }

            if (string.IsNullOrEmpty(_model.Message.FileName))
            {
              RunOnUiThread(() => _adapter.NotifyDataSetChanged());
            }
            else
            {
              SetProgressBarMessage(Resources.GetString(Resource.String.progress_pull_file));
            }
          }
          else
          {
            ShowError(Resources.GetString(Resource.String.message_corrupted));
            CancelDecryption();
            return;
          }

          // If message hasn't file, hide progres bar
          if (string.IsNullOrEmpty(_model.Message.FileName))
          {
            CancelDecryption();
          }

          break;
        case Invoker.CommandTypes.Download:
          // Download and Reload results both go to DecryptionCommand, whose reply is sorted out by
          // content in the Decryption case.
          _invoker.Put(new DecryptionCommand(args.Result));
          break;
        case Invoker.CommandTypes.Reload:
          _invoker.Put(new DecryptionCommand(args.Result));
          break;
        case Invoker.CommandTypes.DownloadInfo:
          // Reads "encrypt.plist" from the XML data folder and decrypts each Location and
          // LockPattern entry in place. The info is stored on the model and the file deleted
          // before the factor questions begin; if the file is absent nothing continues.
          _infoFile = new FileManager("encrypt.plist", FileManager.BelnevikFolder.XmlData);
          if (_infoFile.Exists)
          {
            var info = Xml.GetInfo(Xml.ToXDocument(_infoFile.ReadWrite));

            // Decrypt info.plist
            var crypto = new Cryptography();
            if (info.Location != null)
            {
              for (var i = 0; i < info.Location.Length; i++)
              {
                info.Location[i] = crypto.DecryptInfo(info.Location[i]);
              }
            }

            if (info.LockPattern != null)
            {
              for (var i = 0; i < info.LockPattern.Length; i++)
              {
                info.LockPattern[i] = crypto.DecryptInfo(info.LockPattern[i]);
              }
            }

            _model.InfoXml = info;

            // Delete file from temporary folder
            _infoFile.Delete();

            ShowNextDecryption();
          }

          break;
        case Invoker.CommandTypes.DownloadFile:
          // The downloaded file is decrypted only while a message is still in progress, so a
          // cancelled decryption doesn't go on with its file.
          var fileDecrypt = new FileManager(args.Result);
          if (fileDecrypt.Exists && _model.Message != null)
          {
            SetProgressBarMessage(Resources.GetString(Resource.String.progress_decrypt_file));
            _invoker.Put(new DecryptFileCommand(fileDecrypt.FullPath, _model.Message.Id));
          }

          break;
        case Invoker.CommandTypes.Error:
          // Refresh empty list
          RunOnUiThread(() => (ListView as PullToRefreshListView).OnRefreshComplete());
          CancelDecryption();

          var resultMessage = MessageFromServer(args.Result);

          // If error because of session id expiried, then try to refresh messages
          if (resultMessage == "100")
          {
            _invoker.Put(new StartCommand());
          }
          else if (!string.IsNullOrEmpty(resultMessage))
          {
            ShowError(resultMessage);
          }

          break;
        case Invoker.CommandTypes.CheckIfSignedIn:
          // Convert.ToBoolean accepts "True" or "False" in any case; a negative answer flags
          // "resume" and goes to the start screen.
          if (!Convert.ToBoolean(args.Result))
          {
            _preferences["resume"] = "true";
            Utils.Utils.NavigateToStartScreen(this);
          }
          else
          {
            Reload();
          }

          break;
        case Invoker.CommandTypes.Refresh:
          // With the Auto preference the model is updated after AutoCommand; otherwise the list is
          // reread from the database now.
          if (_preferences.Auto)
          {
            _invoker.Put(new AutoCommand(_model.Address, _model.SesId));
          }
          else
          {
            _model.Messages = GetMessages;
          }

          break;
        case Invoker.CommandTypes.Expire:
        case Invoker.CommandTypes.Auto:
          _model.Messages = GetMessages;
          break;
        // File decryption is the last step, so the decryption ends and the list redraws.
        case Invoker.CommandTypes.DecryptFile:
          CancelDecryption();
          RunOnUiThread(() => _adapter.NotifyDataSetChanged());
          break;
        default:
          break;
      }
    }

    // Highest id among stored encrypted messages, passed to RefreshCommand when merging server
    // results.
    private int MaxId
    {
      get
      {
        var database = new RentaTec.DataAccessLayer.EncryptedMessage(_database);
        return database.MaxId;
      }
    }
    #region Options Menu

    // Start password activity
    public void StartPassword()
    {
      StartActivity(typeof(PasswordActivity));
    }

    // Start map activity
    public void StartMap()
    {
      StartActivity(typeof(GoogleMapActivity));
    }

    // Start expiration date activity
    public void StartExpirationDate()
    {
      StartActivity(typeof(ExpirationDateActivity));
    }

    // Start lock pattern activity
    public void StartLockPattern()
    {
      StartActivity(typeof(LockPatternActivity));
    }

    // Start file chooser activity
    public void StartFile()
    {
      // Uses the pop-up composer if open. If it already holds files, the folder of the last entry
      // in its Files values is stored under "path" before the file activity starts.
      var view = _newMessageBottom;
      if (_newMessagePopUp != null)
      {
        view = _newMessagePopUp;
      }

      if (view._newMessageModel.Files.Count > 0)
      {
        var file = view._newMessageModel.Files.Values.Last();
        _preferences["path"] = file.Folder;
      }

      StartActivity(typeof(FileActivity));
    }

    // Start gallery
    public void StartGallery()
    {
      var intent = new Intent();
      intent.SetType("image/*");
      intent.SetAction(Intent.ActionGetContent);
      intent.AddCategory(Intent.CategoryOpenable);
      // The chooser result comes back in OnActivityResult under PICK_IMAGE.
      StartActivityForResult(Intent.CreateChooser(intent, Resources.GetString(Resource.String.select_picture)), PICK_IMAGE);
    }

    // Start record audio activity
    public void StartAudio()
    {
      StartActivity(typeof(RecordAudioActivity));
    }

    protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
    {
      // Choosen photo in the gallery
      if (requestCode == PICK_IMAGE && data != null && data.Data != null)
      {
        TryToAddFile(data.Data, data.Type);
      }

      base.OnActivityResult(requestCode, resultCode, data);
    }

    public override bool OnCreateOptionsMenu(IMenu menu)
    {
      // Item ids 1 to 5 match the cases in OnOptionsItemSelected.
      menu.Add(0, 1, 1, Resources.GetString(Resource.String.menuPassword));
      menu.Add(0, 2, 2, Resources.GetString(Resource.String.menuLocation));
      menu.Add(0, 3, 3, Resources.GetString(Resource.String.menuExpire));
      menu.Add(0, 4, 4, Resources.GetString(Resource.String.menuDotLock));
      menu.Add(0, 5, 5, Resources.GetString(Resource.String.menuFile));
      return true;
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      switch (item.ItemId)
      {
        case 1:
          StartPassword();
          break;
        case 2:
          StartMap();
          break;
        case 3:
          StartExpirationDate();
          break;
        case 4:
          StartLockPattern();
          break;
        case 5:
          StartFile();
          break;
      }

      return true;
    }

    #endregion

    #region Location

    public void OnLocationChanged(Location location)
    {
      // The info's Location entries are latitude, longitude and radius; the check runs only while
      // LocationDecrypt is unset, so one fix decides the result.
      if (location != null && _model.InfoXml != null && _model.InfoXml.Location != null && _model.InfoXml.Location.Length > 0)
      {
        if (_model.LocationDecrypt == null)
        {
          // Anything other than digits, signs and separators is stripped and a comma becomes a dot
          // before invariant parsing, e.g. "52,37" parses as 52.37.
          _model.InfoXml.Location[0] = new string(_model.InfoXml.Location[0].Where(ch => char.IsDigit(ch) || ch == ',' || ch == '.' || ch == '-').ToArray());
          _model.InfoXml.Location[0] = _model.InfoXml.Location[0].Replace(',', '.');
          var latFile = Double.Parse(_model.InfoXml.Location[0], CultureInfo.InvariantCulture);
          _model.InfoXml.Location[1] = new string(_model.InfoXml.Location[1].Where(ch => char.IsDigit(ch) || ch == ',' || ch == '.' || ch == '-').ToArray());
          _model.InfoXml.Location[1] = _model.InfoXml.Location[1].Replace(',', '.');
          var lonFile = Double.Parse(_model.InfoXml.Location[1], CultureInfo.InvariantCulture);
          var messageLocation = new Location("userloc")
          {
            Latitude = latFile,
            Longitude = lonFile
          };
          // The minus sign is also stripped from the radius, so it always parses as a non-negative
          // number.
          _model.InfoXml.Location[2] = new string(_model.InfoXml.Location[2].Where(ch => char.IsDigit(ch) || ch == ',' || ch == '.').ToArray());
          _model.InfoXml.Location[2] = _model.InfoXml.Location[2].Replace(',', '.');
          var radius = Double.Parse(_model.InfoXml.Location[2], CultureInfo.InvariantCulture);
          // DistanceTo returns metres, so the check passes when the device is strictly closer than
          // the radius; setting the result continues ShowNextDecryption, and the updates are then
          // removed.
          _model.LocationDecrypt = messageLocation.DistanceTo(location) < radius;
          (GetSystemService(LocationService) as LocationManager).RemoveUpdates(this);
        }
      }
    }

    // ILocationListener requires these members; provider and status changes aren't used.
    public void OnProviderDisabled(string provider)
    {
    }

    public void OnProviderEnabled(string provider)
    {
    }

    public void OnStatusChanged(string provider, Availability status, Bundle extras)
    {
    }


    #endregion

    // Connects the pull-to-refresh gesture to the activity's Reload.
    private class RefreshListener : PullToRefreshListView.IOnRefreshListener
    {
      private readonly MessagesActivity _list;

      public RefreshListener(MessagesActivity list)
      {
        _list = list;
      }

      public void OnRefresh()
      {
        _list.Reload();
      }
    }
  }
}
