/*
 * Read/unread flag, with explicit mark methods alongside the settable IsRead.
 */
namespace ZalnoRo.ExpressApp.Module.Interfaces
{
    public interface IReadStatus
    {
        bool IsRead { get; set; }

        void MarkRead();

        void MarkUnread();
    }
}
