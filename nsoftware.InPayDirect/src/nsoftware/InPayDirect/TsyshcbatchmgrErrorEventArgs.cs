using System;

namespace nsoftware.InPayDirect{
 /// <summary>
 /// Information about errors during data delivery.
 ///
 /// Remarks:
 /// The OnError event is fired in case of exceptions in the component's underlying thread.
 /// Normally these exceptions should not occur and indicate either improper use of the component,
 /// or a bug - either in the component or the software it utilizes.
 /// 
 /// </summary>
  public class TsyshcbatchmgrErrorEventArgs : System.EventArgs {
   /// <summary>
   /// An error code.
   ///
   /// Remarks:
   /// This value contains an error code.
   /// 
   /// </summary>
   public int ErrorCode { get { return _ErrorCode; } }

   /// <summary>
   /// A text description of the error.
   ///
   /// Remarks:
   /// This value contains the text of the error description.
   /// 
   /// </summary>
   public string Description { get { return _Description; } }

   /// <summary>
   /// Charset records the engine's character set so that event strings are interpreted consistently
   /// with it.
   /// </summary>
   internal string Charset = null;
   /// <summary>
   /// Internal fields are filled by the raising component; handlers see only read-only properties.
   /// </summary>
   internal int _ErrorCode = 0;
   internal string _Description = null;
  

   /// <summary>
   /// A parameterless constructor, so the raiser can create the object and then fill in the fields.
   /// </summary>
   public TsyshcbatchmgrErrorEventArgs() { }
  }
}
