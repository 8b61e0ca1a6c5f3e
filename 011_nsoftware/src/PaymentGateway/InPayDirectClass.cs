using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace PaymentGateway {
  internal class ResponseData2 : System.ICloneable
  {
    /// <summary>
    /// MemberwiseClone copies only references, so a clone shares every TextBuffer with its source
    /// and a setter called on either changes both. Only bucket is copied by value.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    private TextBuffer title = new TextBuffer();
    private TextBuffer author = new TextBuffer();
    private TextBuffer summary = new TextBuffer();
    private TextBuffer category = new TextBuffer();
    private TextBuffer tagLine = new TextBuffer();
    private int bucket;
    private TextBuffer path = new TextBuffer();
    private TextBuffer body = new TextBuffer();
    private TextBuffer footer = new TextBuffer();
    private TextBuffer owner = new TextBuffer();
    private TextBuffer source = new TextBuffer();
    private TextBuffer target = new TextBuffer();
    private TextBuffer comment = new TextBuffer();
    private TextBuffer label = new TextBuffer();
    private TextBuffer region = new TextBuffer();
    private TextBuffer note = new TextBuffer();
    private TextBuffer extra = new TextBuffer();

    public ResponseData2()
    {
      // Field initializers run before this body, so every buffer already exists when Reset clears
      // it.
      this.Reset();
    }

    public string Title()
    {
      return this.title.S();
    }

    public string Author()
    {
      return this.author.S();
    }

    public string Summary()
    {
      return this.summary.S();
    }

    public string Category()
    {
      return this.category.S();
    }

    public string TagLine()
    {
      return this.tagLine.S();
    }

    public int GetBucket()
    {
      return this.bucket;
    }

    public string Path()
    {
      return this.path.S();
    }

    public string Body()
    {
      return this.body.S();
    }

    public string Footer()
    {
      return this.footer.S();
    }

    public string Owner()
    {
      return this.owner.S();
    }

    public string Source()
    {
      return this.source.S();
    }

    public string Target()
    {
      return this.target.S();
    }

    public string Comment()
    {
      return this.comment.S();
    }

    public string Label()
    {
      return this.label.S();
    }

    public string Region()
    {
      return this.region.S();
    }

    public string Note()
    {
      return this.note.S();
    }

    protected internal int SetTitle(string d)
    {
      return this.title.g(d);
    }

    protected internal int SetAuthor(string d)
    {
      return this.author.g(d);
    }

    protected internal int SetSummary(string d)
    {
      return this.summary.g(d);
    }

    protected internal int SetCategory(string d)
    {
      return this.category.g(d);
    }

    protected internal int SetTagLine(string d)
    {
      return this.tagLine.g(d);
    }

    protected internal int SetBucket(int d)
    {
      this.bucket = d;
      return 0;
    }

    protected internal int SetPath(string d)
    {
      return this.path.g(d);
    }

    protected internal int SetBody(string d)
    {
      return this.body.g(d);
    }

    protected internal int SetFooter(string d)
    {
      return this.footer.g(d);
    }

    protected internal int SetOwner(string d)
    {
      return this.owner.g(d);
    }

    protected internal int SetSource(string d)
    {
      return this.source.g(d);
    }

    protected internal int SetTarget(string d)
    {
      return this.target.g(d);
    }

    protected internal int SetComment(string d)
    {
      return this.comment.g(d);
    }

    protected internal int SetLabel(string d)
    {
      return this.label.g(d);
    }

    protected internal int SetRegion(string d)
    {
      return this.region.g(d);
    }

    protected internal int SetNote(string d)
    {
      return this.note.g(d);
    }

    protected internal int SetExtra(string d)
    {
      return this.extra.g(d);
    }

    /// <summary>
    /// Clears all sixteen buffers, extra included, and puts bucket back to 0. Always returns 0.
    /// </summary>
    public int Reset()
    {
      this.title.q();
      this.author.q();
      this.summary.q();
      this.category.q();
      this.tagLine.q();
      this.path.q();
      this.body.q();
      this.footer.q();
      this.owner.q();
      this.source.q();
      this.target.q();
      this.comment.q();
      this.label.q();
      this.region.q();
      this.note.q();
      this.extra.q();
      this.bucket = 0;
      return 0;
    }
  }

  internal class DebitResponseData : ResponseData2
  {
    private TextBuffer heading = new TextBuffer();
    private TextBuffer subtitle = new TextBuffer();
    private TextBuffer caption = new TextBuffer();
    private TextBuffer credit = new TextBuffer();
    private TextBuffer remarks = new TextBuffer();

    public DebitResponseData()
    {
      // This is the hiding Path below, not the base getter. It clears the five debit buffers and
      // then runs Reset again for the base fields, which the base constructor has already cleared
      // once.
      this.Path();
    }

    /// <summary>
    /// Hides rather than overrides, so the static type of the reference decides the result. Through
    /// a ResponseData2 reference this call returns the base title, not heading.
    /// </summary>
    public new string Title()
    {
      return this.heading.S();
    }

    public string Subtitle()
    {
      return this.subtitle.S();
    }

    public string Caption()
    {
      return this.caption.S();
    }

    public string Credit()
    {
      return this.credit.S();
    }

    public string Remarks()
    {
      return this.remarks.S();
    }

    protected internal int SetHeading(string d)
    {
      return this.heading.g(d);
    }

    /// <summary>
    /// Writes subtitle, not path. A call through a ResponseData2 reference still writes the base
    /// path buffer.
    /// </summary>
    protected internal new int SetPath(string d)
    {
      return this.subtitle.g(d);
    }

    /// <summary>
    /// Writes caption, not owner. Through a ResponseData2 reference the base owner buffer is
    /// written instead.
    /// </summary>
    protected internal new int SetOwner(string d)
    {
      return this.caption.g(d);
    }

    protected internal int SetCredit(string d)
    {
      return this.credit.g(d);
    }

    protected internal int SetRemarks(string d)
    {
      return this.remarks.g(d);
    }

    /// <summary>
    /// Returns Reset's result, so always 0. Through a base-typed reference Path() returns the path
    /// string and clears nothing.
    /// </summary>
    public new int Path()
    {
      this.heading.q();
      this.subtitle.q();
      this.caption.q();
      this.credit.q();
      this.remarks.q();
      return this.Reset();
    }
  }

  internal class DataRecordBase : IEngineAccess
  {
    /// <summary>
    /// index is public and read on every call, so replacing it changes all later lookups.
    /// </summary>
    public int LocateEntry(string e)
    {
      return this.index.nA(e);
    }

    public StringHelper index = new StringHelper();

    public DataRecordBase()
      : base(new Object())
    {
    }
  }
} //*** End Package ***
