/*
 * Stores a file as a persistent object keyed by a Guid, keeping its bytes in a delayed, compressed
 * Content column and its byte count in a separate Size column. LoadFromStream fills FileName and
 * Content, and SaveToStream writes the bytes back out. The Content setter keeps Size equal to the
 * length of the stored bytes, and an empty FileName marks the attachment as empty.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [Persistent]
    [DefaultProperty("FileName")]
    [ImageName("BO_FileAttachment")]
    public class FileAttachment : XPBaseObject, IFileData, IEmptyCheckable, IDisposable
    {
        public FileAttachment(Session session) : base(session) { }

        private DateTime fDateTime;
        [ModelDefault("DisplayFormat", "g")]
        [ModelDefault("EditMask", "g")]
        [ModelDefault("ShowClock", "True")]
        [ModelDefault("Caption", "Date/Time")]
        public DateTime DateTime
        {
            get { return fDateTime; }
            set { SetPropertyValue("DateTime", ref fDateTime, value); }
        }

        [Browsable(false)]
        [PersistentAlias("fOid")]
        [VisibleInLookupListView(false)]
        public Guid Oid => fOid;

        /// <summary>
        /// Key mapped to the Oid column. It starts as Guid.Empty and receives a new Guid in
        /// AfterConstruction; the Oid property exposes it read-only.
        /// </summary>
        [Persistent("Oid")]
        [Key(true)]
        [Browsable(false)]
        [DbType("uniqueidentifier UNIQUE")]
        Guid fOid = Guid.Empty;

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            fOid = XpoDefault.NewGuid();
            DateTime = DateTime.Now;
        }

        /// <summary>
        /// Holds Content so the file bytes are fetched only when first read, not together with the
        /// rest of the object.
        /// </summary>
        readonly XPDelayedProperty delayedContent = new XPDelayedProperty();

        /// <summary>
        /// Sets FileName, then fills Content with the stream's bytes. If the stream ends early, the
        /// rest of the buffer stays zero: a stream reporting 100 bytes that yields only 60 stores
        /// those 60 bytes followed by 40 zeros.
        /// </summary>
        public void LoadFromStream(string fileName, Stream stream)
        {
            FileName = fileName;
            // The buffer is sized from stream.Length, so the stream must support Length, and Read
            // is called until it is filled or the stream ends.
            byte[] buffer = new byte[stream.Length];
            int read = 0;
            while (read < buffer.Length)
            {
                int count = stream.Read(buffer, read, buffer.Length - read);
                if (count <= 0)
                {
                    break;
                }
                read += count;
            }
            Content = buffer;
        }

        /// <summary>
        /// Writes the first Size bytes of Content, which the Content setter keeps equal to its
        /// length, then flushes. The stream is left open.
        /// </summary>
        public void SaveToStream(Stream stream)
        {
            stream.Write(Content, 0, Size);
            stream.Flush();
        }

        /// <summary>
        /// Resets to the empty state: Size becomes 0 through the Content setter, and IsEmpty turns
        /// true.
        /// </summary>
        public void Clear()
        {
            Content = null;
            FileName = string.Empty;
        }

        /// <summary>
        /// Falls back to the full type name if reading FileName throws.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return FileName;
            }
            catch
            {
                return GetType().FullName;
            }
        }

        string fileName = "";

        [Size(260)]
        public string FileName
        {
            get { return fileName; }
            set { SetPropertyValue("FileName", ref fileName, value); }
        }

        /// <summary>
        /// Save rule: a name fails if it contains any character that is invalid in a file name or
        /// in a path. For example, "a/b.txt" fails on the slash, while an empty name passes.
        /// </summary>
        [Browsable(false)]
        [RuleFromBoolProperty(DefaultContexts.Save,
            CustomMessageTemplate = "The file name contains invalid characters",
            UsedProperties = nameof(FileName))]
        protected bool IsFileNameValid => FileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 &&
                                          FileName.IndexOfAny(Path.GetInvalidPathChars()) < 0;

        [Persistent]
        [Delayed("delayedContent", true)]
        [ValueConverter(typeof(DevExpress.Persistent.Base.CompressionConverter))]
        [MemberDesignTimeVisibility(false)]
        [DbType("VARBINARY(MAX) FILESTREAM")]
        public byte[] Content
        {
            get { return (byte[])delayedContent.Value; }
            // Stores the bytes and sets fSize to their length, or to 0 for null, then raises
            // changes for Content and Size with the old and new sizes. Replacing 2048 bytes with
            // 512, for example, reports Size going from 2048 to 512.
            set
            {
                int oldSize = fSize;
                delayedContent.Value = value;
                if (value != null)
                {
                    fSize = value.Length;
                }
                else
                {
                    fSize = 0;
                }
                OnChanged("Content");
                OnChanged("Size", oldSize, fSize);
            }
        }

        [Persistent("Size")]
        int fSize;

        [PersistentAlias("fSize")]
        public int Size => fSize;

        #region IEmptyCheckable Members
        /// <summary>
        /// Emptiness depends only on FileName, so an attachment that has content but no name counts
        /// as empty.
        /// </summary>
        [MemberDesignTimeVisibility(false)]
        public bool IsEmpty => string.IsNullOrEmpty(FileName);
        #endregion

        /// <summary>
        /// Releases the cached bytes by clearing the delayed value; nothing else is disposed.
        /// </summary>
        public void Dispose()
        {
            delayedContent.Value = null;
        }
    }
}
