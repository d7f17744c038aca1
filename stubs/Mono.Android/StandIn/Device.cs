// Stand-in for the Android device itself (not a Xamarin API): the main thread's looper with its
// SynchronizationContext, the activity stack, toasts, the open dialog, granted permissions and the
// app package's embedded resources. The console phone (stubs/Phone) drives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;

namespace StandIn
{
    public static class Device
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly List<(DateTime due, long seq, Action work)> timed = new List<(DateTime, long, Action)>();
        static long seq;
        static int outstanding;
        static bool busy;
        static int generation;
        static Thread thread;

        public static Assembly App { get; private set; }
        public static XElement Manifest { get; private set; }
        public static readonly List<Activity> Activities = new List<Activity>();
        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static readonly HashSet<string> Granted = new HashSet<string>();
        public static AlertDialog Dialog;

        public static Activity Top => Activities.LastOrDefault();
        /// <summary>Which switch-on of the phone this is; what the app made before it is dead.</summary>
        internal static int Session => generation;
        public static bool OnMainThread => Thread.CurrentThread == thread;

        /// <summary>Switches the phone on with a fresh main thread for the app in <paramref name="app"/>.</summary>
        public static void Reset(Assembly app)
        {
            lock (gate)
            {
                generation++;
                queue.Clear();
                timed.Clear();
                outstanding = 0;
                busy = false;
                Monitor.PulseAll(gate);
            }
            App = app;
            Manifest = ReadXml("AndroidManifest.xml").Root;
            Activities.Clear();
            Toasts.Clear();
            Errors.Clear();
            Granted.Clear();
            Dialog = null;
            Air.Reset();
            Wear.Reset();
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start(generation);
        }

        public static void Post(Action work)
        {
            lock (gate)
            {
                queue.Enqueue(work);
                Monitor.PulseAll(gate);
            }
        }

        public static void PostDelayed(long millis, Action work)
        {
            lock (gate)
            {
                // Due times are wall-clock (UtcNow); Android's Handler.postDelayed counts uptime,
                // which does not advance in deep sleep.
                var item = (DateTime.UtcNow.AddMilliseconds(millis), seq++, work);
                int i = timed.FindIndex(t => t.due > item.Item1);
                timed.Insert(i < 0 ? timed.Count : i, item);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs <paramref name="work"/> on the main thread, then waits until the phone is idle.</summary>
        public static void Step(Action work)
        {
            Post(work);
            WaitIdle();
        }

        /// <summary>Lets the phone run for a while (timers tick by real time), then waits until it is idle.</summary>
        public static void Run(TimeSpan time)
        {
            Thread.Sleep(time);
            WaitIdle();
        }

        public static T Call<T>(Func<T> work)
        {
            T result = default;
            using var done = new ManualResetEventSlim();
            Post(() => { try { result = work(); } finally { done.Set(); } });
            done.Wait();
            return result;
        }

        /// <summary>Waits until the queue is empty, nothing is running and no async-void operation is outstanding.</summary>
        public static void WaitIdle()
        {
            var limit = DateTime.UtcNow.AddSeconds(30);
            lock (gate)
            {
                while ((busy || queue.Count > 0 || outstanding > 0 || (timed.Count > 0 && timed[0].due <= DateTime.UtcNow))
                    && DateTime.UtcNow < limit)
                {
                    Monitor.Wait(gate, 20);
                }
            }
        }

        static void Loop(object startedAs)
        {
            int gen = (int)startedAs;
            SynchronizationContext.SetSynchronizationContext(new MainContext());
            while (true)
            {
                Action work = null;
                lock (gate)
                {
                    while (work == null)
                    {
                        if (gen != generation) return;
                        var now = DateTime.UtcNow;
                        // Posted work always runs before timed work that is already due; Android's
                        // MessageQueue orders both by due time, so an earlier-due delayed message
                        // runs first.
                        if (queue.Count > 0)
                        {
                            work = queue.Dequeue();
                        }
                        else if (timed.Count > 0 && timed[0].due <= now)
                        {
                            work = timed[0].work;
                            timed.RemoveAt(0);
                        }
                        else
                        {
                            busy = false;
                            Monitor.PulseAll(gate);
                            Monitor.Wait(gate, timed.Count > 0 ? timed[0].due - now : TimeSpan.FromMilliseconds(-1));
                        }
                    }
                    busy = true;
                }
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    // The exception is recorded and the loop goes on; on Android an uncaught
                    // exception on the main thread ends the app process.
                    lock (Errors) Errors.Add(e);
                    Console.Error.WriteLine("E/AndroidRuntime: " + e);
                }
            }
        }

        sealed class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Device.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (OnMainThread) d(state);
                else Call<object>(() => { d(state); return null; });
            }

            public override void OperationStarted()
            {
                lock (gate) outstanding++;
            }

            public override void OperationCompleted()
            {
                lock (gate)
                {
                    outstanding--;
                    Monitor.PulseAll(gate);
                }
            }

            public override SynchronizationContext CreateCopy() => this;
        }

        // The app package: R constants, embedded resources and the manifest.

        public static XDocument ReadXml(string name)
        {
            using Stream stream = App.GetManifestResourceStream(name)
                ?? throw new FileNotFoundException("resource not in the app package: " + name);
            return XDocument.Load(stream);
        }

        static Type R(string kind) => App.GetTypes().First(t => t.Name == "Resource" && t.DeclaringType == null).GetNestedType(kind);

        public static string NameOf(string kind, int value)
        {
            if (kind == "Id" && Android.Resource.Id.Names.TryGetValue(value, out var name)) return name;
            return R(kind)?.GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == value)?.Name;
        }

        public static int ValueOf(string kind, string name)
        {
            if (kind == "Id" && Android.Resource.Id.Names.ContainsValue(name))
                return Android.Resource.Id.Names.First(p => p.Value == name).Key;
            var field = R(kind)?.GetField(name);
            if (field == null) throw new ArgumentException("no R." + kind + "." + name);
            return (int)field.GetRawConstantValue();
        }
    }
}
