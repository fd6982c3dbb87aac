/*
 * The messages of a conversation in sections, one a day: a header row with the date, then the rows of that day's
 * MessageAdapter. It also keeps the one message row that is open, so that opening another row closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace SylaTor.Adapters
{
    public class SeparatedMessageAdapter : BaseAdapter
    {
        private readonly Context _context;
        private readonly List<KeyValuePair<string, MessageAdapter>> _sections = new List<KeyValuePair<string, MessageAdapter>>();
        private View _activeView;

        public SeparatedMessageAdapter(Context context)
        {
            _context = context;
        }

        public override int Count
        {
            get { return _sections.Sum(section => section.Value.Count + 1); }
        }

        public void AddSection(string header, MessageAdapter adapter)
        {
            _sections.Add(new KeyValuePair<string, MessageAdapter>(header, adapter));
        }

        public override Java.Lang.Object GetItem(int position)
        {
            string header;
            var adapter = Section(ref position, out header);
            return adapter == null ? new Java.Lang.String(header) : ((ArrayAdapter)adapter).GetItem(position);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override bool IsEnabled(int position)
        {
            string header;
            return Section(ref position, out header) != null;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            string header;
            var adapter = Section(ref position, out header);
            var isHeader = convertView != null && convertView.Id == Resource.Id.sectionDateLabel;
            if (adapter != null)
                return adapter.GetView(position, isHeader ? null : convertView, parent);
            var label = isHeader ? (TextView)convertView : new TextView(_context) { Id = Resource.Id.sectionDateLabel };
            label.Text = header;
            return label;
        }

        /// <summary>
        /// Called first by a row's click handler, which then opens or closes the row: another open row is clicked
        /// again so that it closes.
        /// </summary>
        public void ViewClicked(View view)
        {
            var previous = _activeView;
            _activeView = null;
            if (previous != null && previous != view)
                previous.PerformClick();
            _activeView = previous == view ? null : view;
        }

        /// <summary>
        /// A row view shown for another message is no longer open.
        /// </summary>
        public void RemoveActiveView(View view)
        {
            if (_activeView == view)
                _activeView = null;
        }

        private MessageAdapter Section(ref int position, out string header)
        {
            foreach (var section in _sections)
            {
                header = section.Key;
                if (position == 0)
                    return null;
                if (position <= section.Value.Count)
                {
                    position--;
                    return section.Value;
                }
                position -= section.Value.Count + 1;
            }
            throw new ArgumentOutOfRangeException("position");
        }
    }
}
