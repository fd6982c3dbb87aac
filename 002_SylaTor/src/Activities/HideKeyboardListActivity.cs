/*
 * Counterpart of the activity helpers for list screens: it keeps one progress dialog in a field,
 * shows OK-only error dialogs, hides the soft keyboard on touch and turns server error XML into
 * user text. Its members are public, and ProgressBarIsVisible reports whether the spinner is
 * currently showing. Methods that may run off the UI thread check the main looper's thread and
 * repost themselves through RunOnUiThread. An empty string from MessageFromServer makes ShowError
 * show nothing.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Android.Views;
using Android.Widget;
using RentaTec.Utils.Xml;
using System.Xml.Linq;
using Java.Lang;
using Android.Util;
using SylaTor.Views;


namespace SylaTor.Activities
{
    public class HideKeyboardListActivity : ListActivity
    {
        /// <summary>
        /// Holds only the latest dialog and stays null until ShowProgressBar runs.
        /// </summary>
        private CustomProgressDialog _progressDialog;
			
        #region View

        #region ProgressBar

        /// <summary>
        /// Each call replaces the field with a new non-cancelable spinner. Call it on the UI
        /// thread, since it does not switch threads itself.
        /// </summary>
        public void ShowProgressBar(string msg)
        {
            _progressDialog = new CustomProgressDialog(this);
            _progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            _progressDialog.SetMessage(msg);
            _progressDialog.SetIndeterminateDrawable(Resources.GetDrawable(Resource.Drawable.pb));
            _progressDialog.Indeterminate = true;
            _progressDialog.SetCancelable(false);
            _progressDialog.SetCanceledOnTouchOutside(false);
            _progressDialog.Show();

        }

        /// <summary>
        /// Does nothing before the first ShowProgressBar; otherwise it dismisses the latest dialog.
        /// </summary>
        public void HideProgressBar()
        {
            if (_progressDialog != null)
            {
                _progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// Needs a dialog to exist already. Off the UI thread it reposts itself.
        /// </summary>
        public void SetProgressBarMessage(string newMsg)
        {
            if (MainLooper.Thread == Thread.CurrentThread())
            {
                _progressDialog.SetMessage(newMsg);
            }
            else
            {
                RunOnUiThread(() => SetProgressBarMessage(newMsg));
            }
        }

        /// <summary>
        /// False both before any dialog was created and after the dialog was dismissed.
        /// </summary>
        public bool ProgressBarIsVisible
        {
            get
            {
                return _progressDialog == null ? false : _progressDialog.IsShowing;
            }
        }
			
        #endregion

        #region Alert

        /// <summary>
        /// Empty or null text shows nothing. Otherwise the spinner is dismissed before the dialog
        /// with a fixed "Ok" label appears.
        /// </summary>
        public void ShowError(string text)
        {
            if (MainLooper.Thread == Thread.CurrentThread())
            {
                if (!string.IsNullOrEmpty(text))
                {
                    HideProgressBar();
                    var builder = new AlertDialog.Builder(this);
                    builder.SetMessage(text);
                    builder.SetNeutralButton("Ok", delegate(object sender, DialogClickEventArgs args)
                        {
                            ((AlertDialog)sender).Dismiss();
                        });
                    var dialog = builder.Create();
                    dialog.Show();
                }
            }
            else
            {
                RunOnUiThread(() => ShowError(text));
            }
        }

        #endregion

        #endregion


        /// <summary>
        /// Does nothing when no view has focus, because the window token is taken from the focused
        /// view.
        /// </summary>
        public static void HideSoftKeyboard(Activity activity)
        {
            var inputMethodManager = (InputMethodManager)activity.GetSystemService(InputMethodService);
            if (inputMethodManager != null && activity.CurrentFocus != null)
            {
                inputMethodManager.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }

        public void SetupUI(View view)
        {
            // Set up touch listener for non-text box views to hide keyboard.
            if (!(view is EditText))
            {
                // The handler ignores the event's details and only hides this activity's keyboard.
                view.Touch += delegate { HideSoftKeyboard(this); };
            }

            if (typeof(ViewGroup).Equals(view))
            {
                for (int i = 0; i < ((ViewGroup)view).ChildCount; i++)
                {
                    View innerView = ((ViewGroup)view).GetChildAt(i);
                    SetupUI(innerView);
                }
            }
        }

        /// <summary>
        /// Every input is logged at verbose level first. Strings without "errorno" return "Error: "
        /// plus the text, so "timeout" gives "Error: timeout".
        /// </summary>
        public string MessageFromServer(string str)
        {
            Android.Util.Log.Verbose("send", "HIBA: " + str);
            if (str.Contains("errorno"))
            {
                XDocument xDoc = RentaTec.Utils.Xml.Xml.ToXDocument(str);
                RentaTec.Utils.Xml.Error err = RentaTec.Utils.Xml.Xml.GetError(xDoc);
			
                switch (err.ErrorNo)
                {
                    // These codes return the literal text "100" rather than a resource string.
                    case 100:
                    case 101:
                    case 201:
                    case 301:
                        return "100";
                    case 302:
                        return Resources.GetString(Resource.String.error_302);
                    // 401 and 402 share one message, as do 407 and 408.
                    case 401:
                        return Resources.GetString(Resource.String.error_new_machine_url);
                    case 402:
                        return Resources.GetString(Resource.String.error_new_machine_url);
                    case 405:
                        return Resources.GetString(Resource.String.error_405);
                    case 406:
                        return Resources.GetString(Resource.String.error_406);
                    case 407:
                    case 408:
                        return Resources.GetString(Resource.String.error_407);
                    // Server-side and unknown codes are logged and give empty text, so ShowError
                    // displays nothing for them.
                    case 501:
                    case 502:
                    case 503:
                    case 504:
                        Log.Info("send", str);
                        return string.Empty;
                    default:
                        Log.Info("send", str);
                        return string.Empty;
                }
            }
            return string.Format("Error: {0}", str);
        }
    }
}
