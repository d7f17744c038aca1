// Stand-in for the Android phone that runs ErgoMobile: starts its launcher activity on the Android
// stand-in (stubs/Mono.Android), turns commands into touches, and prints what is on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Phone
{
    public sealed class Phone
    {
        readonly List<string> heard = new List<string>();

        public const string Commands = "tap ID | hold ID SECONDS | item ID N | swipe | back | yes | no | wait SECONDS | screen"
            + " | mcell NAME ADDRESS BATTERY | drop NAME | watch BATTERY FILE | quit";

        /// <summary>Switches the phone on and starts the app's launcher activity.</summary>
        public string Launch()
        {
            // the app's own files folder (MyDocuments, where its databases go), which Android makes for every app
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
            var app = Assembly.Load("TalvaRio");
            Device.Reset(app);
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Device.Step(() => Application.Context.StartActivity(new Intent(Application.Context, launcher)));
            return Screen();
        }

        /// <summary>Runs one command line and returns the screen after it (or why it could not run).</summary>
        public string Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words[0])
                {
                    case "tap": return Tap(words[1]);
                    case "hold": return Hold(words[1], Seconds(words[2]));
                    case "item": return Item(words[1], int.Parse(words[2]));
                    case "swipe": return Swipe();
                    case "back": return Back();
                    case "yes": return Dialog(true);
                    case "no": return Dialog(false);
                    case "wait": return Wait(Seconds(words[1]));
                    case "screen": return Screen();
                    case "mcell": return MCellInRange(words[1], words[2], int.Parse(words[3]));
                    case "drop": return Drop(words[1]);
                    case "watch": return PairWatch(int.Parse(words[1]), string.Join(" ", words.Skip(2)));
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
            }
            return "usage: " + Commands;
        }

        static double Seconds(string text) => double.Parse(text, CultureInfo.InvariantCulture);

        public string Tap(string id) => Hold(id, 0);

        /// <summary>Presses view <paramref name="id"/>, keeps it pressed for a while, releases it; a release no touch listener took is a click.</summary>
        public string Hold(string id, double seconds)
        {
            View view = Device.Call(() => Find(id));
            string why = Device.Call(() => view == null ? "no view " + id + " on the screen"
                : Device.Dialog != null ? "a dialog is open"
                : !view.Shown ? id + " is not shown"
                : !view.Enabled ? id + " is disabled" : null);
            if (why != null) return why;

            bool taken = false;
            Device.Step(() => taken = view.Touch(MotionEventActions.Down));
            Device.Run(TimeSpan.FromSeconds(seconds));
            Device.Step(() =>
            {
                taken |= view.Touch(MotionEventActions.Up);
                // No long click is ever made, however long the hold; on Android a long-clickable
                // view held past the long-press timeout gets a long click, and no click follows if
                // that is handled.
                if (!taken) view.PerformClick();
            });
            return Screen();
        }

        /// <summary>Taps row <paramref name="n"/> of list <paramref name="id"/>.</summary>
        public string Item(string id, int n)
        {
            if (Device.Call(() => Find(id)) is not ListView list) return "no list " + id + " on the screen";
            if (n < 0 || n >= Device.Call(() => list.Adapter?.Count ?? 0)) return "no row " + n + " in " + id;
            Device.Step(() => list.ClickItem(n));
            return Screen();
        }

        /// <summary>Swipes the pager on the screen to its next page.</summary>
        public string Swipe()
        {
            var pager = Device.Call(() => Views(Device.Top?.ContentView).OfType<ViewPager>().FirstOrDefault(p => p.Shown));
            if (pager == null) return "no pager on the screen";
            // Stops at the last page and never swipes backwards, where a real swipe can go either
            // way.
            Device.Step(() => pager.CurrentItem = Math.Min(pager.CurrentItem + 1, pager.Adapter.Count - 1));
            return Screen();
        }

        public string Back()
        {
            Device.Step(() =>
            {
                // The dialog is just dropped: no cancel or dismiss listener runs, unlike the back
                // key on an Android dialog, which cancels a cancelable dialog.
                if (Device.Dialog != null) Device.Dialog = null;
                else Device.Top?.OnBackPressed();
            });
            return Screen();
        }

        /// <summary>Presses the open dialog's Yes (positive) or No (negative) button.</summary>
        public string Dialog(bool yes)
        {
            if (Device.Call(() => Device.Dialog) == null) return "no dialog is open";
            Device.Step(() => Device.Dialog.Press(yes ? DialogButtonType.Positive : DialogButtonType.Negative));
            return Screen();
        }

        public string Wait(double seconds)
        {
            Device.Run(TimeSpan.FromSeconds(seconds));
            return Screen();
        }

        /// <summary>An MCell comes into range (a new one, or one seen before coming back).</summary>
        public string MCellInRange(string name, string address, int battery)
        {
            var mcell = new MCell(name, address.ToUpperInvariant(), battery, heard);
            Device.Step(() => Air.Arrive(mcell));
            return Screen();
        }

        public string Drop(string name)
        {
            Device.Step(() => Air.Leave(name));
            return Screen();
        }

        /// <summary>Pairs a watch whose heart-rate recording is <paramref name="file"/>.</summary>
        public string PairWatch(int battery, string file)
        {
            Device.Step(() => Wear.Watch = new Watch(battery, file, heard));
            return Screen();
        }

        static View Find(string id)
        {
            int value;
            try { value = Device.ValueOf("Id", id); }
            catch (ArgumentException) { return null; }
            return Device.Top?.ContentView?.FindViewById(value);
        }

        static IEnumerable<View> Views(View root)
        {
            if (root == null) yield break;
            yield return root;
            if (root is ViewGroup group)
                foreach (var view in group.Children.SelectMany(Views)) yield return view;
        }

        /// <summary>What the phone shows now, then what was told since the last look: toasts, crashes, what the MCells and the watch got.</summary>
        public string Screen() => Device.Call(() =>
        {
            var screen = new StringBuilder();
            var top = Device.Top;
            screen.AppendLine(top == null ? "[home screen]" : "[" + top.GetType().Name + "]");
            foreach (var view in Views(top?.ContentView).Where(v => v.Id != -1))
            {
                screen.AppendLine(Describe(view));
                if (view is ListView list && list.Adapter != null)
                {
                    for (int i = 0; i < list.Adapter.Count; i++)
                    {
                        var row = list.Adapter.GetView(i, null, list);
                        var text = row.FindViewById<TextView>(Android.Resource.Id.Text1)?.Text;
                        screen.AppendLine("  row " + i + " \"" + text + "\"" + (list.IsItemChecked(i) ? " checked" : ""));
                    }
                }
                if (view is ViewPager pager && pager.Adapter != null)
                {
                    var titles = Enumerable.Range(0, pager.Adapter.Count)
                        .Select(i => (pager.Adapter.GetPageTitleFormatted(i)?.ToString() ?? "page " + (i + 1)) is var t && i == pager.CurrentItem ? "[" + t + "]" : t);
                    screen.AppendLine("  pages: " + string.Join(" ", titles));
                }
            }
            var dialog = Device.Dialog;
            if (dialog != null)
                screen.AppendLine("dialog \"" + dialog.Title + "\": " + dialog.Message?.Trim() + " [" + dialog.PositiveText + "] [" + dialog.NegativeText + "]");
            lock (Device.Toasts)
            {
                foreach (var toast in Device.Toasts) screen.AppendLine("toast: " + toast);
                Device.Toasts.Clear();
            }
            lock (Device.Errors)
            {
                foreach (var error in Device.Errors) screen.AppendLine("crash: " + error.GetType().Name + ": " + error.Message);
                Device.Errors.Clear();
            }
            lock (heard)
            {
                foreach (var line in heard) screen.AppendLine(line);
                heard.Clear();
            }
            return screen.ToString().TrimEnd();
        });

        static string Describe(View view)
        {
            var text = new StringBuilder(Device.NameOf("Id", view.Id) + " " + view.GetType().Name);
            if (view is TextView textView)
            {
                text.Append(" \"" + textView.Text + "\"");
                if (textView.TextColor != null) text.Append(" " + textView.TextColor);
            }
            if (view.Visibility != ViewStates.Visible) text.Append(" " + view.Visibility.ToString().ToLowerInvariant());
            if (!view.Enabled) text.Append(" disabled");
            if (view.Pressed) text.Append(" pressed");
            if (view.BackgroundColor != null) text.Append(" background " + view.BackgroundColor);
            if (view.BackgroundTintList != null) text.Append(" tint " + view.BackgroundTintList.Name);
            return text.ToString();
        }
    }
}
