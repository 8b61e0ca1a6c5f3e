/*
 * Loads the card terminals of the given location. If there are none, it throws
 * NoP2PEDevicesFoundException before any controls are set up. The terminal combo preselects the
 * device whose HSN equals defaultHSN, or else the first device. Each of the three choice buttons
 * stores its P2PEDeviceReadCardMethod and closes with OK. The caller then reads
 * P2PEDeviceReadCardMethod and HSN.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.Common.Win.Forms
{
    /// <summary>
    /// Thrown when the location has no card terminal to take a payment on.
    /// </summary>
    public class NoP2PEDevicesFoundException : Exception
    {
        public NoP2PEDevicesFoundException() : base("No card terminals are set up for this location.")
        {
        }
    }

    /// <summary>
    /// Picks the location's card terminal and how it reads the card.
    /// </summary>
    public class P2PEDeviceReadCardMethodForm : XtraForm
    {
        readonly ComboBoxEdit comboBoxEditDevice = new ComboBoxEdit { Location = new Point(80, 12), Width = 320 };

        public P2PEDeviceReadCardMethodForm(IObjectSpace objectSpace, string defaultHSN, Guid locationId)
        {
            // locationId is passed as a criteria parameter and matched against Location.Oid, not
            // pasted into the criteria text.
            var devices = objectSpace.GetObjects<P2PEDevice>(CriteriaOperator.Parse("Location.Oid = ?", locationId));
            // Thrown from the constructor, so callers must catch it around the new expression
            // itself.
            if (devices.Count == 0)
                throw new NoP2PEDevicesFoundException();

            Text = "Card Payment";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowIcon = ShowInTaskbar = false;
            ClientSize = new Size(412, 150);

            comboBoxEditDevice.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            comboBoxEditDevice.Properties.Items.AddRange(devices.Select(d => (object)new DeviceItem(d)).ToArray());
            // Falls back to the first item when no device's HSN matches, for example when
            // defaultHSN is null. Items[0] exists because an empty device list threw above.
            comboBoxEditDevice.EditValue = comboBoxEditDevice.Properties.Items.Cast<DeviceItem>().FirstOrDefault(i => i.Device.HSN == defaultHSN) ?? comboBoxEditDevice.Properties.Items[0];

            Controls.Add(new LabelControl { Text = "Terminal", Location = new Point(12, 15) });
            Controls.Add(comboBoxEditDevice);
            AddChoice("Swipe / insert card", P2PEDeviceReadCardMethod.EmvSwipe, new Point(12, 48));
            AddChoice("Key in card", P2PEDeviceReadCardMethod.Manual, new Point(142, 48));
            AddChoice("Inquire", P2PEDeviceReadCardMethod.Inquire, new Point(272, 48));
            var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(325, 117), Size = new Size(75, 23) };
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        void AddChoice(string text, P2PEDeviceReadCardMethod method, Point location)
        {
            var button = new SimpleButton { Text = text, Location = location, Size = new Size(128, 56) };
            // The lambda captures this call's method argument, so each button stores its own
            // value.
            button.Click += (s, e) =>
            {
                P2PEDeviceReadCardMethod = method;
                DialogResult = DialogResult.OK;
            };
            Controls.Add(button);
        }

        /// <summary>
        /// Holds the enum's default value until a choice button is clicked.
        /// </summary>
        public P2PEDeviceReadCardMethod P2PEDeviceReadCardMethod { get; private set; }

        /// <summary>
        /// Serial number (HSN) of the chosen terminal.
        /// </summary>
        public string HSN => (comboBoxEditDevice.EditValue as DeviceItem)?.Device.HSN;

        class DeviceItem
        {
            public DeviceItem(P2PEDevice device) { Device = device; }
            public P2PEDevice Device { get; }
            /// <summary>
            /// For a device named Front with HSN 123, this shows "Front (123)".
            /// </summary>
            public override string ToString() => $"{Device.Name} ({Device.HSN})";
        }
    }
}
