/*
 * An exception type in the InPayDirectException family, named for Tsyshcbatchmgr. Its public and
 * protected constructors only forward a message, an inner exception or serialization data to the
 * base, and GetObjectData adds no fields of its own.
 */
using System;

namespace nsoftware.InPayDirect {
    [System.Serializable]
    public class InPayDirectTsyshcbatchmgrException : InPayDirectException {
        public InPayDirectTsyshcbatchmgrException() {
        }

        public InPayDirectTsyshcbatchmgrException(string msg) : base(msg) {

        }

        public InPayDirectTsyshcbatchmgrException(string msg, System.Exception e) : base(msg, e) {

        }

        protected InPayDirectTsyshcbatchmgrException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Lets library code turn an engine failure straight into this exception type, with the
        /// base deciding how the engine's code and text are carried.
        /// </summary>
        internal InPayDirectTsyshcbatchmgrException(PaymentGateway.EngineException e) : base(e) { }

    }
}
