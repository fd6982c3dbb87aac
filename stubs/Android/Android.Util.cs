// Stand-in for Android.Util of Mono.Android: the log keeps its lines for the device to print; an attribute set is
// the attributes of one element of a layout file.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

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

    public interface IAttributeSet
    {
    }

    /// <summary>
    /// Attributes by local name, whatever their namespace (android:, app: ...).
    /// </summary>
    internal sealed class AttributeSet : IAttributeSet
    {
        private readonly Dictionary<string, string> _values;

        internal AttributeSet(XElement element)
        {
            _values = element.Attributes().GroupBy(a => a.Name.LocalName).ToDictionary(g => g.Key, g => g.First().Value);
        }

        internal string this[string name]
        {
            get
            {
                string value;
                return name != null && _values.TryGetValue(name, out value) ? value : null;
            }
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; } = 1f;
    }
}
