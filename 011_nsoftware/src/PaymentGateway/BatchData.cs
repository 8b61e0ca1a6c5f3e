using System;
namespace PaymentGateway {
internal sealed class BatchData : ChargeResponseData {

private String firstLabel;
private String secondLabel;
private String thirdLabel;
private String note;

/// <summary>
/// Zero until set.
/// </summary>
private int ordinal = 0;
private int rank = 0;

public BatchData() {}
/// <summary>
/// Copies this class's fields and those of ChargeResponseData; reference fields are shared.
/// </summary>
public override Object Clone() {
return MemberwiseClone();
}

public String GetFirstLabel() {
return firstLabel;
}

public String GetSecondLabel() {
return secondLabel;
}

public String GetThirdLabel() {
return thirdLabel;
}

public int GetOrdinal() {
return ordinal;
}

public int GetRank() {
return rank;
}

/// <summary>
/// Class is sealed, so these setters are callable only inside this assembly.
/// </summary>
protected internal void SetFirstLabel(String value) {
firstLabel = value;
}

protected internal void SetSecondLabel(String value) {
secondLabel = value;
}

protected internal void SetThirdLabel(String value) {
thirdLabel = value;
}

protected internal void SetOrdinal(int value) {
ordinal = value;
}

protected internal void SetRank(int value) {
rank = value;
}

protected internal void SetNote(String value) {
note = value;
}

}
}
