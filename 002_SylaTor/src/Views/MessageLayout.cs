/*
 * A RelativeLayout that paints its whole area in one solid color before its children are drawn,
 * grey unless a caller sets BackgroundColor.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace SylaTor.Views
{
    public sealed class MessageLayout : RelativeLayout
    {
        #region Public properties

        /// <summary>
        /// Write-only; setting it does not call Invalidate, so a new color shows on the next
        /// redraw.
        /// </summary>
        public Color BackgroundColor { private get; set; }

        #endregion

        #region ctors

        public MessageLayout(Context context) : base(context)
        {
            // Layouts skip OnDraw by default; clearing this flag makes the fill run.
            SetWillNotDraw(false);
            BackgroundColor = new Color(221, 221, 221);
        }

        public MessageLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetWillNotDraw(false);
            BackgroundColor = new Color(221, 221, 221);
        }
        #endregion

        #region Overrides
        protected override void OnDraw(Canvas canvas)
        {

            var paint = new Paint(PaintFlags.AntiAlias);

            paint.SetStyle(Paint.Style.Fill);

            var region = new Rect();
            canvas.GetClipBounds(region);

            var rect = new Rect(0, 0, region.Right, region.Bottom);

            paint.Color = BackgroundColor;

            canvas.DrawRect(rect, paint); 
        }
        #endregion
    }
}
