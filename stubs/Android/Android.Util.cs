// Stand-in for Android.Util of Mono.Android: the log keeps its lines for the device to print.
using System.Collections.Generic;

namespace Android.Util
{
    public static class Log
    {
        public static readonly List<string> Lines = new List<string>();

        public static int Verbose(string tag, string msg) { return Write("V", tag, msg); }

        public static int Info(string tag, string msg) { return Write("I", tag, msg); }

        public static int Warn(string tag, string msg) { return Write("W", tag, msg); }

        public static int Error(string tag, string msg) { return Write("E", tag, msg); }

        private static int Write(string level, string tag, string msg)
        {
            lock (Lines)
                Lines.Add(level + "/" + tag + ": " + msg);
            return 0;
        }
    }
}
