/*
 * Defines the exception raised for failures in this area. It has the usual message,
 * inner-exception and serialization constructors, plus an internal one that wraps an engine
 * exception, and all of them forward to the base exception class.
 */
namespace nsoftware.InPayDirect {
using PaymentGateway;
using System;


using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
[Serializable]
public class InPayDirectTsyshealthcareException: InPayDirectException {
public InPayDirectTsyshealthcareException() {}
public InPayDirectTsyshealthcareException(string msg) : base(msg) {}
public InPayDirectTsyshealthcareException(string msg, Exception e) : base(msg, e) {}
protected InPayDirectTsyshealthcareException(SerializationInfo info, StreamingContext context) : base(info, context) { }
[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
public override void GetObjectData(SerializationInfo info, StreamingContext context) {
base.GetObjectData(info, context);
}
/// <summary>
/// Only code in this assembly can call this, so public callers build the exception from a message
/// instead.
/// </summary>
internal InPayDirectTsyshealthcareException(EngineException e) : base(e) {}
}

}
