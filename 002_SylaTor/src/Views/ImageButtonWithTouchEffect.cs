/*
 * The alpha of an image button while it is pressed and otherwise, and whether a touch is still over the button.
 */
using Android.Views;

namespace SylaTor.Views
{
    public static class ImageButtonWithTouchEffect
    {
        public const int OnTouchAlpha = 128;
        public const int DefaultAlpha = 255;

        public static bool IsInsideViewBounds(View v, MotionEvent e)
        {
            return e.X >= 0 && e.Y >= 0 && e.X <= v.Width && e.Y <= v.Height;
        }
    }
}
