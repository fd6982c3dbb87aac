/*
 * Runs the sign-in screen and then a chain of asynchronous commands through one Invoker. The chain
 * goes StartCommand, then SignInCommand, then an update or insert of the local user record, then
 * an optional Reload, then Decryption, then MultipleInsert, and finally ContactTab opens. Each
 * result arrives in InvokerOnCommandFinished, which queues the next step according to the finished
 * command type, so it reads _model, _isInsert and the text fields as they were set before
 * StartCommand was queued. Shared preferences carry state between steps and launches: "sesid", the
 * saved password "pw", and the flags "save_password", "tutorial_sign", "push" and "resume".
 * OnResume reloads the last logged-in user and can start a sign-in with the saved password without
 * any click.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using PushSharp.Client;
using RentaTec.Command;
using RentaTec.DataAccessLayer;
using RentaTec.DataLayer;
using RentaTec.Utils;
using RentaTec.Utils.Security;
using RentaTec.Utils.Xml;
using SylaTor.Session;
using SylaTor.Views;
using SylaTor.Utils;
using Information = RentaTec.DataLayer.Information;
using EncryptedMessage = RentaTec.DataAccessLayer.EncryptedMessage;
using DecryptedMessage = RentaTec.DataAccessLayer.DecryptedMessage;

namespace SylaTor.Activities
{
    [Activity(Label = "Sign In", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class SignInActivity : HideKeyboardActivity
    {
        /// <summary>
        /// User record being signed in. OnResume reloads it from the last logged-in user or creates
        /// a default. Email, Option, LastLogin, Guid and the quota fields are filled along the
        /// command chain and written by UpdateCommand or InsertCommand.
        /// </summary>
        private Information _model;
        private EditText _emailText;
        private EditText _passwordText;
        private ImageButton _signInButton;
        private CheckBox _rememberMeCheckBox;
        private CheckBox _keepMeCheckBox;
        private ImageButton _signUpButton;
        private ImageButton _infoButton;
        /// <summary>
        /// Queues commands; each command's completion is raised through CommandFinished into
        /// InvokerOnCommandFinished.
        /// </summary>
        private Invoker _invoker;
        /// <summary>
        /// Set only in SignInButtonOnClick: true when no user is stored or the typed email differs
        /// from the stored one. The SignIn result then inserts a new record instead of updating.
        /// The saved-password path returns before this is set, so it keeps its previous value,
        /// which is false by default.
        /// </summary>
        private bool _isInsert;
        private SharedPreferences _preferences;
        private Database _database;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SignIn);
            SetupUI(FindViewById<RelativeLayout>(Resource.Id.mainLayout));
            _preferences = new SharedPreferences(this);
            _invoker = new Invoker();
            // Subscribed once at creation, so every command this activity queues reports back to
            // the same handler.
            _invoker.CommandFinished += InvokerOnCommandFinished;
            _database = Database.Singleton;
            _emailText = FindViewById<EditText>(Resource.Id.emailText);
            _passwordText = FindViewById<EditText>(Resource.Id.passwordText);
            _signInButton = FindViewById<ImageButton>(Resource.Id.signInButton);
            _rememberMeCheckBox = FindViewById<CheckBox>(Resource.Id.checkBox1);
            _keepMeCheckBox = FindViewById<CheckBox>(Resource.Id.checkBox2);
            _signUpButton = FindViewById<ImageButton>(Resource.Id.signUpButton);
            _infoButton = FindViewById<ImageButton>(Resource.Id.infoButton);
            // The Done key on the password keyboard behaves exactly like the sign-in button.
            _passwordText.EditorAction += (sender, args) =>
                                              {if (args.ActionId == ImeAction.Done) SignInButtonOnClick(sender, args); };
            _signInButton.Click += SignInButtonOnClick;
            _infoButton.Click += (sender, args) => StartActivity(typeof(InfoActivity));
            // While the tutorial has not run, the sign-up tutorial is shown first and
            // SignUpActivity opens when it is dismissed; afterwards SignUpActivity opens directly.
            _signUpButton.Click +=
                (sender, args) =>
                ShowTutorialWithText(Resources.GetString(Resource.String.tutorial_signup_text), true);
            // Reset to "0" on every creation of this activity.
            _preferences["notifid"] = "0";
            _emailText.FocusChange += (sender, args) =>
                                          {
                                              if (args.HasFocus)
                                                  ShowTutorialWithText(
                                                      Resources.GetString(Resource.String.tutorial_id_text), false);
                                          };
            _passwordText.FocusChange += (sender, args) =>
                                             {
                                                 if (args.HasFocus)
                                                     ShowTutorialWithText(
                                                         Resources.GetString(
                                                             Resource.String.tutorial_password_text),
                                                         false);
                                             };
            // Checking "keep me" also checks "remember me", and the choice is persisted in
            // "save_password". Unchecking it deletes the stored password "pw", so a later resume
            // cannot sign in automatically.
            _keepMeCheckBox.CheckedChange += (sender, args) =>
                                                 {
                                                     if (args.IsChecked)
                                                         _rememberMeCheckBox.Checked = true;
                                                     _preferences["save_password"] = args.IsChecked ? "true" : "false";
                                                     if (!args.IsChecked) _preferences.Remove("pw");
                                                 };
        }

        /// <summary>
        /// Does anything only while "tutorial_sign" is empty, which lasts until the first
        /// Decryption result. It hides the keyboard and shows a dimmed, top-aligned dialog that
        /// closes on a touch outside. Once the tutorial is done, only the startActivity case still
        /// does something: it opens SignUpActivity.
        /// </summary>
        void ShowTutorialWithText(string str, bool startActivity)
        {
            if (String.IsNullOrEmpty(_preferences["tutorial_sign"]))
            {
                HideSoftKeyboard(this);
                var tutorialDialogView = new TutorialDialogView(this, null, str);
                var dialog = new Dialog(this, Resource.Style.dialogTransparent);
                var lp = dialog.Window.Attributes;
                lp.Gravity = GravityFlags.Top;
                lp.Flags = WindowManagerFlags.DimBehind;
                dialog.Window.Attributes = lp;
                dialog.SetContentView(tutorialDialogView.View);
                dialog.SetCanceledOnTouchOutside(true);
                dialog.Show();
                // Cancelling either moves on to SignUpActivity, or forces the soft keyboard back,
                // because it was hidden before the dialog opened.
                if (startActivity)
                    dialog.CancelEvent += (sender, args) => StartActivity(typeof(SignUpActivity));
                else
                    dialog.CancelEvent += (sender, args) =>
                                              {
                                                  var inputMethodManager =
                                               (InputMethodManager)GetSystemService(InputMethodService);
                                                  inputMethodManager.ToggleSoftInput(
                                                      ShowFlags.Forced, HideSoftInputFlags.None);
                                              };
            }
            else if (startActivity)
                StartActivity(typeof(SignUpActivity));
        }

        protected override void OnResume()
        {
            base.OnResume();
            OverridePendingTransition(Resource.Animation.slide_from_top,
                                      Resource.Animation.slide_from_top_exit);

            // Read on every resume, so returning from another screen picks up whatever user was
            // last stored.
            _model = new RentaTec.DataAccessLayer.Information(_database).GetLastLoggedInUser();

            if (_model != null)
            {
                // Email is prefilled only with RememberMe. Password focus is requested only after
                // the tutorial, because focusing that field earlier would open its tutorial
                // dialog.
                if ((_model.Option & UserOption.RememberMe) == UserOption.RememberMe)
                {
                    _emailText.Text = _model.Email;
                    if (!string.IsNullOrEmpty(_preferences["tutorial_sign"]))
                        _passwordText.RequestFocus();
                }

                _rememberMeCheckBox.Checked = (_model.Option & UserOption.RememberMe) != UserOption.Nothing;

                // Without a "save_password" entry the box is unchecked. Otherwise
                // CheckForSavedPassword may start an automatic sign-in and returns whether it did.
                // If this changes the box's state, the CheckedChange handler rewrites
                // "save_password" and, when unchecked, removes "pw".
                if (string.IsNullOrEmpty(_preferences["save_password"]))
                    _keepMeCheckBox.Checked = false;
                else _keepMeCheckBox.Checked = CheckForSavedPassword();

            }
            else
            {
                // No stored user: both boxes get defaults and the model starts with RememberMe and
                // SavePass but no email.
                _rememberMeCheckBox.Checked = true;
                _keepMeCheckBox.Checked = false;
                _model = new Information { Option = UserOption.RememberMe | UserOption.SavePass };
            }

            // While the tutorial is pending, focus goes to the checkbox rather than a text field,
            // whose focus handler would open a tutorial dialog.
            if (string.IsNullOrEmpty(_preferences["tutorial_sign"])) _rememberMeCheckBox.RequestFocus();
        }

        /// <summary>
        /// Returns true only when "save_password" is "true", "pw" is non-empty and the model has an
        /// email. In that case it clears the password field and queues StartCommand, so the Start
        /// step later falls back to "pw". If saving is on but nothing was stored and the field is
        /// empty, the flag is dropped. Called at the start of every click as well, so with a saved
        /// password the typed fields are not read.
        /// </summary>
        private bool CheckForSavedPassword()
        {
            var str = _preferences["save_password"];
            if (!string.IsNullOrEmpty(str) && str == "true")
            {
                str = _preferences["pw"];
                if (!string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(_model.Email))
                {
                    _passwordText.Text = string.Empty;
                    // A set "resume" flag selects the longer progress text; the Start step removes
                    // that flag.
                    ShowProgressBar(string.IsNullOrEmpty(_preferences["resume"])
                                        ? Resources.GetString(Resource.String.progressbar_signin_text)
                                        : Resources.GetString(Resource.String.progressbar_long_signin_text));
                    _invoker.Put(new StartCommand());
                    return true;
                }
                if (string.IsNullOrEmpty(_passwordText.Text))
                    _preferences.Remove("save_password");
            }
            return false;
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            OverridePendingTransition(Resource.Animation.slide_from_bottom,
                                      Resource.Animation.slide_from_top_exit);
        }

        /// <summary>
        /// Advances the sign-in chain one step per finished command; the case label is the command
        /// that just completed.
        /// </summary>
        private void InvokerOnCommandFinished(object sender, Invoker.InvokerEventArgs args)
        {
            switch (args.CommandType)
            {
                case Invoker.CommandTypes.Start:

                    // The session id from the Start reply is stored for later steps such as
                    // Reload.
                    var start = Xml.GetStart(Xml.ToXDocument(args.Result));

                    _preferences["sesid"] = start.SesId;

                    var push = _preferences["push"];

                    // Push registration is attempted when "push" is unset or "true", otherwise an
                    // empty id is sent. The password is the typed one, or "pw" when the field is
                    // empty, and the last argument is true exactly in that fallback case, as after
                    // CheckForSavedPassword.
                    if (string.IsNullOrEmpty(push) || push == "true")
                        _invoker.Put(new SignInCommand(start.SesId, _model.Email,
                                                       string.IsNullOrEmpty(_passwordText.Text) ? _preferences["pw"] : _passwordText.Text,
                                                       PushClient.TryToRegister(this), string.IsNullOrEmpty(_passwordText.Text)));
                    else
                        _invoker.Put(new SignInCommand(start.SesId, _model.Email,
                                       string.IsNullOrEmpty(_passwordText.Text) ? _preferences["pw"] : _passwordText.Text,
                                       string.Empty, string.IsNullOrEmpty(_passwordText.Text)));
                    // A pending "resume" flag is consumed here, so it affects only one sign-in.
                    if (string.IsNullOrEmpty(_preferences["resume"]))
                        SetProgressBarMessage(Resources.GetString(Resource.String.progressbar_session_text));
                    else _preferences.Remove("resume");
                    break;
                case Invoker.CommandTypes.SignIn:
                    // A reply containing "send" is treated as a server error: it is shown as
                    // "number:message" and both fields are cleared.
                    if (args.Result.Contains("send"))
                    {
                        HideProgressBar();
                        var error = Xml.GetError(Xml.ToXDocument(args.Result));
                        ShowError(error.ErrorNo + ":" + error.Message, "");
                        _emailText.Text = string.Empty;
                        _passwordText.Text = string.Empty;
                        _emailText.RequestFocus();
                    }
                    else
                    {
                        // The password is stored only once: saving must be enabled and "pw" still
                        // empty. During an automatic sign-in "pw" already exists, so the empty
                        // field is never stored.
                        var savePassword = _preferences["save_password"];
                        if (!string.IsNullOrEmpty(savePassword) && savePassword == "true" &&
                            string.IsNullOrEmpty(_preferences["pw"]))
                            _preferences["pw"] = Transform.PasswordToSave(_model.Email,
                                                                              _passwordText.Text);
                        // Same user as last time: the record is updated and the reply decrypted
                        // directly.
                        if (!_isInsert)
                        {
                            _invoker.Put(new UpdateCommand(_model));
                            _invoker.Put(new DecryptionCommand(args.Result));
                        }
                        else
                        {
                            // New user: a fresh Guid is assigned and the record inserted. If
                            // stored encrypted or decrypted messages remain, they are deleted and
                            // a Reload with the stored session id fetches data again; its reply
                            // then goes through Decryption.
                            _model.Guid = Transform.GenerateGuid();
                            _invoker.Put(new InsertCommand(_model));
                            var encryptedMessage = new EncryptedMessage(Database.Singleton);
                            var decryptedMessage = new DecryptedMessage(Database.Singleton);
                            if (encryptedMessage.Count > 0 || decryptedMessage.Count > 0)
                            {
                                if (encryptedMessage.Count > 0)
                                    encryptedMessage.DeleteAll();
                                if (decryptedMessage.Count > 0)
                                    decryptedMessage.DeleteAll();
                                _invoker.Put(new ReloadCommand(_preferences["sesid"]));
                            }
                            else
                                _invoker.Put(new DecryptionCommand(args.Result));
                        }
                    }
                    break;
                case Invoker.CommandTypes.Reload:

                    // A Reload reply is decrypted the same way as a SignIn reply.
                    _invoker.Put(new DecryptionCommand(args.Result));
                    break;
                case Invoker.CommandTypes.Decryption:
                    // The first decryption inserts the tutorial messages and marks the tutorial
                    // done, which also stops every tutorial dialog on later screens.
                    if (string.IsNullOrEmpty(_preferences["tutorial_sign"]))
                    {
                        Utils.Utils.InsertTutorialMessages(this, _invoker);
                        _preferences["tutorial_sign"] = "true";
                    }

                    // File entries are bulk-inserted, and the quota values Current, Max and Credit
                    // are copied into the model and persisted.
                    var files = Xml.GetFiles(Xml.ToXDocument(args.Result));
                    _invoker.Put(new MultipleInsertCommand(files.List));
                    _model.Current = files.Information.Current;
                    _model.Max = files.Information.Max;
                    _model.Credit = files.Information.Credit;
                    _invoker.Put(new UpdateCommand(_model));

                    break;
                // Last step of the chain: only the password is cleared, ExpiredCommand is queued,
                // and ContactTab opens.
                case Invoker.CommandTypes.MultiplyInsert:
                    ClearFields();
                    _emailText.RequestFocus();
                    _invoker.Put(new ExpiredCommand());
                    StartActivity(typeof(ContactTab));
                    HideProgressBar();
                    break;
                // Replies containing "errorno" are parsed into a server message; any other text is
                // shown as is. After "No connection." the fields are kept so the user can retry.
                case Invoker.CommandTypes.Error:
                    HideProgressBar();
                    var message = args.Result.Contains("errorno") ? MessageFromServer(args.Result) : args.Result;
                    if (!string.IsNullOrEmpty(message) || !string.IsNullOrEmpty(args.Result))
                    {
                        ShowError(message, "");
                        if (args.Result != "No connection.")
                            ClearFields();
                        _emailText.RequestFocus();
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears only the password; the email stays for the next attempt.
        /// </summary>
        private void ClearFields()
        {
            _passwordText.Text = string.Empty;
        }

        /// <summary>
        /// A saved password takes precedence: if an automatic sign-in starts, the typed values are
        /// ignored.
        /// </summary>
        private void SignInButtonOnClick(object sender, EventArgs eventArgs)
        {
            if (CheckForSavedPassword()) return;
            if (_emailText.Text != string.Empty && _passwordText.Text != string.Empty)
            {
                var last = new RentaTec.DataAccessLayer.Information(_database).GetLastLoggedInUser();
                // Example: the stored last user is "a@x" and "b@x" is typed, so _isInsert becomes
                // true and the SignIn step inserts.
                _isInsert = last == null || last.Email != _emailText.Text;

                _model.Email = _emailText.Text;
                // Options are rebuilt from both boxes; both checked gives SavePass | RememberMe.
                // The model is changed before the email is validated.
                _model.Option = _keepMeCheckBox.Checked
                                    ? UserOption.SavePass
                                    : UserOption.Nothing;
                _model.Option |= _rememberMeCheckBox.Checked
                                    ? UserOption.RememberMe
                                    : UserOption.Nothing;
                _model.LastLogin = DateTime.Now;
                // An invalid email clears both fields and sends no command.
                if (Utility.EmailValidation(_emailText.Text))
                {
                    ShowProgressBar(Resources.GetString(Resource.String.progressbar_signin_text));
                    _invoker.Put(new StartCommand());
                }
                else
                {
                    ShowError(Resources.GetString(Resource.String.invalid_email_text), "");
                    _emailText.Text = string.Empty;
                    _passwordText.Text = string.Empty;
                    _emailText.RequestFocus();
                }
            }
            else
            {
                // Focus moves to the first empty field, checking email before password.
                ShowError(Resources.GetString(Resource.String.empty_sign_in_text), "");
                if (_emailText.Text == string.Empty)
                    _emailText.RequestFocus();
                else if (_passwordText.Text == string.Empty)
                    _passwordText.RequestFocus();
            }
        }
    }
}
