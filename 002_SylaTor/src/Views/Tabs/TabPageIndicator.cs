/*
 * The tabs over a ViewPager: the selected tab follows the pager's page and choosing a tab turns the pager to it.
 * It shows the title of the selected tab; drawing the other tabs is left out.
 */
using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace SylaTor.Views.Tabs
{
    public class TabPageIndicator : TextView, PageIndicator
    {
        private ViewPager _viewPager;
        private ViewPager.IOnPageChangeListener _listener;

        public TabPageIndicator(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public void SetViewPager(ViewPager view)
        {
            SetViewPager(view, view.CurrentItem);
        }

        public void SetViewPager(ViewPager view, int initialPosition)
        {
            _viewPager = view;
            NotifyDataSetChanged();
            SetCurrentItem(initialPosition);
        }

        public void SetCurrentItem(int item)
        {
            _viewPager.CurrentItem = item;
            Text = ((TitleProvider)_viewPager.Adapter).GetTitle(item);
        }

        public void SetOnPageChangeListener(ViewPager.IOnPageChangeListener listener)
        {
            _listener = listener;
        }

        public void NotifyDataSetChanged()
        {
            Invalidate();
        }

        public void OnPageScrollStateChanged(int state)
        {
            if (_listener != null)
                _listener.OnPageScrollStateChanged(state);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            if (_listener != null)
                _listener.OnPageScrolled(position, positionOffset, positionOffsetPixels);
        }

        public void OnPageSelected(int position)
        {
            SetCurrentItem(position);
            if (_listener != null)
                _listener.OnPageSelected(position);
        }
    }
}
