/*
 * Hosts the main screen, with four tabs in a ViewPager: contacts, secure contacts, address-book
 * names and settings. Each tab is a TapToRefreshListFragment, and its pager position is cast
 * straight to Utility.FilterType. The activity drives a server command chain through an Invoker,
 * and each finished command queues the next step in InvokerOnCommandFinished: Reload, then
 * Decryption, then Refresh and Expired, with Start inserted when the session has to be renewed.
 * The activity and the fragments share state through the Contacts singleton and its events, and
 * through SharedPreferences keys such as "sesid", "address" and "contact_sync". Fragments hand
 * work back to the activity by casting Activity to ContactTab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using RentaTec.Command;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Xml;
using SylaTor.Adapters;
using SylaTor.Models;
using SylaTor.Session;
using SylaTor.Utils;
using SylaTor.Views;
using SylaTor.Views.Tabs;
using Exception = System.Exception;
using File = System.IO.File;
using Uri = Android.Net.Uri;
using EncryptedMessage = RentaTec.DataAccessLayer.EncryptedMessage;



namespace SylaTor.Activities
{
    /// <summary>
    /// Locked to portrait and opened with the soft keyboard hidden; the theme supplies the styling
    /// used by the tab page indicator.
    /// </summary>
    [Activity(Label = "Contact Tab2", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden, Theme = "@style/Theme.PageIndicatorDefaults")]
    public class ContactTab : FragmentActivity
    {
        #region Fields

        /// <summary>
        /// Holds the four tab fragments through TabAdapter; most fragment access in this class goes
        /// through its adapter.
        /// </summary>
        private ViewPager _viewPager;

        /// <summary>
        /// Draws the tab titles and follows the pager's page changes.
        /// </summary>
        private TabPageIndicator _pageIndicator;

        /// <summary>
        /// Tracks the selected tab and the session id; its PropertyChanged is watched for
        /// "Contacts".
        /// </summary>
        private ContactsModel _model;

        /// <summary>
        /// Persistent key/value store, indexed by string, shared with the fragments.
        /// </summary>
        private SharedPreferences _preferences;

        /// <summary>
        /// Runs server commands for the activity and raises CommandFinished with each command's
        /// type and result.
        /// </summary>
        private Invoker _invoker;

        #endregion

        #region Lifecycle Methods

        /// <summary>
        /// Builds the tabs, wires events, decides the contact-sync state and finally queues
        /// CheckIfSignedInCommand.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // FLAG_SECURE makes Android treat the window as secure, so its content is kept out of
            // screenshots and non-secure displays.
            Window.AddFlags(WindowManagerFlags.Secure);

            Appirater.Appirater.AppLaunched(this);

            // Must come before any FindViewById call below, because those views live in this
            // layout.
            SetContentView(Resource.Layout.ContactsView);

            _invoker = new Invoker();
            // The handler is attached before the first Put at the end of OnCreate, so the sign-in
            // check's result is not missed.
            _invoker.CommandFinished += InvokerOnCommandFinished;

            _preferences = new SharedPreferences(this);

            // Passing 0 for both animations turns off the transition animation into this activity.
            OverridePendingTransition(0, 0);

            _model = new ContactsModel();
            _model.PropertyChanged += ModelOnPropertyChanged;

            // Contact reading is on only when the stored value is exactly "true"; a missing value
            // counts as off until the first-run dialog below is answered.
            Contacts.GetSingleton().ReadContacts = _preferences["contact_sync"] == "true";
            // Sync can finish on a worker thread; RefreshAdapter moves the redraw onto the UI
            // thread.
            Contacts.GetSingleton().SynchronizingFinished += RefreshAdapter;

            // The order of these titles must match FilterType order, because a tab's position
            // doubles as its filter value.
            var titles = new List<string>
            {
                Resources.GetString(Resource.String.contact_tab_all_text),
                Resources.GetString(Resource.String.contact_tab_insec_contacts_text),
                Resources.GetString(Resource.String.contact_tab_names_text),
                Resources.GetString(Resource.String.contact_tab_settings_text)
            };

            // Sized from the title count, but the loop below fills a fixed four entries, so titles
            // and fragments must stay at four each.
            var fragments = new List<TapToRefreshListFragment>(titles.Count);

            for (var i = 0; i < 4; i++)
            {
                // Each fragment's filter comes from its index, and the constructor runs Initialize
                // for that filter at once.
                fragments.Add(new TapToRefreshListFragment((Utility.FilterType)i));
            }

            _viewPager = FindViewById<ViewPager>(Resource.Id.pager);
            // The adapter takes both lists and returns the titles to the page indicator.
            _viewPager.Adapter = new TabAdapter(SupportFragmentManager, titles, fragments);

            _pageIndicator = FindViewById<TabPageIndicator>(Resource.Id.indicator);
            // Binds the indicator to the pager; the PageSelected handler below forwards page
            // changes to it.
            _pageIndicator.SetViewPager(_viewPager);

            var composeButton = FindViewById<ImageButton>(Resource.Id.composeButton);
            composeButton.Click += ComposeButtonPushed;

            var composeButtonText = FindViewById<LinearLayout>(Resource.Id.new_message);
            composeButtonText.Click += ComposeButtonPushed;

            // Reads the session id stored by an earlier StartCommand; it may be empty until a
            // Start result arrives.
            _model.SesId = _preferences["sesid"];

            // Runs on every page change; at this point _model.TabSelected still names the tab
            // being left.
            _viewPager.PageSelected += (sender, args) =>
            {
                // Forwards the change to the indicator so the highlighted title follows swipes.
                _pageIndicator.OnPageSelected(args.P0);
                // Hides the keyboard left open by the search field of the tab being left.
                HideKeyboardActivity.HideSoftKeyboard(this);
                (_viewPager.Adapter as TabAdapter).FragmentInPosition((int)_model.TabSelected).CancelSearch();
                _model.TabSelected = (Utility.FilterType)args.P0;
                // The "new message" text is shown only on the Contact tab; the visibility check
                // avoids setting a value that is already in place.
                if (_model.TabSelected == Utility.FilterType.Contact && composeButtonText.Visibility != ViewStates.Visible)
                {
                    composeButtonText.Visibility = ViewStates.Visible;
                }
                else if (_model.TabSelected != Utility.FilterType.Contact && composeButtonText.Visibility != ViewStates.Gone)
                {
                    composeButtonText.Visibility = ViewStates.Gone;
                }
            };


            // An empty "contact_sync" value means the user has not chosen yet, so a dialog asks
            // once; its answer is stored by Enable/DisableContacts.
            if (string.IsNullOrEmpty(_preferences["contact_sync"]))
            {
                var builder = new AlertDialog.Builder(this);
                builder.SetTitle(Resources.GetString(Resource.String.read_contacts_title));
                builder.SetMessage(Resources.GetString(Resource.String.read_contacts_message));
                // Position 2 is the address-book names tab; EnableContacts writes "true" and
                // starts reading through the Contacts singleton.
                builder.SetPositiveButton(Resources.GetString(Resource.String.yes_emoti_text), (sender, args) => (_viewPager.Adapter as TabAdapter).FragmentInPosition(2).EnableContacts());
                // DisableContacts writes "false", so the question is not asked again on the next
                // launch.
                builder.SetNegativeButton(Resources.GetString(Resource.String.no_emoti_text), (sender, args) => (_viewPager.Adapter as TabAdapter).FragmentInPosition(2).DisableContacts());

                builder.Show();
            }
            else if (_preferences["contact_sync"] == "true")
            {
                (_viewPager.Adapter as TabAdapter).FragmentInPosition(2).EnableContacts();
            }
            else
            {
                (_viewPager.Adapter as TabAdapter).FragmentInPosition(2).DisableContacts();
            }

            // PageSelected does not fire for the initial page, so the starting tab is set here by
            // hand.
            _model.TabSelected = Utility.FilterType.Contact;

            // A pending "new_version" flag is removed before the dialog appears, so it is shown
            // once.
            var s = _preferences["new_version"];

            if (!string.IsNullOrEmpty(s))
            {
                _preferences.Remove("new_version");
                ShowNewVersion();
            }

            // A static event; the handler is detached in OnDestroy so a finished activity does not
            // keep receiving it.
            Utils.Utils.NewVersionPushNotificationReceived += NewVersionPushNotificationReceived;
            // The result arrives in InvokerOnCommandFinished; a negative answer sends the user to
            // the start screen.
            _invoker.Put(new CheckIfSignedInCommand());
        }

        /// <summary>
        /// Raised from push handling, which can be off the UI thread, so the dialog is posted with
        /// RunOnUiThread.
        /// </summary>
        private void NewVersionPushNotificationReceived()
        {
            // Clears the flag so the next OnCreate does not show the same notice again.
            _preferences.Remove("new_version");
            RunOnUiThread(ShowNewVersion);
        }

        /// <summary>
        /// Asks whether to update; "yes" opens the app's store page through an ACTION_VIEW intent,
        /// and "no" dismisses the dialog.
        /// </summary>
        private void ShowNewVersion()
        {
            var builder = new AlertDialog.Builder(this);
            builder.SetTitle(Resources.GetString(Resource.String.new_version_title));
            builder.SetMessage(Resources.GetString(Resource.String.new_version_message));
            builder.SetNegativeButton(Resources.GetString(Resource.String.no_emoti_text), (sender, args) => (sender as AlertDialog).Dismiss());
            builder.SetPositiveButton(Resources.GetString(Resource.String.yes_emoti_text), (sender, args) => StartActivity(new Intent(Intent.ActionView, Uri.Parse("market://details?id=sylaTor.sylaTor"))));
            builder.Show();
        }

        /// <summary>
        /// Clears the current tab's search, redraws all tabs, and starts listening for pushes while
        /// in the foreground.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            (_viewPager.Adapter as TabAdapter).FragmentInPosition((int)_model.TabSelected).CancelSearch();
            RefreshAdapter();

            // Paired with the removal in OnPause, so the handler is attached once while the
            // activity is visible.
            Utils.Utils.PushNotificationReceived += Reload;
            // Drops the address of the conversation opened earlier, so a stale address is not
            // picked up by the next screen.
            _preferences.Remove("address");
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Pushes that arrive while paused do not trigger Reload; OnResume reattaches the
            // handler and refreshes.
            Utils.Utils.PushNotificationReceived -= Reload;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Utils.Utils.NewVersionPushNotificationReceived -= NewVersionPushNotificationReceived;
        }

        /// <summary>
        /// Starts the reload chain unless a Reload, Refresh or Expired command is already active,
        /// so repeated pushes or taps do not stack parallel chains.
        /// </summary>
        private void Reload()
        {
            // The new command objects here are probes for the Invoker's activity check; only the
            // one on the Put line is queued.
            if (!_invoker.IsCommandActive(new ReloadCommand(_model.SesId)) &&
                !_invoker.IsCommandActive(new RefreshCommand(null, 0)) &&
                !_invoker.IsCommandActive(new ExpiredCommand()))
            {
                _invoker.Put(new ReloadCommand(_model.SesId));
            }
        }
        #endregion

        #region UI event handlers

        /// <summary>
        /// Both the compose icon and the "new message" text open MessagesActivity.
        /// </summary>
        private void ComposeButtonPushed(object sender, EventArgs eventArgs)
        {
            StartActivity(typeof(MessagesActivity));
        }

        /// <summary>
        /// Back asks for confirmation through ShowExitDialog; the base handler still runs
        /// afterwards.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            switch (keyCode)
            {
                case Keycode.Back:
                    ShowExitDialog();
                    break;
            }

            return base.OnKeyDown(keyCode, e);
        }
        #endregion

        #region ContextMenu

        /// <summary>
        /// The only menu entry is the contact refresh added below, so any selection re-reads
        /// contacts on the names tab.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            (_viewPager.Adapter as TabAdapter).FragmentInPosition(2).RefreshContacts();
            return true;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Group 0, item id 1, order 1.
            menu.Add(0, 1, 1, Resources.GetString(Resource.String.read_contacts_refresh));
            return true;
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Only a "Contacts" property change leads to a redraw; other model properties are ignored
        /// here.
        /// </summary>
        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            switch (propertyChangedEventArgs.PropertyName)
            {
                case "Contacts":
                    RefreshAdapter();
                    break;
            }
        }

        /// <summary>
        /// Each case handles one command type and usually queues the next step, so the order of
        /// results drives the chain.
        /// </summary>
        private void InvokerOnCommandFinished(object sender, Invoker.InvokerEventArgs args)
        {
            switch (args.CommandType)
            {
                    #region ExpiredCommand

                case Invoker.CommandTypes.CheckIfSignedIn:
                    // A result that does not convert to true means there is no valid sign-in.
                    if (!Convert.ToBoolean(args.Result))
                    {
                        // Marks that the app should come back here after the start screen signs
                        // the user in.
                        _preferences["resume"] = "true";
                        Utils.Utils.NavigateToStartScreen(this);
                    }
                    break;

                    #endregion

                    #region Start-Command

                case Invoker.CommandTypes.Start:
                    // A Start result carries a new session id; it is saved to preferences and the
                    // model, then Reload retries the chain with it.
                    var start = Xml.GetStart(Xml.ToXDocument(args.Result));
                    _preferences["sesid"] = start.SesId;
                    _model.SesId = start.SesId;
                    Reload();
                    break;
                case Invoker.CommandTypes.Reload:
                    // The reload response is encrypted and goes through DecryptionCommand before
                    // it is read.
                    _invoker.Put(new DecryptionCommand(args.Result));
                    break;
                case Invoker.CommandTypes.Decryption:
                    // "error" is tested first, so a response with both "error" and "box" renews
                    // the session instead of being parsed.
                    if (args.Result.Contains("error"))
                    {
                        _invoker.Put(new StartCommand());
                    }
                    else if (args.Result.Contains("box"))
                    {
                        // Parses the message list from the decrypted XML and treats each entry as
                        // an IMessage.
                        var messages = Xml.GetFiles(Xml.ToXDocument(args.Result)).List.Cast<IMessage>().ToList();
                        if (messages.Count > 0)
                        {
                            // Refresh gets the new messages and the highest stored message id;
                            // Expired is queued behind it, and its completion redraws the tabs.
                            _invoker.Put(new RefreshCommand(messages, MaxId));
                            _invoker.Put(new ExpiredCommand());
                        }
                        else
                        {
                            (_viewPager.Adapter as TabAdapter).FragmentInPosition(0).OnRefreshComplete();
                        }
                    }
                    break;
                case Invoker.CommandTypes.Expire:
                    // Final step of the chain: redraw every tab from the updated data.
                    RefreshAdapter();
                    break;

                    #endregion

                    #region Error

                case Invoker.CommandTypes.Error:
                    // MessageFromServer maps the error to user text; "100" is its marker for a
                    // session that must be renewed.
                    var m = MessageFromServer(args.Result);
                    if (m == "100")
                    {
                        // Restarts the session; the Start result then runs Reload again.
                        _invoker.Put(new StartCommand());
                    }
                    else if (!string.IsNullOrEmpty(m))
                    {
                        // An empty mapped message means the error is not shown.
                        ShowError(m);
                    }
                    break;

                    #endregion
            }
        }

        /// <summary>
        /// Tab adapters can only be changed on the UI thread; when called elsewhere (for example
        /// from a sync event) it posts itself there and runs again.
        /// </summary>
        private void RefreshAdapter()
        {
            if (MainLooper.Thread == Java.Lang.Thread.CurrentThread())
            {
                (_viewPager.Adapter as TabAdapter).RefreshAdapters();
            }
            else
            {
                RunOnUiThread(RefreshAdapter);
            }
        }
        #endregion

        #region Utils

        /// <summary>
        /// Highest message id in the local database, read again through a new EncryptedMessage on
        /// each access.
        /// </summary>
        private int MaxId
        {
            get{
                var encrypt = new EncryptedMessage(Database.Singleton);
                return encrypt.MaxId;
            }
        }

        /// <summary>
        /// Shows a single-button error dialog, posting itself to the UI thread first when needed;
        /// the title defaults to empty.
        /// </summary>
        protected void ShowError(string text, string title = "")
        {
            if (MainLooper.Thread == Java.Lang.Thread.CurrentThread())
            {
                var builder = new AlertDialog.Builder(this);
                builder.SetTitle(title);
                builder.SetMessage(text);
                builder.SetNeutralButton(Resources.GetString(Resource.String.contact_tab_error_dialog_ok), (sender, args) => (sender as AlertDialog).Dismiss());
                var dialog = builder.Create();
                dialog.Show();
            }
            else
            {
                RunOnUiThread(() => ShowError(text, title));
            }
        }


        /// <summary>
        /// Confirms leaving; "yes" unregisters push, removes the session id and the saved password
        /// values, then finishes the activity.
        /// </summary>
        protected void ShowExitDialog()
        {
            if (MainLooper.Thread == Java.Lang.Thread.CurrentThread())
            {
                var builder = new AlertDialog.Builder(this);
                builder.SetTitle(Resources.GetString(Resource.String.exit_dialog_title));
                builder.SetNeutralButton(Resources.GetString(Resource.String.yes_emoti_text), (sender, args) =>
                                                                                                          {
                                                                                                              // Unregisters before the preferences are cleared, so
                                                                                                              // no more pushes arrive for a session that is about
                                                                                                              // to be dropped.
                                                                                                              PushSharp.Client.PushClient.UnRegister(this);
                                                                                                              _preferences.Remove("sesid");
                                                                                                              _preferences.Remove("save_password");
                                                                                                              _preferences.Remove("pw");
                                                                                                              Finish();
                                                                                                          });
                // "No" only dismisses the dialog and the activity stays open.
                builder.SetNegativeButton(Resources.GetString(Resource.String.no_emoti_text), (sender, args) => (sender as AlertDialog).Dismiss());
                var dialog = builder.Create();
                dialog.Show();
            }
            else
            {
                RunOnUiThread(ShowExitDialog);
            }
        }

        /// <summary>
        /// Called from a fragment's long-click handler on the UI thread; the action runs only when
        /// the user confirms.
        /// </summary>
        protected void ShowDeleteDialog(Action action)
        {
            var builder = new AlertDialog.Builder(this);
            builder.SetTitle(Resource.String.messages_ask_delete_messages);
            builder.SetNeutralButton(Resources.GetString(Resource.String.messages_ask_delete_messages_yes), (sender, args) => action.Invoke());
            builder.SetNegativeButton(Resources.GetString(Resource.String.contact_tab_error_dialog_cancel), (sender, args) => (sender as AlertDialog).Dismiss());
            var dialog = builder.Create();
            dialog.Show();
        }

        /// <summary>
        /// Turns a server reply into display text. Replies with "errorno" are parsed: 100, 101, 201
        /// and 301 return the marker "100", 501 and 502 return an empty string, and unlisted
        /// numbers such as 999 return the general error text. Any other input is wrapped, so
        /// "timeout" becomes "Error: timeout".
        /// </summary>
        public string MessageFromServer(string str)
        {
            if (!string.IsNullOrEmpty(str) && str.Contains("errorno"))
            {
                var xMessage = Xml.ToXDocument(str);
                var error = Xml.GetError(xMessage);
                switch (error.ErrorNo)
                {
                    case 100:
                    case 101:
                    case 201:
                    case 301:
                        return "100";
                    case 302:
                        return Resources.GetString(Resource.String.error_no_302);
                    case 401:
                    case 402:
                        return Resources.GetString(Resource.String.error_no_402);
                    case 405:
                        return Resources.GetString(Resource.String.error_no_405);
                    case 406:
                        return Resources.GetString(Resource.String.error_no_406);
                    case 407:
                    case 408:
                        return Resources.GetString(Resource.String.error_no_408);
                    case 501:
                    case 502:
                        return string.Empty;
                }
                return Resources.GetString(Resource.String.general_errormessage);
            }
            return string.Format("Error: {0}", str);
        }
        #endregion

        #region TABS

        /// <summary>
        /// Pager adapter over the fixed fragment list; as TitleProvider it gives the page indicator
        /// each tab's title.
        /// </summary>
        public class TabAdapter : FragmentPagerAdapter, TitleProvider
        {
            #region Fields

            /// <summary>
            /// Count follows this list, so it must have as many entries as the fragment list.
            /// </summary>
            private readonly IList<string> _tabNames;

            private IList<TapToRefreshListFragment> _fragments;
            #endregion

            #region Ctors

            /// <summary>
            /// Used by the Android runtime when it wraps an existing Java object; neither list is
            /// set on this path.
            /// </summary>
            public TabAdapter(IntPtr javaReference, JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {

            }

            /// <summary>
            /// Keeps references to the caller's lists, so the activity and the adapter share the
            /// same fragment instances.
            /// </summary>
            public TabAdapter(FragmentManager fragmentManager, IList<string> tabNames, IList<TapToRefreshListFragment> fragments)
                : base(fragmentManager)
            {
                _tabNames = tabNames;
                _fragments = fragments;
            }

            #endregion

            #region Lifecycle Methods

            /// <summary>
            /// Direct index into the fragment list; an index outside 0 to 3 throws.
            /// </summary>
            public TapToRefreshListFragment FragmentInPosition(int index)
            {
                return _fragments[index];
            }

            #endregion

            #region Overriden Methods

            public override int Count
            {
                get { return _tabNames.Count; }
            }

            /// <summary>
            /// Called by FragmentPagerAdapter when a page's fragment is first needed; it returns
            /// the stored fragment or creates one for that position.
            /// </summary>
            public override Fragment GetItem(int p0)
            {
                if (_fragments == null)
                {
                    _fragments = new List<TapToRefreshListFragment>(4);
                }

                return _fragments[p0] ?? (_fragments[p0] = new TapToRefreshListFragment((Utility.FilterType)p0));
            }

            public string GetTitle(int position)
            {
                return _tabNames[position];
            }

            /// <summary>
            /// Each fragment reloads its own filtered list; the settings tab keeps its fixed
            /// adapter.
            /// </summary>
            public void RefreshAdapters()
            {
                foreach (var fragment in _fragments)
                {
                    fragment.RefreshCurrentAdapter();
                }
            }
            #endregion
        }

        /// <summary>
        /// List tab for one FilterType. It builds its adapter from the Contacts singleton and adds
        /// a search header, a tap-to-refresh header or a footer depending on the filter. Settings
        /// shows a fixed menu.
        /// </summary>
        public class TapToRefreshListFragment : ListFragment
        {
            #region State

            /// <summary>
            /// State of the tap-to-refresh header; a tap starts a refresh only in TapToRefresh.
            /// </summary>
            private enum RefreshState : byte
            {
                TapToRefresh = 1,
                Refreshing = 2
            }

            #endregion

            #region Fields

            /// <summary>
            /// Current list adapter, replaced by a new one on each refresh; set it through the
            /// Adapter property so ListAdapter follows.
            /// </summary>
            private ArrayAdapter _contactAdapter;

            /// <summary>
            /// Search field header; it stays null for the settings tab.
            /// </summary>
            private ContactSearchView _header;

            /// <summary>
            /// Footer inflated for the names tab only, in OnCreateView.
            /// </summary>
            private View _footer;
            
            private SharedPreferences _preferences;

            /// <summary>
            /// Set when sync starts before the list view exists; OnResume then shows the reading
            /// state.
            /// </summary>
            private bool _isReadingContacts;

            private View _tapToRefreshHeader;

            private TextView _tapToRefreshTextView;

            private ImageButton _tapToRefreshButton;

            private ProgressBar _tapToRefreshProgressBar;

            /// <summary>
            /// Used only by the Contact tab header.
            /// </summary>
            private RefreshState _refreshState;

            // Comands

            private Invoker _invoker;

            /// <summary>
            /// Spinner shown while an AutoCommand runs; HideProgressBar dismisses it.
            /// </summary>
            private ProgressDialog _progressDialog;
            #endregion

            #region Props

            /// <summary>
            /// Current filter text; empty or null means the full list.
            /// </summary>
            public string SearchString { get; set; }
            public Utility.FilterType FilterType { get; set; }

            #endregion

            /// <summary>
            /// Used by Android when it recreates the fragment; Initialize then runs from OnCreate
            /// with the saved filter.
            /// </summary>
            public TapToRefreshListFragment()
            {
            }

            public TapToRefreshListFragment(Utility.FilterType f)
            {
                Initialize(f);
            }

            #region Methods

            /// <summary>
            /// Rebuilds the adapter from the Contacts singleton, using the search variant when
            /// SearchString has text, then resets the refresh header.
            /// </summary>
            public void RefreshCurrentAdapter()
            {
                if (FilterType != Utility.FilterType.Settings)
                {
                    ChangeAdapterDataSource(string.IsNullOrEmpty(SearchString) ? Contacts.GetSingleton().GetNamesAndDates(FilterType) : Contacts.GetSingleton().GetNamesAndDatesContains(SearchString, FilterType));
                }

                OnRefreshComplete();
            }

            /// <summary>
            /// Contact and Secure share ContactAdapter, with the extra flag only for Secure;
            /// InIndex gets the indexed adapter. Settings has no case and keeps its menu adapter.
            /// </summary>
            private void ChangeAdapterDataSource(IList<Contact> contacts)
            {
                switch (FilterType)
                {
                    case Utility.FilterType.Contact:
                        Adapter = new ContactAdapter(Application.Context, Android.Resource.Layout.SimpleListItem1, contacts);
                        break;
                    case Utility.FilterType.Secure:
                        Adapter = new ContactAdapter(Application.Context, Android.Resource.Layout.SimpleListItem1, contacts, true);
                        break;
                    case Utility.FilterType.InIndex:
                        Adapter = new ContactAdapterIndexed(Application.Context, Android.Resource.Layout.SimpleListItem1, contacts);
                        break;
                }
            }

            /// <summary>
            /// Stores the filter, subscribes to the Contacts singleton's events and builds the
            /// starting adapter; it runs from the constructor or from OnCreate on recreation.
            /// </summary>
            private void Initialize(Utility.FilterType f)
            {
                FilterType = f;
                _preferences = new SharedPreferences(Application.Context);

                if (f != Utility.FilterType.Settings)
                {
                    // Switching contact reading on or off reloads every non-settings tab.
                    Contacts.GetSingleton().ReadContactsChanged += RefreshCurrentAdapter;

                    if (f == Utility.FilterType.InIndex)
                    {
                        // Clears the list so the empty view shows the reading text and progress
                        // bar; if the view is not created yet, the lookup throws and the flag
                        // defers that state to OnResume.
                        Contacts.GetSingleton().SynchronizingStarted += () => { try { ListView.Adapter = null; ListView.EmptyView.FindViewById<TextView>(Resource.Id.contact_tab_contact_status).Visibility = ViewStates.Gone; ListView.EmptyView.FindViewById<Button>(Resource.Id.read_contacts_button).Visibility = ViewStates.Gone; ListView.EmptyView.FindViewById<TextView>(Resource.Id.read_contacts_text).Visibility = ViewStates.Visible; ListView.EmptyView.FindViewById<ProgressBar>(Resource.Id.read_contacts_progressbar).Visibility = ViewStates.Visible; } catch (Exception) { _isReadingContacts = true; } };
                        // Puts the empty view back into its idle state and clears the flag;
                        // failures are ignored when no view exists.
                        Contacts.GetSingleton().SynchronizingFinished += () => { _isReadingContacts = false; try { ListView.EmptyView.FindViewById<TextView>(Resource.Id.contact_tab_contact_status).Visibility = ViewStates.Visible; ListView.EmptyView.FindViewById<Button>(Resource.Id.read_contacts_button).Visibility = ViewStates.Visible; ListView.EmptyView.FindViewById<TextView>(Resource.Id.read_contacts_text).Visibility = ViewStates.Gone; ListView.EmptyView.FindViewById<ProgressBar>(Resource.Id.read_contacts_progressbar).Visibility = ViewStates.Gone; } catch (Exception) { } };
                    }

                    // Loads data before any view exists; OnActivityCreated assigns it to the list
                    // later.
                    RefreshCurrentAdapter();

                    _header = new ContactSearchView(Application.Context, null);
                    // Each edit re-filters at once: typed text becomes SearchString, and clearing
                    // the field restores the full list; focus is requested again after the adapter
                    // swap.
                    _header.SearchTextView.TextChanged += (sender, args) =>
                                                          {
                                                              if (!string.IsNullOrEmpty(_header.SearchTextView.Text))
                                                              {
                                                                  SearchString = _header.SearchTextView.Text;
                                                                  RefreshCurrentAdapter();
                                                                  _header.SearchTextView.RequestFocusFromTouch();
                                                              }
                                                              else
                                                              {
                                                                  SearchString = string.Empty;
                                                                  RefreshCurrentAdapter();
                                                                  _header.SearchTextView.RequestFocusFromTouch();
                                                              }
                                                          };

                    // The keyboard's search action applies the current text as well.
                    _header.SearchTextView.EditorAction += (sender, args) =>
                                                           {
                                                               if (args.ActionId == global::Android.Views.InputMethods.ImeAction.Search)
                                                               {
                                                                   SearchString = _header.SearchTextView.Text;
                                                                   RefreshCurrentAdapter();
                                                               }
                                                           };
                }
                else
                {
                    // Nine fixed entries; OnListItemClick treats ids 0 to 8 in this same order.
                    Adapter = new SettingsAdapter(
                        Application.Context,
                        Android.Resource.Layout.SimpleListItem1,
                        new List<string>(
                            new[]
                            {
                                Application.Context.Resources.GetString(Resource.String.settings_send_errorlogger),
                                Application.Context.Resources.GetString(Resource.String.settings_send_feedback),
                                Application.Context.Resources.GetString(Resource.String.settings_read_faqs),
                                Application.Context.Resources.GetString(Resource.String.settings_read_update_info),
                                Application.Context.Resources.GetString(Resource.String.settings_read_darkmarket_info),
                                Application.Context.Resources.GetString(Resource.String.settings_read_market_info),
                                Application.Context.Resources.GetString(Resource.String.settings_mailto_info),
                                Application.Context.Resources.GetString(Resource.String.settings_rate_app),
                                Application.Context.Resources.GetString(Resource.String.settings_help_us)
                            }));
                }
            }

            /// <summary>
            /// Persists the choice, turns reading on and initializes the singleton; this tab's list
            /// is then reloaded through ReadContactsChanged.
            /// </summary>
            public void EnableContacts()
            {
                _preferences["contact_sync"] = "true";

                var contacts = Contacts.GetSingleton();

                contacts.ReadContacts = true;

                contacts.Initialize();
            }

            /// <summary>
            /// Persists the choice and reloads this tab at once.
            /// </summary>
            public void DisableContacts()
            {
                _preferences["contact_sync"] = "false";
                Contacts.GetSingleton().ReadContacts = false;
                RefreshCurrentAdapter();
            }

            public void RefreshContacts()
            {
                Contacts.GetSingleton().RefreshContacts();
            }

            /// <summary>
            /// Clearing the field's text fires the TextChanged handler from Initialize, which
            /// reloads the unfiltered list.
            /// </summary>
            public void CancelSearch()
            {
                SearchString = string.Empty;

                if (_header != null)
                {
                    _header.SearchTextView.Text = string.Empty;
                }
            }
            #endregion

            #region Properties

            /// <summary>
            /// The getter is private; the setter keeps ListAdapter pointing at the same adapter.
            /// </summary>
            public ArrayAdapter Adapter
            {
                private get { return _contactAdapter; }
                set
                {
                    _contactAdapter = value;
                    ListAdapter = _contactAdapter;
                }
            }
            #endregion

            /// <summary>
            /// Binds one toggle button to contact reading: its label shows the current state, a
            /// click flips it, and ReadContactsChanged keeps the label current. The names tab calls
            /// it for both its footer button and its empty-view button.
            /// </summary>
            private void SetUpFooterButton(Button footerButton)
            {
                // The label offers the opposite action: "disable" while reading, "enable"
                // otherwise.
                footerButton.Text = Contacts.GetSingleton().ReadContacts ? Application.Context.Resources.GetString(Resource.String.read_contacts_disable) : Application.Context.Resources.GetString(Resource.String.read_contacts_enable);

                footerButton.Click += (sender, args) =>
                {
                    if (!Contacts.GetSingleton().ReadContacts)
                    {
                        // The preference is written here and again inside EnableContacts; the
                        // label changes before the work starts.
                        _preferences["contact_sync"] = "true";
                        (sender as Button).Text = Application.Context.Resources.GetString(Resource.String.read_contacts_disable);
                        EnableContacts();
                    }
                    else
                    {
                        _preferences["contact_sync"] = "false";
                        (sender as Button).Text = Application.Context.Resources.GetString(Resource.String.read_contacts_enable);
                        DisableContacts();
                    }
                };


                // Keeps the label in step when reading is switched from elsewhere, for example
                // from the first-run dialog.
                Contacts.GetSingleton().ReadContactsChanged += (() =>
                                                                {
                                                                    footerButton.Text = Contacts.GetSingleton().ReadContacts ? Application.Context.Resources.GetString(Resource.String.read_contacts_disable) : Application.Context.Resources.GetString(Resource.String.read_contacts_enable);
                                                                });
            }

            #region Overriden Methods

            /// <summary>
            /// Adds headers and footers while no adapter is set, because older Android versions
            /// need AddHeaderView and AddFooterView before an adapter is assigned; the adapter is
            /// set again at the end.
            /// </summary>
            public override void OnActivityCreated(Bundle savedInstanceState)
            {
                base.OnActivityCreated(savedInstanceState);

                ListAdapter = null;

                ListView.FastScrollEnabled = true;


                switch (FilterType)
                {
                    case Utility.FilterType.InIndex:
                        // _footer exists only for InIndex, set in OnCreateView.
                        var footerButton = _footer.FindViewById<Button>(Resource.Id.read_contacts_button);
                        SetUpFooterButton(footerButton);
                        ListView.AddFooterView(_footer);
                        break;
                    case Utility.FilterType.Contact:
                        // Only the Contact tab gets the tap-to-refresh header.
                        ListView.AddHeaderView(_tapToRefreshHeader);
                        _tapToRefreshButton.Click += ((sender, args) =>
                        {
                            // Switches the header to its refreshing state, then asks the activity
                            // to start the reload chain.
                            PrepareForRefresh();
                            (Activity as ContactTab).Reload();
                        });


                        _tapToRefreshHeader.Click += delegate
                        {
                            // A tap on the header is ignored while a refresh is running; the
                            // button above has no such check.
                            if (_refreshState == RefreshState.TapToRefresh)
                            {
                                PrepareForRefresh();
                                (Activity as ContactTab).Reload();
                            }
                        };
                        // Start ready for a tap; OnRefreshComplete resets to this state.
                        _refreshState = RefreshState.TapToRefresh;
                        break;
                }

                if (_header != null)
                {
                    // The search header goes under any tap-to-refresh header.
                    ListView.AddHeaderView(_header.View);
                }

                // Deleting by long press is offered on the Contact and Secure tabs only.
                if (FilterType == Utility.FilterType.Contact || Utility.FilterType.Secure == FilterType)
                {
                    ListView.LongClickable = true;
                    ListView.ItemLongClick += (sender, args) =>
                                              {
                                                  // The event's Id, rather than its position, indexes
                                                  // the adapter, because header views shift the list
                                                  // position; ArrayAdapter reports an item's position
                                                  // as its id.
                                                  var contact = (Adapter as ContactAdapter).GetItem((int)args.Id);

                                                  (Activity as ContactTab).ShowDeleteDialog(() =>
                                                                                            {
                                                                                                // Removes the row locally first, then sends the
                                                                                                // delete to the server with the stored session id
                                                                                                // through a separate Invoker.
                                                                                                Adapter.Remove(Adapter.GetItem((int)args.Id));
                                                                                                (new Invoker()).Put(new DeleteContactCommand(contact.Address, FilterType, _preferences["sesid"]));
                                                                                            });
                                              };
                }

                // Each tab's empty view gets its own status text; the names tab also shows the
                // contact-reading toggle there.
                switch (FilterType)
                {
                    case Utility.FilterType.Contact:
                        var nameView = ListView.EmptyView.FindViewById<TextView>(Resource.Id.contact_tab_contact_status);
                        nameView.Text = Resources.GetString(Resource.String.contact_tab_no_contacts_in_secure);
                        break;
                    case Utility.FilterType.Secure:
                        var secByTime = ListView.EmptyView.FindViewById<TextView>(Resource.Id.contact_tab_contact_status);
                        secByTime.Text = Resources.GetString(Resource.String.contact_tab_no_contacts_with_secure);
                        break;
                    case Utility.FilterType.InIndex:
                        var inIndex = ListView.EmptyView.FindViewById<TextView>(Resource.Id.contact_tab_contact_status);
                        inIndex.Text = Resources.GetString(Resource.String.contact_tab_no_siob_contacts);
                        var buttonInIndex = ListView.EmptyView.FindViewById<Button>(Resource.Id.read_contacts_button);
                        SetUpFooterButton(buttonInIndex);
                        buttonInIndex.Visibility = ViewStates.Visible;
                        break;
                }

                // Reassigns the adapter built before the view existed, now that headers and
                // footers are in place.
                ListAdapter = Adapter;
            }

            /// <summary>
            /// Does nothing for tabs without the header; otherwise it shows progress and blocks
            /// header taps until OnRefreshComplete.
            /// </summary>
            private void PrepareForRefresh()
            {
                if (_tapToRefreshHeader != null)
                {
                    _tapToRefreshButton.Visibility = ViewStates.Invisible;
                    _tapToRefreshProgressBar.Visibility = ViewStates.Visible;
                    _tapToRefreshTextView.SetText(Resource.String.contact_tab_is_refreshing);
                    _refreshState = RefreshState.Refreshing;
                }
            }

            /// <summary>
            /// Resets the header on the UI thread and scrolls a non-empty list back to the top; it
            /// is called from worker-thread callbacks too.
            /// </summary>
            public void OnRefreshComplete()
            {
                if (_tapToRefreshHeader != null)
                {
                    Activity.RunOnUiThread(() =>
                                           {
                                               if (_tapToRefreshTextView != null)
                                               {
                                                   _tapToRefreshTextView.SetText(Resource.String.contact_tab_last_refresh);
                                               }
                                               if (_tapToRefreshProgressBar != null)
                                               {
                                                   _tapToRefreshProgressBar.Visibility = ViewStates.Gone;
                                               }
                                               if (_tapToRefreshButton != null)
                                               {
                                                   _tapToRefreshButton.Visibility = ViewStates.Visible;
                                               }

                                               _refreshState = RefreshState.TapToRefresh;
                                           });
                    if (ListAdapter != null && ListAdapter.Count > 0)
                    {
                        try
                        {
                            // Errors from selection or invalidation are swallowed, so a refresh
                            // that ends during a view change is ignored.
                            SetSelection(0);
                            ListView.InvalidateViews();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            /// <summary>
            /// Inflates the extra views that OnActivityCreated attaches; for these tabs it must run
            /// first.
            /// </summary>
            public override View OnCreateView(LayoutInflater p0, ViewGroup p1, Bundle p2)
            {
                switch (FilterType)
                {
                    case Utility.FilterType.InIndex:
                        _footer = p0.Inflate(Resource.Layout.ContactsFooter, null);
                        break;
                    case Utility.FilterType.Contact:
                        _tapToRefreshHeader = p0.Inflate(Resource.Layout.TapToRefreshHeader, null);
                        _tapToRefreshTextView = _tapToRefreshHeader.FindViewById<TextView>(Resource.Id.taptorefreshheader_status);
                        _tapToRefreshButton = _tapToRefreshHeader.FindViewById<ImageButton>(Resource.Id.taptorefreshheader_button);
                        _tapToRefreshProgressBar = _tapToRefreshHeader.FindViewById<ProgressBar>(Resource.Id.taptorefreshheader_progressbar);
                        break;
                }

                // Shared list layout; it is expected to hold the list and the empty view used
                // above.
                return p0.Inflate(Resource.Layout.ContactsFragment, null);
            }

            public override void OnSaveInstanceState(Bundle outState)
            {
                base.OnSaveInstanceState(outState);

                // Saves only the filter; OnCreate rebuilds everything else from it.
                outState.PutInt("filter_type", (int)FilterType);
            }

            public override void OnCreate(Bundle savedInstanceState)
            {
                base.OnCreate(savedInstanceState);

                // Only set on recreation, where the parameterless constructor skipped Initialize.
                if (savedInstanceState != null)
                {
                    Initialize((Utility.FilterType)savedInstanceState.GetInt("filter_type"));
                }
            }

            public override void OnResume()
            {
                base.OnResume();

                // Applies a reading state that began before the view existed; see the
                // SynchronizingStarted handler.
                if (_isReadingContacts)
                {
                    ListView.EmptyView.FindViewById<TextView>(Resource.Id.contact_tab_contact_status).Visibility = ViewStates.Gone;
                    ListView.EmptyView.FindViewById<Button>(Resource.Id.read_contacts_button).Visibility = ViewStates.Gone;
                    ListView.EmptyView.FindViewById<TextView>(Resource.Id.read_contacts_text).Visibility = ViewStates.Visible;
                    ListView.EmptyView.FindViewById<ProgressBar>(Resource.Id.read_contacts_progressbar).Visibility = ViewStates.Visible;
                }
            }

            /// <summary>
            /// Opens a conversation, a number picker or a settings action, depending on the tab. It
            /// is async so the message count can run on a worker task.
            /// </summary>
            public override async void OnListItemClick(ListView l, View v, int index, long id)
            {
                // Created on first click; only its Auto result is handled here.
                if (_invoker == null)
                {
                    _invoker = new Invoker();
                    _invoker.CommandFinished += InvokerOnCommandFinished;
                }

                // Detaches the activity's push reload before another screen opens; OnResume
                // attaches it again.
                Utils.Utils.PushNotificationReceived -= (Activity as ContactTab).Reload;

                if ((Utility.FilterType.InIndex == FilterType))
                {
                    var contact = (Adapter as ContactAdapterIndexed).GetItem((int)id);
                    // A contact with more than one address first shows a picker; otherwise its
                    // address is stored for MessagesActivity.
                    if (contact.AdditionalAddress.Count > 1)
                    {
                        ShowContacts(contact.AdditionalAddress);
                    }
                    else
                    {
                        _preferences["address"] = contact.Address;
                        Activity.StartActivity(typeof(MessagesActivity));
                    }
                }
                else
                if (FilterType == Utility.FilterType.Contact || FilterType == Utility.FilterType.Secure)
                {
                    var encrypt = new EncryptedMessage(Database.Singleton);
                    var contact = (Adapter as ContactAdapter).GetItem((int)id);

                    // Counts encrypted messages not in the "out" box that have no file name or a
                    // ".3gp" file name, on a worker task, while the preferences are written.
                    var task = Task.Factory.StartNew(() => encrypt.GetMessagesForAddress(contact.Address, Utility.FilterType.Contact).Count(m => (m.FileName == string.Empty || m.FileName.Contains(".3gp")) && m.Mode == CryptoMode.Encrypted && m.Box != "out"));

                    // The search text is stored only when there is one.
                    if (!string.IsNullOrEmpty(SearchString))
                    {
                        _preferences["search"] = SearchString;
                    }

                    _preferences["address"] = contact.Address;
                    _preferences["filter"] = FilterType.ToString();

                    // The count is awaited only when Auto is on; for example Auto with 3 such
                    // messages runs AutoCommand, while 0 messages or Auto off opens
                    // MessagesActivity at once.
                    if (_preferences.Auto && await task > 0)
                    {
                        _invoker.Put(new AutoCommand(contact.Address, _preferences["sesid"]));
                        // The spinner is not cancelable; the Auto result hides it and opens
                        // MessagesActivity.
                        ShowProgressBar(Resources.GetString(Resource.String.messages_checking));
                    }
                    else
                    {
                        Activity.StartActivity(typeof(MessagesActivity));
                    }
                }
                else
                {
                    // Settings rows, indexed in the order built in Initialize; rows 0 and 1 do
                    // nothing here.
                    switch (id)
                    {
                        case 0: break;
                        case 1: break;
                        // FAQ
                        case 2:
                            // Info pages open in InfoActivity, which gets the page address in the
                            // "url" extra.
                            var intent = new Intent(Activity, typeof(InfoActivity));
                            intent.PutExtra("url", "http://www.secure-messenger.example/faq_android");
                            StartActivity(intent);
                            break;
                        // Updates
                        case 3:
                            var intent2 = new Intent(Activity, typeof(InfoActivity));
                            intent2.PutExtra("url", "http://www.secure-messenger.example/updates_android");
                            StartActivity(intent2);
                            break;
                        // Dark market
                        case 4:
                            var intentDarkMarket = new Intent(Intent.ActionView, Uri.Parse(Application.Context.Resources.GetString(Resource.String.settings_info_darkmarket)));
                            StartActivity(intentDarkMarket);
                            break;
                        // Market
                        case 5:

                            // "Yes" opens the store page, "no" closes the dialog and starts the
                            // feedback email, and the neutral button only closes it.
                            var builder = new AlertDialog.Builder(Activity);
                            builder.SetMessage(Application.Context.Resources.GetString(Resource.String.settings_info_market));
                            builder.SetNegativeButton(Application.Context.Resources.GetString(Resource.String.no_emoti_text), (sender, args) =>
                                                                                                                              {
                                                                                                                                  (sender as AlertDialog).Dismiss();
                                                                                                                                  SendEmail();
                                                                                                                              });
                            builder.SetNeutralButton(Application.Context.Resources.GetString(Resource.String.contact_tab_error_dialog_cancel), (sender, args) => (sender as AlertDialog).Dismiss());
                            builder.SetPositiveButton(Application.Context.Resources.GetString(Resource.String.yes_emoti_text), (sender, args) => StartActivity(new Intent(Intent.ActionView, Uri.Parse("market://details?id=sylaTor.sylaTor"))));
                            builder.Show();
                            break;
                        case 6:
                            var mailToIntent = new Intent(Intent.ActionView, Uri.Parse(Application.Context.Resources.GetString(Resource.String.settings_info_mailto)));
                            // Falls back to the second address when no activity can handle the
                            // first one.
                            if (Activity.PackageManager.QueryIntentActivities(mailToIntent, PackageInfoFlags.MatchDefaultOnly).Count == 0)
                            {
                                mailToIntent = new Intent(Intent.ActionView, Uri.Parse(Application.Context.Resources.GetString(Resource.String.settings_info_mailto_alternative)));
                            }
                            StartActivity(mailToIntent);
                            break;
                        case 7:
                            SendEmail();
                            break;
                        case 8:
                            var builder2 = new AlertDialog.Builder(Activity);
                            builder2.SetMessage(Application.Context.Resources.GetString(Resource.String.rate_app_message));
                            builder2.SetNegativeButton(Application.Context.Resources.GetString(Resource.String.contact_tab_error_dialog_cancel), (sender, args) => (sender as AlertDialog).Dismiss());
                            // Confirming opens the survey page inside InfoActivity.
                            builder2.SetPositiveButton(Application.Context.Resources.GetString(Resource.String.contact_tab_error_dialog_ok), (sender, args) =>
                                                                                                                                             {
                                                                                                                                                 var inte = new Intent(Activity, typeof(InfoActivity));
                                                                                                                                                 inte.PutExtra("url", "http://www.surveymonkey.com/s/QHQNPNN");
                                                                                                                                                 StartActivity(inte);
                                                                                                                                             });
                            builder2.Show();
                            break;
                    }
                }
            }

            /// <summary>
            /// Lists a contact's addresses; the chosen index picks the address stored for
            /// MessagesActivity.
            /// </summary>
            protected void ShowContacts(IList<string> contacts)
            {
                var builder = new AlertDialog.Builder(Activity);
                builder.SetTitle(Resources.GetString(Resource.String.contact_picker_title));
                builder.SetItems(contacts.ToArray(), (sender, args) =>
                                                     {
                                                         _preferences["address"] = contacts[args.Which];
                                                         Activity.StartActivity(typeof(MessagesActivity));
                                                     });
                var dialog = builder.Create();
                dialog.Show();
            }

            /// <summary>
            /// Shows a blocking spinner that neither Back nor an outside tap can dismiss; it stays
            /// until HideProgressBar runs.
            /// </summary>
            protected void ShowProgressBar(string msg)
            {
                _progressDialog = new CustomProgressDialog(Activity);
                _progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
                _progressDialog.SetMessage(msg);
                _progressDialog.SetIndeterminateDrawable(Resources.GetDrawable(Resource.Drawable.android_progress_bar));
                _progressDialog.Indeterminate = true;
                _progressDialog.SetCancelable(false);
                _progressDialog.SetCanceledOnTouchOutside(false);
                _progressDialog.Show();
            }

            /// <summary>
            /// Safe to call when no spinner was shown.
            /// </summary>
            protected void HideProgressBar()
            {
                if (_progressDialog != null)
                {
                    _progressDialog.Dismiss();
                }
            }
            #endregion

            private void SendEmail()
            {
                // Compose email
                var emailIntent = new Intent(Intent.ActionSend);
                // The message/rfc822 type narrows the chooser to apps that send email.
                emailIntent.SetType("message/rfc822");
                emailIntent.PutExtra(Intent.ExtraEmail, new[] { Application.Context.Resources.GetString(Resource.String.settings_info_email) });
                emailIntent.PutExtra(Intent.ExtraSubject, Application.Context.Resources.GetString(Resource.String.settings_info_email_subject));
                StartActivity(Intent.CreateChooser(emailIntent, Application.Context.Resources.GetString(Resource.String.settings_info_email_intent)));
            }

            /// <summary>
            /// Handles only AutoCommand: it dismisses the spinner and opens the conversation whose
            /// address OnListItemClick stored.
            /// </summary>
            private void InvokerOnCommandFinished(object sender, Invoker.InvokerEventArgs args)
            {
                switch (args.CommandType)
                {
                    case Invoker.CommandTypes.Auto:
                        HideProgressBar();
                        Activity.StartActivity(typeof(MessagesActivity));
                        break;
                }
            }
        }
        #endregion
    }
}
