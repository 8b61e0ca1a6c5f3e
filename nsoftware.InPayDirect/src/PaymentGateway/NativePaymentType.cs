/*
 * Holds three strings that are read back as a name, a net amount and a transaction count.
 */
using System;
namespace PaymentGateway {
internal sealed class NativePaymentType : ICloneable {

internal String firstText;
internal String secondText;
internal String thirdText;

public NativePaymentType() {}

/// <summary>
/// All three parameters are strings, so a call that passes them in the wrong order still compiles.
/// </summary>
public NativePaymentType(String first, String second, String third) {

firstText = first;
secondText = second;
thirdText = third;

}

public Object Clone() {
return MemberwiseClone();
}

public String GetName() {
return firstText;
}

public String GetNetAmount() {
return secondText;
}

public String GetTransCount() {
return thirdText;
}

}
}
