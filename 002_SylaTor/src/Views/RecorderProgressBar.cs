/*
 * An image button that draws two rings over its image: a thin light circle and a thicker red arc
 * whose sweep follows a 0 to 100 progress value. OnSizeChanged recomputes the ring geometry from
 * the view size and OnDraw uses it. SetProgress stores the sweep angle and requests a redraw.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using SylaTor.Utils;
using Application = Android.App.Application;

namespace SylaTor.Views
{
    /// <summary>
    /// Implements an ImageButton with progress bar around it.
    /// </summary>
    public class RecorderProgressBar : Android.Widget.ImageButton
    {
        #region Variables

        private int _centerX;
        private int _centerY;
        private Paint _paintInnerCircle;
        private Paint _paintOuterCircle;
        /// <summary>
        /// Sweep angle in degrees, 0 to 360.
        /// </summary>
        private float _progress;
        private float _radius;
        private float _padding;
        #endregion

        #region ctors

        public RecorderProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }
        public RecorderProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            _paintInnerCircle = new Paint(PaintFlags.AntiAlias);
            _paintInnerCircle.SetStyle(Paint.Style.Stroke);
            _paintInnerCircle.StrokeWidth = Utils.Utils.ConvertDpToPixel(2, Application.Context);
            _paintInnerCircle.Color = new Color(248, 248, 248);

            _paintOuterCircle = new Paint(PaintFlags.AntiAlias);
            _paintOuterCircle.SetStyle(Paint.Style.Stroke);
            _paintOuterCircle.StrokeWidth = Utils.Utils.ConvertDpToPixel(5, Application.Context);
            _paintOuterCircle.Color = new Color(236, 29, 35);

            // Gap in pixels taken off the radius and again off the inner circle.
            _padding = Utils.Utils.ConvertDpToPixel(5, Application.Context);
        }
        #endregion

        #region Overrides

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            _centerX = w / 2;
            _centerY = h / 2;
            // Example: width 200 with 10px padding gives center 100 and radius (100 - 10) / 4 =
            // 22.5; the inner circle is then drawn at 12.5.
            _radius = (_centerX - _padding) / 4;
        }
        #endregion

        #region Public methods

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            canvas.DrawCircle(_centerX, _centerY, _radius - _padding, _paintInnerCircle);
            var oval = new RectF();
            oval.Left = _centerX - _radius;
            oval.Top = _centerY - _radius;
            oval.Right = _centerX + _radius;
            oval.Bottom = _centerY + _radius;

            // Angles run clockwise from three o'clock, so 270 starts the arc at the top; useCenter
            // false draws an open arc, not a pie wedge.
            canvas.DrawArc(oval, 270, _progress, false, _paintOuterCircle);
        }

        /// <summary>
        /// Sets progress between 0,100
        /// </summary>
        /// <param name="progress"></param>
        public void SetProgress(int progress)
        {
            // Out-of-range values are ignored and keep the previous arc; 25 becomes 90 degrees.
            if (progress <= 100 && progress >= 0)//range 0-100
            {
                _progress = 360 * ((float)progress / 100);
                Invalidate();
            }
        }
        #endregion
    }
}
