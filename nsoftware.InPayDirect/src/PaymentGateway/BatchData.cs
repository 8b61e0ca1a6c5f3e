/*
 * Holds one batch's summary on top of the charge response fields: open and close values and the
 * net amount as strings, plus transaction and inquiry counts.
 */
using System;
namespace PaymentGateway {
internal sealed class BatchData : ChargeResponseData {

private String batchClose;
private String batchNetAmount;
private String batchOpen;
private String note;

/// <summary>
/// Both counts start at 0, so a batch that is never given counts reports zero instead of an unset
/// value.
/// </summary>
private int batchTransCount = 0;
private int inquiryCount = 0;

public BatchData() {}
/// <summary>
/// MemberwiseClone copies every field shallowly, base-class fields included.
/// </summary>
public override Object Clone() {
return MemberwiseClone();
}

public String GetBatchClose() {
return batchClose;
}

public String GetBatchNetAmount() {
return batchNetAmount;
}

public String GetBatchOpen() {
return batchOpen;
}

public int GetBatchTransCount() {
return batchTransCount;
}

public int GetInquiryCount() {
return inquiryCount;
}

/// <summary>
/// The setters are protected internal, so only this assembly or a derived type fills the object,
/// while the public getters give read access.
/// </summary>
protected internal void SetBatchClose(String value) {
batchClose = value;
}

protected internal void SetBatchNetAmount(String value) {
batchNetAmount = value;
}

protected internal void SetBatchOpen(String value) {
batchOpen = value;
}

protected internal void SetBatchTransCount(int value) {
batchTransCount = value;
}

protected internal void SetInquiryCount(int value) {
inquiryCount = value;
}

protected internal void SetNote(String value) {
note = value;
}

}
}
