// Stand-in for Android.Text and Android.Text.Style of Mono.Android: spans are kept, not drawn.
using System.Collections.Generic;
using Android.Graphics;

namespace Android.Text
{
    public enum SpanTypes
    {
        InclusiveInclusive = 18
    }

    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        private readonly string _text;
        public readonly List<Java.Lang.Object> Spans = new List<Java.Lang.Object>();

        public SpannableString(string source)
        {
            _text = source;
        }

        public int Length()
        {
            return _text.Length;
        }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            Spans.Add(what);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Color color)
        {
            ForegroundColor = color;
        }

        public Color ForegroundColor { get; private set; }
    }
}
