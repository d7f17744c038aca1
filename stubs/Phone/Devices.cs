// Stand-ins for the devices around the phone: an MCell EMG sensor and a Wear OS watch. Each prints what it
// gets; the watch answers as the ErgoMobile watch app does.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using StandIn;

namespace Phone
{
    sealed class MCell : IMCell
    {
        readonly List<string> heard;

        public MCell(string name, string address, int battery, List<string> heard)
        {
            Name = name;
            Address = address;
            Battery = battery;
            this.heard = heard;
        }

        public string Name { get; }
        public string Address { get; }
        public int Battery { get; }

        public void DescriptorWritten(byte[] value) => Hear("descriptor " + string.Join(" ", value.Select(b => b.ToString("X2"))));

        public void Received(byte[] value) => Hear(Watch.Text(value));

        void Hear(string what)
        {
            lock (heard) heard.Add(Name + " got: " + what);
        }
    }

    sealed class Watch : IWatch
    {
        readonly int battery;
        readonly string recording;
        readonly List<string> heard;
        bool forgotten;

        public Watch(int battery, string recording, List<string> heard)
        {
            this.battery = battery;
            this.recording = recording;
            this.heard = heard;
        }

        public string NodeId => "watch";

        public (string path, byte[] data)? Receive(string path, byte[] data)
        {
            lock (heard) heard.Add("watch got: " + path + (data.Length > 0 ? " " + Text(data) : ""));
            switch (path)
            {
                case "/wear-battery-state":
                    return (path, Encoding.UTF8.GetBytes(battery.ToString()));
                case "/start-activity":
                    return (path, data);
                case "/request-heart-rate":
                    return ("/hr-values", forgotten || !File.Exists(recording) ? new byte[0] : File.ReadAllBytes(recording));
                case "/delete-all-data":
                    forgotten = true;
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>Bytes as text, control characters shown as escapes (\r, \n, \xNN).</summary>
        internal static string Text(byte[] bytes) => string.Concat(bytes.Select(b =>
            b == 13 ? "\\r" : b == 10 ? "\\n" : b < 32 || b > 126 ? "\\x" + b.ToString("X2") : ((char)b).ToString()));
    }
}
