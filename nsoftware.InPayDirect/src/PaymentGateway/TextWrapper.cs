/*
 * Wraps a TextBuffer that stores text set through SetText and returned by GetText.
 */
using System;
namespace PaymentGateway {
internal sealed class TextWrapper : ICloneable {

private TextBuffer buffer = new TextBuffer();

public TextWrapper() {}

/// <summary>
/// Goes through SetText so both ways of supplying text store it the same way.
/// </summary>
public TextWrapper(String text) {
SetText(text);
}

public Object Clone() {
return MemberwiseClone();
}

public String GetText() {
return buffer.S();
}

public void SetText(String text) {
buffer.g(text);
}

}
}
