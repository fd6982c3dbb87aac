/*
 * A ListView with an inflated header row that starts a refresh when the header or its button is
 * tapped, and that reports whether the first visible row index moved up or down. Initialize builds
 * the header and registers the list as its own base scroll listener, while the caller's listener
 * is kept aside, so every scroll callback passes through OnScroll and OnScrollStateChanged before
 * being forwarded. A refresh runs PrepareForRefresh and then OnRefresh, which calls the
 * IOnRefreshListener; the caller calls OnRefreshComplete to put the header back in its tap state.
 * _refreshState is shared with the nested click listener, which ignores taps while a refresh is
 * running.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace SylaTor.Views
{
	public sealed class PullToRefreshListView : ListView, AbsListView.IOnScrollListener {
		/// <summary>
		/// Receives true when the first visible index grew since the last scroll callback, false
		/// when it shrank.
		/// </summary>
		public delegate void ScrollEventHandler (bool isDown);

		private IOnRefreshListener _onRefreshListener;
		private AbsListView.IOnScrollListener _onScrollListener;
		private LayoutInflater _inflater;

		private RelativeLayout _refreshView;
		private TextView _refreshViewText;
		private ImageButton _refreshButton;
		private ProgressBar _refreshViewProgress;

		private int _previousFirstItem;
		private int _displayHeight;
		private ScrollState _currentScrollState;
		internal RefreshState _refreshState;

		private RotateAnimation _flipAnimation;
		private RotateAnimation _reverseFlipAnimation;

		private int _refreshViewHeight;
		private int _refreshOriginalTopPadding;
		private int _lastMotionY;
		private bool _bounceHack;

		private ScrollEventHandler _scrollDirectionHandler;

		private new int Height { get; set; }

		/// <summary>
		/// Subscriptions use a compare-and-swap loop: the combined delegate is stored only if the
		/// field still holds the value read, otherwise the loop retries with the newer value, so
		/// concurrent add or remove calls don't drop each other's handlers.
		/// </summary>
		public event ScrollEventHandler ScrollDirection {
			add {
				var d = _scrollDirectionHandler;
				ScrollEventHandler a;
				do {
					a = d;
					var b = (ScrollEventHandler)Delegate.Combine (a, value);
					d = Interlocked.CompareExchange (ref _scrollDirectionHandler, b, a);
				} while (!ReferenceEquals (d, a));
			} remove {
				var d = _scrollDirectionHandler;
				ScrollEventHandler a;
				do {
					a = d;
					var b = (ScrollEventHandler)Delegate.Remove (a, value);
					d = Interlocked.CompareExchange (ref _scrollDirectionHandler, b, a);
				} while (!ReferenceEquals (d, a));
			}
		}

		private void OnScrollDirection (bool isdown) {
			// The field is copied first so a handler removed on another thread between the null
			// check and the call can't cause a null invocation.
			var eh = _scrollDirectionHandler;
			if(eh != null)eh (isdown);
		}

		public PullToRefreshListView (Context context) : base (context) {
			Initialize ();
		}

		public PullToRefreshListView (Context context, IAttributeSet attrs) : base (context, attrs) {
			Initialize ();
		}

		public PullToRefreshListView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) {
			Initialize ();
		}

		private void Initialize () {
			// Both rotations pivot on the view's centre, run 250 ms at constant speed and keep
			// their final angle because FillAfter is set.
			_flipAnimation = new RotateAnimation (0f, -180f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
			_flipAnimation.Interpolator = new LinearInterpolator ();
			_flipAnimation.Duration = 250L;
			_flipAnimation.FillAfter = true;

			_reverseFlipAnimation = new RotateAnimation (-180f, 0f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
			_reverseFlipAnimation.Interpolator = new LinearInterpolator ();
			_reverseFlipAnimation.Duration = 250L;
			_reverseFlipAnimation.FillAfter = true;

			_inflater = Context.GetSystemService ("layout_inflater") as LayoutInflater;
			_refreshView = (RelativeLayout) _inflater.Inflate (Resource.Layout.pulltorefreshlistview_item, this, false);
			_refreshViewText = _refreshView.FindViewById<TextView> (Resource.Id.pulltorefreshlistview_textview);
			_refreshViewProgress = _refreshView.FindViewById<ProgressBar> (Resource.Id.pulltorefreshlistview_progressbar);
			_refreshButton = _refreshView.FindViewById<ImageButton>(Resource.Id.pulltorefreshlistview_imagebutton);
			// The button starts a refresh directly; the header's own click listener below does the
			// same but only when no refresh is running.
			_refreshButton.Click += (sender, e) => {
				PrepareForRefresh();
				OnRefresh();
			};

			_refreshView.SetOnClickListener (new OnClickRefreshListener (this));
			// Stored so ResetHeaderPadding can restore the header's top padding later.
			_refreshOriginalTopPadding = _refreshView.PaddingTop;
			_refreshState = RefreshState.TapToRefresh;

			// Added in the constructor, so the header is in place before any adapter is set, which
			// older ListView versions require for header views.
			AddHeaderView (_refreshView);
			// The base method is called because this class overrides SetOnScrollListener to store
			// the caller's listener instead.
			base.SetOnScrollListener (this);

			// The header has not been laid out yet, so it is measured by hand to learn its height.
			MeasureView (_refreshView);
			_refreshViewHeight = _refreshView.MeasuredHeight;
		}

		protected override void OnAttachedToWindow () {
			base.OnAttachedToWindow ();
			// Selecting row 0 scrolls to the header so it shows when the list is attached; the
			// Adapter setter below does the same for a new adapter.
			SetSelection (0);
		}

		public override IListAdapter Adapter {
			set {
				base.Adapter = value;
				SetSelection (0);
			}
		}

		public override void SetOnScrollListener (AbsListView.IOnScrollListener l) {
			_onScrollListener = l;
		}

		public void SetOnRefreshListener (IOnRefreshListener listener) {
			_onRefreshListener = listener;
		}

		public void HideHeader () {
			_refreshView.Visibility = ViewStates.Gone;
			// Selecting the first row after the header keeps the list starting at the data rows
			// once the header is gone.
			SetSelectionAfterHeaderView();
		}

		public void ShowHeader () {
			_refreshView.Visibility = ViewStates.Visible;
			SetSelection (0);
		}

		private void ResetHeaderPadding() {
			_refreshView.SetPadding (
					_refreshView.PaddingLeft,
					_refreshOriginalTopPadding,
					_refreshView.PaddingRight,
					_refreshView.PaddingBottom);
		}

		private void ResetHeader () {
			// Acts only when leaving another state, so repeated calls while already in
			// TapToRefresh do nothing.
			if(_refreshState != RefreshState.TapToRefresh) {
				_refreshState = RefreshState.TapToRefresh;
				ResetHeaderPadding();
				_refreshViewText.SetText (Resource.String.pulltorefreshlist_tap);
				_refreshViewProgress.Visibility = ViewStates.Gone;
				_refreshButton.Visibility = ViewStates.Visible;
			}
		}

		private void MeasureView (View child) {
			var p = child.LayoutParameters;
			// A view inflated with attachToRoot false may have no layout params yet; full width
			// and wrap-content height are assumed.
			if(p == null)p = new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

			// A parent spec of 0 is unspecified with size 0, so the width is not limited by the
			// list's own size.
			var childWidthSpec = GetChildMeasureSpec (0, 0, p.Width);
			var lpHeight = p.Height;
			int childHeightSpec;
			// A positive fixed height is measured exactly; MatchParent (-1) and WrapContent (-2)
			// fall to an unspecified height so the header reports its natural height.
			if(lpHeight > 0) {
				childHeightSpec = MeasureSpec.MakeMeasureSpec(lpHeight, MeasureSpecMode.Exactly);
			} else {
				childHeightSpec = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
			}
			child.Measure (childWidthSpec, childHeightSpec);
		}

		public void OnScroll (AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount) {
			// Direction comes from comparing with the previous call: first index 3 after 2 raises
			// true, 1 after 2 raises false, an unchanged index raises nothing.
			if ((firstVisibleItem > _previousFirstItem)) {
				OnScrollDirection(true);
			} else if ((firstVisibleItem < _previousFirstItem)) {
				OnScrollDirection(false);
			}
			_previousFirstItem = firstVisibleItem;

			// A drag while no refresh is running returns the header to its tap state.
			if (_currentScrollState == ScrollState.TouchScroll && _refreshState != RefreshState.Refreshing ) {
				ResetHeader();
			}
			else if (_currentScrollState == ScrollState.Fling && firstVisibleItem == 0 &&  _refreshState != RefreshState.Refreshing) {
				// A fling that reaches the top is pinned to row 0 so the header is fully shown.
				SetSelection (0);
			}
			// Part of bounce-back hack
			else if(_bounceHack && _currentScrollState == ScrollState.Fling) {
				SetSelection (0);
			}

			// The caller's listener is called after this list's own handling, for every scroll.
			if ( _onScrollListener != null ) {
				_onScrollListener.OnScroll(view, firstVisibleItem, visibleItemCount, totalItemCount );
			}
		}

		public void OnScrollStateChanged (AbsListView view, ScrollState scrollState) {
			_currentScrollState = scrollState;
			// Reaching Idle clears _bounceHack.
			if(_currentScrollState == ScrollState.Idle)	{
				_bounceHack = false;
			}

			if (_onScrollListener != null) {
				_onScrollListener.OnScrollStateChanged(view, scrollState);
			}
		}

		/// <summary>
		/// Setting Refreshing last makes the header click listener ignore further taps until
		/// OnRefreshComplete resets the state.
		/// </summary>
		public void PrepareForRefresh () {
			ResetHeaderPadding();
			_refreshButton.Visibility = ViewStates.Invisible;
			_refreshViewProgress.Visibility = ViewStates.Visible;
			_refreshViewText.SetText (Resource.String.pulltorefreshlist_refreshing);
			_refreshState = RefreshState.Refreshing;
		}

		public void OnRefresh () {
			if (_onRefreshListener != null)
				_onRefreshListener.OnRefresh ();
		}

		/// <summary>
		/// Passes straight to the parameterless overload.
		/// </summary>
		public void OnRefreshComplete (string lastUpdated) {
			OnRefreshComplete ();
		}

		public void OnRefreshComplete () {
			ResetHeader ();
			// Bottom above 0 means the header is at least partly on screen, and only then are rows
			// redrawn and the list moved back to the header.
			if(_refreshView.Bottom > 0)
			{
				InvalidateViews ();
				SetSelection (0);
			}
		}

		private class OnClickRefreshListener : Java.Lang.Object, IOnClickListener {
			private readonly PullToRefreshListView _listView;

			public OnClickRefreshListener (PullToRefreshListView lv) {
				_listView = lv;
			}

			public void OnClick (View view) {
				// Taps during a running refresh are ignored so the listener isn't called twice.
				if (_listView._refreshState != RefreshState.Refreshing) {
					_listView.PrepareForRefresh ();
					_listView.OnRefresh ();
				}
			}
		}

		/// <summary>
		/// Sums each row's natural height by asking the adapter for a fresh view per position and
		/// measuring it unconstrained; a row whose measure throws is logged and adds 0, and an
		/// empty adapter gives 0. Dividers and list padding are not counted, and the list must
		/// already have an adapter.
		/// </summary>
		public static int GetTotalHeightofListView (ListView listView) {
			var mAdapter = listView.Adapter;
			var totalHeight = 0;
			for(var i = 0; i < mAdapter.Count; i++)
			{
				var item = mAdapter.GetView(i, null, listView);
				try {
					item.Measure(MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
					totalHeight += item.MeasuredHeight;
				} catch(Exception e) {
					Log.Info ("belnevik", e.ToString());
				}
			}
			return totalHeight;
		}

		internal enum RefreshState : byte {
			TapToRefresh = 1,
			Refreshing = 4
		}

		public interface IOnRefreshListener {
			void OnRefresh ();
		}
	}
}
