// Stand-in for the Windows print spooler's raw printing API (winspool.drv; not present under
// Mono). A "printer" is a folder under SpoolDirectory named after the printer; each document
// sent to it becomes one .prn file holding exactly the bytes written, as a raw job would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace WinSpool
{
    public static class Spooler
    {
        class Job
        {
            public string Printer;
            public string DocumentName;
            public MemoryStream Data;
        }

        static readonly Dictionary<IntPtr, Job> open = new Dictionary<IntPtr, Job>();
        static int nextHandle = 1;

        /// <summary>Where the printers' folders are; the temp folder unless set.</summary>
        public static string SpoolDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "ZalnoRo.Spool");

        public static bool OpenPrinter(string printerName, out IntPtr handle, IntPtr defaults)
        {
            handle = IntPtr.Zero;
            if (string.IsNullOrEmpty(printerName))
                return false;
            lock (open)
            {
                handle = new IntPtr(nextHandle++);
                open[handle] = new Job { Printer = printerName };
            }
            return true;
        }

        public static bool StartDocPrinter(IntPtr handle, string documentName, string dataType)
        {
            if (!open.TryGetValue(handle, out var job) || job.Data != null)
                return false;
            job.DocumentName = documentName;
            job.Data = new MemoryStream();
            return true;
        }

        public static bool StartPagePrinter(IntPtr handle) => open.TryGetValue(handle, out var job) && job.Data != null;

        public static bool WritePrinter(IntPtr handle, IntPtr bytes, int count, out int written)
        {
            written = 0;
            if (!open.TryGetValue(handle, out var job) || job.Data == null)
                return false;
            var buffer = new byte[count];
            Marshal.Copy(bytes, buffer, 0, count);
            job.Data.Write(buffer, 0, count);
            written = count;
            return true;
        }

        public static bool EndPagePrinter(IntPtr handle) => open.ContainsKey(handle);

        /// <summary>Ends the document: its bytes are written to the printer's folder.</summary>
        public static bool EndDocPrinter(IntPtr handle)
        {
            if (!open.TryGetValue(handle, out var job) || job.Data == null)
                return false;
            var folder = Path.Combine(SpoolDirectory, string.Join("_", job.Printer.Split(Path.GetInvalidFileNameChars())));
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + handle.ToInt32() + ".prn"), job.Data.ToArray());
            job.Data = null;
            return true;
        }

        public static bool ClosePrinter(IntPtr handle)
        {
            lock (open)
                return open.Remove(handle);
        }
    }
}
