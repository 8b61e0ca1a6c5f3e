/*
 * A persistent task with a subject, description, due date, status, priority, one assignee and a
 * set of employees. It can point back to the record it was made for through two hidden text
 * fields. The static helpers convert a key to handle text and back, and
 * LocationInventoryItem.CreateReorderTask fills both fields. New tasks start NotStarted at Normal
 * priority.
 */
using System;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// A to-do for employees, such as a customer follow-up. TargetObjectTypeName and
    /// TargetObjectHandle point at the record it came from.
    /// </summary>
    [ImageName("BO_Task")]
    [DefaultProperty(nameof(Subject))]
    public class ZalnoRoTask : BaseObject
    {
        public ZalnoRoTask(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Status = TaskStatus.NotStarted;
            Priority = Priority.Normal;
        }

        string fSubject;
        /// <summary>
        /// The subject is required and limited to 100 characters, so code that builds tasks
        /// shortens longer text before assigning it.
        /// </summary>
        [Size(100)]
        [RuleRequiredField(DefaultContexts.Save)]
        public string Subject
        {
            get => fSubject;
            set => SetPropertyValue(nameof(Subject), ref fSubject, value);
        }

        string fDescription;
        [Size(SizeAttribute.Unlimited)]
        public string Description
        {
            get => fDescription;
            set => SetPropertyValue(nameof(Description), ref fDescription, value);
        }

        /// <summary>
        /// DueDate is not nullable, so a task created without one holds DateTime.MinValue.
        /// </summary>
        DateTime fDueDate;
        public DateTime DueDate
        {
            get => fDueDate;
            set => SetPropertyValue(nameof(DueDate), ref fDueDate, value);
        }

        TaskStatus fStatus;
        public TaskStatus Status
        {
            get => fStatus;
            set => SetPropertyValue(nameof(Status), ref fStatus, value);
        }

        Priority fPriority;
        public Priority Priority
        {
            get => fPriority;
            set => SetPropertyValue(nameof(Priority), ref fPriority, value);
        }

        Employee fAssignedTo;
        public Employee AssignedTo
        {
            get => fAssignedTo;
            set => SetPropertyValue(nameof(AssignedTo), ref fAssignedTo, value);
        }

        /// <summary>
        /// Employees is a many-to-many set stored in an intermediate table named after the
        /// EmployeeTask association, separate from the single AssignedTo reference.
        /// </summary>
        [Association("EmployeeTask", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<Employee> Employees => GetCollection<Employee>(nameof(Employees));

        string fHelpLink;
        [Size(SizeAttribute.Unlimited)]
        public string HelpLink
        {
            get => fHelpLink;
            set => SetPropertyValue(nameof(HelpLink), ref fHelpLink, value);
        }

        string fTargetObjectTypeName;
        /// <summary>
        /// Browsable(false) hides both target fields from views. They are filled only by code.
        /// </summary>
        [Browsable(false)]
        public string TargetObjectTypeName
        {
            get => fTargetObjectTypeName;
            set => SetPropertyValue(nameof(TargetObjectTypeName), ref fTargetObjectTypeName, value);
        }

        /// <summary>
        /// The handle holds key text from GetTargetObjectKeyString, so a Guid Oid round-trips back
        /// to a Guid through GetTargetObjectKeyFromString. Text that is not a Guid, and null, come
        /// back exactly as given.
        /// </summary>
        string fTargetObjectHandle;
        [Browsable(false)]
        public string TargetObjectHandle
        {
            get => fTargetObjectHandle;
            set => SetPropertyValue(nameof(TargetObjectHandle), ref fTargetObjectHandle, value);
        }

        /// <summary>
        /// The key as text for TargetObjectHandle.
        /// </summary>
        public static string GetTargetObjectKeyString(object key) => key?.ToString();

        /// <summary>
        /// The key a TargetObjectHandle holds: a Guid when the text is one, else the text.
        /// </summary>
        public static object GetTargetObjectKeyFromString(string handle) => Guid.TryParse(handle, out var guid) ? guid : handle;
    }
}
