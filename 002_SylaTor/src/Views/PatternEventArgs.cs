/*
 * Carries a pattern value, a sequence number and an optional message, empty by default, as event
 * data; the constructor sets all three, and code outside the class can only read them.
 */
using System;

namespace SylaTor.Views
{
    public class PatternEventArgs : EventArgs
    {
        #region Public Properties

        public ushort Pattern { get; private set; }

        public ulong Sequence { get; private set; }

        public string Message { get; private set; }

        #endregion

        #region Constructors and Destructors

        public PatternEventArgs(ushort pattern, ulong sequence, string message = "")
        {
            Sequence = sequence;
            Pattern = pattern;
            Message = message;
        }

        #endregion
    }
}
