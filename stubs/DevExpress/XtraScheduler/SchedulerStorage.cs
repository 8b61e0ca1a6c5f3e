// Stand-in for DevExpress XtraScheduler (not served by any registry): the scheduler storage as a
// plain object model. Appointments and resources are read from the bound data source through the
// mappings (property paths on each row); no scheduler engine behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.XtraScheduler
{
    public enum AppointmentType { Normal = 0, Pattern = 1, Occurrence = 2, ChangedOccurrence = 3, DeletedOccurrence = 4 }

    public class SchedulerStorageBase : Component, ISupportInitialize
    {
        public SchedulerStorageBase()
        {
            Appointments = new AppointmentStorage();
            Resources = new ResourceStorage();
        }

        public AppointmentStorage Appointments { get; }
        public ResourceStorage Resources { get; }

        public void BeginInit() { }
        public void EndInit() { Appointments.Reset(); Resources.Reset(); }
    }

    public class SchedulerStorage : SchedulerStorageBase { }

    /// <summary>Rows come from DataSource (any IEnumerable); each is turned into a T on first read.</summary>
    public abstract class PersistentObjectStorage<T> where T : class
    {
        object dataSource;
        List<T> items;

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; Reset(); }
        }

        public IList<T> Items
        {
            get
            {
                // The rows are read once and cached. Later changes in the data source are not seen
                // until DataSource is set again or EndInit runs, unlike XtraScheduler, which
                // follows the source's change notifications.
                if (items == null)
                {
                    items = new List<T>();
                    if (dataSource is IEnumerable rows)
                        foreach (var row in rows)
                            items.Add(CreateItem(row));
                }
                return items;
            }
        }

        public int Count { get { return Items.Count; } }
        public T this[int index] { get { return Items[index]; } }

        internal void Reset() { items = null; }
        protected abstract T CreateItem(object row);

        internal static object GetValue(object row, string path) { return DevExpress.Utils.PropertyPath.GetValue(row, path); }
    }

    public class AppointmentMappingInfo
    {
        public string AppointmentId { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string Label { get; set; }
        public string Status { get; set; }
        public string AllDay { get; set; }
        public string RecurrenceInfo { get; set; }
        public string Type { get; set; }
        public string ResourceId { get; set; }
    }

    public class ResourceMappingInfo
    {
        public string Image { get; set; }
        public string Id { get; set; }
        public string Caption { get; set; }
    }

    public class AppointmentCustomFieldMapping : MappingBase
    {
        public AppointmentCustomFieldMapping(string name, string member)
        {
            Name = name;
            Member = member;
        }
    }

    public class AppointmentCustomFieldMappingCollection : List<AppointmentCustomFieldMapping>
    {
        public void AddRange(IEnumerable<MappingBase> mappings) { foreach (var m in mappings) Add((AppointmentCustomFieldMapping)m); }
    }

    public partial class AppointmentStorage : PersistentObjectStorage<Appointment>
    {
        public AppointmentMappingInfo Mappings { get; } = new AppointmentMappingInfo();
        public AppointmentCustomFieldMappingCollection CustomFieldMappings { get; } = new AppointmentCustomFieldMappingCollection();

        protected override Appointment CreateItem(object row)
        {
            var m = Mappings;
            var appointment = new Appointment
            {
                Id = GetValue(row, m.AppointmentId),
                Subject = (string)GetValue(row, m.Subject),
                Description = (string)GetValue(row, m.Description),
                Location = (string)GetValue(row, m.Location),
                LabelKey = GetValue(row, m.Label),
                StatusKey = GetValue(row, m.Status),
                AllDay = Convert.ToBoolean(GetValue(row, m.AllDay)),
                RecurrenceInfoXml = (string)GetValue(row, m.RecurrenceInfo),
                Type = (AppointmentType)Convert.ToInt32(GetValue(row, m.Type)),
                ResourceId = GetValue(row, m.ResourceId),
                RowObject = row
            };
            if (GetValue(row, m.Start) is DateTime start)
                appointment.Start = start;
            if (GetValue(row, m.End) is DateTime end)
                appointment.End = end;
            foreach (var field in CustomFieldMappings)
                appointment.CustomFields[field.Name] = GetValue(row, field.Member);
            return appointment;
        }
    }

    public class ResourceStorage : PersistentObjectStorage<Resource>
    {
        public ResourceMappingInfo Mappings { get; } = new ResourceMappingInfo();

        protected override Resource CreateItem(object row)
        {
            return new Resource { Id = GetValue(row, Mappings.Id), Caption = Convert.ToString(GetValue(row, Mappings.Caption)), RowObject = row };
        }
    }

    public class CustomFieldCollection
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>An unmapped name reads as null.</summary>
        public object this[string name]
        {
            get { return values.TryGetValue(name, out var value) ? value : null; }
            set { values[name] = value; }
        }
    }

    public partial class Appointment
    {
        public object Id { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeSpan Duration { get { return End - Start; } }
        public string Subject { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public object LabelKey { get; set; }
        public object StatusKey { get; set; }
        public bool AllDay { get; set; }
        public string RecurrenceInfoXml { get; set; }
        public AppointmentType Type { get; set; }
        public object ResourceId { get; set; }
        public object RowObject { get; set; }
        public CustomFieldCollection CustomFields { get; } = new CustomFieldCollection();
    }

    public class Resource
    {
        public object Id { get; set; }
        public string Caption { get; set; }
        public object RowObject { get; set; }
    }
}
