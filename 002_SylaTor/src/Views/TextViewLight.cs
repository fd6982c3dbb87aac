/*
 * A TextView that uses the app's shared light typeface from Fonts.Singleton when built from a
 * context.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using SylaTor.Utils;

namespace SylaTor.Views
{
    /// <summary>
    /// Creates a TextView with Light font
    /// </summary>
    public class TextViewLight : TextView
    {
        #region ctors

        /// <summary>
        /// Unlike the other constructors this one does not call Init, leaving the wrapped Java
        /// view's typeface as it is.
        /// </summary>
        protected TextViewLight(global::System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public TextViewLight(Context context)
            : base(context)
        {
            Init();
        }

        public TextViewLight(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();
        }

        public TextViewLight(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Init();
        }

        private void Init()
        {
            // Runs after the base constructor, so it takes precedence over a typeface from XML
            // attributes.
            Typeface = Fonts.Singleton.Light;
        }
        #endregion
    }
}
