// Stand-in for Android.Views (with Animations and InputMethods) of Mono.Android and the framework's own resource ids:
// a tree of views with ids, tags, focus and events, and an inflater that builds it from the app's
// Resources/layout/NAME.xml. Nothing is measured or drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
        }

        public sealed class Id
        {
            public const int Empty = 0x01020004;
            public const int List = 0x0102000a;
            public const int Text1 = 0x01020014;

            internal static int Of(string name)
            {
                return name == "list" ? List : name == "empty" ? Empty : name == "text1" ? Text1 : 0;
            }
        }
    }
}

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public class View : Java.Lang.Object
    {
        internal static View Focused;
        private readonly Dictionary<int, Java.Lang.Object> _tags = new Dictionary<int, Java.Lang.Object>();
        private EventHandler _click;
        private IOnClickListener _onClickListener;
        private ViewStates _visibility;

        public View(Context context)
        {
            Context = context;
            Enabled = true;
        }

        public View(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyle)
            : this(context)
        {
            var set = attrs as AttributeSet;
            if (set == null)
                return;
            var id = set["id"];
            if (id != null)
            {
                IdName = id.Substring(id.IndexOf('/') + 1);
                Id = id.StartsWith("@android:") ? Android.Resource.Id.Of(IdName) : Package.Id("Id", IdName);
            }
            _visibility = set["visibility"] == "gone" ? ViewStates.Gone : set["visibility"] == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            Enabled = set["enabled"] != "false";
        }

        public event EventHandler Click
        {
            add
            {
                _click += value;
                Clickable = true;
            }
            remove { _click -= value; }
        }

        public event EventHandler<LongClickEventArgs> LongClick;

        public event EventHandler<TouchEventArgs> Touch;

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public Context Context { get; private set; }

        public Resources Resources
        {
            get { return Context.Resources; }
        }

        public int Id { get; set; }

        /// <summary>
        /// The name after @+id/ in the layout the view came from.
        /// </summary>
        internal string IdName { get; private set; }

        internal ViewGroup Parent { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public virtual ViewStates Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }

        public bool Enabled { get; set; }

        public bool Clickable { get; set; }

        public bool LongClickable { get; set; }

        public bool FocusableInTouchMode { get; set; }

        /// <summary>
        /// With no layout pass these sizes are 0, where Android reports those of the last layout.
        /// </summary>
        public int Width
        {
            get { return 0; }
        }

        public int Height
        {
            get { return 0; }
        }

        public int Bottom
        {
            get { return 0; }
        }

        public int MeasuredHeight
        {
            get { return 0; }
        }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        /// <summary>
        /// Null here even for a view in a layout, as Android gives only for a view not attached to
        /// a window.
        /// </summary>
        public IBinder WindowToken
        {
            get { return null; }
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)Find(id);
        }

        internal virtual View Find(int id)
        {
            return Id == id ? this : null;
        }

        public Java.Lang.Object GetTag(int key)
        {
            Java.Lang.Object tag;
            return _tags.TryGetValue(key, out tag) ? tag : null;
        }

        public void SetTag(int key, Java.Lang.Object tag)
        {
            _tags[key] = tag;
        }

        public void SetOnClickListener(IOnClickListener l)
        {
            _onClickListener = l;
            Clickable = true;
        }

        public virtual bool PerformClick()
        {
            var handler = _click;
            if (_onClickListener != null)
                _onClickListener.OnClick(this);
            if (handler != null)
                handler(this, EventArgs.Empty);
            return handler != null || _onClickListener != null;
        }

        public bool PerformLongClick()
        {
            var handler = LongClick;
            if (handler == null)
                return false;
            var args = new LongClickEventArgs();
            handler(this, args);
            return args.Handled;
        }

        /// <summary>
        /// An Up action clicks any enabled view, with no Down before it and whether or not it is
        /// clickable; Android clicks only a clickable view that was pressed.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Up && Enabled)
                PerformClick();
            return Clickable;
        }

        /// <summary>
        /// Takes focus and returns true for any view, with one focused view for the whole process;
        /// Android refuses a view that is not focusable or not visible and returns false then.
        /// </summary>
        public bool RequestFocus()
        {
            var old = Focused;
            if (old == this)
                return true;
            Focused = this;
            if (old != null)
                old.OnFocus(false);
            OnFocus(true);
            return true;
        }

        public bool RequestFocusFromTouch()
        {
            return RequestFocus();
        }

        public void ClearFocus()
        {
            if (Focused != this)
                return;
            Focused = null;
            OnFocus(false);
        }

        private void OnFocus(bool hasFocus)
        {
            var handler = FocusChange;
            if (handler != null)
                handler(this, new FocusChangeEventArgs(hasFocus));
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// Does nothing here: no size is worked out and OnSizeChanged is not called, as Android
        /// does when a size changes.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }

        public void Invalidate()
        {
        }

        public void RefreshDrawableState()
        {
        }

        public void SetWillNotDraw(bool willNotDraw)
        {
        }

        public void SetBackgroundColor(Color color)
        {
        }

        public void SetBackgroundDrawable(Graphics.Drawables.Drawable d)
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
            {
                return (size & 0x3fffffff) | (int)mode;
            }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; private set; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public bool Handled { get; set; } = true;
        }

        public class TouchEventArgs : EventArgs
        {
            public MotionEvent Event { get; set; }
        }
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        public int ChildCount
        {
            get { return Children.Count; }
        }

        internal virtual IList<View> Children
        {
            get { return _children; }
        }

        public View GetChildAt(int index)
        {
            var children = Children;
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public void AddView(View child)
        {
            AddView(child, -1);
        }

        public void AddView(View child, int index)
        {
            AddView(child, index, child.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));
        }

        public void AddView(View child, int index, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            child.Parent = this;
            // There is no check that the child already has a parent; Android throws
            // IllegalStateException in that case.
            _children.Insert(index < 0 ? _children.Count : index, child);
        }

        /// <summary>
        /// Removed children keep their Parent here; Android clears it.
        /// </summary>
        public void RemoveAllViews()
        {
            _children.Clear();
        }

        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(attrs);
        }

        /// <summary>
        /// Returns 0 for any input; Android combines the parent's spec, the padding and the child's
        /// size into a spec.
        /// </summary>
        public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
        {
            return 0;
        }

        internal override View Find(int id)
        {
            return base.Find(id) ?? Children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            internal LayoutParams(IAttributeSet attrs)
                : this(Size(attrs, "layout_width"), Size(attrs, "layout_height"))
            {
            }

            public int Width { get; set; }

            public int Height { get; set; }

            /// <summary>
            /// Takes the leading digits as pixels whatever the unit, so "16dp" gives 16, and
            /// "wrap_content" or a missing value gives WrapContent; Android scales dp by density
            /// and throws when layout_width or layout_height is missing.
            /// </summary>
            private static int Size(IAttributeSet attrs, string name)
            {
                var value = ((AttributeSet)attrs)[name] ?? "wrap_content";
                int size;
                return value == "match_parent" || value == "fill_parent" ? MatchParent
                    : int.TryParse(new string(value.TakeWhile(char.IsDigit).ToArray()), out size) ? size : WrapContent;
            }
        }
    }

    /// <summary>
    /// Builds views from the app's layout files: a tag is a class of Android.Widget, Android.Views or
    /// Android.Webkit, or a full class name; any other tag is a plain View or, with children, a FrameLayout.
    /// Each view is made through its (Context, IAttributeSet) constructor.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();
        private readonly Context _context;

        private LayoutInflater(Context context)
        {
            _context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public LayoutInflater CloneInContext(Context newContext)
        {
            return new LayoutInflater(newContext);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view;
            if (resource == Android.Resource.Layout.SimpleListItem1)
                view = new TextView(_context) { Id = Android.Resource.Id.Text1, LayoutParameters = root == null ? null : new ViewGroup.LayoutParams(-1, -2) };
            else
                view = Create(Load(Package.Name("Layout", resource) ?? resource.ToString()), root);
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        private static XElement Load(string name)
        {
            return XDocument.Load(Package.Path("Resources/layout/" + name + ".xml")).Root;
        }

        private View Create(XElement element, ViewGroup parent)
        {
            // The include element's own id and layout_ attributes are dropped and the included
            // root is used as it stands; Android lets them override the root's.
            if (element.Name.LocalName == "include")
                element = Load(((string)element.Attributes().First(a => a.Name.LocalName == "layout")).Split('/').Last());
            var attrs = new AttributeSet(element);
            var view = (View)Activator.CreateInstance(TypeOf(element), _context, attrs);
            if (parent != null)
                view.LayoutParameters = parent.GenerateLayoutParams(attrs);
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName == "requestFocus")
                    view.RequestFocus();
                else
                    ((ViewGroup)view).AddView(Create(child, (ViewGroup)view));
            }
            return view;
        }

        private static Type TypeOf(XElement element)
        {
            var name = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            lock (Types)
            {
                Type type;
                if (!Types.TryGetValue(name, out type))
                {
                    var assemblies = new[] { Package.App, typeof(View).Assembly };
                    type = name.Contains('.')
                        ? assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
                        : new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(p => typeof(View).Assembly.GetType(p + name)).FirstOrDefault(t => t != null);
                    Types[name] = type;
                }
                // An unknown tag falls back to View or FrameLayout, and a full name matches in any
                // letter case; Android throws an InflateException for a class it cannot find.
                return type ?? (element.HasElements ? typeof(FrameLayout) : typeof(View));
            }
        }
    }

    public class ContextThemeWrapper : Context
    {
        /// <summary>
        /// The base context and the theme are ignored here.
        /// </summary>
        public ContextThemeWrapper(Context @base, int themeResId)
        {
        }
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public void AddFlags(WindowManagerFlags flags)
        {
            Attributes.Flags |= flags;
        }
    }

    public class WindowManagerLayoutParams : Java.Lang.Object
    {
        public GravityFlags Gravity { get; set; }

        public WindowManagerFlags Flags { get; set; }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 0x2,
        Secure = 0x2000
    }

    [Flags]
    public enum GravityFlags
    {
        Center = 0x11,
        Top = 0x30
    }

    [Flags]
    public enum SoftInput
    {
        StateHidden = 0x2
    }

    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    internal sealed class Menu : IMenu
    {
        internal readonly List<IMenuItem> Items = new List<IMenuItem>();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem { ItemId = itemId, Title = title };
            Items.Add(item);
            return item;
        }

        private sealed class MenuItem : IMenuItem
        {
            public int ItemId { get; set; }

            public string Title { private get; set; }

            public override string ToString()
            {
                return Title;
            }
        }
    }

    public enum Keycode
    {
        Back = 4
    }

    public class KeyEvent : Java.Lang.Object
    {
        public bool IsTracking { get; private set; }

        public void StartTracking()
        {
            IsTracking = true;
        }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; private set; }

        public float X { get; private set; }

        public float Y { get; private set; }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { Action = action, X = x, Y = y };
        }
    }
}

namespace Android.Views.Animations
{
    public enum Dimension
    {
        RelativeToSelf = 1
    }

    public interface IInterpolator
    {
    }

    public class LinearInterpolator : Java.Lang.Object, IInterpolator
    {
    }

    public class RotateAnimation : Java.Lang.Object
    {
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
        {
        }

        public IInterpolator Interpolator { get; set; }

        public bool FillAfter { get; set; }

        public long Duration { get; set; }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Search = 3,
        Done = 6
    }

    public enum HideSoftInputFlags
    {
        None = 0
    }

    public enum ShowFlags
    {
        Forced = 2
    }

    /// <summary>
    /// There is no soft keyboard to show or hide.
    /// </summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            return false;
        }

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }
    }
}
