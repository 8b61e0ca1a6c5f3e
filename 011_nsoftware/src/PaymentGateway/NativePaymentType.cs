using System;
namespace PaymentGateway {
internal sealed class NativePaymentType : ICloneable {

internal String firstText;
internal String secondText;
internal String thirdText;

/// <summary>
/// Leaves all three texts null.
/// </summary>
public NativePaymentType() {}

public NativePaymentType(String first, String second, String third) {

firstText = first;
secondText = second;
thirdText = third;

}

/// <summary>
/// Shallow copy; the strings are immutable, so the clone stays independent.
/// </summary>
public Object Clone() {
return MemberwiseClone();
}

public String GetFirstText() {
return firstText;
}

public String GetSecondText() {
return secondText;
}

public String GetThirdText() {
return thirdText;
}

}
}
