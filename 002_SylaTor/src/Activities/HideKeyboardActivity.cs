/*
 * Base activity that gives subclasses shared UI helpers: a spinner progress dialog held in one
 * field, yes/no exit and OK-only error dialogs, hiding the soft keyboard, turning server error XML
 * into user text, and one-time tutorial dialogs. Methods that may be called from worker threads
 * compare the main looper's thread with the current thread, and when they differ they repost
 * themselves through RunOnUiThread, so dialogs are only touched on the UI thread.
 * MessageFromServer and ShowError fit together: an empty result from the first makes the second
 * show nothing. Tutorial dialogs record which ones were shown as bits in a stored preference, so
 * each mode appears at most once.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using RentaTec.Utils.Xml;
using SylaTor.Session;
using SylaTor.Views;
using System.Linq;
using Android.Views.InputMethods;
using System.Text;
using Android.Util;
using System.Xml.Linq;
using RentaTec.Utils;

namespace SylaTor.Activities
{
    public class HideKeyboardActivity : Activity
    {
        /// <summary>
        /// Shared by every progress helper. It holds only the most recently created dialog and
        /// stays null until ShowProgressBar or ShowProgressBarByStatus runs.
        /// </summary>
        private CustomProgressDialog _progressDialog;
			
        #region View

        #region ProgressBar

        /// <summary>
        /// Builds a fresh non-cancelable indeterminate spinner on each call and overwrites the
        /// field, so HideProgressBar and SetProgressBarMessage act on the latest dialog only.
        /// Unlike the other helpers it does not switch threads itself, so it must be called on the
        /// UI thread.
        /// </summary>
        protected void ShowProgressBar(string msg)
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
        /// The null check lets this run before any dialog was shown. ShowError calls it so that an
        /// error dialog never appears under a running spinner.
        /// </summary>
        protected void HideProgressBar()
        {
            if (_progressDialog != null)
            {
                _progressDialog.Dismiss();
            }
        }
			
        /// <summary>
        /// The neutral button finishes the activity and the negative button only closes the dialog.
        /// </summary>
        protected void ShowExitDialog()
        {
            // Off the UI thread the method reposts itself unchanged, so the second call takes this
            // branch.
            if (MainLooper.Thread == Thread.CurrentThread())
            {
                var builder = new AlertDialog.Builder(this);
                builder.SetTitle(Resources.GetString(Resource.String.exit_dialog_title));
                builder.SetMessage(Resources.GetString(Resource.String.exit_dialog_message));
                builder.SetNeutralButton(Resources.GetString(Resource.String.exit_dialog_yes), delegate
                    {
                        Finish();
                    });
                builder.SetNegativeButton(Resources.GetString(Resource.String.exit_dialog_no), delegate(object sender, DialogClickEventArgs args)
                    {
                        ((AlertDialog)sender).Dismiss();
                    });
                var dialog = builder.Create();
                dialog.Show();
            }
            else
            {
                RunOnUiThread(ShowExitDialog);
            }
        }
        #endregion

        #region Alert


        /// <summary>
        /// Needs a progress dialog to exist already, because the field is used without a null
        /// check.
        /// </summary>
        protected void SetProgressBarMessage(string newMsg)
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
        /// Works like ShowProgressBar but is determinate, so SetProgressBarMessage(int) can drive
        /// its Progress value. Touching outside dismisses it, while the back key does not.
        /// </summary>
        protected void ShowProgressBarByStatus(string msg)
        {
            _progressDialog = new CustomProgressDialog(this);
            _progressDialog.SetProgressStyle(ProgressDialogStyle.Spinner);
            _progressDialog.SetMessage(msg);
            _progressDialog.SetIndeterminateDrawable(Resources.GetDrawable(Resource.Drawable.pb));
            _progressDialog.Indeterminate = false;
            _progressDialog.SetCancelable(false);
            _progressDialog.SetCanceledOnTouchOutside(true);
            _progressDialog.Show();
        }

        /// <summary>
        /// This overload sets the numeric progress rather than the text. For example, status 40
        /// moves the bar to 40 of the dialog's maximum.
        /// </summary>
        protected void SetProgressBarMessage(int status)
        {
            if (MainLooper.Thread == Thread.CurrentThread())
            {
                _progressDialog.Progress = status;
            }
            else
            {
                RunOnUiThread(() => _progressDialog.Progress = status);
            }
        }

        /// <summary>
        /// Null or empty text shows nothing, which is how an empty result from MessageFromServer
        /// stays silent. Otherwise any spinner is dismissed and an OK dialog with the text is
        /// shown.
        /// </summary>
        protected void ShowError(string text, string title = "")
        {
            if (MainLooper.Thread == Thread.CurrentThread())
            {
                if (!string.IsNullOrEmpty(text))
                {
                    HideProgressBar();
                    var builder = new AlertDialog.Builder(this);
                    builder.SetTitle(title);
                    builder.SetMessage(text);
                    builder.SetNeutralButton(Resources.GetString(Resource.String.ok), delegate(object sender, DialogClickEventArgs args)
                        {
                            ((AlertDialog)sender).Dismiss();
                        });
                    var dialog = builder.Create();
                    dialog.Show();
                }
            }
            else
            {
                RunOnUiThread(() => ShowError(text, title));
            }
        }

        #endregion
        #endregion


        /// <summary>
        /// Static so that any activity can be passed in. It does nothing when no view has focus,
        /// because the window token comes from the focused view.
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
                // The handler ignores the touch event's details and only hides the keyboard for
                // this activity.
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
        /// Only strings containing "errorno" are parsed as error XML. Any other string comes back
        /// as "Error: " plus the raw text, so "timeout" becomes "Error: timeout".
        /// </summary>
        public string MessageFromServer(string str)
        {
            if (str.Contains("errorno")) 
            {
                XDocument xDoc = RentaTec.Utils.Xml.Xml.ToXDocument (str);
                RentaTec.Utils.Xml.Error err = RentaTec.Utils.Xml.Xml.GetError (xDoc);
			
                switch (err.ErrorNo)
                {
                    // These four codes all return the literal text "100" rather than a resource
                    // string.
                    case 100:
                    case 101:
                    case 201:
                    case 301:
                        return "100";
                    case 302:
                        return Resources.GetString(Resource.String.error_302);
                    // 401 and 402 share the same resource string, as do 407 and 408 below.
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
                    // Server-side codes and any unknown code are only logged under the "send" tag
                    // and return empty text, which ShowError turns into no dialog at all.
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

        /// <summary>
        /// mode is a bit flag in the stored Tutorial mask. With mode 2 and a mask of 1, 1 &amp; 2
        /// is 0, so the dialog shows and the mask becomes 3. A later call with mode 2 finds the bit
        /// set and does nothing.
        /// </summary>
        public void ShowTutorialWithText(string str, int mode)
        {
            var preferences = new SharedPreferences(this);

            if ((preferences.Tutorial & mode) == 0)
            {
                // The keyboard is hidden before the top-aligned, dimmed dialog appears, and
                // cancelling the dialog forces the keyboard back open.
                HideSoftKeyboard(this);
                var view = new TutorialDialogView(this, null, str);
                var dialog = new Dialog(this, Resource.Style.full_screen_dialog_opaqe);
                var wmlp = dialog.Window.Attributes;
                wmlp.Gravity = GravityFlags.Top;
                wmlp.Flags = WindowManagerFlags.DimBehind;
                dialog.Window.Attributes = wmlp;
                dialog.SetContentView(view.View);
                dialog.SetCanceledOnTouchOutside(true);
                dialog.Show();
                dialog.CancelEvent += delegate
                    {
                        InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(InputMethodService);
                        inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                    };

                // The bit is stored as soon as the dialog is shown, not when the user dismisses
                // it.
                preferences.Tutorial = (uint)(preferences.Tutorial | mode);
            }
        }
    }
}
