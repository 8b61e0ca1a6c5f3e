/*
 * Stores system notices (type, category, text, optional target object, view, data and location)
 * that users can mark read or unread, and creates them from background code without duplicates.
 * The shorter CreateSystemMessage overloads pass nulls down to the full overload, which does the
 * work. It opens its own UnitOfWork on the given data layer and looks for an unread message with
 * the same type and category, plus the optional handle, data, location and age window. It inserts
 * and commits a new message only when none matches. GetAllMessages flattens an exception chain
 * into the stored text.
 */
using ZalnoRo.ExpressApp.Module.Interfaces;

namespace ZalnoRo.ExpressApp.Module.Entities;

/// <summary>
/// Unread rows show in bold across every column. This follows the IsRead flag that MarkRead and
/// MarkUnread toggle.
/// </summary>
[NavigationItem()]
[ImageName("BO_SystemMessage")]
[Appearance("SystemMessagesUnread", FontStyle = DXFontStyle.Bold, Criteria = "IsRead = False", TargetItems = "*")]
public class SystemMessage : BaseObject, IReadStatus
{
    public SystemMessage(Session session) : base(session) { }
    /// <summary>
    /// New messages start with the local clock time and as unread. The fields are assigned
    /// directly, so no property-change notifications fire during construction.
    /// </summary>
    public override void AfterConstruction()
    {
        base.AfterConstruction();
        fDateTime = DateTime.Now;
        fIsRead = false;
    }

    /// <summary>
    /// Null means the message has no location. When CreateSystemMessage is given a location, a
    /// message with no location still counts as a duplicate.
    /// </summary>
    Location fLocation;
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public Location Location
    {
        get { return fLocation; }
        set { SetPropertyValue<Location>(nameof(Location), ref fLocation, value); }
    }

    /// <summary>
    /// Required on save, and also the date that the daySpan age window in CreateSystemMessage
    /// measures from.
    /// </summary>
    DateTime fDateTime;
    [ModelDefault("Caption", "Date/Time")]
    [ModelDefault("DisplayFormat", "g")]
    [ModelDefault("EditMask", "g")]
    [ModelDefault("ShowClock", "True")]
    [RuleRequiredField(DefaultContexts.Save)]
    public DateTime DateTime
    {
        get { return fDateTime; }
        set { SetPropertyValue<DateTime>(nameof(DateTime), ref fDateTime, value); }
    }

    SystemMessageType fMessageType;
    public SystemMessageType MessageType
    {
        get { return fMessageType; }
        set { SetPropertyValue<SystemMessageType>(nameof(MessageType), ref fMessageType, value); }
    }

    /// <summary>
    /// Hidden from every view and changed only through the two actions below. Duplicate checks look
    /// only at unread messages, so marking a message read lets the next identical call create a new
    /// one.
    /// </summary>
    bool fIsRead;
    [Browsable(false)]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public bool IsRead
    {
        get { return fIsRead; }
        set { SetPropertyValue<bool>(nameof(IsRead), ref fIsRead, value); }
    }

    string fMessage;
    [Size(-1)]
    public string Message
    {
        get { return fMessage; }
        set { SetPropertyValue<string>(nameof(Message), ref fMessage, value); }
    }

    string fCategory;
    public string Category
    {
        get { return fCategory; }
        set { SetPropertyValue<string>(nameof(Category), ref fCategory, value); }
    }

    string fHelpLink;
    [Size(255)]
    [Browsable(false)]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public string HelpLink
    {
        get { return fHelpLink; }
        set { SetPropertyValue<string>(nameof(HelpLink), ref fHelpLink, value); }
    }

    string fViewID;
    [Size(255)]
    [Browsable(false)]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public string ViewID
    {
        get { return fViewID; }
        set { SetPropertyValue<string>(nameof(ViewID), ref fViewID, value); }
    }

    string fTargetObjectTypeName;
    [Size(255)]
    [Browsable(false)]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public string TargetObjectTypeName
    {
        get { return fTargetObjectTypeName; }
        set { SetPropertyValue<string>(nameof(TargetObjectTypeName), ref fTargetObjectTypeName, value); }
    }

    string fTargetObjectHandle;
    [Size(255)]
    [Browsable(false)]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public string TargetObjectHandle
    {
        get { return fTargetObjectHandle; }
        set { SetPropertyValue<string>(nameof(TargetObjectHandle), ref fTargetObjectHandle, value); }
    }

    string fData;
    [Size(255)]
    [Browsable(false)]
    [VisibleInDetailView(false)]
    [VisibleInListView(false)]
    [VisibleInLookupListView(false)]
    public string Data
    {
        get { return fData; }
        set { SetPropertyValue<string>(nameof(Data), ref fData, value); }
    }

    /// <summary>
    /// Both actions work on a multi-selection, need at least one selected message whose state would
    /// change, and commit at once.
    /// </summary>
    [Action(AutoCommit = true, Caption = "Mark as read", ImageName = "Action_SystemMessage_MarkRead", TargetObjectsCriteria = "IsRead=False", TargetObjectsCriteriaMode = TargetObjectsCriteriaMode.TrueAtLeastForOne, SelectionDependencyType = MethodActionSelectionDependencyType.RequireMultipleObjects)]
    public void MarkRead() => IsRead = true;

    [Action(AutoCommit = true, Caption = "Mark as unread", ImageName = "Action_SystemMessage_MarkUnread", TargetObjectsCriteria = "IsRead=True", TargetObjectsCriteriaMode = TargetObjectsCriteriaMode.TrueAtLeastForOne, SelectionDependencyType = MethodActionSelectionDependencyType.RequireMultipleObjects)]
    public void MarkUnread() => IsRead = false;

    /// <summary>
    /// Walks Message through each InnerException, skips null or empty messages and joins the rest
    /// with single spaces. For example, outer "A", middle "" and inner "B" give "A B". A null
    /// argument throws ArgumentNullException.
    /// </summary>
    public static string GetAllMessages(Exception ex)
    {
        if (ex == null)
        {
            throw new ArgumentNullException(nameof(ex));
        }

        StringBuilder messages = new StringBuilder();
        while (ex != null)
        {
            if (!string.IsNullOrEmpty(ex.Message))
            {
                if (messages.Length > 0)
                {
                    messages.Append(" ");
                }
                messages.Append(ex.Message);
            }

            ex = ex.InnerException;
        }

        return messages.ToString();
    }

    /// <summary>
    /// Passes no target type, handle or view ID. The next overload then adds no data or help link
    /// either.
    /// </summary>
    public static void CreateSystemMessage(IDataLayer dataLayer, Exception? ex, SystemMessageType messageType, Location? location, string category, string message, int daySpan)
    {
        CreateSystemMessage(dataLayer, ex, messageType, location, category, message, null, null, null, daySpan);
    }

    /// <param name="location">The location associated with the system message. If NULL, then then the system message is assumed to apply to all locations.</param>
    /// <param name="daySpan">Set to 0 to always create an alert, and set to a positive integer to ensure a duplicate alert is not created within this many days.</param>
    public static void CreateSystemMessage(IDataLayer dataLayer, Exception? ex, SystemMessageType messageType, Location? location, string category, string message, string? targetObjectTypeName, string? targetObjectHandle, string? viewID, int daySpan)
    {
        // Passes null data and help link, so the duplicate check adds no Data condition.
        CreateSystemMessage(dataLayer, ex, messageType, location, category, message, targetObjectTypeName, targetObjectHandle, viewID, null, null, daySpan);
    }

    /// <param name="location">The location associated with the system message. If NULL, then then the system message is assumed to apply to all locations.</param>
    /// <param name="daySpan">Set to 0 to always create an alert, and set to a positive integer to ensure a duplicate alert is not created within this many days.</param>
    public static void CreateSystemMessage(IDataLayer dataLayer, Exception? ex, SystemMessageType messageType, Location? location, string category, string message, string? targetObjectTypeName, string? targetObjectHandle, string? viewID, string? data, string? helpLink, int daySpan)
    {
        // All the work happens in a private UnitOfWork on the given data layer, separate from any
        // session of the caller, and that UnitOfWork is disposed afterwards.
        using (var unitOfWork = new UnitOfWork(dataLayer))
        {
            try
            {
                // NOTE: This section kept getting disconnected from Location, because somewhere later in this method, there is a
                // CommitChanges() call --> That's why Location is saved at the END of this method, instead of at the beginning.
                GroupOperator criteriaOperator = new GroupOperator(GroupOperatorType.And, new CriteriaOperator[]
                {
                    new BinaryOperator(nameof(MessageType), messageType),
                    new BinaryOperator(nameof(SystemMessage.Category), category),
                    new BinaryOperator(nameof(SystemMessage.IsRead), false)
                });

                // A null or empty handle adds no condition, so messages for any target then match.
                if (!string.IsNullOrEmpty(targetObjectHandle))
                {
                    criteriaOperator.Operands.Add(new BinaryOperator(nameof(SystemMessage.TargetObjectHandle), targetObjectHandle));
                }

                // The caller's Location may belong to another session, so it is reloaded by Oid
                // into this UnitOfWork before it is used in criteria or assigned. If the key is
                // not found, messageLocation stays null and the new message gets no location.
                Location? messageLocation = null;
                if (location is object)
                {
                    messageLocation = unitOfWork.GetObjectByKey<Location>(location.Oid);

                    // A message for the same location, or one with no location, counts as a
                    // duplicate. So a message for all locations suppresses a location-specific
                    // one. When no location is passed, no location condition is added at all.
                    GroupOperator locLevelFilter = new GroupOperator(GroupOperatorType.Or, new[]
                    {
                        new BinaryOperator(nameof(Location), messageLocation),
                        CriteriaOperator.Parse("Location is null")
                    });
                    criteriaOperator.Operands.Add(locLevelFilter);
                }

                if (daySpan > 0)
                {
                    // Keeps only messages whose DateTime plus daySpan days is not before now. With
                    // daySpan 7, a message from 3 days ago still matches, so nothing new is made;
                    // one from 8 days ago does not match, so a new message is made. With daySpan 0
                    // or less no age condition is added, so a matching unread message of any age
                    // blocks creation.
                    criteriaOperator.Operands.Add(CriteriaOperator.Parse($"AddDays([{nameof(DateTime)}], ?) >= LocalDateTimeNow()", daySpan));
                }

                // As with the handle, null or empty data matches messages with any Data.
                if (!string.IsNullOrEmpty(data))
                {
                    criteriaOperator.Operands.Add(new BinaryOperator(nameof(SystemMessage.Data), data));
                }

                // The message text, target type name, view ID and help link play no part in the
                // match. When a match exists nothing is written, and the existing message keeps
                // its text and DateTime.
                var systemMessage = unitOfWork.FindObject<SystemMessage>(criteriaOperator);
                if (systemMessage is null)
                {
                    string copyTextToClipboardServerErrorHandler = "";
                    // The flattened exception chain goes on a new line after the caller's text, or
                    // stands alone when that text is empty.
                    if (ex is not null)
                    {
                        if (!string.IsNullOrEmpty(message))
                        {
                            message += Environment.NewLine;
                        }
                        message += GetAllMessages(ex);
                    }

                    // Location is set to the instance loaded into this UnitOfWork, not the
                    // caller's object.
                    systemMessage = new SystemMessage(unitOfWork)
                    {
                        MessageType = messageType,
                        Category = category,
                        Message = message + copyTextToClipboardServerErrorHandler,
                        TargetObjectHandle = targetObjectHandle,
                        TargetObjectTypeName = targetObjectTypeName,
                        Data = data,
                        ViewID = viewID,
                        HelpLink = helpLink,
                        Location = messageLocation
                    };

                    unitOfWork.CommitChanges();
                }
            }
            catch (Exception)
            {
                // Any failure rolls the UnitOfWork back and is then swallowed, so callers get no
                // sign that the message was not stored.
                unitOfWork.RollbackTransaction();
            }
        }
    }
}
