// Stand-in for Android.OS of Mono.Android: the main looper is one UI thread with a message loop and its own
// SynchronizationContext, so BackgroundWorker and await continuations come back on it; bundles are dictionaries;
// external storage is the folder sdcard in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Android.OS
{
    public sealed class Looper
    {
        private readonly Queue<Action> _queue = new Queue<Action>();
        private int _busy;

        private Looper()
        {
            var started = new ManualResetEventSlim();
            new System.Threading.Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new Context(this, true));
                Thread = Java.Lang.Thread.CurrentThread();
                started.Set();
                Loop();
            }) { IsBackground = true, Name = "main" }.Start();
            started.Wait();
        }

        public static Looper MainLooper { get; } = new Looper();

        public Java.Lang.Thread Thread { get; private set; }

        internal bool IsCurrent
        {
            get { return Java.Lang.Thread.CurrentThread() == Thread; }
        }

        internal void Post(Action action)
        {
            lock (_queue)
            {
                _queue.Enqueue(action);
                Monitor.PulseAll(_queue);
            }
        }

        /// <summary>
        /// Counts a message being handled or an asynchronous operation (a BackgroundWorker, an async method) that
        /// has not finished yet.
        /// </summary>
        internal void Busy(int change)
        {
            lock (_queue)
            {
                _busy += change;
                Monitor.PulseAll(_queue);
            }
        }

        internal bool WaitIdle(int timeout)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeout);
            lock (_queue)
            {
                while (_queue.Count > 0 || _busy > 0)
                {
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        return false;
                    Monitor.Wait(_queue, left);
                }
            }
            return true;
        }

        private void Loop()
        {
            while (true)
            {
                Action action;
                lock (_queue)
                {
                    while (_queue.Count == 0)
                        Monitor.Wait(_queue);
                    action = _queue.Dequeue();
                    _busy++;
                }
                Run(action, "main");
                Busy(-1);
            }
        }

        /// <summary>
        /// An exception the app does not catch ends its work on that thread, as it would end the app, and is logged.
        /// </summary>
        internal static void Run(Action action, string thread)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Util.Log.Error("AndroidRuntime", "FATAL EXCEPTION: " + thread + " " + e);
            }
        }

        /// <summary>
        /// The UI thread's context posts to the loop; a worker's context runs on the thread pool as usual and only
        /// counts its operations, so the host can wait for work started off the UI thread as well.
        /// </summary>
        internal sealed class Context : SynchronizationContext
        {
            private readonly Looper _looper;
            private readonly bool _ui;

            internal Context(Looper looper, bool ui)
            {
                _looper = looper;
                _ui = ui;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                if (_ui)
                {
                    _looper.Post(() => d(state));
                    return;
                }
                _looper.Busy(1);
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    SetSynchronizationContext(this);
                    Run(() => d(state), "worker");
                    SetSynchronizationContext(null);
                    _looper.Busy(-1);
                });
            }

            public override void OperationStarted()
            {
                _looper.Busy(1);
            }

            public override void OperationCompleted()
            {
                _looper.Busy(-1);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }

    public interface IParcelable
    {
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal bool IsEmpty
        {
            get { return _values.Count == 0; }
        }

        internal void Put(string key, object value)
        {
            _values[key] = value;
        }

        public bool ContainsKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public Java.Lang.Object Get(string key)
        {
            object value;
            return _values.TryGetValue(key, out value) ? Java.Lang.Object.Wrap(value) : null;
        }

        public string GetString(string key)
        {
            object value;
            return _values.TryGetValue(key, out value) ? value as string : null;
        }

        public int GetInt(string key)
        {
            object value;
            return _values.TryGetValue(key, out value) ? (int)value : 0;
        }

        public void PutInt(string key, int value)
        {
            _values[key] = value;
        }

        public IParcelable GetParcelable(string key)
        {
            object value;
            return _values.TryGetValue(key, out value) ? value as IParcelable : null;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var pair in _values)
                parts.Add(pair.Key + "=" + (pair.Value is string[] ? string.Join(",", (string[])pair.Value) : pair.Value));
            return string.Join(" ", parts);
        }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";

        public static string ExternalStorageState
        {
            get { return MediaMounted; }
        }

        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                var folder = Path.Combine(Content.Context.DataFolder, "sdcard");
                Directory.CreateDirectory(folder);
                return new Java.IO.File(folder);
            }
        }
    }
}
