/*
 * Builds a progress display from the progressbar layout: a title and a row of lock icons whose
 * count is fitted to a parent view's width. Progress is shown by making the leading share of locks
 * opaque and fading the rest. Showing or hiding the bar raises VisibilityChanged so owners can
 * react.
 */
using System.Collections.Generic;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using SylaTor.Utils;

namespace SylaTor.Views
{
    public class ProgressBarView
    {
        #region Public properties

        public View View { get; private set; }
        #endregion

        #region Events

        public delegate void VisibilityChangedEvent(bool isVisible);

        public event VisibilityChangedEvent VisibilityChanged;
        #endregion

        #region Variables

        private readonly TextView _header;
        /// <summary>
        /// Number of lock icons actually created; SetProgress scales against it.
        /// </summary>
        private short _lockCount;
        private List<ImageView> _lockList;
        private Activity _activity;
        #endregion

        #region ctors

        public ProgressBarView(Activity activity, View parentView)
        {
            _activity = activity;
            // Inflated without a parent; the owner must add View to its hierarchy.
            View = activity.LayoutInflater.Inflate(Resource.Layout.progressbar, null);
            var progress = View.FindViewById<LinearLayout>(Resource.Id.progress_progessbar);
            _lockList = new List<ImageView>();

            Drawable lockIcon = _activity.Resources.GetDrawable(Resource.Drawable.progressbar);
            int margin = Utils.Utils.ConvertDpToPixel(2, _activity.ApplicationContext);

            LinearLayout.LayoutParams layoutParams =
                new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent,
                                              LinearLayout.LayoutParams.WrapContent);
            
            layoutParams.SetMargins(margin, 0, margin, 0);

            int padding = Utils.Utils.ConvertDpToPixel(5, _activity.ApplicationContext);
            // The parent must already be laid out, because its width decides how many icons fit.
            // Example: width 480px, padding 10px, icon 40px and margin 4px give (480 - 20) / (40 +
            // 8) = 9.
            int lockAmount = (parentView.Width - 2 * padding) / (lockIcon.IntrinsicWidth + (2 * margin));

            // One slot fewer than fits is filled, so the example above yields 8 icons; a parent of
            // width 0 yields none.
            for(_lockCount = 0; _lockCount < lockAmount - 1 ; ++_lockCount)
            {
                // All icons share one LayoutParams instance with 2dp side margins.
                ImageView icon = new ImageView(_activity) { LayoutParameters = layoutParams };
                icon.SetImageResource(Resource.Drawable.progressbar);
                icon.SetBackgroundDrawable(null);
                progress.AddView(icon);
                _lockList.Add(icon);
            }

            _header = View.FindViewById<TextView>(Resource.Id.txt_progresstitle);
          
        }
        #endregion

        #region Public methods

        public void SetProgressBarHeader(string message)
        {
            _header.Text = message;
            // A new title restarts the bar from the beginning.
            SetProgress(0);
        }

        public void SetProgressBarVisibile(bool isVisibile)
        {
            View.Visibility = isVisibile ? ViewStates.Visible : ViewStates.Gone;  
            OnVisibilityChanged(isVisibile);
        }

        /// <summary>
        /// Expects 0 to 100, and 0 is raised to the share of one lock. With 8 locks and 50, 8 * 0.5 = 4
        /// icons become opaque and the other 4 fade to alpha 50; the float product is truncated, so
        /// 30 gives 2.
        /// </summary>
        public void SetProgress(int progress)
        {
            if (progress == 0 && _lockCount > 0)//display at least 1/lockCount-the lock so it's allways visible the processbar 
                progress = (100 + _lockCount - 1) / _lockCount;

            int lockedElements = (int)((float)_lockCount * ((float) progress / 100));
            for (int i = 0; i < lockedElements; ++i)
                _lockList[i].SetAlpha(255);
            for (int i = lockedElements; i < _lockCount; ++i)
                _lockList[i].SetAlpha(50);
        }
        #endregion

        #region Protected methods

        protected virtual void OnVisibilityChanged(bool isvisible)
        {
            if (VisibilityChanged != null)
                VisibilityChanged(isvisible);
        }
        #endregion
    }
}
