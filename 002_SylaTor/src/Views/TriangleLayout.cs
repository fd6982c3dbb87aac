/*
 * A RelativeLayout that paints a filled right triangle over its clip area in BackgroundColor,
 * behind its children, shaped by the which_side attribute. The attribute constructor reads the
 * side once and sets a grey default color. OnDraw builds a fresh path each time from the current
 * clip bounds.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace SylaTor.Views
{
    public sealed class TriangleLayout : RelativeLayout
    {
        #region Public properties

        public Color BackgroundColor { private get; set; }
        #endregion

        #region Variables

        /// <summary>
        /// Defaults to Left, the enum's first value, when the attribute is missing or matches none
        /// of the three strings.
        /// </summary>
        private readonly Side _preferredSide;
        #endregion

        #region ctors

        /// <summary>
        /// Sets neither BackgroundColor nor the side, which stays Left.
        /// </summary>
        public TriangleLayout(Context context) : base(context)
        {
            SetWillNotDraw(false);
        }

        public TriangleLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetWillNotDraw(false);
            BackgroundColor = new Color(221, 221, 221);
            TypedArray array = context.ObtainStyledAttributes(attrs, Resource.Styleable.which_side);
            string side = array.GetString(Resource.Styleable.which_side_side);
            if (side != null)
            {
                switch (side)
                {
                    case "left":
                        _preferredSide = Side.Left;
                        break;
                    case "right":
                        _preferredSide = Side.Right;
                        break;
                    case "down":
                        _preferredSide = Side.Down;
                        break;
                }
            }
            // Frees the TypedArray; it is read only above.
            array.Recycle();
        }
        #endregion

        #region Overrides

        protected override void OnDraw(Canvas canvas)
        {
            var paint = new Paint(PaintFlags.AntiAlias);
            paint.SetStyle(Paint.Style.Fill);
            paint.Color = BackgroundColor;

            Rect canvasRegion = canvas.ClipBounds;
            var tempDrawPath = new Path();
            switch (_preferredSide)
            {
  
                // Left: corners top-right, bottom-right and bottom-left fill the lower-right half,
                // with the point at the bottom-left.
                case Side.Left:
                    tempDrawPath.MoveTo(canvasRegion.Right, canvasRegion.Top);
                    tempDrawPath.LineTo(canvasRegion.Right, canvasRegion.Bottom);
                    tempDrawPath.LineTo(canvasRegion.Left, canvasRegion.Bottom);
                    tempDrawPath.LineTo(canvasRegion.Right, canvasRegion.Top);
                    break;
                // Right: corners top-left, bottom-left and bottom-right fill the lower-left half,
                // with the point at the bottom-right.
                case Side.Right:
                    tempDrawPath.MoveTo(canvasRegion.Left, canvasRegion.Top);
                    tempDrawPath.LineTo(canvasRegion.Left, canvasRegion.Bottom);
                    tempDrawPath.LineTo(canvasRegion.Right, canvasRegion.Bottom);
                    tempDrawPath.LineTo(canvasRegion.Left, canvasRegion.Top);
                    break;
                // Down: corners top-left, top-right and bottom-right fill the upper-right half,
                // with the right angle at the top-right.
                case Side.Down:
                    tempDrawPath.MoveTo(canvasRegion.Left, canvasRegion.Top);
                    tempDrawPath.LineTo(canvasRegion.Right, canvasRegion.Top);
                    tempDrawPath.LineTo(canvasRegion.Right, canvasRegion.Bottom);
                    tempDrawPath.LineTo(canvasRegion.Left, canvasRegion.Top);
                    break;
            }
            // Each case already returns to its start; Close seals the outline for the fill.
            tempDrawPath.Close();

            canvas.DrawPath(tempDrawPath, paint);

        }
        #endregion

        private enum Side
        {
            Left,
            Right,
            Down
        }
    }
}
