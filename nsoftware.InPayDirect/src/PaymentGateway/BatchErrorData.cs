using System;
namespace PaymentGateway {
internal class BatchErrorData : ICloneable {

private String data;
private String errorType;
private String recordType;

private int dataFieldNumber = 0;
private int sequenceNumber = 0;
private int detailRecordIndex = 0;

/// <summary>
/// Strings stay null, ints 0.
/// </summary>
public BatchErrorData() {}
/// <summary>
/// The sequence number and detail record index are both int, so swapping them compiles silently; dataFieldNumber comes second, unlike
/// field order.
/// </summary>
public BatchErrorData(String data, int dataFieldNumber, String errorType, String recordType, int sequenceNumber, int detailRecordIndex) {
this.data = data;
this.dataFieldNumber = dataFieldNumber;
this.errorType = errorType;
this.recordType = recordType;
this.sequenceNumber = sequenceNumber;
this.detailRecordIndex = detailRecordIndex;
}

public Object Clone() {
return MemberwiseClone();
}

public String GetData() {
return data;
}

public int GetDataFieldNumber() {
return dataFieldNumber;
}

public String GetErrorType() {
return errorType;
}

public String GetRecordType() {
return recordType;
}

public int GetSequenceNumber() {
return sequenceNumber;
}

public int GetDetailRecordIndex() {
return detailRecordIndex;
}

}
}
