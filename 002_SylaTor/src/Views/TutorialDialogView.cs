/*
 * Builds a tutorial bubble from the tutorialdialog layout and fills in an optional heading and
 * message. Its body and arrow get the same red so they read as one shape. The resulting View is
 * not attached anywhere; the caller places it.
 */
using Android.App;
using Android.Widget;
using Android.Graphics;
using Android.Views;

namespace SylaTor.Views
{
    /// <summary>
    /// Class that represents the dialog view in which users are informed about Belnevik features 
    /// </summary>
  
    public class TutorialDialogView
    {
        #region Public properties
        public View View { get; private set; }
        #endregion
      
        #region ctors
    

        public TutorialDialogView(Activity activity, string subject, string message)
        {
            View = activity.LayoutInflater.Inflate(Resource.Layout.tutorialdialog, null);
            MessageLayout background = View.FindViewById<MessageLayout>(Resource.Id.dialog_layout);
            // Same color as the arrow below; changing only one breaks up the bubble.
            background.BackgroundColor = new Color(255, 84, 69);//red
           
            TriangleLayout arrow = View.FindViewById<TriangleLayout>(Resource.Id.dialog_tlayout);
            arrow.BackgroundColor = new Color(255, 84, 69);//red

            // An empty subject removes the heading so it takes no space.
            if (string.IsNullOrEmpty(subject))
            {
                View.FindViewById<TextView>(Resource.Id.tutorial_header).Visibility = ViewStates.Gone;
            }
            else
            {
                View.FindViewById<TextView>(Resource.Id.tutorial_header).Text = subject;
            }

            // The message view is made visible only when text is given; otherwise it keeps the
            // layout's own visibility.
            if (string.IsNullOrEmpty(message) == false)
            {
                TextView tutorial_message = View.FindViewById<TextView>(Resource.Id.tutorial_message);
                tutorial_message.Visibility = ViewStates.Visible;
                tutorial_message.Text = message;
            }
        }
        #endregion
    }
}
