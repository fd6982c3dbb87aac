// Stand-in for Java.Lang and Java.IO of Mono.Android: objects may wrap a .NET value, and each managed thread has
// one Java thread object.
namespace Java.Lang
{
    public class Object
    {
        internal object Value;

        public static implicit operator Object(bool value)
        {
            return new Boolean(value);
        }

        /// <summary>
        /// A missing tag reads as false.
        /// </summary>
        public static explicit operator bool(Object value)
        {
            return value != null && (bool)value.Value;
        }

        internal static Object Wrap(object value)
        {
            return value as Object ?? (value == null ? null : new Object { Value = value });
        }

        internal static object Unwrap(Object value)
        {
            return value != null && value.Value != null ? value.Value : value;
        }

        public override string ToString()
        {
            return Value != null ? Value.ToString() : base.ToString();
        }
    }

    public interface ICharSequence
    {
    }

    public sealed class Boolean : Object
    {
        public Boolean(bool value)
        {
            Value = value;
        }

        public static bool ParseBoolean(string s)
        {
            return "true".Equals(s, System.StringComparison.OrdinalIgnoreCase);
        }
    }

    public sealed class String : Object, ICharSequence
    {
        public String(string s)
        {
            Value = s;
        }
    }

    public sealed class Thread : Object
    {
        [System.ThreadStatic]
        private static Thread _current;

        public static Thread CurrentThread()
        {
            return _current ?? (_current = new Thread());
        }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis()
        {
            return System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}

namespace Java.IO
{
    public class File : Lang.Object
    {
        public File(string path)
        {
            // GetFullPath normalizes the path and drops "." and ".." segments, while Java's
            // getAbsolutePath only resolves a relative path against the working folder and keeps
            // such segments; only getCanonicalPath resolves them there.
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; private set; }
    }

    public class IOException : System.Exception
    {
    }
}
