/*
 * Base for Global Payments clients. It holds the server URL, credentials, the raw XML reply and a
 * shared XML reader, and it posts requests to paths under the server URL. PostRequest joins the
 * URL and path, posts, and copies the raw reply into ResponseXml on success and on failure alike.
 * After a failure it first raises any SOAP fault reason, and for error 151 with a body it checks
 * the string-wrapped reply form, before rethrowing. Subclasses then parse ResponseXml with
 * XmlReader and FieldExtractor.
 */
using System;

namespace PaymentGateway {
internal class GlobalPaymentsBase : ClientBase {

  protected internal bool IsOpen;
  protected internal TextBuffer ResponseXml = new TextBuffer();
  protected internal TextBuffer ResultBuffer = new TextBuffer();
  protected internal TextBuffer messageBuffer = new TextBuffer();
  protected internal TextBuffer ServerUrl = new TextBuffer();
  protected internal XmlDocumentReader XmlReader = new XmlDocumentReader(null,new object());
  protected internal XmlFieldReader FieldExtractor = new XmlFieldReader();
  protected internal TextBuffer TermTypeBuffer = new TextBuffer();
  public GlobalPaymentsBase(object ae,object ag) : base(ae,ag) {}
  // Properties
  public string GetResultBuffer() {return ResultBuffer.S();}
  public string GetMessageText() {return messageBuffer.S();}
  public string GetServerUrl() {return ServerUrl.S();}
  public string GetTermType() {
    // An unset TermType falls back to a fixed default value.
    if (TermTypeBuffer.v()==0) {
      return "3AE"+string.Empty;
    } else return TermTypeBuffer.S();
  }
  public int IndexOfResult(string ae) {return ResultBuffer.g(ae);}
  public void SetMessage(string ae) {messageBuffer.g(ae);}
  public int IndexOfServerUrl(string ae) {return ServerUrl.g(ae);}
  public int FindTermType(string ae) {return TermTypeBuffer.g(ae);}


  // Reset
  public virtual void Reset() {
    N();
IsOpen=false;
    ResponseXml.q();
    ResultBuffer.q();
    messageBuffer.q();
    XmlReader.g();
    // Each reset restores the default server URL and clears the TermType.
    ServerUrl.g("https://api.globalpay.com"+string.Empty
);
    FindTermType("");
    Lr(0
);
    ru(true
);

    return ;
  }
  protected internal int SetField(string ae,string ag) {
    k(ae,ag
);

    /* Function returns 0 */
    return 0;
  }
  protected internal string GetRawResponse() {return KeyEncoding.kH(Lt());}

  protected internal int PostRequest(string ae) {
    int ag = 0;

    TextBuffer ah=new TextBuffer();
    // An empty Server URL fails before anything is sent.
    if (ServerUrl.v()==0) throw new EngineException(-1,"You must specify the URL to a Global Payments transaction server in the Server property."
);

    ah.g(ServerUrl.S());
    // A slash is added only when the q("/") check on the URL fails and the path does not start
    // with '/'.
    if (!ah.q("/")&&ae[0]!='/') {
      ah.D('/'
);
    }
    ah.f(ae);
    try {
      base.a(ah.S());
    }
    catch (EngineException an) {
      ResponseXml.g(this.GetRawResponse()
);
      // CheckSoapFault can throw its own exception with the fault reason, and that exception
      // replaces the original one.
      CheckSoapFault();
      if (an.GetCode()==151&&ResponseXml.v()>0) {
        ParseStringResponse();
      }
      // Unless one of the checks above threw, the original exception is rethrown.
      throw an;
    }
    finally {
      // Runs on every path, so ResponseXml always holds the latest raw reply when a subclass
      // parses it.
      ResponseXml.g(this.GetRawResponse()
);
    }

    /* Function returns 0 */
    return ag;
  }

  protected internal int SetSecureField(TextBuffer ae,string ag,string ah) {return FieldWriter2.f(ae,ag,ah);}
  protected internal int SetSecureIntField(TextBuffer ae,string ag,int ah) {return FieldWriter2.u(ae,ag,ah);}
  protected internal static bool IsTrueValue(string ae) {
    TextBuffer ag;
    // A null value is never treated as true.
    if (ae!=null) {
      ag=new TextBuffer();
      ag.g(ae);
      ag.g();
      if (ag.e("t")||ag.c("1")) {
        return true;
      }
    }

    return false;
  }

  private int CheckSoapFault() {
    XmlDocumentReader ae=new XmlDocumentReader(null,new object());
    ae.p(true);
    try {
      // A reply that cannot be parsed as XML is not treated as a fault; the method returns 0.
      ae.g(ResponseXml.S());
    }
    catch (EngineException) {
      return 0;
    }
    if (ae.bI("/Envelope/Body/Fault")) {
      string code;
code=this.FieldExtractor.B(ae,"/Envelope/Body/Fault/Code/Value");
      string reason;
reason=this.FieldExtractor.B(ae,"/Envelope/Body/Fault/Reason/Text");
      string detail;
detail=this.FieldExtractor.B(ae,"/Envelope/Body/Fault/Detail/Text");
      // Only a non-empty Reason text causes a throw; a fault without one is ignored.
      if (((IEngineAccess)this).D(reason)>0) throw new EngineException(-1,reason
);
    }

    /* Function returns 0 */
    return 0;
  }

  /// <summary>
  /// Handles replies whose /string element holds escaped XML. That inner text is loaded into
  /// XmlReader a second time, and its /ERROR text becomes an exception.
  /// </summary>
  protected internal int ParseStringResponse() {
    XmlReader.g();
    int ae = 0;

    TextBuffer ag=new TextBuffer();
    XmlReader.p(true);
    try {
      XmlReader.g(ResponseXml.S());
    }
    catch (Exception) {
      // If the outer reply cannot be parsed, the method returns 0 without an error.
      return 0;
    }
    if (!XmlReader.bI("/string"+string.Empty
)) {
      // A reply without a /string element throws with the whole raw reply as its message.
      throw new EngineException(-1,ResponseXml.S()
);
    }
    XmlReader.bN("/string"+string.Empty
);
    ag.g(XmlReader.kw());
    XmlReader.g();

    XmlReader.p(true);
    XmlReader.g(ag.S());
    if (XmlReader.bI("/ERROR"+string.Empty
)) {
      XmlReader.bN("/ERROR"+string.Empty
);
      throw new EngineException(-1,XmlReader.kw()
);
    }

    if (!XmlReader.bI("/"+string.Empty
)) {
      TextBuffer an = new TextBuffer();
      an.f("Error parsing String response: ");
      an.f(ag.S());
      throw new EngineException(-1,an.S()
);
    }

    XmlReader.bN("/"+string.Empty
);

    /* Function returns 0 */
    return ae;
  }
  protected internal override string ReadSetting(FieldReader ae) {
    // RawRequest and RawResponse can only be read. TermType can be read, or set through
    // FindTermType when ae.y() does not hold.
    if (ae.c("RawRequest")) return LE();
else 
    if (ae.c("RawResponse")) return this.GetRawResponse();
else 
    if (ae.c("TermType")) {
      if (ae.y()) return string.Empty+GetTermType();
      this.FindTermType(ae.c());
      return (string.Empty);
    } else return base.ReadSetting(ae
);
  }
}
}
