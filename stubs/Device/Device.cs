// The host's part (the device): starts the app's main launcher activity on the Android stand-in, turns each typed
// line into the user's input and prints the screen once the app is idle again.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android;
using Android.App;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace SylaTorDevice
{
    public static class Device
    {
        private const string Commands = "commands: screen, type ID TEXT, click ID, check ID, item ID N, longitem ID N, back, menu TITLE, location LAT LON, push KEY=VALUE ..., notification N, draw ID DOT ..., map LAT LON, pick FILE, quit";
        private static readonly HashSet<Notification> Seen = new HashSet<Notification>();
        private static int _toasts;
        private static int _log;
        private static int _intents;

        public static void Main()
        {
            Console.Write(Launch());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                Console.Write(Execute(line));
        }

        /// <summary>
        /// Starts the main launcher activity; what was shown before it is not new any more.
        /// </summary>
        public static string Launch()
        {
            Host.Run(Screen);
            Host.Launch(Host.MainActivity(typeof(SylaTor.Resource).Assembly));
            return Execute("screen");
        }

        public static string Execute(string line)
        {
            var words = line.Trim().Split(' ');
            var rest = line.Trim().Substring(words[0].Length).Trim();
            var error = "";
            try
            {
                switch (words[0])
                {
                    case "screen":
                        break;
                    case "type":
                        var field = (TextView)Find(words[1]);
                        Host.Run(() =>
                        {
                            field.RequestFocus();
                            // The whole text is put into the field in one assignment after focus
                            // is requested; a real keyboard enters it key by key, so a text
                            // listener sees one change here where a device gives it one per
                            // character.
                            field.Text = rest.Substring(words[1].Length).Trim();
                        });
                        break;
                    case "click":
                    case "check":
                        var view = Host.Find(rest);
                        // A click or check is dispatched as a single Up event at (0, 0), with no
                        // Down before it; a real device delivers a tap as a Down followed by an Up
                        // at the touched point.
                        if (view != null)
                            Host.Touch(view, MotionEvent.Obtain(0, 0, MotionEventActions.Up, 0, 0, 0));
                        else if (!Host.Press(rest))
                            throw new ArgumentException("no view or dialog button " + rest);
                        break;
                    case "item":
                    case "longitem":
                        Host.Item(Find(words[1]), int.Parse(words[2]), words[0] == "longitem");
                        break;
                    case "back":
                        Host.Back();
                        break;
                    case "menu":
                        Host.Menu(rest);
                        break;
                    case "location":
                        Host.Location(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture));
                        break;
                    case "push":
                        Host.Push(Regex.Matches(rest, @"(\S+?)=(.*?)(?=\s+\S+?=|$)").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value));
                        break;
                    case "notification":
                        Host.Notification(int.Parse(rest));
                        break;
                    case "draw":
                        var dots = words.Skip(2).Select(int.Parse).ToList();
                        var pattern = Find(words[1]);
                        Host.Run(() =>
                        {
                            // Each dot number becomes the grid cell (number % 3, number / 3) and
                            // is passed as x and y, so dot 5 gives (2, 1), where a real device
                            // reports the finger's pixel position; the first dot is Down, the last
                            // Up and the rest Move, so a single dot sends only a Down and the
                            // gesture never gets its Up.
                            for (var i = 0; i < dots.Count; i++)
                                pattern.OnTouchEvent(MotionEvent.Obtain(0, 0, i == 0 ? MotionEventActions.Down : i == dots.Count - 1
                                    ? MotionEventActions.Up : MotionEventActions.Move, dots[i] % 3, dots[i] / 3, 0));
                        });
                        break;
                    case "map":
                        Host.MapTap(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture));
                        break;
                    case "pick":
                        Host.Answer(Host.StartedIntents.Last(), Result.Ok, new Android.Content.Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(rest)) });
                        break;
                    default:
                        return Commands + Environment.NewLine;
                }
            }
            catch (Exception e)
            {
                error = "error: " + e.Message + Environment.NewLine;
            }
            return error + (Host.WaitIdle() ? "" : "(still busy)" + Environment.NewLine) + Host.Run(Screen);
        }

        private static View Find(string id)
        {
            var view = Host.Find(id);
            if (view == null)
                throw new ArgumentException("no view " + id);
            return view;
        }

        private static string Screen()
        {
            var screen = new StringBuilder();
            var top = Host.Activities.LastOrDefault();
            screen.AppendLine("== " + (top == null ? "(no activity)" : top.GetType().Name));
            if (top != null)
                Describe(Host.Root(top), screen);
            foreach (var dialog in Host.Dialogs)
            {
                var alert = Host.Describe(dialog);
                screen.AppendLine("dialog " + dialog.GetType().Name + (alert == null ? ""
                    : Quote(alert.Item1) + Quote(alert.Item2) + string.Concat(alert.Item3.Select(b => " [" + b + "]"))));
                Describe(Host.Root(dialog), screen);
            }
            var notifications = Host.Notifications;
            for (var i = 0; i < notifications.Count; i++)
                if (Seen.Add(notifications[i]))
                    screen.AppendLine("notification " + i + ": " + notifications[i]);
            foreach (var toast in Host.Toasts.Skip(_toasts))
                screen.AppendLine("toast: " + toast);
            foreach (var intent in Host.StartedIntents.Skip(_intents))
                screen.AppendLine("intent: " + intent);
            lock (Log.Lines)
                foreach (var log in Log.Lines.Skip(_log))
                    screen.AppendLine("log: " + log);
            _toasts = Host.Toasts.Count;
            _intents = Host.StartedIntents.Count;
            lock (Log.Lines)
                _log = Log.Lines.Count;
            return screen.ToString();
        }

        /// <summary>
        /// Each view with an id on a line; a list's rows follow it, each with the texts in it, and the drop-down of an
        /// auto-complete field with text in it.
        /// </summary>
        private static void Describe(View view, StringBuilder screen)
        {
            if (view == null)
                return;
            var name = Host.IdName(view);
            if (name != null)
                screen.AppendLine("  " + name + " " + view.GetType().Name + State(view) + " " + view.Visibility.ToString().ToLowerInvariant());
            var complete = view as AutoCompleteTextView;
            for (var i = 0; complete != null && complete.Text != "" && complete.Adapter != null && i < complete.Adapter.Count; i++)
                screen.AppendLine("    " + i + ": " + complete.Adapter.GetItem(i));
            var group = view as ViewGroup;
            for (var i = 0; group != null && i < group.ChildCount; i++)
            {
                if (view is ListView)
                    screen.AppendLine("    " + i + ": " + string.Join(" | ", Texts(group.GetChildAt(i))));
                else
                    Describe(group.GetChildAt(i), screen);
            }
        }

        private static string State(View view)
        {
            if (view is CompoundButton)
                return ((CompoundButton)view).Checked ? " [x]" : " [ ]";
            if (view is TextView)
                return Quote(((TextView)view).Text);
            if (view is ImageView && Host.Icon((ImageView)view) != null)
                return " @" + Host.Icon((ImageView)view);
            return view is WebView ? " " + ((WebView)view).Url : "";
        }

        private static IEnumerable<string> Texts(View view)
        {
            var text = view as TextView;
            var group = view as ViewGroup;
            var own = text == null || text.Text == "" ? new string[0] : new[] { text.Text.Replace("\n", "\\n") };
            return group == null ? own : own.Concat(Enumerable.Range(0, group.ChildCount).SelectMany(i => Texts(group.GetChildAt(i))));
        }

        private static string Quote(string text)
        {
            return text == null ? "" : " \"" + text.Replace("\n", "\\n") + "\"";
        }
    }
}
