/*
 * Queue entry states with values spaced by ten: Queued 0, Started 10, Left 20.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum ServiceQueueItemStatus {
        Queued = 0,
        Started = 10,
        Left = 20
    }
}
