/*
 * The rows of the settings tab, each showing its title.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Widget;

namespace SylaTor.Adapters
{
    public class SettingsAdapter : ArrayAdapter<string>
    {
        public SettingsAdapter(Context context, int textViewResourceId, IList<string> objects)
            : base(context, textViewResourceId, objects)
        {
        }
    }
}
