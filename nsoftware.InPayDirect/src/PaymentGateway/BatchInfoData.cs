using System;
namespace PaymentGateway {
internal class BatchInfoData : ICloneable {

private String cashBackTotal;
private String hashingTotal;
private String netDeposit;

private int recordCount = 0;

/// <summary>
/// Strings null, recordCount 0.
/// </summary>
public BatchInfoData() {}
/// <summary>
/// The cash back total, hashing total and net deposit are all strings; a misordered call still compiles.
/// </summary>
public BatchInfoData(String cashBackTotal, String hashingTotal, String netDeposit, int recordCount) {
this.cashBackTotal = cashBackTotal;
this.hashingTotal = hashingTotal;
this.netDeposit = netDeposit;
this.recordCount = recordCount;
}

public Object Clone() {
return MemberwiseClone();
}

public String GetCashBackTotal() {
return cashBackTotal;
}

public String GetHashingTotal() {
return hashingTotal;
}

public String GetNetDeposit() {
return netDeposit;
}

public int GetRecordCount() {
return recordCount;
}

}
}
