/*
 * Shows a press-and-hold stop screen for a running measurement. While the stop button is held, a
 * 4-second countdown ticks every 200 ms and shows the whole seconds left, and releasing the button
 * cancels it. When the countdown finishes, or when the stop button's Click fires, the fragment
 * reports the stop to its hosting activity through a listener captured in OnAttach. A second
 * button asks the same activity to reconnect. OnAttach and OnCreateView must run before any touch
 * or click, so that the listeners, root view and timer exist. SignToMCellEvents subscribes a
 * handler to each parser in BluetoothParent.DataParser, and OnDestroy unsubscribes it.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using System;
using Android.Content;
using TalvaRio.Framework.Bluetooth;
using System.Threading;
using TalvaRio.DataAccess;
using TalvaRio.Framework;
using Android.Graphics;
using TalvaRio.Debug;

namespace TalvaRio
{
    public class ExerciseFragment4 : Android.Support.V4.App.Fragment, Android.Views.View.IOnTouchListener
    {
        #region Fields

        /// <summary>
        /// The host activity, cast in OnAttach. It receives the stop notification both from the
        /// timer finishing and from the stop button.
        /// </summary>
        OnCallMeasurementStopListener mCallback;
        /// <summary>
        /// The same host activity, cast to the reconnect listener.
        /// </summary>
        OnCallReconnectListener mReconnectCallback;
        View rootView;
        /// <summary>
        /// Created in OnCreateView and set to null once the measurement stops. After that, touches
        /// no longer start or cancel a countdown, because OnTouch checks for null.
        /// </summary>
        Timer timer;
        int DevicesToConnectAtTheMoment;
        #endregion

        #region Constructor


        /// <summary>
        /// Factory with no arguments; no bundle state is passed to the fragment.
        /// </summary>
        public static ExerciseFragment4 newInstance()
        {
            var fragment = new ExerciseFragment4();

            return fragment;
        }

        /// <summary>
        /// Builds the view and a fresh 4000 ms countdown with 200 ms ticks, so the button must be
        /// held for four seconds to stop. The timer keeps the root view so it can update the labels
        /// itself.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(Resource.Layout.ExerciseFragment4, container, false);
            timer = new Timer(4000, 200, rootView);
            timer.MeasurementStopEvent += MeasurementStop_Event;
            Button stop = rootView.FindViewById<Button>(Resource.Id.button_stop);

            Button reconnect = rootView.FindViewById<Button>(Resource.Id.button_Reconnect);
            stop.Click += ButtonStop_Click;
            reconnect.Click += ButtonReconnect_Click;
            // The touch listener drives the hold-to-stop countdown, separately from the Click
            // handler wired above.
            stop.SetOnTouchListener(this);
            return rootView;
        }

        /// <summary>
        /// Undoes the subscriptions made by SignToMCellEvents. Removing a C# event handler that was
        /// never added leaves the event unchanged.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            foreach (ByteParser bp in BluetoothParent.DataParser)
            {
                bp.DataPackage -= DataParser_DataPackage_Event;
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Subscribes only when a measurement GATT callback exists. Calling this twice adds the
        /// handler twice, because event += does not check for duplicates.
        /// </summary>
        public void SignToMCellEvents()
        {
            if (BluetoothParent.measurementGattCallback != null)
            {
                foreach (ByteParser bp in BluetoothParent.DataParser)
                {
                    bp.DataPackage += DataParser_DataPackage_Event;
                }
            }
        }
        private void DataParser_DataPackage_Event(int[] ChannelData, int MuscleLoadValue, int index, EventArgs e)
        {
        }
        private void ButtonReconnect_Click(object sender, EventArgs e)
        {
            Reconnect_Event(this, new EventArgs());
        }
        /// <summary>
        /// Maps slot 0 to 3 onto one of four name labels, so for example count 2 selects textView3.
        /// When item is null the existing text stays and only the colour changes.
        /// </summary>
        void UpdateDeviceUI(MCellDeviceItem item, int count, Color color)
        {
            TextView nickname = null;
            switch (count)
            {
                case 0: nickname = rootView.FindViewById<TextView>(Resource.Id.textView1); break;
                case 1: nickname = rootView.FindViewById<TextView>(Resource.Id.textView2); break;
                case 2: nickname = rootView.FindViewById<TextView>(Resource.Id.textView3); break;
                case 3: nickname = rootView.FindViewById<TextView>(Resource.Id.textView4); break;
            }
            if (item != null)
            {
                nickname.Text = item.DeviceName;
            }
            nickname.SetTextColor(color);
        }
        /// <summary>
        /// Stops at once without waiting for the countdown. It shows the same "Stopped!" text and
        /// progress bar that the timer's OnFinish shows, then goes through the shared stop path.
        /// </summary>
        private void ButtonStop_Click(object sender, EventArgs e)
        {
            TextView textView_seconds = rootView.FindViewById<TextView>(Resource.Id.textView_seconds);
            ProgressBar progressBar = rootView.FindViewById<ProgressBar>(Resource.Id.progressBar);
            textView_seconds.Text = "Stopped!";
            progressBar.Visibility = ViewStates.Visible;
            MeasurementStop_Event(this, new EventArgs());
        }

        /// <summary>
        /// Shared end point for the timer and the stop button. Clearing timer first keeps later
        /// touches from starting a new countdown.
        /// </summary>
        private void MeasurementStop_Event(object sender, EventArgs e)
        {
            timer = null;
            mCallback.OnCallMeasurementStop();
        }
        private void Reconnect_Event(object sender, EventArgs e)
        {
            mReconnectCallback.OnCallReconnect();
        }

        /// <summary>
        /// Both listeners are cast from the same activity, so the host must implement both
        /// interfaces. A failed cast is rethrown as a Java ClassCastException that carries the
        /// original message.
        /// </summary>
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            try
            {
                Activity a = (Activity)context;
                mCallback = (OnCallMeasurementStopListener)a;
                mReconnectCallback = (OnCallReconnectListener)a;
            }
            catch (InvalidCastException error)
            {
                throw new Java.Lang.ClassCastException("Exercise activity context must implement OnHeadlineSelectedListener" + error.Message);
            }
        }
        void MDelayedConfirmationView_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Down starts the countdown, and Up, Cancel or Outside cancels it, so lifting early means
        /// a new press counts again from four seconds. Pressed is set by hand because OnTick reads
        /// it to decide whether to show the seconds. Other actions return false and are left to the
        /// view.
        /// </summary>
        bool Android.Views.View.IOnTouchListener.OnTouch(Android.Views.View v, MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    // User pressed the button
                    v.Pressed = true;
                    if (timer != null)
                    {
                        timer.Start();
                    }
                    return true;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                case MotionEventActions.Outside:
                    // User released the button
                    v.Pressed = false;
                    if (timer != null)
                    {
                        timer.Cancel();
                    }
                    return true;
                case MotionEventActions.PointerUp:
                default:
                    return false;
            }
        }
        #endregion

        #region Classes
        /// <summary>
        /// A countdown that updates the fragment's labels through the view it was given and raises
        /// MeasurementStopEvent when it runs out.
        /// </summary>
        class Timer : Android.OS.CountDownTimer
        {
            Android.Views.View v;
            public event EventHandler MeasurementStopEvent;
            public Timer(long totaltime, long interval, View view)
                : base(totaltime, interval)
            {
                v = view;
            }

            /// <summary>
            /// Runs when the full time passes without a cancel. The event is raised after the label
            /// and progress bar have been updated.
            /// </summary>
            public override void OnFinish()
            {
                TextView textView_seconds = v.FindViewById<TextView>(Resource.Id.textView_seconds);
                ProgressBar progressBar = v.FindViewById<ProgressBar>(Resource.Id.progressBar);
                textView_seconds.Text = "Stopped!";
                progressBar.Visibility = ViewStates.Visible;

                MeasurementStopEvent?.Invoke(this, new EventArgs());

            }

            /// <summary>
            /// Shows the whole seconds left while the stop button is pressed. For example, 2600 ms
            /// left shows 2, because integer division truncates.
            /// </summary>
            public override void OnTick(long millisUntilFinished)
            {
                Button Stop = v.FindViewById<Button>(Resource.Id.button_stop);
                if (Stop.Pressed)
                {
                    TextView textView_seconds = v.FindViewById<TextView>(Resource.Id.textView_seconds);
                    textView_seconds.Text = "" + millisUntilFinished / 1000;
                }
            }
        }


        /// <summary>
        /// Must be implemented by the hosting activity; it is called once the measurement stops.
        /// </summary>
        public interface OnCallMeasurementStopListener
        {
            void OnCallMeasurementStop();
        }
        public interface OnCallReconnectListener
        {
            void OnCallReconnect();
        }

        #endregion
    }




}
