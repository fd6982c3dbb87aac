/*
 * Contract for a tab indicator bound to a ViewPager: it is itself a page-change listener and can
 * pass events on to another.
 */
using Android.Graphics;
using Android.Support.V4.View;
using Android.Text;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace SylaTor.Views.Tabs
{
    public interface PageIndicator : ViewPager.IOnPageChangeListener
    {
        void SetViewPager (ViewPager view);
        /// <summary>
        /// Binds and starts at the given page.
        /// </summary>
        void SetViewPager (ViewPager view, int initialPosition);
        void SetCurrentItem (int item);
        void SetOnPageChangeListener (ViewPager.IOnPageChangeListener listener);
        void NotifyDataSetChanged ();
    }
}
