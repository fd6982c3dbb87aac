/*
 * A TextView that always uses the app's shared bold typeface from Fonts.Singleton, set by every
 * constructor.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using SylaTor.Utils;

namespace SylaTor.Views
{
    /// <summary>
    /// Creates a TextView with Bold font
    /// </summary>
    public class TextViewBold : TextView
    {
        #region ctors

        /// <summary>
        /// Called when a managed wrapper is made for an existing Java view; it too applies the
        /// font.
        /// </summary>
        protected TextViewBold(global::System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Init();
        }

        public TextViewBold(Context context)
            : base(context)
        {
            Init();
        }

        public TextViewBold(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();
        }

        public TextViewBold(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Init();
        }

        private void Init()
        {
            // Runs after the base constructor, so it takes precedence over a typeface from XML
            // attributes.
            Typeface = Fonts.Singleton.Bold;
        }
        #endregion
    }
}
