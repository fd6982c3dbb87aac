/*
 * The spinner dialog the screens show while a command runs.
 */
using Android.App;
using Android.Content;

namespace SylaTor.Views
{
    public class CustomProgressDialog : ProgressDialog
    {
        public CustomProgressDialog(Context context)
            : base(context)
        {
        }
    }
}
