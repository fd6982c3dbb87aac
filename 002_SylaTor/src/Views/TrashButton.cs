/*
 * An image button that asks for two taps before deleting: the first tap swaps in a red trash icon
 * and the second raises ClickedEvent. A click counter carries this state. SetDefault, which also
 * runs whenever the button is hidden, zeroes it and restores the default icon. A styled attribute
 * picks small or large icons, and touch handling dims the button while pressed.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using TextView = Android.Widget.TextView;

namespace SylaTor.Views
{
    public delegate void TrashButtonClickedEventHandler(Object sender, EventArgs eventArgs);

    public sealed class TrashButton : ImageButton
    {
        #region Fields
        /// <summary>
        /// Fixed at construction; picks the small or big drawable variants in OnClick and
        /// SetDefault.
        /// </summary>
        private readonly bool _isSmall;
        /// <summary>
        /// Counts taps since the last reset; taps after the second do nothing until SetDefault.
        /// </summary>
        private short _clickCount;
        #endregion

        #region Events

        public event TrashButtonClickedEventHandler ClickedEvent;
        #endregion

        #region ctors
 
        /// <summary>
        /// Reads no attributes, so this button always uses the large icons.
        /// </summary>
        public TrashButton(Context context) : base(context)
        {
            Click += OnClick;
        }

        public TrashButton(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public TrashButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Click += OnClick;

            TypedArray array = context.ObtainStyledAttributes(attrs, Resource.Styleable.trash_type);

            // First value of the trash_type styleable, defaulting to large; a value matching
            // neither case leaves _isSmall false.
            int trashType = array.GetInteger(Resource.Styleable.trash_type_type, (int)TrashButtonType.LargeTrash);
            switch (trashType)
            {
                case (int)TrashButtonType.LargeTrash:
                    _isSmall = false;
                    break;
                case (int)TrashButtonType.SmallTrash:
                    _isSmall = true;
                    break;
            }

            // Returns the TypedArray for reuse; it must not be read afterwards.
            array.Recycle();
        }
        #endregion

        #region Overrides

        public override ViewStates Visibility
        {
            set
            {
                base.Visibility = value;
                // Hiding the button drops a pending first tap, so it reappears unarmed.
                if(value == ViewStates.Gone || value == ViewStates.Invisible)
                    SetDefault();
            }
        }
        #endregion

        #region Private methods

        private void OnClick(Object sender, EventArgs eventArgs)
        {
            ++_clickCount;
            if (_clickCount == 1)
                SetImageDrawable(_isSmall ? Resources.GetDrawable(Resource.Drawable.trash_red_small) : Resources.GetDrawable(Resource.Drawable.trash_red_big));
            else if (_clickCount == 2)
                OnClickedEvent();
        }

        private void OnClickedEvent()
        {
            if (ClickedEvent != null)
                ClickedEvent(this, EventArgs.Empty); 
        }
        #endregion

        #region Public methods

        public void SetDefault()
        {
            _clickCount = 0;
            SetImageDrawable(_isSmall ? Resources.GetDrawable(Resource.Drawable.trash_default_small) : Resources.GetDrawable(Resource.Drawable.trash_default_big));
        }

        /// <summary>
        /// Returns the earliest subscribed handler; with no subscribers ClickedEvent is null and
        /// the call throws.
        /// </summary>
        public TrashButtonClickedEventHandler GetFirstEventHandler
        {
            get { return (TrashButtonClickedEventHandler)ClickedEvent.GetInvocationList()[0]; }
        }
        #endregion

        #region overrides

        /// <summary>
        /// Disables effect on ImageButton
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnTouchEvent(MotionEvent e)
        {
            // Only alpha changes here; the base handler still runs, so Click keeps firing.
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    SetAlpha(ImageButtonWithTouchEffect.OnTouchAlpha);
                    break;
                case MotionEventActions.Move:
                    // Dragging outside the view bounds restores the default alpha, and moving back
                    // in dims it again.
                    SetAlpha(ImageButtonWithTouchEffect.IsInsideViewBounds(this, e) ? ImageButtonWithTouchEffect.OnTouchAlpha : ImageButtonWithTouchEffect.DefaultAlpha);
                    break;

                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    SetAlpha(ImageButtonWithTouchEffect.DefaultAlpha);
                    break;
            }

            return base.OnTouchEvent(e);
        }
        #endregion
    }
}
