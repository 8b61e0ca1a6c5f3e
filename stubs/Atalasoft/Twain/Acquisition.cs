// Stand-in for the Atalasoft DotTwain scanner SDK (served by no registry): the TWAIN data
// sources of this machine. There is no TWAIN driver here, so no source is listed and none can be
// selected.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Atalasoft.Twain
{
    public static class TwainManager
    {
        /// <summary>Makes the SDK talk TWAIN 1.x to the drivers.</summary>
        public static bool ForceTwain1xBehavior { get; set; }
    }

    public class Identity
    {
        public string ProductName { get; internal set; }
    }

    public class AcquireEventArgs : EventArgs
    {
        public AcquireEventArgs(Image image) { Image = image; }
        public Image Image { get; }
    }

    /// <summary>A TWAIN data source (scanner).</summary>
    public class Device
    {
        public Identity Identity { get; } = new Identity();
        public event EventHandler<AcquireEventArgs> ImageAcquired;
        public event EventHandler AcquireCanceled;
        public event EventHandler AcquireFinished;
        public bool ModalAcquire { get; set; }
        public bool HideInterface { get; set; }
        public void Open() => throw new InvalidOperationException($"The TWAIN source '{Identity.ProductName}' could not be opened.");
        public void Acquire() => Open();
        public void Close() { }
    }

    public class DeviceCollection : ReadOnlyCollection<Device>
    {
        internal DeviceCollection() : base(new Device[0]) { }
        public Device Default => Count > 0 ? this[0] : null;
    }

    /// <summary>Entry point of a scan: lists the installed sources and lets the user pick one.</summary>
    public class Acquisition : IDisposable
    {
        public Acquisition(Control owner) { Owner = owner; }
        public Control Owner { get; }
        public DeviceCollection Devices { get; } = new DeviceCollection();
        public bool SystemHasTwain => false;
        /// <summary>Shows the source selection; returns null when no source is chosen.</summary>
        public Device ShowSelectSource() => Devices.Default;
        public void Dispose() { }
    }
}
