/*
 * Wraps one Google Play services client with the Wearable API for talking to the paired wear
 * device. Init builds and connects the client; when OnConnected arrives, DoOnConnected fills the
 * set of connected node ids, registers the host activity as message listener and this object as
 * node listener, then raises CONNECTED_EVENT. The Send methods post a message on one of the fixed
 * paths to every known node, while the peer callbacks keep that node set current. DoOnDestroy and
 * OnConnectionFailed remove the listeners again, and DoOnDestroy also disconnects.
 */
using Android.App;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Wearable;
using System.Collections.Generic;
using Android.Util;
using System.Text;
using Android.Widget;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using System.Linq;
using System.Threading.Tasks;
using System;
using Android.Support.V4.App;

namespace TalvaRio
{
public class StaticGoogleApiClass : Java.Lang.Object, INodeApiNodeListener, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener
{
    /// <summary>
    /// Ids of reachable wear nodes; null until SetNodes has run, after which the peer callbacks add
    /// and remove ids.
    /// </summary>
    ICollection<string> Nodes;

    /// <summary>
    /// Raised at the end of DoOnConnected for any host activity type, after the node set is filled.
    /// </summary>
    public event EventHandler CONNECTED_EVENT;

    public const string Tag = "WearCommunicationService";
    const int RequestResolveError = 1000;
    /// <summary>
    /// Message paths sent with MessageApi; a receiver matches messages by path, so these strings
    /// must equal the ones the wear side handles.
    /// </summary>
    public const string StartActivityPath = "/start-activity";
    public const string StopActivityPath = "/stop-activity";
    public const string RequestHeartRatePath = "/request-heart-rate";
    public const string HRValuesPath = "/hr-values";
    public const string DeleteAllPath = "/delete-all-data";
    public const string WearBatteryStatePath = "/wear-battery-state";
    public const string WearStartedMeasuringPath = "/wear-started-measuring";
    public const string CountPath = "/count";
    public const string CountKey = "count";
    public GoogleApiClient mGoogleApiClient;
    public bool mResolvingError = false;

    /// <summary>
    /// Host activity passed to Init; its exact runtime type picks the listener registration branch,
    /// and it is the context for toasts.
    /// </summary>
    public Activity Context;

    private bool disposedValue;

    /// <summary>
    /// Must run before any Send method or DoOnDestroy, since they use the client and Context set
    /// here. Connect returns at once; OnConnected or OnConnectionFailed is called later.
    /// </summary>
    public void Init (Activity act)
    {
        Context = act;

        mGoogleApiClient = new GoogleApiClient.Builder(act)
            .AddApi(WearableClass.API)
            .AddConnectionCallbacks(this)
            .AddOnConnectionFailedListener(this)
            .Build();

        mGoogleApiClient.Connect();
    }

    /// <summary>
    /// Replaces Nodes with a new set built from the nodes connected right now, with the HashSet
    /// dropping duplicate ids; the result is always true.
    /// </summary>
    public async Task<bool> SetNodes()
    {
        var nodes = await WearableClass.NodeApi.GetConnectedNodesAsync(mGoogleApiClient);
        HashSet<string> results = new HashSet<string>();
        foreach (var node in nodes.Nodes)
        {
            results.Add(node.Id);
        }
        Nodes = results;

        return true;
    }

    /// <summary>
    /// Being async void, it lets OnConnected return at the first await; the steps below then run in
    /// order as each call completes, so listeners are registered and the event raised only after
    /// the node set exists.
    /// </summary>
    internal async void DoOnConnected()
    {
		await SetNodes();

		// Types are compared exactly, so a subclass of these activities matches no branch and gets
		// no listeners, though the toast and event still follow.
		if (Context.GetType() == typeof(GoActivity))
        {
            await WearableClass.MessageApi.AddListenerAsync(mGoogleApiClient, (GoActivity)Context);
			await WearableClass.NodeApi.AddListenerAsync(mGoogleApiClient, this);
			if (mGoogleApiClient.IsConnected)
			{
                // all set, send wear battery state to display on usb-status:
                SendBatteryStateMessage();
                
			}
		}
		else if(Context.GetType() == typeof(ExerciseActivity))
		{
			await WearableClass.MessageApi.AddListenerAsync(mGoogleApiClient, (ExerciseActivity)Context);
			await WearableClass.NodeApi.AddListenerAsync(mGoogleApiClient, this);
		}
        else if (Context.GetType() == typeof(SummaryActivity))
        {
            await WearableClass.MessageApi.AddListenerAsync(mGoogleApiClient, (SummaryActivity)Context);
            await WearableClass.NodeApi.AddListenerAsync(mGoogleApiClient, this);
        }

        // Nodes.Count is the number of node ids known at this point, zero if no wear device is
        // connected.
        Toast.MakeText(Context, "Google Api Connected. Nodes: " + Nodes.Count, ToastLength.Short).Show();

		//Raise event that api has connected:
		if (CONNECTED_EVENT != null)
        {
			CONNECTED_EVENT(this, new EventArgs());
		}

	}

    public void OnConnected(Bundle connectionHint)
    {
        Log.Debug(Tag, "Google API CLient was connected");

		DoOnConnected();
    }

    /// <summary>
    /// Mirrors the registration in DoOnConnected by host type, then disconnects; the disconnect
    /// waits for the removal calls to finish.
    /// </summary>
    internal async void DoOnDestroy()
    {
        if (Context.GetType() == typeof(GoActivity))
        {
            await WearableClass.MessageApi.RemoveListenerAsync(mGoogleApiClient, (GoActivity)Context);
            await WearableClass.NodeApi.RemoveListenerAsync(mGoogleApiClient, this);
        }
        else if (Context.GetType() == typeof(ExerciseActivity))
        {
            await WearableClass.MessageApi.RemoveListenerAsync(mGoogleApiClient, (ExerciseActivity)Context);
            await WearableClass.NodeApi.RemoveListenerAsync(mGoogleApiClient, this);
        }
        else if (Context.GetType() == typeof(SummaryActivity))
        {
            await WearableClass.MessageApi.RemoveListenerAsync(mGoogleApiClient, (SummaryActivity)Context);
            await WearableClass.NodeApi.RemoveListenerAsync(mGoogleApiClient, this);
        }

        mGoogleApiClient.Disconnect();
    }

    public void OnConnectionSuspended(int cause)
    {
        Log.Debug(Tag, "Connection to Google API client was suspended");
    }

    /// <summary>
    /// Returns early while mResolvingError is set; otherwise it logs and removes the listeners by
    /// host type, leaving the client as it is.
    /// </summary>
    public async void OnConnectionFailed(ConnectionResult result)
    {
        if (mResolvingError)
        {
            return;
        }

        Log.Error(Tag, "Connection to Google API client has failed");
        mResolvingError = false;

        if (Context.GetType() == typeof(GoActivity))
        {
            await WearableClass.MessageApi.RemoveListenerAsync(mGoogleApiClient, (GoActivity)Context);
            await WearableClass.NodeApi.RemoveListenerAsync(mGoogleApiClient, this);
        }
        else if (Context.GetType() == typeof(ExerciseActivity))
        {
            await WearableClass.MessageApi.RemoveListenerAsync(mGoogleApiClient, (ExerciseActivity)Context);
            await WearableClass.NodeApi.RemoveListenerAsync(mGoogleApiClient, this);
        }
        else if (Context.GetType() == typeof(SummaryActivity))
        {
            await WearableClass.MessageApi.RemoveListenerAsync(mGoogleApiClient, (SummaryActivity)Context);
            await WearableClass.NodeApi.RemoveListenerAsync(mGoogleApiClient, this);
        }
    }

    /// <summary>
    /// Nodes is null until SetNodes finishes, so a peer event before then throws and the empty
    /// catch drops it; Add on the set ignores an id already present.
    /// </summary>
    public void OnPeerConnected(INode peer)
    {
        try
        {
            Log.Debug(Tag, "OnPeerConencted: " + peer);
            Nodes.Add(peer.Id);
        }
        catch
        { }
    }

    public void OnPeerDisconnected(INode peer)
    {
        try
        {
            Log.Debug(Tag, "OnPeerDisconnected: " + peer);
            Nodes.Remove(peer.Id);
        }
        catch
        { }
    }
    
    /// <summary>
    /// ToList iterates a snapshot, so peer callbacks changing Nodes during the awaits cannot break
    /// the loop. The id travels as UTF-8 bytes, and nodes are messaged one at a time, each send
    /// awaited before the next.
    /// </summary>
    public async void SendStartActivityMessage(string id)
    {
        UTF8Encoding encoding = new UTF8Encoding();

        var idAsBytes = encoding.GetBytes(id);

        foreach (string node in Nodes.ToList())
        {
            var result = await WearableClass.MessageApi.SendMessageAsync(mGoogleApiClient, node, StartActivityPath, idAsBytes);
            Log.Debug(Tag, "Message sent async!: " + result.Status.StatusCode);
            if (!result.Status.IsSuccess)
            {
                Log.Error(Tag, "Failed to send message with status code: " + result.Status.StatusCode);
            }
        }
    }

    public async void SendStopActivityMessage(string id)
    {
        // Here the id is encoded with Encoding.Default rather than the explicit UTF-8 used by
        // SendStartActivityMessage.
        byte[] bytes = Encoding.Default.GetBytes(id);
        foreach (string node in Nodes.ToList())
        {
            var result = await WearableClass.MessageApi.SendMessageAsync(mGoogleApiClient, node, StopActivityPath, bytes);

            if (!result.Status.IsSuccess)
            {
                Log.Error(Tag, "Failed to send message with status code: " + result.Status.StatusCode);
            }
        }
    }

    /// <summary>
    /// Sends an empty payload, so the path alone carries the request. One toast shows per node that
    /// accepted it, so with no nodes nothing is sent and no toast appears.
    /// </summary>
    public async void SendDeleteDataMessage()
    {
        foreach (string node in Nodes.ToList())
        {
            var result = await WearableClass.MessageApi.SendMessageAsync(mGoogleApiClient, node, DeleteAllPath, new byte[0]);

            if (!result.Status.IsSuccess)
            {
                Log.Error(Tag, "Failed to send message with status code: " + result.Status.StatusCode);
            }
            else
            {
				if (Context != null)
				{
					Toast.MakeText(Context, "Delete success!", ToastLength.Short).Show();
				}
			}
        }
    }

    public async void SendRequestHeartRateMessage(string id)
    {
        byte[] bytes = Encoding.Default.GetBytes(id);
        foreach (string node in Nodes.ToList())
        {
            var result = await WearableClass.MessageApi.SendMessageAsync(mGoogleApiClient, node, RequestHeartRatePath, bytes);

            if (!result.Status.IsSuccess)
            {
                Log.Error(Tag, "Failed to send message with status code: " + result.Status.StatusCode);
            }
        }
    }

    /// <summary>
    /// Sent from DoOnConnected only when the host is GoActivity and the client is still connected;
    /// failures are only logged.
    /// </summary>
    public async void SendBatteryStateMessage()
    {
        foreach (string node in Nodes.ToList())
        {
            var result = await WearableClass.MessageApi.SendMessageAsync(mGoogleApiClient, node, WearBatteryStatePath, new byte[0]);

            if (!result.Status.IsSuccess)
            {
                Log.Error(Tag, "Failed to send message with status code: " + result.Status.StatusCode);
            }
            else
            {
                Log.Debug(Tag, "Wear battery state message sent!");
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            disposedValue = true;
        }
        base.Dispose(disposing);
    }

    public new void Dispose()
    {
        Dispose(true);
    }
}
}
