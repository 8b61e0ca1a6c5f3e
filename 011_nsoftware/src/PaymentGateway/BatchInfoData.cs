using System;
namespace PaymentGateway {
internal class BatchInfoData : ICloneable {

private String key;
private String value;
private String label;

private int score = 0;

/// <summary>
/// Strings null, score 0.
/// </summary>
public BatchInfoData() {}
/// <summary>
/// Key, value and label are all strings; a misordered call still compiles.
/// </summary>
public BatchInfoData(String key, String value, String label, int score) {
this.key = key;
this.value = value;
this.label = label;
this.score = score;
}

public Object Clone() {
return MemberwiseClone();
}

public String GetKey() {
return key;
}

public String GetValue() {
return value;
}

public String GetLabel() {
return label;
}

public int GetScore() {
return score;
}

}
}
