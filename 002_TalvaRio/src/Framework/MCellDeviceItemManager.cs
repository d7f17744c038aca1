using TalvaRio.DataAccess;
using System;
using System.Collections.Generic;
using SQLite;
using TalvaRio.Framework;

namespace TalvaRio.Framework {

    /// <summary>
    /// One stored device row. Every field is text and may be null until set. Only DeviceID is
    /// assigned by SQLite, on insert.
    /// </summary>
    public class MCellDeviceItem {
        [PrimaryKey, AutoIncrement]
        public int DeviceID { get; set; }

        public String Version { get; set; }

        public String PATH { get; set; }

        public string DeviceName { get; set; }

        public string DeviceNickname { get; set; }

        public string DeviceCOMPort { get; set; }

        public string DeviceMACAddress { get; set; }

        public string DeviceType { get; set; }

        public string DeviceModel { get; set; }
        public string DeviceSerial { get; set; }
        /// <summary>
        /// Kept as decimal text, so "25" stands for handle 0x19 and callers must parse it before
        /// use.
        /// </summary>
        public string AttributeHandle1 { get; set; }

        public string AddressType { get; set; }
    }

    public class MCellDeviceItemManager {
        private DeviceItemRepository repository;

        public MCellDeviceItemManager() {
            repository = new DeviceItemRepository();
        }

        /// <summary>
        /// Returns an unsaved item: DeviceID is 0 and every string is null until the caller fills
        /// it.
        /// </summary>
        public MCellDeviceItem GetNewDeviceItem() {
            return new MCellDeviceItem();
        }

        public void StoreDevice(MCellDeviceItem item) {
            repository.Save(item);
        }

        public MCellDeviceItem GetDevice(int id) {
            return repository.Get(id);
        }

        public IList<MCellDeviceItem> GetDevices() {
            // Copies the repository result into a new list, so callers can add or remove entries
            // without touching the source sequence.
            return new List<MCellDeviceItem>(repository.GetAll());
        }

        /// <summary>
        /// Internal, so only code in this assembly can reach the schema call.
        /// </summary>
        internal void GetSchema() {
            repository.GetSchema();
        }

        /// <summary>
        /// Internal, so device rows can only be wiped from inside this assembly.
        /// </summary>
        internal void DeleteAllDevices() {
            repository.DeleteAll();
        }

        /// <summary>
        /// Builds four new objects on every call and never stores them, so each keeps DeviceID 0
        /// until passed to StoreDevice.
        /// </summary>
        public List<MCellDeviceItem> GetMCellMockDeviceItems() {
            List<MCellDeviceItem> mcellMocks = new List<MCellDeviceItem>();

            // The four MCell mocks share version, type, handle and address type. Each DeviceSerial
            // repeats the numeric suffix of its DeviceName, e.g. MCell-18011001 and 18011001.
            MCellDeviceItem mcell1 = new MCellDeviceItem {
                Version = "2", // DB version
                PATH = "",
                DeviceName = "MCell-18011001", // Name from android BT setting, this should be displayed at the top of the view
                DeviceNickname = "Test device 3g1", // User preference to display partner name
                DeviceCOMPort = "",
                DeviceMACAddress = "546C0E9B409A", // MAC address assigned to the MCELL
                DeviceType = "Smart",
                DeviceModel = "MC3l-1.0",
                DeviceSerial = "18011001", // Serial number of the MCELL, this could be beneficial to confirm that the correct MCELL is connected
                AttributeHandle1 = "25", // handle is used on some MCELLs for data, taken from the log (handle 0x19)=25 DO careful with the handle it changes per MCELL and version, unless the Dataread is the standard 1E00
                AddressType = "0" // Set to random 0 for all devices
            };

            MCellDeviceItem mcell2 = new MCellDeviceItem {
                Version = "2", // DB version
                PATH = "",
                DeviceName = "MCell-18011002", // Name from android BT setting, this should be displayed at the top of the view
                DeviceNickname = "Test device 3g2", // User preference to display partner name
                DeviceCOMPort = "",
                DeviceMACAddress = "546C0E9B40B1", // MAC address assigned to the MCELL
                DeviceType = "Smart",
                DeviceModel = "MC3x-1.0",
                DeviceSerial = "18011002", // Serial number of the MCELL, this could be beneficial to confirm that the correct MCELL is connected
                AttributeHandle1 = "25", // handle is used on some MCELLs for data, taken from the log (handle 0x19)=25 DO careful with the handle it changes per MCELL and version, unless the Dataread is the standard 1E00
                AddressType = "0" // Set to random 0 for all devices
            };

            MCellDeviceItem mcell3 = new MCellDeviceItem {
                Version = "2", // DB version
                PATH = "",
                DeviceName = "MCell-18011013", // Name from android BT setting, this should be displayed at the top of the view
                DeviceNickname = "Test device 3g3", // User preference to display partner name
                DeviceCOMPort = "",
                DeviceMACAddress = "546C0E9AFD2E", // MAC address assigned to the MCELL
                DeviceType = "Smart",
                DeviceModel = "MC3x-1.0",
                DeviceSerial = "18011013", // Serial number of the MCELL, this could be beneficial to confirm that the correct MCELL is connected
                AttributeHandle1 = "25", // handle is used on some MCELLs for data, taken from the log (handle 0x19)=25 DO careful with the handle it changes per MCELL and version, unless the Dataread is the standard 1E00
                AddressType = "0", // Set to random 0 for all devices
            };

            MCellDeviceItem mcell4 = new MCellDeviceItem {
                Version = "2", // DB version
                PATH = "",
                DeviceName = "MCell-18011015", // Name from android BT setting, this should be displayed at the top of the view
                DeviceNickname = "Test device 3g4", // User preference to display partner name
                DeviceCOMPort = "",
                DeviceMACAddress = "546C0E9B429A", // MAC address assigned to the MCELL
                DeviceType = "Smart",
                DeviceModel = "MC3x-1.0",
                DeviceSerial = "18011015", // Serial number of the MCELL, this could be beneficial to confirm that the correct MCELL is connected
                AttributeHandle1 = "25", // handle is used on some MCELLs for data, taken from the log (handle 0x19)=25 DO careful with the handle it changes per MCELL and version, unless the Dataread is the standard 1E00
                AddressType = "0" // Set to random 0 for all devices
            };

            mcellMocks.Add(mcell1);
            mcellMocks.Add(mcell2);
            mcellMocks.Add(mcell3);
            mcellMocks.Add(mcell4);
            return mcellMocks;
        }

        /// <summary>
        /// Returns one heart rate monitor mock. Model and serial are empty strings, not null, and
        /// its handle is "18" rather than the MCell "25".
        /// </summary>
        public List<MCellDeviceItem> GetHRMMockDeviceItems() {
            List<MCellDeviceItem> hrmMocks = new List<MCellDeviceItem>();

            MCellDeviceItem hrm1 = new MCellDeviceItem {
                Version = "2", // DB version
                PATH = "",
                DeviceName = "Polar H7 9F02001F", // Name from android BT setting, this should be displayed at the top of the view
                DeviceNickname = "Test HRM 1", // User preference to display partner name
                DeviceCOMPort = "",
                DeviceMACAddress = "0022D09F0200", // MAC address assigned to the device
                DeviceType = "HRM",
                DeviceModel = "",
                DeviceSerial = "",
                AttributeHandle1 = "18",
                AddressType = "0" // Set to random 0 for all devices
            };

            hrmMocks.Add(hrm1);
            return hrmMocks;
        }
    }
}
