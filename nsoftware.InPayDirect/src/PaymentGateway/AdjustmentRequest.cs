/*
 * Builds and sends an adjustment request for an earlier transaction. The setters fill three text
 * buffers. Adjust checks that a transaction reference and an original amount are present, writes
 * the numbered A fields into a new buffer and passes it to SendRequest. Reset clears the buffers
 * and the extended data. Errors passed to OnError reach the owner only when the owner is an
 * ErrorNotifier.
 */
using System;
namespace PaymentGateway {
    internal sealed class AdjustmentRequest : TransactionRequest {
        private ErrorNotifier errorNotifier;
        private TextBuffer originalAmount = new TextBuffer();
        private TextBuffer orderId = new TextBuffer();
        private TextBuffer retrievalNumber = new TextBuffer();
        /// <summary>
        /// Reset runs at construction so the buffers start cleared; an EngineException thrown by it
        /// is caught here, so it does not stop construction.
        /// </summary>
        public AdjustmentRequest(Object owner, Object host) : base(owner, host) {
            if (owner is ErrorNotifier) {
                errorNotifier = (ErrorNotifier)owner;
            }
            try {
                Reset();
            } catch (EngineException) {
            }
        }
        public override void OnError(int code, string message) {
            // When the owner was not an ErrorNotifier, the error is dropped.
            if (errorNotifier != null) errorNotifier.FireError(code, message);
        }
        public string GetOriginalAmount() {
            return originalAmount.S();
        }
        public string GetOrderId() {
            return orderId.S();
        }
        public string GetTransactionNumber() {
            return retrievalNumber.S();
        }
        public ExtendedDataBlock GetUserName() {
            return GetExtendedData();
        }
        public int SetInvoiceNumber(string value) {
            return originalAmount.g(value);
        }
        public int SetRetrievalNumber(string value) {
            return orderId.g(value);
        }
        public int SetMerchantId(string value) {
            return retrievalNumber.g(value);
        }
        public int Adjust() {
            TextBuffer request = new TextBuffer();
            // Passes if either the base.D result for the string read by GetTransactionNumber is
            // non-zero or the base's numeric transaction number is non-zero; when both are zero,
            // exception 593 is thrown.
            bool skip = base.D(GetTransactionNumber()) != 0 || base.GetTransactionNumber() != 0;
            if (!skip) throw new EngineException(593, "You must specify the RetrievalNumber or TransactionNumber of the transaction you want to adjust.");
            skip = !(base.D(GetOriginalAmount()) == 0);
            if (!skip) throw new EngineException(593, "You must specify the OriginalAmount of the transaction you want to adjust.");
            FieldWriter2.f(request, "A1", base.GetUserName());
            FieldWriter2.f(request, "A3", GetMerchantId());
            FieldWriter2.f(request, "A10", "101");
            FieldWriter2.f(request, "A15", GetOriginalAmount());
            FieldWriter2.f(request, "A19", ((GatewayClient2)this).GetLanguage());
            // The string reference takes precedence: A86 is written when its D result is positive.
            // Otherwise A17 is written with the numeric number, but only when that number is
            // positive.
            skip = base.D(GetTransactionNumber()) <= 0;
            if (!skip) {
                FieldWriter2.f(request, "A86", GetTransactionNumber());
            } else {
                skip = base.GetTransactionNumber() <= 0;
                if (!skip) {
                    FieldWriter2.u(request, "A17", base.GetTransactionNumber());
                }
            }
            WriteAccountBlock(request);
            // From here on, optional fields are written only when set: A64, A99 and A100 need a
            // positive value, and A73 is written only for capture mode 3.
            skip = GetGoodsIndicator() <= 0;
            if (!skip) {
                FieldWriter2.f(request, "A64", MapGoodsIndicator(GetGoodsIndicator()));
            }
            FieldWriter2.f(request, "A66", GetShipToName());
            FieldWriter2.f(request, "A67", GetCustomerReference());
            FieldWriter2.f(request, "A68", GetOrderId());
            skip = !(GetCaptureMode() == 3);
            if (!skip) {
                FieldWriter2.f(request, "A73", "CAPTURE");
            }
            skip = GetProcessingCode() <= 0;
            if (!skip) {
                FieldWriter2.u(request, "A99", GetProcessingCode());
            }
            skip = GetResponseNumber() <= 0;
            if (!skip) {
                FieldWriter2.u(request, "A100", GetResponseNumber());
            }
            SendRequest(request);
            return 0;
        }
        /// <summary>
        /// Clears this class's buffers and extended data before resetting the base state, and
        /// returns the base result.
        /// </summary>
        public override int Reset() {
            originalAmount.q();
            orderId.q();
            retrievalNumber.q();
            ExtendedData.Reset();
            return base.Reset();
        }
    }
}
