// Stand-in for Xamarin.GooglePlayServices (Basement, Base, Wearable): GoogleApiClient and the Wearable
// NodeApi/MessageApi over a link to the phone's simulated watch (StandIn.IWatch, held by stubs/Phone).
// Only the members ErgoMobile calls; callbacks and answers are posted to the main thread.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Wearable;
using Android.OS;
using StandIn;

namespace StandIn
{
    /// <summary>A simulated Wear OS watch: it gets each message and may answer one.</summary>
    public interface IWatch
    {
        string NodeId { get; }

        (string path, byte[] data)? Receive(string path, byte[] data);
    }

    /// <summary>The link to the paired watch, and the message and node listeners registered by the app.</summary>
    public static class Wear
    {
        static IWatch watch;
        internal static readonly List<(GoogleApiClient client, object listener)> Listeners = new List<(GoogleApiClient, object)>();
        static int requestId;

        /// <summary>The paired watch; pairing one tells the node listeners that it connected.</summary>
        public static IWatch Watch
        {
            get => watch;
            set
            {
                watch = value;
                Device.Post(() =>
                {
                    foreach (var listener in Listeners.Select(l => l.listener).OfType<INodeApiNodeListener>().ToList())
                        listener.OnPeerConnected(new Node(value.NodeId));
                });
            }
        }

        internal static void Reset()
        {
            watch = null;
            Listeners.Clear();
        }

        internal static void Send(string path, byte[] data)
        {
            int request = ++requestId;
            var answer = Watch.Receive(path, data);
            if (answer is { } reply)
            {
                Device.Post(() =>
                {
                    foreach (var listener in Listeners.Select(l => l.listener).OfType<IMessageApiMessageListener>().ToList())
                        listener.OnMessageReceived(new MessageEvent(reply.path, reply.data, request));
                });
            }
        }

        internal sealed class Node : Java.Lang.Object, INode
        {
            public Node(string id) { Id = id; }

            public string Id { get; }
        }

        sealed class MessageEvent : Java.Lang.Object, IMessageEvent
        {
            readonly byte[] data;

            public MessageEvent(string path, byte[] data, int requestId)
            {
                Path = path;
                this.data = data;
                RequestId = requestId;
            }

            public string Path { get; }
            public int RequestId { get; }

            public byte[] GetData() => data;
        }
    }
}

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
    }
}

namespace Android.Gms.Common.Apis
{
    public class Api : Java.Lang.Object
    {
    }

    public class Statuses : Java.Lang.Object
    {
        internal Statuses(int statusCode) { StatusCode = statusCode; }

        public int StatusCode { get; }
        public bool IsSuccess => StatusCode == 0;
    }

    public abstract class GoogleApiClient : Java.Lang.Object
    {
        public interface IConnectionCallbacks
        {
            void OnConnected(Bundle connectionHint);

            void OnConnectionSuspended(int cause);
        }

        public interface IOnConnectionFailedListener
        {
            void OnConnectionFailed(ConnectionResult result);
        }

        public abstract bool IsConnected { get; }

        public abstract void Connect();

        public abstract void Disconnect();

        public class Builder : Java.Lang.Object
        {
            readonly Client client = new Client();

            public Builder(Context context) { }

            /// <summary>
            /// The requested API is ignored.
            /// </summary>
            public Builder AddApi(Api api) => this;

            public Builder AddConnectionCallbacks(IConnectionCallbacks listener)
            {
                client.Callbacks.Add(listener);
                return this;
            }

            /// <summary>
            /// The listener is dropped, so OnConnectionFailed is never called.
            /// </summary>
            public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) => this;

            public GoogleApiClient Build() => client;
        }

        sealed class Client : GoogleApiClient
        {
            internal readonly List<IConnectionCallbacks> Callbacks = new List<IConnectionCallbacks>();
            bool connected;

            public override bool IsConnected => connected;

            /// <summary>
            /// This always succeeds: connected is set and each connection callback gets OnConnected
            /// with a null hint on a later main-thread turn; OnConnectionSuspended is never called.
            /// </summary>
            public override void Connect() => Device.Post(() =>
            {
                connected = true;
                foreach (var callback in Callbacks) callback.OnConnected(null);
            });

            public override void Disconnect()
            {
                connected = false;
                Wear.Listeners.RemoveAll(l => l.client == this);
            }
        }
    }
}

namespace Android.Gms.Wearable
{
    public interface INode
    {
        string Id { get; }
    }

    public interface IMessageEvent
    {
        string Path { get; }
        int RequestId { get; }

        byte[] GetData();
    }

    public interface IMessageApiMessageListener
    {
        void OnMessageReceived(IMessageEvent messageEvent);
    }

    public interface INodeApiNodeListener
    {
        void OnPeerConnected(INode peer);

        void OnPeerDisconnected(INode peer);
    }

    public interface INodeApiGetConnectedNodesResult
    {
        IList<INode> Nodes { get; }
    }

    public interface IMessageApiSendMessageResult
    {
        Statuses Status { get; }
    }

    public interface INodeApi
    {
        Task<INodeApiGetConnectedNodesResult> GetConnectedNodesAsync(GoogleApiClient client);

        Task<Statuses> AddListenerAsync(GoogleApiClient client, INodeApiNodeListener listener);

        Task<Statuses> RemoveListenerAsync(GoogleApiClient client, INodeApiNodeListener listener);
    }

    public interface IMessageApi
    {
        Task<Statuses> AddListenerAsync(GoogleApiClient client, IMessageApiMessageListener listener);

        Task<Statuses> RemoveListenerAsync(GoogleApiClient client, IMessageApiMessageListener listener);

        Task<IMessageApiSendMessageResult> SendMessageAsync(GoogleApiClient client, string nodeId, string path, byte[] data);
    }

    public abstract class DataClient : Java.Lang.Object
    {
    }

    public static class WearableClass
    {
        public static Api API { get; } = new Api();
        public static INodeApi NodeApi { get; } = new Nodes();
        public static IMessageApi MessageApi { get; } = new Messages();

        static readonly Task<Statuses> success = Task.FromResult(new Statuses(0));

        static Task<Statuses> Add(GoogleApiClient client, object listener)
        {
            Wear.Listeners.Add((client, listener));
            return success;
        }

        static Task<Statuses> Remove(GoogleApiClient client, object listener)
        {
            Wear.Listeners.RemoveAll(l => l.client == client && l.listener == listener);
            return success;
        }

        sealed class Result : Java.Lang.Object, INodeApiGetConnectedNodesResult, IMessageApiSendMessageResult
        {
            public IList<INode> Nodes { get; set; }
            public Statuses Status { get; set; }
        }

        sealed class Nodes : INodeApi
        {
            public Task<INodeApiGetConnectedNodesResult> GetConnectedNodesAsync(GoogleApiClient client) =>
                Task.FromResult<INodeApiGetConnectedNodesResult>(new Result
                {
                    Nodes = Wear.Watch == null ? new List<INode>() : new List<INode> { new Wear.Node(Wear.Watch.NodeId) },
                    Status = new Statuses(0),
                });

            public Task<Statuses> AddListenerAsync(GoogleApiClient client, INodeApiNodeListener listener) => Add(client, listener);

            public Task<Statuses> RemoveListenerAsync(GoogleApiClient client, INodeApiNodeListener listener) => Remove(client, listener);
        }

        sealed class Messages : IMessageApi
        {
            public Task<Statuses> AddListenerAsync(GoogleApiClient client, IMessageApiMessageListener listener) => Add(client, listener);

            public Task<Statuses> RemoveListenerAsync(GoogleApiClient client, IMessageApiMessageListener listener) => Remove(client, listener);

            public Task<IMessageApiSendMessageResult> SendMessageAsync(GoogleApiClient client, string nodeId, string path, byte[] data)
            {
                // The watch handles the message before the task is returned, unlike the
                // asynchronous delivery of Google Play services; any answer reaches the message
                // listeners later on the main thread.
                bool delivered = Wear.Watch != null && Wear.Watch.NodeId == nodeId;
                if (delivered) Wear.Send(path, data);
                return Task.FromResult<IMessageApiSendMessageResult>(new Result
                {
                    Status = new Statuses(delivered ? 0 : 4000), // 4000: TARGET_NODE_NOT_CONNECTED
                });
            }
        }
    }
}
