/*
 * The two typefaces the lists use for read and unread rows.
 */
using Android.Graphics;

namespace SylaTor.Utils
{
    public class Fonts
    {
        private Fonts()
        {
            Bold = Typeface.DefaultBold;
            Light = Typeface.Default;
        }

        public static Fonts Singleton { get; } = new Fonts();

        public Typeface Bold { get; private set; }

        public Typeface Light { get; private set; }
    }
}
