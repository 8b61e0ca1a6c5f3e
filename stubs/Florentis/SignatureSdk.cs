// Stand-in for the Wacom signature pad SDK (Florentis wizard and signature controls; a vendor SDK
// served by no registry). Called members only. There is no pad on this machine, and the SDK
// refuses to work without its licence, so PadConnect returns false and the caller shows its own
// "pad not connected" path. The controls are plain hidden System.Windows.Forms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Florentis
{
    public enum ObjectType { ObjectText, ObjectButton, ObjectCheckbox, ObjectSignature, ObjectHash, ObjectImage, ObjectInking, ObjectDisplayAtShutdown }
    public enum CheckboxOptions { CheckboxUnchecked = 0, CheckboxChecked = 1, CheckboxDisplayTick = 2, CheckboxDisplayCross = 4 }
    public enum HashType { HashNone, HashMD5, HashSHA1, HashSHA224, HashSHA256, HashSHA384, HashSHA512 }

    [Flags]
    public enum RBFlags { RenderOutputBinary = 0x1000, RenderOutputPicture = 0x200000, RenderColor32BPP = 0x80000, RenderBackgroundTransparent = 0x400000, RenderEncodeData = 0x800 }

    /// <summary>Receives the pad's events: sender, object id and object type.</summary>
    public delegate void WizardEventHandler(object sender, object id, object type);

    public class WizardCallback
    {
        public WizardEventHandler EventHandler { get; set; }
    }

    public interface Hash
    {
        HashType Type { get; set; }
        void Add(object data);
    }

    public class HashClass : Hash
    {
        readonly List<object> data = new List<object>();
        public HashType Type { get; set; }
        public void Add(object value) => data.Add(value);
    }

    public interface ISigObj4
    {
        object RenderBitmap(object outputFilename, int dimensionX, int dimensionY, string mimeType, float inkWidth, uint inkColor, uint backgroundColor, float paddingX, float paddingY, RBFlags flags);
    }

    /// <summary>A signature; stays empty (not captured) without a pad.</summary>
    public class SigObj : ISigObj4
    {
        readonly Dictionary<string, string> extraData = new Dictionary<string, string>();
        public bool IsCaptured => false;
        public object SigData => new byte[0];
        public void set_ExtraData(string key, string value) => extraData[key] = value;
        public string get_ExtraData(string key) => extraData.TryGetValue(key, out var v) ? v : null;
        public object RenderBitmap(object outputFilename, int dimensionX, int dimensionY, string mimeType, float inkWidth, uint inkColor, uint backgroundColor, float paddingX, float paddingY, RBFlags flags)
            => throw new InvalidOperationException("No signature has been captured.");
    }

    /// <summary>The pad wizard control: draws screens on the pad and reports its button presses.</summary>
    public class AxWizCtl : Control, ISupportInitialize
    {
        readonly List<string> objects = new List<string>();
        WizardCallback callback;
        public AxHost.State OcxState { get; set; }
        public string Licence { get; set; }
        public int PadWidth { get; private set; }
        public int PadHeight { get; private set; }
        /// <summary>Connects to the first pad; false when the licence is missing or no pad is attached.</summary>
        public bool PadConnect() => false;
        public void PadDisconnect() { PadWidth = PadHeight = 0; }
        public void SetEventHandler(WizardCallback callback) => this.callback = callback;
        public void Reset() => objects.Clear();
        public void AddObject(ObjectType type, object id, object x, object y, object data, object options) => objects.Add($"{type}:{id}");
        public void Display() { }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The signature control whose Signature the wizard fills.</summary>
    public class AxSigCtl : Control, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }
        public object Signature { get; } = new SigObj();
        public void BeginInit() { }
        public void EndInit() { }
    }
}
