// Stand-in for Android.Runtime of Mono.Android.
using System.Collections.Generic;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Does nothing here, unlike Mono.Android's, which updates resource ids.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }

    public class JavaList<T> : List<T>
    {
        public JavaList()
        {
        }

        public JavaList(IEnumerable<T> items)
            : base(items)
        {
        }
    }
}
