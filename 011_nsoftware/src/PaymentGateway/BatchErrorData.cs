using System;
namespace PaymentGateway {
internal class BatchErrorData : ICloneable {

private String title;
private String path;
private String owner;

private int size = 0;
private int width = 0;
private int height = 0;

/// <summary>
/// Strings stay null, ints 0.
/// </summary>
public BatchErrorData() {}
/// <summary>
/// Width and height are both int, so swapping them compiles silently; size comes second, unlike
/// field order.
/// </summary>
public BatchErrorData(String title, int size, String path, String owner, int width, int height) {
this.title = title;
this.size = size;
this.path = path;
this.owner = owner;
this.width = width;
this.height = height;
}

public Object Clone() {
return MemberwiseClone();
}

public String GetTitle() {
return title;
}

public int GetSize() {
return size;
}

public String GetPath() {
return path;
}

public String GetOwner() {
return owner;
}

public int GetWidth() {
return width;
}

public int GetHeight() {
return height;
}

}
}
