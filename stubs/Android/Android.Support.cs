// Stand-in for Android.Support.V4 (App and View): fragments are created, given their view and run through their
// lifecycle when they are added or when a ViewPager gets its adapter; a ViewPager shows its current page.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; private set; }

        public Content.Res.Resources Resources
        {
            get { return Content.Res.Resources.Instance; }
        }

        internal Android.Views.View View { get; private set; }

        public void StartActivity(Intent intent)
        {
            Activity.StartActivity(intent);
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        internal virtual void OnViewCreated()
        {
        }

        /// <summary>
        /// Runs OnCreate, OnCreateView, OnActivityCreated and OnResume in a row in one call, always
        /// with a null bundle; the support library steps a fragment through these with its
        /// activity's lifecycle and hands back the saved state when the fragment is re-created.
        /// </summary>
        internal void Attach(FragmentActivity activity, ViewGroup container)
        {
            Activity = activity;
            OnCreate(null);
            View = OnCreateView(activity.LayoutInflater, container, null);
            if (View != null)
                OnViewCreated();
            OnActivityCreated(null);
            OnResume();
        }
    }

    /// <summary>
    /// Its list is the @android:id/list of its view, with @android:id/empty as the empty view.
    /// </summary>
    public class ListFragment : Fragment
    {
        private IListAdapter _adapter;

        public ListView ListView { get; private set; }

        public IListAdapter ListAdapter
        {
            get { return _adapter; }
            set
            {
                _adapter = value;
                if (ListView != null)
                    ListView.Adapter = value;
            }
        }

        public void SetSelection(int position)
        {
            ListView.SetSelection(position);
        }

        public virtual void OnListItemClick(ListView l, Android.Views.View v, int position, long id)
        {
        }

        internal override void OnViewCreated()
        {
            ListView = View.FindViewById<ListView>(Android.Resource.Id.List);
            ListView.EmptyView = View.FindViewById<Android.Views.View>(Android.Resource.Id.Empty);
            ListView.ItemClick += (sender, e) => OnListItemClick(ListView, e.View, e.Position, e.Id);
            ListView.Adapter = _adapter;
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _manager;

        public FragmentManager SupportFragmentManager
        {
            get { return _manager ?? (_manager = new FragmentManager(this)); }
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly Dictionary<int, Fragment> _added = new Dictionary<int, Fragment>();

        internal FragmentManager(FragmentActivity activity)
        {
            Activity = activity;
        }

        internal FragmentActivity Activity { get; private set; }

        internal IEnumerable<Fragment> Fragments
        {
            get { return _added.Values; }
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public Fragment FindFragmentById(int id)
        {
            Fragment fragment;
            return _added.TryGetValue(id, out fragment) ? fragment : null;
        }

        internal void Add(int containerViewId, Fragment fragment)
        {
            var container = Activity.FindViewById<ViewGroup>(containerViewId);
            _added[containerViewId] = fragment;
            fragment.Attach(Activity, container);
            if (fragment.View != null && container != null)
                container.AddView(fragment.View);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private readonly List<Action> _operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// The tag is dropped here; the support library keeps it for FindFragmentByTag.
        /// </summary>
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            _operations.Add(() => _manager.Add(containerViewId, fragment));
            return this;
        }

        /// <summary>
        /// Runs the operations at once and returns 0; the support library schedules them on the
        /// main thread and returns a negative number unless the transaction was added to the back
        /// stack.
        /// </summary>
        public int Commit()
        {
            _operations.ForEach(operation => operation());
            return 0;
        }
    }

    public abstract class FragmentPagerAdapter : V4.View.PagerAdapter
    {
        public FragmentPagerAdapter(FragmentManager fm)
        {
            Manager = fm;
        }

        public FragmentPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        internal FragmentManager Manager { get; private set; }

        public abstract Fragment GetItem(int position);
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
    }

    /// <summary>
    /// Makes every page once its adapter is set, after the current handler returns; only the current page is its
    /// child.
    /// </summary>
    public class ViewPager : ViewGroup
    {
        private readonly List<Android.Views.View> _pages = new List<Android.Views.View>();
        private PagerAdapter _adapter;
        private int _currentItem;

        public ViewPager(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                _adapter = value;
                Looper.MainLooper.Post(Populate);
            }
        }

        public int CurrentItem
        {
            get { return _currentItem; }
            set
            {
                if (value == _currentItem)
                    return;
                _currentItem = value;
                var handler = PageSelected;
                if (handler != null)
                    handler(this, new PageSelectedEventArgs(value));
            }
        }

        /// <summary>
        /// Only the current page counts as a child; a real ViewPager also keeps the pages next to
        /// it attached, one on each side by default.
        /// </summary>
        internal override IList<Android.Views.View> Children
        {
            get { return _currentItem < _pages.Count ? new List<Android.Views.View> { _pages[_currentItem] } : new List<Android.Views.View>(); }
        }

        private void Populate()
        {
            var adapter = (App.FragmentPagerAdapter)_adapter;
            _pages.Clear();
            for (var i = 0; i < adapter.Count; i++)
            {
                var fragment = adapter.GetItem(i);
                fragment.Attach(adapter.Manager.Activity, this);
                fragment.View.Parent = this;
                _pages.Add(fragment.View);
            }
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);

            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageSelected(int position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int p0)
            {
                P0 = p0;
            }

            public int P0 { get; private set; }
        }
    }
}
