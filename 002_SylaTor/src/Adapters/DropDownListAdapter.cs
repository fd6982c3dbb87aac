/*
 * Shows a list of strings, each bound into a GenericListItem row whose single text view is cached
 * in a holder. GetView inflates a row only when the list passes no recycled view, and tags the row
 * with its holder so that later reuse only rebinds the text. The constructors just forward to
 * ArrayAdapter.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace SylaTor.Adapters
{
    public class DropDownListAdapter : ArrayAdapter<string>
    {
        class ViewHolder : Java.Lang.Object
        { 
            TextView _textView;
            public ViewHolder(View view)
            {
                _textView = view.FindViewById<TextView>(Resource.Id.mliGenericName);
            }

            public void Bind(string text)
            {
                _textView.Text = text;
            }
        }

        public DropDownListAdapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            : base(handle, transfer)
        {
            
        }

        public DropDownListAdapter(Context context, int textViewResourceId)
            : base(context, textViewResourceId)
        {
        }

        public DropDownListAdapter(Context context, int resource, int textViewResourceId)
            : base(context, resource, textViewResourceId)
        {
        }

        public DropDownListAdapter(Context context, int textViewResourceId, string[] objects)
            : base(context, textViewResourceId, objects)
        {
        }

        public DropDownListAdapter(Context context, int resource, int textViewResourceId, string[] objects)
            : base(context, resource, textViewResourceId, objects)
        {
        }

        public DropDownListAdapter(Context context, int textViewResourceId, IList<string> objects)
            : base(context, textViewResourceId, objects)
        {
        }

        public DropDownListAdapter(Context context, int resource, int textViewResourceId, IList<string> objects)
            : base(context, resource, textViewResourceId, objects)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View v = convertView;
            var c = this.GetItem(position);
            ViewHolder vh = null;

            if (v == null)
            {
                // Inflation goes through the context's Activity, so the adapter must be
                // constructed with an Activity. Any other context makes the cast yield null and
                // the call throw.
                v = (this.Context as Activity).LayoutInflater.Inflate(Resource.Layout.GenericListItem, null);

                vh = new ViewHolder(v);
                v.SetTag(Resource.Id.Holder, vh);
            }

            // A freshly inflated row already has its holder, and a recycled row gets its holder
            // back from the tag.
            vh = vh ?? (ViewHolder)v.GetTag(Resource.Id.Holder);
            vh.Bind(c);

            return v;
        }
    }
}
