/*
 * A RelativeLayout that fills its area with opaque white in OnDraw, behind its children.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace SylaTor.Views
{
    /// <summary>
    /// Implements an RelativeLayout with background color
    /// </summary>
    public sealed class NewMessageLayout : RelativeLayout
    {
        #region ctors

        public NewMessageLayout(Context context) : base(context)
        {
            // Without this a layout never calls OnDraw, so no fill would appear.
            SetWillNotDraw(false);
        }

        public NewMessageLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetWillNotDraw(false);
        }
        #endregion

        #region Overrides

        protected override void OnDraw(Canvas canvas)
        {
            var paint = new Paint(PaintFlags.AntiAlias);

            paint.SetStyle(Paint.Style.Fill);

            var region = new Rect();
            canvas.GetClipBounds(region);

            // The rectangle runs from the origin to the clip's right and bottom edges, covering
            // the visible part of the view.
            var rect = new Rect(0, 0, region.Right, region.Bottom);

            paint.Color = new Color(255, 255, 255);

            canvas.DrawRect(rect, paint);
        }
        #endregion
    }
}
