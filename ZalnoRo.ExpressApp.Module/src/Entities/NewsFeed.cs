/*
 * Stores one news entry with its publication times, text, link and a read flag. The flag drives
 * the rest of the class. Unread entries are shown in bold through the appearance rule. The two
 * actions flip the flag for a single selected entry, and each is available only while the entry is
 * in the opposite state. AutoCommit on the actions saves the change at once.
 */
using System;

using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Interfaces;
using DevExpress.ExpressApp.Model;
using System.ComponentModel;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Actions;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// The appearance rule targets all items of an unread row, so every column is bold while IsRead
    /// is false.
    /// </summary>
    [NavigationItem(), XafDisplayName("News"), ImageName("BO_NewsFeed")]
    [Appearance("NewsFeedUnread",
        Criteria = "IsRead = False",
        TargetItems = "*",
        FontStyle = DevExpress.Drawing.DXFontStyle.Bold)]
    public class NewsFeed : BaseObject, IReadStatus
    {
        public NewsFeed(Session session) : base(session) { }
        private string fId;
        /// <summary>
        /// Hidden from views; the 2048 size sets the stored length for this identifier.
        /// </summary>
        [Size(2048), Browsable(false)]
        public string Id
        {
            get { return fId; }
            set { SetPropertyValue(nameof(Id), ref fId, value); }
        }
        private DateTime fPublished;
        [ModelDefault("Caption", "Published"), ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g")]
        [RuleRequiredField(DefaultContexts.Save)]
        public DateTime Published
        {
            get { return fPublished; }
            set { SetPropertyValue(nameof(Published), ref fPublished, value); }
        }
        private DateTime fLastUpdated;
        [ModelDefault("Caption", "Last Updated"), ModelDefault("DisplayFormat", "g"), ModelDefault("EditMask", "g")]
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime LastUpdated
        {
            get { return fLastUpdated; }
            set { SetPropertyValue(nameof(LastUpdated), ref fLastUpdated, value); }
        }
        private bool fIsRead;
        /// <summary>
        /// Hidden in every view, yet the appearance rule and both action criteria read it by the
        /// literal name IsRead, so renaming it breaks those criteria strings.
        /// </summary>
        [Browsable(false), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public bool IsRead
        {
            get { return fIsRead; }
            set { SetPropertyValue(nameof(IsRead), ref fIsRead, value); }
        }
        private string fTitle;
        [Size(256)]
        public string Title
        {
            get { return fTitle; }
            set { SetPropertyValue(nameof(Title), ref fTitle, value); }
        }
        private string fDescription;
        /// <summary>
        /// Unlimited size lets long descriptions be stored without truncation.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Description
        {
            get { return fDescription; }
            set { SetPropertyValue(nameof(Description), ref fDescription, value); }
        }
        private string fUrl;
        [Size(SizeAttribute.Unlimited)]
        public string Url
        {
            get { return fUrl; }
            set { SetPropertyValue(nameof(Url), ref fUrl, value); }
        }

        /// <summary>
        /// The criterion combined with TrueAtLeastForOne and RequireSingleObject enables this
        /// action only for one selected entry that is still unread. AutoCommit saves the object
        /// right after the method returns.
        /// </summary>
        [Action(Caption = "Mark as read", AutoCommit = true,
                TargetObjectsCriteria = "IsRead=False",
                TargetObjectsCriteriaMode = TargetObjectsCriteriaMode.TrueAtLeastForOne,
                SelectionDependencyType = MethodActionSelectionDependencyType.RequireSingleObject,
                ImageName = "Action_SystemMessage_MarkRead")]
        public void MarkRead()
        {
            IsRead = true;
        }

        /// <summary>
        /// Mirrors MarkRead: enabled only for one selected entry that is already read, and
        /// committed immediately.
        /// </summary>
        [Action(Caption = "Mark as unread", AutoCommit = true,
                TargetObjectsCriteria = "IsRead=True",
                TargetObjectsCriteriaMode = TargetObjectsCriteriaMode.TrueAtLeastForOne,
                SelectionDependencyType = MethodActionSelectionDependencyType.RequireSingleObject,
                ImageName = "Action_SystemMessage_MarkUnread")]
        public void MarkUnread()
        {
            IsRead = false;
        }
    }
}
