/*
 * The 3 x 3 dots a lock pattern is drawn on. A touch going down starts a pattern, each dot it crosses is taken
 * once, and lifting it reports the pattern: Pattern has bit n set for dot n, Sequence holds each dot + 1 in 4 bits,
 * the first dot lowest. A view that was never laid out reads the touch's X and Y as the dot's column and row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace SylaTor.Views
{
    public class LockPatternView : View
    {
        private readonly List<Square> _squares = new List<Square>();

        public LockPatternView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler PatternStart;

        public event EventHandler<PatternEventArgs> PatternDetected;

        /// <summary>
        /// How the drawn pattern shows: 16 when it was taken, 64 when it is wrong.
        /// </summary>
        public int Display { get; set; }

        public void ResetPattern()
        {
            _squares.Clear();
            Display = 0;
            Invalidate();
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                ResetPattern();
                var patternStart = PatternStart;
                if (patternStart != null)
                    patternStart(this, EventArgs.Empty);
            }
            var square = new Square(Cell(e.Y, Height), Cell(e.X, Width));
            if (_squares.All(s => s.Index != square.Index))
                _squares.Add(square);
            if (e.Action == MotionEventActions.Up)
            {
                ushort pattern = 0;
                ulong sequence = 0;
                for (var i = _squares.Count - 1; i >= 0; i--)
                {
                    pattern |= (ushort)(1 << _squares[i].Index);
                    sequence = (sequence << 4) | ((ulong)_squares[i].Index + 1);
                }
                var patternDetected = PatternDetected;
                if (patternDetected != null)
                    patternDetected(this, new PatternEventArgs(pattern, sequence));
            }
            return true;
        }

        private static byte Cell(float position, int size)
        {
            return (byte)Math.Max(0, Math.Min(2, (int)(position * 3 / (size > 0 ? size : 3))));
        }
    }
}
