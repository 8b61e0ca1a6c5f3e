// Stand-in for DevExpress XPO data stores (DevExpress.Xpo.DB; served by no registry): one
// in-memory store per connection string, shared by every session of the process and kept in an
// XML file that the connection string names, so that the program, the services and the tools see
// the same data. Records hold each object's persistent members as text, references by key.
//   XpoProvider=InMemoryDataStore;Data Source=<file>     the file itself
//   ...;AttachDbFilename=<file>                           the file itself
//   Data Source=<server>;Initial Catalog=<name>;...       <local app data>/XpoStandIn/<name>.xml
// T-SQL cannot run on it: Session.ExecuteNonQuery/ExecuteScalar/ExecuteQuery say so.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml;

namespace DevExpress.Xpo.DB
{
    public enum AutoCreateOption { DatabaseAndSchema, SchemaOnly, None, SchemaAlreadyExists }

    public enum SortingDirection { Ascending, Descending }

    /// <summary>
    /// The IDataStore interface in DevExpress also declares UpdateSchema, SelectData and
    /// ModifyData, but this stub declares only AutoCreateOption, so nothing can pass queries or
    /// modifications through it.
    /// </summary>
    public interface IDataStore
    {
        AutoCreateOption AutoCreateOption { get; }
    }

    /// <summary>Rows that a query returns; the in-memory store runs no SQL, so none are made.</summary>
    public class SelectedData
    {
        public SelectedData(params SelectStatementResult[] resultSet) { ResultSet = resultSet; }
        public SelectStatementResult[] ResultSet { get; }
    }

    public class SelectStatementResult
    {
        public SelectStatementResult(params SelectStatementResultRow[] rows) { Rows = rows; }
        public SelectStatementResultRow[] Rows { get; }
    }

    public class SelectStatementResultRow
    {
        public SelectStatementResultRow(object[] values) { Values = values; }
        public object[] Values { get; }
    }

    public class InMemoryDataStore : IDataStore
    {
        internal sealed class StoredValue
        {
            public string Text;     // null for a null value
            public string RefType;  // full type name when the value is a reference
        }

        internal sealed class Record
        {
            public string Type;
            public string Key;
            public string Root;
            public Dictionary<string, StoredValue> Values = new Dictionary<string, StoredValue>();
            public string Id => Root + "|" + Key;
        }

        static readonly Dictionary<string, InMemoryDataStore> stores = new Dictionary<string, InMemoryDataStore>(StringComparer.OrdinalIgnoreCase);

        internal readonly object SyncRoot = new object();
        internal Dictionary<string, Record> Records = new Dictionary<string, Record>();
        internal Dictionary<string, HashSet<string>> Links = new Dictionary<string, HashSet<string>>();
        Dictionary<string, int> sequences = new Dictionary<string, int>();
        internal int Version;   // changes with every commit and every reload of the file
        DateTime fileStamp;

        public InMemoryDataStore() : this(AutoCreateOption.DatabaseAndSchema) { }
        public InMemoryDataStore(AutoCreateOption autoCreateOption) : this(null, autoCreateOption) { }

        InMemoryDataStore(string fileName, AutoCreateOption autoCreateOption)
        {
            FileName = fileName;
            AutoCreateOption = autoCreateOption;
            RefreshIfChanged();
        }

        public AutoCreateOption AutoCreateOption { get; }
        public string FileName { get; }

        public static string GetConnectionString(string fileName)
        {
            return "XpoProvider=InMemoryDataStore;Data Source=" + fileName;
        }

        internal static string FileNameFor(string connectionString)
        {
            var b = new DbConnectionStringBuilder();
            try { b.ConnectionString = connectionString ?? string.Empty; } catch (ArgumentException) { return null; }
            string Get(string key) => b.TryGetValue(key, out object v) ? Convert.ToString(v) : null;
            if (string.Equals(Get("XpoProvider"), "InMemoryDataStore", StringComparison.OrdinalIgnoreCase))
                return string.IsNullOrEmpty(Get("Data Source")) ? null : Path.GetFullPath(Get("Data Source"));
            string attach = Get("AttachDbFilename");
            if (!string.IsNullOrEmpty(attach)) return Path.GetFullPath(attach);
            string catalog = Get("Initial Catalog") ?? Get("Database");
            if (string.IsNullOrEmpty(catalog)) return null;
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "XpoStandIn");
            return Path.Combine(dir, catalog + ".xml");
        }

        /// <summary>The store of this connection string, one per process.</summary>
        internal static InMemoryDataStore ForConnectionString(string connectionString, AutoCreateOption option)
        {
            string file = FileNameFor(connectionString);
            string id = file ?? ("memory:" + connectionString);
            lock (stores)
            {
                if (!stores.TryGetValue(id, out var store))
                {
                    if (file != null && !File.Exists(file) && (option == AutoCreateOption.None || option == AutoCreateOption.SchemaAlreadyExists))
                        throw new Exceptions.UnableToOpenDatabaseException(connectionString, new FileNotFoundException("The database file does not exist: " + file, file));
                    store = new InMemoryDataStore(file, option);
                    stores[id] = store;
                }
                return store;
            }
        }

        /// <summary>Reads the file again when another process has written it.</summary>
        internal void RefreshIfChanged()
        {
            if (FileName == null) return;
            lock (SyncRoot)
            {
                if (!File.Exists(FileName)) return;
                DateTime stamp = File.GetLastWriteTimeUtc(FileName);
                if (stamp == fileStamp) return;
                Load();
                fileStamp = stamp;
            }
        }

        void Load()
        {
            var records = new Dictionary<string, Record>();
            var links = new Dictionary<string, HashSet<string>>();
            var seqs = new Dictionary<string, int>();
            var doc = new XmlDocument { PreserveWhitespace = true };
            using (var stream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                doc.Load(stream);
            foreach (XmlElement e in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                switch (e.Name)
                {
                    case "Object":
                        var r = new Record { Type = e.GetAttribute("Type"), Key = e.GetAttribute("Key"), Root = e.GetAttribute("Root") };
                        foreach (XmlElement m in e.ChildNodes.OfType<XmlElement>())
                        {
                            r.Values[m.GetAttribute("Name")] = new StoredValue
                            {
                                Text = m.GetAttribute("Null") == "true" ? null
                                    : m.GetAttribute("Base64") == "true" ? System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(m.InnerText)) : m.InnerText,
                                RefType = m.HasAttribute("Ref") ? m.GetAttribute("Ref") : null
                            };
                        }
                        records[r.Id] = r;
                        break;
                    case "Link":
                        string assoc = e.GetAttribute("Association");
                        if (!links.TryGetValue(assoc, out var set)) links[assoc] = set = new HashSet<string>();
                        set.Add(e.GetAttribute("Left") + "\n" + e.GetAttribute("Right"));
                        break;
                    case "Sequence":
                        seqs[e.GetAttribute("Root")] = int.Parse(e.GetAttribute("Last"));
                        break;
                }
            }
            Records = records; Links = links; sequences = seqs;
            Version++;
        }

        void Save()
        {
            if (FileName == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            var settings = new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize };
            string temp = FileName + ".tmp";
            using (var w = XmlWriter.Create(temp, settings))
            {
                w.WriteStartElement("XpoStore");
                foreach (var s in sequences)
                {
                    w.WriteStartElement("Sequence"); w.WriteAttributeString("Root", s.Key); w.WriteAttributeString("Last", s.Value.ToString()); w.WriteEndElement();
                }
                foreach (var r in Records.Values)
                {
                    w.WriteStartElement("Object");
                    w.WriteAttributeString("Type", r.Type); w.WriteAttributeString("Root", r.Root); w.WriteAttributeString("Key", r.Key);
                    foreach (var v in r.Values)
                    {
                        w.WriteStartElement("Member");
                        w.WriteAttributeString("Name", v.Key);
                        if (v.Value.RefType != null) w.WriteAttributeString("Ref", v.Value.RefType);
                        if (v.Value.Text == null) w.WriteAttributeString("Null", "true");
                        else if (v.Value.Text.All(XmlConvert.IsXmlChar)) w.WriteString(v.Value.Text);
                        else
                        {
                            // characters that XML cannot carry, such as NUL
                            w.WriteAttributeString("Base64", "true");
                            w.WriteString(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(v.Value.Text)));
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                foreach (var l in Links)
                    foreach (var pair in l.Value)
                    {
                        var parts = pair.Split('\n');
                        w.WriteStartElement("Link");
                        w.WriteAttributeString("Association", l.Key); w.WriteAttributeString("Left", parts[0]); w.WriteAttributeString("Right", parts[1]);
                        w.WriteEndElement();
                    }
                w.WriteEndElement();
            }
            if (File.Exists(FileName)) File.Delete(FileName);
            File.Move(temp, FileName);
            fileStamp = File.GetLastWriteTimeUtc(FileName);
        }

        internal int NextSequence(string root)
        {
            lock (SyncRoot)
            {
                RefreshIfChanged();
                sequences.TryGetValue(root, out int last);
                sequences[root] = ++last;
                return last;
            }
        }

        /// <summary>Writes one transaction: saved records, deleted ids and link changes.</summary>
        internal void Commit(IEnumerable<Record> saved, IEnumerable<string> deleted, IEnumerable<(string assoc, string pair, bool add)> links)
        {
            lock (SyncRoot)
            {
                RefreshIfChanged();
                foreach (var r in saved) Records[r.Id] = r;
                foreach (var id in deleted) Records.Remove(id);
                foreach (var (assoc, pair, add) in links)
                {
                    if (!Links.TryGetValue(assoc, out var set)) Links[assoc] = set = new HashSet<string>();
                    if (add) set.Add(pair); else set.Remove(pair);
                }
                Version++;
                Save();
            }
        }
    }
}
