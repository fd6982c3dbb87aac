/*
 * Inflates a popup layout through an inflater themed with the search style, exposes the layout's
 * EditText, and routes editor-action subscriptions straight to that field; both constructors
 * inflate first, so handlers always have a field to attach to.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.App;

namespace SylaTor.Views
{
	public sealed class ContactSearchView : View
	{
		private LayoutInflater _inflater;
		private EditText _search;

		public View View { get; set; }

		// constructors
		public ContactSearchView (Context context, IAttributeSet attrs=null):
			base (context, attrs)
		{
			Initialize ();
		}

		public ContactSearchView (Context context, IAttributeSet attrs, int defStyle):
			base (context, attrs, defStyle)
		{
			Initialize ();
		}

		private void Initialize()
		{
			if(_inflater == null)
			{
				// The theme wraps the application context, while the inflater is cloned from this
				// view's own context with that theme applied.
				var context = new ContextThemeWrapper(Android.App.Application.Context, Resource.Style.SearchViewStyle);
				_inflater = LayoutInflater.From(this.Context);
				_inflater = _inflater.CloneInContext(context);	
			}
			
			View = _inflater.Inflate(Resource.Layout.layout_popup_with_search_view, null);
			_search = View.FindViewById<EditText>(Resource.Id.etxt_search);
		}

		public EditText SearchTextView
		{
			get{ return _search; }
		}

		/// <summary>
		/// Hides the base event, so subscribers attach to the inner field instead.
		/// </summary>
		public new event EventHandler<TextView.EditorActionEventArgs> EditorAction
		{
			add{_search.EditorAction += value;}
			remove{_search.EditorAction -= value;}
		}
	}	
}
