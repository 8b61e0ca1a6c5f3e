using System;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// One counter per sequence name, such as "customerInvoiceNumber@{location oid}". Each call
    /// takes the next value in its own unit of work, so numbers are never handed out twice.
    /// </summary>
    public class EntityNumberSequencer : BaseObject
    {
        private static readonly object SyncRoot = new object();

        public EntityNumberSequencer(Session session) : base(session) { }

        string fSequenceId;
        [Size(255)]
        [Indexed(Unique = true)]
        public string SequenceId
        {
            get => fSequenceId;
            set => SetPropertyValue(nameof(SequenceId), ref fSequenceId, value);
        }

        int fNextSequence;
        public int NextSequence
        {
            get => fNextSequence;
            set => SetPropertyValue(nameof(NextSequence), ref fNextSequence, value);
        }

        /// <summary>
        /// The next value of the named sequence, starting at 1.
        /// </summary>
        public static int GetNextValue(IDataLayer dataLayer, string sequenceId)
        {
            if (dataLayer == null)
            {
                throw new ArgumentNullException(nameof(dataLayer));
            }

            lock (SyncRoot)
            {
                using (var uow = new UnitOfWork(dataLayer))
                {
                    var sequencer = uow.FindObject<EntityNumberSequencer>(new BinaryOperator(nameof(SequenceId), sequenceId));
                    if (sequencer == null)
                    {
                        sequencer = new EntityNumberSequencer(uow) { SequenceId = sequenceId, NextSequence = 1 };
                    }
                    int value = sequencer.NextSequence;
                    sequencer.NextSequence = value + 1;
                    uow.CommitChanges();
                    return value;
                }
            }
        }
    }
}
