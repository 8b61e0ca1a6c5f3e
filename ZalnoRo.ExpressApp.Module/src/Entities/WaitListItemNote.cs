/*
 * A note attached to one WaitListItem through an association. In a location context it is visible
 * only when that item's location is the current one or the note is marked VisibleToAllLocations.
 */
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities;

[LocationContextCriteria("WaitListItem.Location.Oid = CurrentLocationId() Or VisibleToAllLocations = True")]
public class WaitListItemNote : ZalnoRoNote
{
    public WaitListItemNote(Session session) : base(session) { }

    WaitListItem fWaitListItem;
    [Association("WaitListItemNote")]
    public WaitListItem WaitListItem
    {
        get { return fWaitListItem; }
        set { SetPropertyValue<WaitListItem>(nameof(WaitListItem), ref fWaitListItem, value); }
    }
}
