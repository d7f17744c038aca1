/*
 * Lists MCell Bluetooth LE devices found by a scan that starts in OnCreate and stops in OnDestroy,
 * and lets the user tick up to four of them. Scan results arrive through LEScanCallback's
 * NewDeviceFound event. Each device whose name starts with "mcell" in any case, and which is not
 * yet listed, is added to items. HomeScreenAdapter shares items by reference, so
 * NotifyDataSetChanged refreshes the list. Each click rewrites the four selected-slot IDs in the
 * settings repository from the checked positions and replaces the stored devices with the selected
 * ones.
 */
using Android.App;
using Android.Bluetooth.LE;
using Android.OS;
using Android.Views;
using Android.Widget;
using TalvaRio.DataAccess;
using TalvaRio.Debug;
using TalvaRio.Framework;
using TalvaRio.Framework.Bluetooth;
using System;
using System.Collections.Generic;

namespace TalvaRio
{
    [Activity(Label = "Discover and Select")]
    class GeneralListActivity : ListActivity
    {
        #region Fields
        /// <summary>
        /// The backing list shared with HomeScreenAdapter. List positions are indexes into it, and
        /// the settings slot IDs store those positions.
        /// </summary>
        List<MCellDeviceItem> items;
        LEScanCallback scanCallback = new LEScanCallback();
        Android.Bluetooth.BluetoothAdapter adapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;
        /// <summary>
        /// Manager used by OnListItemClick to replace the stored device set.
        /// </summary>
        MCellDeviceItemManager manager = new MCellDeviceItemManager();
        #endregion

        #region Constructor

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);


            // Multiple choice lets several rows stay checked; OnListItemClick reads them through
            // CheckedItemPositions.
            ListView.ChoiceMode = ChoiceMode.Multiple;

            MCellDeviceItemManager manager = new MCellDeviceItemManager();
            items = new List<MCellDeviceItem>();

            // The adapter holds this same list object, so later Add calls show up once
            // NotifyDataSetChanged is called.
            ListAdapter = new HomeScreenAdapter(this, items);

            SettingsItemRepository repository = new SettingsItemRepository();
            SettingsItem settingsItem = repository.GetItem();

            int i = 0;
            foreach (MCellDeviceItem item in items)
            {
                ListView.SetItemChecked(i, true);
                settingsItem.SelectedMCellID1 = i;
                i++;
            }

            scanCallback.NewDeviceFound += NewDeviceFound_Event;
            ScanSettings.Builder settingsBuilder = new ScanSettings.Builder()
                .SetScanMode(ScanMode.Balanced)
                .SetReportDelay(4000);
            ScanFilter.Builder scanFilterbuilder = new ScanFilter.Builder();

            ScanSettings settings = settingsBuilder.Build();
            ScanFilter r = scanFilterbuilder.Build();

            // BluetoothLeScanner is null when Bluetooth is off, so the scan starts only when both
            // the adapter and the scanner exist. Otherwise the failure is logged and shown as a
            // toast.
            if (adapter != null && adapter.BluetoothLeScanner != null)
            {
                // Started with the callback alone, so the platform's default scan settings apply.
                adapter.BluetoothLeScanner.StartScan(scanCallback);
            }
            else
            {
                Android.Util.Log.Debug("Bluetooth", "Bluetooth adapter not found!");
                Logger.WriteLog("Error: Bluetooth adapter not found!");
                Android.Widget.Toast.MakeText(this, "Bluetooth adapter not found!\n Bluetooth is disabled?", ToastLength.Short).Show();
            }
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Same guard as in OnCreate. Stopping and then flushing hands the callback any batched
            // results still pending.
            if (adapter != null && adapter.BluetoothLeScanner != null)
            {
                adapter.BluetoothLeScanner.StopScan(scanCallback);
                adapter.BluetoothLeScanner.FlushPendingScanResults(scanCallback);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Names are matched on the prefix "mcell" ignoring case, but duplicates are found by exact
        /// name. Two devices with the same name and different addresses therefore show as one row.
        /// The device address is taken from o through ToString.
        /// </summary>
        private void NewDeviceFound_Event(ScanRecord record, object o)
        {
            if (record != null && record.DeviceName != null && record.DeviceName.ToLower().StartsWith("mcell"))
            {
                bool found = false;
                foreach (MCellDeviceItem it in items)
                {
                    if (record.DeviceName == it.DeviceName)
                        found = true;
                }

                if (!found)
                {
                    // A new entry gets fixed defaults for type, model, address type and attribute
                    // handle. Only its name and address come from the scan.
                    MCellDeviceItem newDevice = new MCellDeviceItem();
                    MCellDeviceItemManager deviceManager = new MCellDeviceItemManager();
                    newDevice.AddressType = "0";
                    newDevice.AttributeHandle1 = "25";
                    newDevice.DeviceCOMPort = "";
                    newDevice.DeviceType = "Smart";
                    newDevice.DeviceModel = "MC3l-1.0";
                    newDevice.DeviceNickname = "";
                    newDevice.DeviceMACAddress = o.ToString();
                    newDevice.DeviceName = record.DeviceName;

                    items.Add(newDevice);
                    ((HomeScreenAdapter)ListAdapter).NotifyDataSetChanged();


                    SettingsItemRepository repository = new SettingsItemRepository();
                    SettingsItem settingsItem = repository.GetItem();
                }
            }
        }

        /// <summary>
        /// Runs after the ListView has toggled the row, so CheckedItemCount already counts this
        /// click. A fifth tick is undone at once and nothing is saved.
        /// </summary>
        protected override void OnListItemClick(ListView l, View v, int position, long id)
        {
            SettingsItemRepository repository = new SettingsItemRepository();
            SettingsItem settingsItem = repository.GetItem();

            if (l.CheckedItemCount > 4)
            {
                l.SetItemChecked(position, false);
                Toast.MakeText(v.Context, "Cannot select more than four MCells", ToastLength.Short).Show();

                return;
            }

            Toast.MakeText(this, items[position].DeviceName + "\n SELECTED", ToastLength.Short).Show();

            // CheckedItemPositions can keep entries with the value false for rows that were
            // unticked. Its keys come in ascending order.
            var pos = l.CheckedItemPositions;


            // The stored devices and all four slots are cleared first, so a device that was
            // unticked does not stay selected.
            manager.DeleteAllDevices();
            settingsItem.SelectedMCellID1 = -1;
            settingsItem.SelectedMCellID2 = -1;
            settingsItem.SelectedMCellID3 = -1;
            settingsItem.SelectedMCellID4 = -1;
            // slot counts only ticked rows and fills the slots in list order. For example, with
            // positions 1 and 4 ticked and 2 unticked, SelectedMCellID1 gets 1, SelectedMCellID2
            // gets 4, and the other two stay -1.
            int slot = 0;
            for (int i = 0; i < pos.Size(); i++)
            {
                // Skipping false entries keeps unticked rows from taking a slot.
                if (!pos.ValueAt(i))
                    continue;
                switch (slot)
                {
                    case 0: if (pos.ValueAt(i))
                            settingsItem.SelectedMCellID1 = pos.KeyAt(i);
                        else
                            settingsItem.SelectedMCellID1 = -1;
                        break;
                    case 1:
                        if (pos.ValueAt(i))
                            settingsItem.SelectedMCellID2 = pos.KeyAt(i);
                        else
                            settingsItem.SelectedMCellID2 = -1;
                        break;
                    case 2:
                        if (pos.ValueAt(i))
                            settingsItem.SelectedMCellID3 = pos.KeyAt(i);
                        else
                            settingsItem.SelectedMCellID3 = -1;
                        break;
                    case 3:
                        if (pos.ValueAt(i))
                            settingsItem.SelectedMCellID4 = pos.KeyAt(i);
                        else
                            settingsItem.SelectedMCellID4 = -1;
                        break;

                }
                slot++;
            }
            // Settings are saved before the devices are stored. A value of -1 marks an empty slot,
            // and the checks below skip it.
            repository.SaveItem(settingsItem);
            if (settingsItem.SelectedMCellID1 > -1)
            {
                manager.StoreDevice(items[settingsItem.SelectedMCellID1]); 
            }
            if (settingsItem.SelectedMCellID2 > -1)
            {
                manager.StoreDevice(items[settingsItem.SelectedMCellID2]);
            }
            if (settingsItem.SelectedMCellID3 > -1)
            {
                manager.StoreDevice(items[settingsItem.SelectedMCellID3]);
            }
            if (settingsItem.SelectedMCellID4 > -1)
            {
                manager.StoreDevice(items[settingsItem.SelectedMCellID4]);
            }
            // Any exception while writing the log is caught and ignored; by then the selection has
            // already been saved and the devices stored.
            try
            {
                Logger.WriteLog("-- SELECTED MCELLS --");
                if (settingsItem.SelectedMCellID1 > -1)
                {
                    Logger.WriteLog(items[settingsItem.SelectedMCellID1].DeviceName + "Address: " + items[settingsItem.SelectedMCellID1].DeviceMACAddress);
                }
                if (settingsItem.SelectedMCellID2 > -1)
                {
                    Logger.WriteLog(items[settingsItem.SelectedMCellID2].DeviceName + "Address: " + items[settingsItem.SelectedMCellID2].DeviceMACAddress);
                }

                if (settingsItem.SelectedMCellID3 > -1)
                {
                    Logger.WriteLog(items[settingsItem.SelectedMCellID3].DeviceName + "Address: " + items[settingsItem.SelectedMCellID3].DeviceMACAddress);
                }
                if (settingsItem.SelectedMCellID4 > -1)
                {
                    Logger.WriteLog(items[settingsItem.SelectedMCellID4].DeviceName + "Address: " + items[settingsItem.SelectedMCellID4].DeviceMACAddress);
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
