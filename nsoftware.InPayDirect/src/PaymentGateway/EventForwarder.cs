/*
 * Forwards a transaction client's connection and data-packet callbacks to an event sink, which is
 * set only when the parent object implements EventSink; without one, the data callbacks do
 * nothing. Connect and disconnect run the base handler first. The constructor resets the client
 * and ignores an EngineException from that reset.
 */
using System;

namespace PaymentGateway {
internal sealed class EventForwarder: PaymentGateway.TransactionClient {
private EventSink events;

public EventForwarder(Object parent, Object gbs) : base(parent, gbs) {

	if (parent is EventSink) events = (EventSink) parent;
	try {

		Reset();
	}
	catch (EngineException) {
	}
}

public ResponseData2 BuildAggregate() {
	return base.BuildAggregate();
}

public void Open() {
	ActivateTerminal();
}

public void TerminalId() {
	DeactivateTerminal();
}

public override void OnDataSent(byte[] data) {
	if (events != null) events.FireDataPacketIn(data);
}

public override void OnDataReceived(byte[] data) {
	if (events != null) events.FireDataPacketOut(data);
}

public override void OnConnected(int code, String description) {
	base.OnConnected(code, description);
	if (events != null) events.FireConnected(code, description);
}

public override void OnDisconnected(int code, String description) {
	base.OnDisconnected(code, description);
	if (events != null) events.FireDisconnected(code, description);
}
}

}
