// Stand-in for Android.Widget of Mono.Android: text fields raise their events as on Android, lists lay out their
// rows (headers, the adapter's views with the recycled convertView, footers) on the UI loop after a change, and
// toasts are kept for the device to print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class Toast : Java.Lang.Object
    {
        internal static readonly List<string> Shown = new List<string>();
        private string _text;

        /// <summary>
        /// The context and duration are ignored here; on Android the duration sets how long the
        /// toast stays on screen.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast { _text = text };
        }

        public void Show()
        {
            lock (Shown)
                Shown.Add(_text);
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
            : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var set = attrs as AttributeSet;
            Orientation = set != null && set["orientation"] == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        public Orientation Orientation { get; set; }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs)
        {
            return new LayoutParams(attrs);
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight)
                : base(width, height)
            {
                Weight = weight;
            }

            internal LayoutParams(IAttributeSet attrs)
                : base(attrs)
            {
                float weight;
                Weight = float.TryParse(((AttributeSet)attrs)["layout_weight"], out weight) ? weight : 0;
            }

            public float Weight { get; set; }

            public GravityFlags Gravity { get; set; }

            /// <summary>
            /// The margins are not kept in this stub, unlike Android, which stores them on the
            /// layout params for the parent to apply.
            /// </summary>
            public void SetMargins(int left, int top, int right, int bottom)
            {
            }
        }
    }

    public class TextView : View
    {
        private string _text = "";

        /// <summary>
        /// The Java handle is ignored here and a new empty view is made on the application context;
        /// in Xamarin this constructor wraps the existing Java object.
        /// </summary>
        public TextView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(Application.Context)
        {
        }

        public TextView(Context context)
            : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            var set = attrs as AttributeSet;
            if (set == null)
                return;
            _text = Resolve(set["text"]) ?? "";
            Hint = Resolve(set["hint"]);
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public string Text
        {
            get { return _text; }
            set { Replace(0, _text.Length, value ?? ""); }
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get { return new Java.Lang.String(_text); }
            set { Text = value == null ? null : value.ToString(); }
        }

        public string Hint { get; set; }

        public Typeface Typeface { get; set; }

        internal static string Resolve(string attribute)
        {
            return attribute != null && attribute.StartsWith("@string/") ? Package.String(attribute.Substring(8)) : attribute;
        }

        public void Append(string text)
        {
            Replace(_text.Length, 0, text);
        }

        public void SetText(int resid)
        {
            Text = Resources.GetString(resid);
        }

        /// <summary>
        /// What the keyboard's action key does: EditorAction with this action.
        /// </summary>
        public void OnEditorAction(ImeAction actionCode)
        {
            var handler = EditorAction;
            if (handler != null)
                handler(this, new EditorActionEventArgs(actionCode));
        }

        private void Replace(int start, int before, string text)
        {
            _text = _text.Substring(0, start) + text + _text.Substring(start + before);
            var handler = TextChanged;
            if (handler != null)
                handler(this, new TextChangedEventArgs(_text, start, before, text.Length));
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(ImeAction actionId)
            {
                ActionId = actionId;
            }

            public ImeAction ActionId { get; private set; }

            public bool Handled { get; set; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    /// <summary>
    /// The drop-down is the adapter's items; completing with one of them sets the text and raises ItemClick.
    /// </summary>
    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public IListAdapter Adapter { get; set; }

        /// <summary>
        /// Stored but never read here; Android opens the drop-down only once this many characters
        /// are typed.
        /// </summary>
        public int Threshold { get; set; }

        public bool IsPerformingCompletion { get; private set; }

        /// <summary>
        /// Parent and view are passed as null in this stub, while Android gives the drop-down's
        /// list and the chosen row.
        /// </summary>
        internal void Complete(int position)
        {
            IsPerformingCompletion = true;
            Text = Adapter.GetItem(position).ToString();
            IsPerformingCompletion = false;
            var handler = ItemClick;
            if (handler != null)
                handler(this, new AdapterView.ItemClickEventArgs(null, null, position, Adapter.GetItemId(position)));
        }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class CompoundButton : Button
    {
        private bool _checked;

        public CompoundButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var set = attrs as AttributeSet;
            _checked = set != null && set["checked"] == "true";
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                var handler = CheckedChange;
                if (handler != null)
                    handler(this, new CheckedChangeEventArgs(value));
            }
        }

        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; private set; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            var source = attrs == null ? null : ((AttributeSet)attrs)["src"];
            if (source != null)
                SetImageResource(Package.Id("Drawable", source.Split('/').Last()));
        }

        public Drawable Drawable { get; private set; }

        public void SetImageResource(int resId)
        {
            Drawable = Resources.GetDrawable(resId);
        }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
        }

        public void SetImageBitmap(Bitmap bm)
        {
            Drawable = new Drawable { IntrinsicWidth = bm.Width, IntrinsicHeight = bm.Height };
        }

        /// <summary>
        /// Alpha, maximum height and scale type have no effect in this stub; Android applies them
        /// when drawing the image.
        /// </summary>
        public void SetAlpha(int alpha)
        {
        }

        public void SetMaxHeight(int maxHeight)
        {
        }

        public void SetScaleType(ScaleType scaleType)
        {
        }

        public sealed class ScaleType
        {
            public static readonly ScaleType FitCenter = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context)
            : base(context)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ImageButton(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }
    }

    public class ProgressBar : View
    {
        private int _progress;

        public ProgressBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int Progress
        {
            get { return _progress; }
            // Clamped to 0..100, where Android clamps to 0..Max, whose default is 100; this stub
            // has no Max, so at 90 an IncrementProgressBy(30) gives 100.
            set { _progress = Math.Max(0, Math.Min(100, value)); }
        }

        public void IncrementProgressBy(int diff)
        {
            Progress += diff;
        }
    }

    public interface IListAdapter
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);

        bool IsEnabled(int position);
    }

    public interface ISectionIndexer
    {
        Java.Lang.Object[] GetSections();

        int GetPositionForSection(int section);

        int GetSectionForPosition(int position);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual bool IsEnabled(int position)
        {
            return true;
        }

        public void NotifyDataSetChanged()
        {
            var handler = Changed;
            if (handler != null)
                handler();
        }

        /// <summary>
        /// Raises the same Changed event, so a list here cannot tell invalidation from a change;
        /// Android signals the two to observers separately.
        /// </summary>
        public void NotifyDataSetInvalidated()
        {
            NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// Shows each item's text in the TextView of its row; Add, Remove and Clear notify unless told not to.
    /// </summary>
    public class ArrayAdapter : BaseAdapter
    {
        private readonly int _resource;
        private readonly int _field;
        private bool _notifyOnChange = true;

        internal ArrayAdapter(Context context, int resource, int textViewResourceId, IList items)
        {
            Context = context;
            _resource = resource;
            _field = textViewResourceId;
            Items = items;
        }

        public Context Context { get; private set; }

        internal IList Items { get; private set; }

        public override int Count
        {
            get { return Items.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return Java.Lang.Object.Wrap(Items[position]);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(Context).Inflate(_resource, parent, false);
            (_field == 0 ? (TextView)view : view.FindViewById<TextView>(_field)).Text = Items[position].ToString();
            return view;
        }

        public void Remove(Java.Lang.Object obj)
        {
            Items.Remove(Java.Lang.Object.Unwrap(obj));
            Notify();
        }

        public void Clear()
        {
            Items.Clear();
            Notify();
        }

        /// <summary>
        /// The flag stays as set here, unlike Android, where a call to NotifyDataSetChanged sets it
        /// back to true.
        /// </summary>
        public void SetNotifyOnChange(bool notifyOnChange)
        {
            _notifyOnChange = notifyOnChange;
        }

        internal void Notify()
        {
            if (_notifyOnChange)
                NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// Keeps the list it is given, so changes to it show after NotifyDataSetChanged; an array is copied.
    /// </summary>
    public class ArrayAdapter<T> : ArrayAdapter
    {
        /// <summary>
        /// The Java handle is ignored; the adapter starts with the application context, no row
        /// layout and an empty list.
        /// </summary>
        public ArrayAdapter(IntPtr handle, JniHandleOwnership transfer)
            : base(Application.Context, 0, 0, new List<T>())
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId)
            : this(context, textViewResourceId, 0, new List<T>())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId)
            : this(context, resource, textViewResourceId, new List<T>())
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects)
            : this(context, textViewResourceId, 0, objects.ToList())
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, T[] objects)
            : this(context, resource, textViewResourceId, objects.ToList())
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
            : this(context, textViewResourceId, 0, objects)
        {
        }

        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects)
            : base(context, resource, textViewResourceId, objects as IList ?? objects.ToList())
        {
        }

        public new T GetItem(int position)
        {
            return (T)Items[position];
        }

        public void Add(T obj)
        {
            Items.Add(obj);
            Notify();
        }

        public void Remove(T obj)
        {
            Items.Remove(obj);
            Notify();
        }
    }

    public class AdapterView : ViewGroup
    {
        private View _emptyView;

        public AdapterView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public View EmptyView
        {
            get { return _emptyView; }
            set
            {
                _emptyView = value;
                UpdateEmpty();
            }
        }

        internal virtual bool IsEmpty
        {
            get { return true; }
        }

        /// <summary>
        /// With an empty view, the list is gone while it has no items and the empty view shows instead.
        /// </summary>
        internal void UpdateEmpty()
        {
            if (_emptyView == null)
                return;
            _emptyView.Visibility = IsEmpty ? ViewStates.Visible : ViewStates.Gone;
            Visibility = IsEmpty ? ViewStates.Gone : ViewStates.Visible;
        }

        public bool PerformItemClick(View view, int position, long id)
        {
            var handler = ItemClick;
            if (handler == null)
                return false;
            handler(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        internal bool PerformItemLongClick(View view, int position, long id)
        {
            var handler = ItemLongClick;
            if (handler == null)
                return false;
            handler(this, new ItemLongClickEventArgs(this, view, position, id));
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }

            public View View { get; private set; }

            public int Position { get; private set; }

            public long Id { get; private set; }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(AdapterView parent, View view, int position, long id)
                : base(parent, view, position, id)
            {
            }

            public bool Handled { get; set; } = true;
        }
    }

    public enum ScrollState
    {
        Idle = 0,
        TouchScroll = 1,
        Fling = 2
    }

    public class AbsListView : AdapterView
    {
        public AbsListView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// Stored only; it changes nothing about the rows in this stub.
        /// </summary>
        public bool FastScrollEnabled { get; set; }

        /// <summary>
        /// The listener is dropped, so no scroll callbacks ever come in this stub; Android calls it
        /// as the list scrolls.
        /// </summary>
        public virtual void SetOnScrollListener(IOnScrollListener l)
        {
        }

        public virtual void InvalidateViews()
        {
        }

        public interface IOnScrollListener
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);

            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }
    }

    /// <summary>
    /// Its children are its rows: the header views, one view an item of the adapter, the footer views. Row views
    /// are made again on the UI loop after the adapter changes, each item's old view passed as convertView.
    /// </summary>
    public class ListView : AbsListView
    {
        private readonly List<View> _headers = new List<View>();
        private readonly List<View> _footers = new List<View>();
        private List<View> _items = new List<View>();
        private IListAdapter _adapter;
        private bool _layoutPending;

        public ListView(Context context)
            : this(context, null, 0)
        {
        }

        public ListView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public ListView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        public virtual IListAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                var old = _adapter as BaseAdapter;
                if (old != null)
                    old.Changed -= RequestLayout;
                _adapter = value;
                var adapter = value as BaseAdapter;
                if (adapter != null)
                    adapter.Changed += RequestLayout;
                _items = new List<View>();
                RequestLayout();
            }
        }

        public bool ItemsCanFocus { get; set; }

        internal override IList<View> Children
        {
            get { return _headers.Concat(_items).Concat(_footers).ToList(); }
        }

        internal override bool IsEmpty
        {
            get { return _adapter == null || _adapter.Count == 0; }
        }

        public void AddHeaderView(View v)
        {
            v.Parent = this;
            _headers.Add(v);
        }

        public void AddFooterView(View v)
        {
            v.Parent = this;
            _footers.Add(v);
        }

        public bool RemoveHeaderView(View v)
        {
            return _headers.Remove(v);
        }

        /// <summary>
        /// No scrolling or selection happens here, unlike Android, which moves the list to that
        /// position.
        /// </summary>
        public void SetSelection(int position)
        {
        }

        public void SetSelectionAfterHeaderView()
        {
        }

        public override void InvalidateViews()
        {
            RequestLayout();
        }

        private void RequestLayout()
        {
            if (_layoutPending)
                return;
            _layoutPending = true;
            Looper.MainLooper.Post(Layout);
        }

        private void Layout()
        {
            _layoutPending = false;
            var old = _items;
            _items = new List<View>();
            // Every item gets a row view here, while Android makes views only for the rows that
            // are on screen.
            for (var i = 0; _adapter != null && i < _adapter.Count; i++)
            {
                var view = _adapter.GetView(i, i < old.Count ? old[i] : null, this);
                view.Parent = this;
                _items.Add(view);
            }
            UpdateEmpty();
        }

        /// <summary>
        /// A tap on row n: a row with its own click handler takes it, otherwise the list's item click gets the
        /// position (headers counted) and the adapter's id, -1 for a header or footer; disabled items do nothing.
        /// </summary>
        internal void Tap(int n, bool longClick)
        {
            var row = Children[n];
            var index = n - _headers.Count;
            var item = index >= 0 && index < _items.Count;
            if (item && !_adapter.IsEnabled(index))
                return;
            var id = item ? _adapter.GetItemId(index) : -1;
            if (longClick)
            {
                if (!row.PerformLongClick())
                    PerformItemLongClick(row, n, id);
            }
            else if (row.Clickable)
                row.PerformClick();
            else
                PerformItemClick(row, n, id);
        }
    }
}
