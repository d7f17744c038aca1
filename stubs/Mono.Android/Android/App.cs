// Stand-in for Mono.Android's Android.App and Android.Content: contexts, activities, intents, dialogs,
// package info and permissions, only the members ErgoMobile calls. Activities live on StandIn.Device.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string SensorService = "sensor";
        public const string VibratorService = "vibrator";

        public string PackageName => Device.Manifest.Attribute("package")?.Value;
        public PackageManager PackageManager { get; } = new PackageManager();
        public Resources Resources { get; } = new Resources();

        /// <summary>
        /// Unlike Android, only OnCreate runs for the new activity, with a null bundle; OnResume is
        /// never called and the activity already shown is not paused.
        /// </summary>
        public virtual void StartActivity(Intent intent) =>
            Device.Post(() =>
            {
                var activity = (Android.App.Activity)Activator.CreateInstance(intent.Component, true);
                activity.Intent = intent;
                activity.Create();
                Device.Activities.Add(activity);
            });

        public Java.Lang.Object GetSystemService(string name) => name switch
        {
            SensorService => new Android.Hardware.SensorManager(),
            VibratorService => new Vibrator(),
            _ => null,
        };

        // no sticky broadcast is kept on this phone
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => null;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        internal Type Component { get; }

        public Intent(Context packageContext, Type type) { Component = type; }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;

        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { }
    }

    public interface IDialogInterface
    {
    }

    public interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public enum DialogButtonType
    {
        Negative = -2,
        Positive = -1,
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ConfigChanges
    {
        Orientation = 128,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
        public int VersionCode { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var manifest = Device.Manifest;
            // A package other than the manifest's throws InvalidOperationException here, where
            // Android throws PackageManager.NameNotFoundException; the flags are ignored.
            if (manifest.Attribute("package")?.Value != packageName)
                throw new InvalidOperationException("NameNotFoundException: " + packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = manifest.Attribute(Device.AndroidNs + "versionName")?.Value,
                VersionCode = int.Parse(manifest.Attribute(Device.AndroidNs + "versionCode")?.Value ?? "0"),
            };
        }
    }
}

namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        internal string Name;
    }

    public class Resources : Java.Lang.Object
    {
        public ColorStateList GetColorStateList(int id)
        {
            string name = Device.NameOf("Color", id);
            // This only checks that a color of that name exists in colors.xml and does not read
            // its value; a missing one makes First throw InvalidOperationException, not
            // Resources.NotFoundException as on Android.
            Device.ReadXml("Resources/values/colors.xml").Root.Elements("color").First(c => c.Attribute("name")?.Value == name);
            return new ColorStateList { Name = name };
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public bool FinishOnTaskLaunch { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        internal View ContentView;

        internal void Create() => OnCreate(null);

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnResume() { }

        protected virtual void OnPause() { }

        protected virtual void OnDestroy() { }

        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// This always returns true and records nothing; Android instead throws
        /// AndroidRuntimeException when this follows SetContentView.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.Inflate(layoutResID, null);

        public void SetContentView(View view) => ContentView = view;

        public View FindViewById(int id) => ContentView?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action)
        {
            if (Device.OnMainThread) action();
            else Device.Post(action);
        }

        public void Finish()
        {
            // Only OnDestroy runs here; Android calls OnPause and OnStop first.
            if (Device.Activities.Remove(this)) OnDestroy();
        }

        public Permission CheckSelfPermission(string permission) =>
            Device.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            var declared = Device.Manifest.Elements("uses-permission")
                .Select(p => p.Attribute(Device.AndroidNs + "name")?.Value).ToList();
            // No dialog is shown as on Android: a permission is granted exactly when the manifest
            // declares it.
            var results = permissions.Select(p => declared.Contains(p) ? Permission.Granted : Permission.Denied).ToArray();
            for (int i = 0; i < permissions.Length; i++)
                if (results[i] == Permission.Granted) Device.Granted.Add(permissions[i]);
            Device.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
    }

    public class ListActivity : Activity
    {
        ListView list;

        public ListView ListView
        {
            get
            {
                if (list == null)
                {
                    list = new ListView(this) { Id = Android.Resource.Id.List };
                    list.ItemClick += (sender, e) => OnListItemClick(list, e.View, e.Position, e.Id);
                    SetContentView(list);
                }
                return list;
            }
        }

        public IListAdapter ListAdapter
        {
            get => ListView.Adapter;
            set => ListView.Adapter = value;
        }

        protected virtual void OnListItemClick(ListView l, View v, int position, long id) { }
    }

    public class AlertDialog : Java.Lang.Object, IDialogInterface
    {
        internal string Title, Message, PositiveText, NegativeText;
        internal IDialogInterfaceOnClickListener Positive, Negative;

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context) { }

            public Builder SetTitle(string title) { dialog.Title = title; return this; }

            public Builder SetMessage(string message) { dialog.Message = message; return this; }

            /// <summary>
            /// The icon is ignored.
            /// </summary>
            public Builder SetIcon(int iconId) => this;

            public Builder SetPositiveButton(int textId, IDialogInterfaceOnClickListener listener)
            {
                dialog.PositiveText = Android.Resource.String.Text(textId);
                dialog.Positive = listener;
                return this;
            }

            public Builder SetNegativeButton(int textId, IDialogInterfaceOnClickListener listener)
            {
                dialog.NegativeText = Android.Resource.String.Text(textId);
                dialog.Negative = listener;
                return this;
            }

            public AlertDialog Show()
            {
                Device.Dialog = dialog;
                return dialog;
            }
        }

        /// <summary>A press on one of the dialog's buttons: it closes, then tells the button's listener.</summary>
        internal void Press(DialogButtonType which)
        {
            Device.Dialog = null;
            (which == DialogButtonType.Positive ? Positive : Negative)?.OnClick(this, (int)which);
        }
    }
}
