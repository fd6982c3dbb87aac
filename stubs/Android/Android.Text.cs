// Stand-in for Android.Text and Android.Text.Style of Mono.Android: spans are kept, not drawn.
using System;
using System.Collections.Generic;
using Android.Graphics;

namespace Android.Text
{
    public enum SpanTypes
    {
        InclusiveInclusive = 18
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; private set; }

        public int Start { get; private set; }

        public int BeforeCount { get; private set; }

        public int AfterCount { get; private set; }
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

        /// <summary>
        /// Start, end and flags are dropped and the span is only listed, unlike Android, which
        /// keeps its range for GetSpanStart and GetSpanEnd.
        /// </summary>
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
