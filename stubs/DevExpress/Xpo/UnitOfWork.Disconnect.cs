// Stand-in for the DevExpress XPO unit of work (DevExpress.Xpo; served by no registry): the
// constructor that also takes the objects to dispose when the unit of work is disposed.
using System;

namespace DevExpress.Xpo
{
    public partial class UnitOfWork
    {
        readonly IDisposable[] disposeOnDisconnect;

        public UnitOfWork(IDataLayer layer, params IDisposable[] disposeOnDisconnect) : base(layer)
        {
            this.disposeOnDisconnect = disposeOnDisconnect;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && disposeOnDisconnect != null)
                foreach (var d in disposeOnDisconnect) d?.Dispose();
            base.Dispose(disposing);
        }
    }
}
