/*
 * Declares the callback contracts through which payment components raise events to whoever hosts
 * them. IComponentEvents carries the two secure-connection callbacks, and most other interfaces
 * extend it, so any of their implementers can be handed to code that fires only those two. Each
 * interface then adds its own mix of error, status, connection, disconnection, raw packet and
 * response callbacks. Many interfaces declare identical members yet stay distinct types, so a
 * class must list each one it implements, although a single public method satisfies the same
 * signature in all of them. A few interfaces do not extend IComponentEvents and cannot stand in
 * where the secure-connection callbacks are needed.
 */
namespace PaymentGateway {
	/// <summary>
	/// The secure-connection events that the transport fires on every component that makes connections.
	/// </summary>
	internal interface IComponentEvents {
		/// <summary>
		/// accept is an array, so the implementer can write its decision into an element and the
		/// caller, holding the same array, can read it once the call returns. The certificate
		/// arrives both as encoded bytes and as subject and issuer text.
		/// </summary>
		void FireSSLServerAuthentication(byte[] certEncoded, string certSubject, string certIssuer, string status, bool[] accept);
		/// <summary>
		/// Every interface extending IComponentEvents inherits this, so even the interfaces that
		/// add only FireError must implement it.
		/// </summary>
		void FireSSLStatus(string message);
	}

	/// <summary>
	/// Has exactly the members of BillPaymentEvents, CreditEvents, DebitEvents, IComponentHost3,
	/// IEmvKeyManager and SecureEvents. Even so, a class implementing one of them satisfies the
	/// others only if it lists each.
	/// </summary>
	internal interface AuthEvents : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	/// <summary>
	/// Offers no status or connection callbacks, only errors and raw packets in both directions. It
	/// shares these members with IComponentBase, IComponentCore, IComponentCore2, IEngineHost,
	/// IGiftCardComponent, IHostComponent, IPaymentComponent3 to IPaymentComponent5, InteracHost
	/// and PtDebitHost.
	/// </summary>
	internal interface BatchEventSink : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface BillPaymentEvents : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	/// <summary>
	/// Adds only FireError to the inherited callbacks, as CommercialListener, ErrorListener,
	/// ErrorNotifier, ErrorNotifier2, ErrorReceiver, ErrorSink, IPaymentClient, IPaymentComponent7,
	/// IPurchasingCardHost, ITerminalComponent and ReversalListener also do.
	/// </summary>
	internal interface CardErrorNotifier : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	/// <summary>
	/// Has the members of IPaymentComponent2 except FireError, so an implementer of this interface
	/// alone has no error callback to receive failures through.
	/// </summary>
	internal interface ClientEventSink2 : IComponentEvents {
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
		/// <summary>
		/// The four strings arrive in a fixed order: transaction id, response code, response text
		/// and cardholder text. A class implementing both this and IPaymentComponent2 can serve
		/// both with one method of this signature.
		/// </summary>
		void FireResponse(string transactionId, string responseCode, string responseText, string cardholderText);
	}

	/// <summary>
	/// Shares its members with CreditEventSink, DebitEventSink and IPaymentComponent: errors,
	/// connection changes and packets, with no status messages.
	/// </summary>
	internal interface ClientEvents : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface CommercialListener : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	internal interface CreditEventSink : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface CreditEvents : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface DebitEventSink : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface DebitEvents : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	/// <summary>
	/// Declares FireError without extending IComponentEvents, as ILineItemHost,
	/// IPaymentComponent12, ResponseEvents and GatewayContext also do. Implementers need no
	/// secure-connection callbacks, but they cannot be passed where IComponentEvents is expected.
	/// </summary>
	internal interface ErrorEventSink {
		void FireError(int errorCode, string description);
	}

	internal interface ErrorListener : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	internal interface ErrorNotifier : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	internal interface ErrorNotifier2 : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	internal interface ErrorReceiver : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	internal interface ErrorSink : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	/// <summary>
	/// Has no FireError, and shares its connection and packet callbacks with IComponentCore5 and
	/// RetailListener.
	/// </summary>
	internal interface EventSink : IComponentEvents {
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	/// <summary>
	/// Adds only error and status callbacks, exactly as ICoreComponent, IGlobalDebitComponent,
	/// IPaymentComponent6, StatusListener and tU do.
	/// </summary>
	internal interface IBatchComponent : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
	}

	internal interface IComponentBase : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface IComponentCore : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface IComponentCore2 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	/// <summary>
	/// Carries error, status and connection-change callbacks with no packet events, matching
	/// IComponentHost, IDirectComponent, IFdmsComponent, IFdmsComponent2, IPaymentComponent8,
	/// IPaymentComponent10, IPaymentService and ISettlementComponent.
	/// </summary>
	internal interface IComponentCore4 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
	}

	internal interface IComponentCore5 : IComponentEvents {
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface IComponentHost : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
	}

	/// <summary>
	/// The only interface here with the two polling callbacks; beyond them it matches AuthEvents
	/// member for member.
	/// </summary>
	internal interface IComponentHost2 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
		/// <summary>
		/// Both polling callbacks take an int and a string array. As with accept in
		/// FireSSLServerAuthentication, the implementer can write array elements and the caller,
		/// holding the same reference, can read them after the call.
		/// </summary>
		void FireSpecificPoll(int transactionNumber, string[] transactions);
		void FireRevisionInquiry(int startTransactionNumber, string[] transactions);
	}

	internal interface IComponentHost3 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface ICoreComponent : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
	}

	internal interface IDirectComponent : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
	}

	internal interface IEmvKeyManager : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface IEngineHost : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface IFdmsComponent : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
	}

	internal interface IFdmsComponent2 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
	}

	internal interface IGiftCardComponent : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface IGlobalDebitComponent : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
	}

	internal interface IHostComponent : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface ILineItemHost {
		void FireError(int errorCode, string description);
	}

	internal interface IPaymentClient : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	internal interface IPaymentComponent : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface IPaymentComponent10 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
	}

	internal interface IPaymentComponent12 {
		void FireError(int errorCode, string description);
	}

	internal interface IPaymentComponent2 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
		/// <summary>
		/// The same response signature as in ClientEventSink2, but here it sits alongside
		/// FireError.
		/// </summary>
		void FireResponse(string transactionId, string responseCode, string responseText, string cardholderText);
	}

	internal interface IPaymentComponent3 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface IPaymentComponent4 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface IPaymentComponent5 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface IPaymentComponent6 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
	}

	internal interface IPaymentComponent7 : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	internal interface IPaymentComponent8 : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
	}

	internal interface IPaymentService : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
	}

	internal interface IPurchasingCardHost : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	internal interface ISettlementComponent : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
	}

	internal interface ITerminalComponent : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	internal interface InteracHost : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface PtDebitHost : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface ResponseEvents {
		void FireError(int errorCode, string description);
	}

	internal interface RetailListener : IComponentEvents {
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface ReversalListener : IComponentEvents {
		void FireError(int errorCode, string description);
	}

	internal interface SecureEvents : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
		void FireConnected(int statusCode, string description);
		void FireDisconnected(int statusCode, string description);
		void FireDataPacketIn(byte[] dataPacket);
		void FireDataPacketOut(byte[] dataPacket);
	}

	internal interface StatusListener : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
	}

	internal interface tU : IComponentEvents {
		void FireError(int errorCode, string description);
		void FireStatus(string message);
	}

	internal interface GatewayContext {
		void FireError(int errorCode, string description);
	}

	/// <summary>
	/// Receives the parts and the progress of a MIME message as it is parsed.
	/// </summary>
	internal interface MimeListener {
		void Q(int index, string name, byte[] value);
		void q(int percent);
	}
}
