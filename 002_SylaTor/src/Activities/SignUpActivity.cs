/*
 * Runs the sign-up screen: validates the form, then drives a chain of Invoker commands that
 * creates the account and signs the new user in. StartCommand gives a session id, and
 * SignUpCommand sends the email and password. Its reply is decrypted, and a result containing
 * "success" triggers a table clear, a SignIn, two purchase requests and the tutorial messages. The
 * SignIn reply is decrypted again and stored as the local user record. The Decryption case serves
 * both replies and tells them apart by the text "success" or "box"; the "box" reply opens
 * ContactTab.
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

namespace SylaTor.Activities
{
    [Activity(Label = "Sign Up", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SignUpActivity : HideKeyboardActivity
    {
        private EditText _emailText;
        private EditText _passwordText;
        private EditText _repasswordText;
        private ImageButton _signUpButton;
        private ImageButton _infoButton;
        private TextView _policyTextView;
        private TextView _serviceTextView;
        private Information _model;
        private SharedPreferences _preferences;
        private Invoker _invoker;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.SignUp);
            SetupUI(FindViewById<RelativeLayout>(Resource.Id.mainLayout1));
            // The app version name is shown; if the lookup fails the label keeps its layout text.
            try
            {
                var infoBuild =
                    PackageManager.GetPackageInfo(PackageName, 0);
                FindViewById<TextView>(Resource.Id.textView1).Text = infoBuild.VersionName;
            }
            catch (Exception)
            {
            }
            _invoker = new Invoker();
            _invoker.CommandFinished += InvokerOnCommandFinished;

            _preferences = new SharedPreferences(this);
            // Starts empty; Email is set on a valid click, and the other fields are set when the
            // SignIn reply arrives.
            _model = new Information();

            _emailText = FindViewById<EditText>(Resource.Id.emailText);
            _passwordText = FindViewById<EditText>(Resource.Id.passwordText);
            _repasswordText = FindViewById<EditText>(Resource.Id.repasswordText);
            _signUpButton = FindViewById<ImageButton>(Resource.Id.signUpButton);
            _policyTextView = FindViewById<TextView>(Resource.Id.textView4);
            _serviceTextView = FindViewById<TextView>(Resource.Id.textView3);
            _signUpButton = FindViewById<ImageButton>(Resource.Id.signUpButton);
            _infoButton = FindViewById<ImageButton>(Resource.Id.infoButton);
            // The Done key on the confirm-password keyboard submits the form.
            _repasswordText.EditorAction += (sender, args) =>
                                              {if (args.ActionId == ImeAction.Done) SignUpButtonOnClick(sender, args); };
            _signUpButton.Click += SignUpButtonOnClick;
            _infoButton.Click += (sender, args) => StartActivity(typeof(InfoActivity));

            _policyTextView.Click += (sender, args) => StartActivity(typeof(PolicyActivity));
            _serviceTextView.Click += (sender, args) => StartActivity(typeof(ServiceActivity));
            // Both focus handlers show their tutorial only while "tutorial_sign" is empty.
            _emailText.FocusChange += (sender, args) => { if (args.HasFocus) ShowTutorialWithText(Resources.GetString(Resource.String.tutorial_signup_email_text)); };
            _passwordText.FocusChange += (sender, args) => { if (args.HasFocus) ShowTutorialWithText(Resources.GetString(Resource.String.tutorial_signup_password_text)); };
        }

        /// <summary>
        /// Same dialog as on the sign-in screen, but cancelling always forces the soft keyboard
        /// back. Once the tutorial is done it does nothing.
        /// </summary>
        void ShowTutorialWithText(string str)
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
                dialog.CancelEvent +=
                    (sender, args) =>
                        {
                            var inputMethodManager =
                                (InputMethodManager)GetSystemService(InputMethodService);
                        inputMethodManager.ToggleSoftInput(
                            ShowFlags.Forced, HideSoftInputFlags.None);
                    };
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        private void InvokerOnCommandFinished(object sender, Invoker.InvokerEventArgs args)
        {
            switch (args.CommandType)
            {
                case Invoker.CommandTypes.Start:
                    // The session id is stored so the later SignIn and Buy commands reuse it.
                    var start = Xml.GetStart(Xml.ToXDocument(args.Result));
                    _preferences["sesid"] = start.SesId;
                    // Uses the email saved on the model at click time and the password still in
                    // the field.
                    _invoker.Put(new SignUpCommand(start.SesId, _model.Email, _passwordText.Text));
                    SetProgressBarMessage(Resources.GetString(Resource.String.progressbar_signup_text));
                    break;
                case Invoker.CommandTypes.SignUp:
                    // A reply containing "send" is a server error; its message is shown and all
                    // three fields are cleared.
                    if (args.Result.Contains("send"))
                    {
                        HideProgressBar();
                        ShowError(MessageFromServer(args.Result), "");
                        _emailText.Text = string.Empty;
                        _passwordText.Text = string.Empty;
                        _repasswordText.Text = string.Empty;
                        _emailText.RequestFocus();
                    }
                    else
                    {
                        _invoker.Put(new DecryptionCommand(args.Result));
                    }
                    break;
                case Invoker.CommandTypes.Decryption:
                    // "success" means the account was created. The local table is cleared, the new
                    // user is signed in on the same session with push registration always
                    // attempted, and two purchases with fixed product ids are requested.
                    if (args.Result.Contains("success"))
                    {

                        _invoker.Put(new ClearTableCommand());

                        _invoker.Put(new SignInCommand(_preferences["sesid"], _model.Email,
                                                    _passwordText.Text, PushClient.TryToRegister(this), false));
                        _invoker.Put(new BuyCommand("credit_1000", _preferences["sesid"]));
                        _invoker.Put(new BuyCommand("100_secure_bag", _preferences["sesid"]));
                        SetProgressBarMessage(Resources.GetString(Resource.String.progressbar_session_text));
                        if (string.IsNullOrEmpty(_preferences["tutorial_sign"]))
                        {
                            Utils.Utils.InsertTutorialMessages(this, _invoker);
                            _preferences["tutorial_sign"] = "true";
                        }
                    }
                    else if (args.Result.Contains("box"))
                    {
                        HideProgressBar();
                        StartActivity(typeof(ContactTab));
                    }
                    else
                    {
                        HideProgressBar();
                        ShowError(Resources.GetString(Resource.String.error_create_box_text), "");
                    }
                    break;
                // The email is read from the field before ClearFields empties it. The record gets
                // no options, the current time and a new Guid.
                case Invoker.CommandTypes.SignIn:
                    _invoker.Put(new DecryptionCommand(args.Result));
                    _model.Email = _emailText.Text;
                    _model.Option = UserOption.Nothing;
                    _model.LastLogin = DateTime.Now;
                    _model.Guid = Transform.GenerateGuid();
                    _invoker.Put(new InsertCommand(_model));
                    ClearFields();
                    break;
                // Shown only when a message could be produced; after "No connection." the fields
                // are kept.
                case Invoker.CommandTypes.Error:
                    HideProgressBar();
                    var message = args.Result.Contains("errorno") ? MessageFromServer(args.Result) : args.Result;
                    if (!string.IsNullOrEmpty(message))
                    {
                        ShowError(message, "");
                        if (args.Result != "No connection.")
                            ClearFields();
                        _emailText.RequestFocus();
                    }
                    break;
            }
        }

        private void ClearFields()
        {
            _emailText.Text = string.Empty;
            _passwordText.Text = string.Empty;
            _repasswordText.Text = string.Empty;
        }

        /// <summary>
        /// Checks run in order: all filled, email format, passwords equal, length. Example: "abc12"
        /// typed twice passes the equality check, fails the length check (5 &lt; 6), and keeps the
        /// fields.
        /// </summary>
        private void SignUpButtonOnClick(object sender, EventArgs eventArgs)
        {
            if (_emailText.Text != string.Empty && _passwordText.Text != string.Empty &&
                _repasswordText.Text != string.Empty)
            {
                _model.Email = _emailText.Text;
                if (!Utility.EmailValidation(_model.Email))
                {
                    ShowError(Resources.GetString(Resource.String.invalid_email_signup_text), "");
                    _emailText.Text = string.Empty;
                    _passwordText.Text = string.Empty;
                    _repasswordText.Text = string.Empty;
                    _emailText.RequestFocus();
                }
                else if (!_passwordText.Text.Equals(_repasswordText.Text))
                {
                    ShowError(Resources.GetString(Resource.String.invalid_passwords_text), "");
                    _passwordText.Text = string.Empty;
                    _repasswordText.Text = string.Empty;
                    _passwordText.RequestFocus();
                }
                else if (_passwordText.Text.Length < 6)
                {
                    ShowError(Resources.GetString(Resource.String.invalid_password_6_chars_text), "");
                    _passwordText.RequestFocus();
                }
                else
                {
                    ShowProgressBar(Resources.GetString(Resource.String.progressbar_signin_text));
                    _invoker.Put(new StartCommand());
                }
            }
            else
            {
                // Focus moves to the first empty field, in screen order.
                ShowError(Resources.GetString(Resource.String.empty_sign_in_text), "");
                if (_emailText.Text == string.Empty)
                    _emailText.RequestFocus();
                else if (_passwordText.Text == string.Empty)
                    _passwordText.RequestFocus();
                else if (_repasswordText.Text == string.Empty)
                    _repasswordText.RequestFocus();
            }
        }
    }
}
