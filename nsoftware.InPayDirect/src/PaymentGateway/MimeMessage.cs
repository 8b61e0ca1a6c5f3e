/*
 * Splits a MIME message held in a file, a byte array or a stream into parts, and writes parts back
 * out as a multipart body with a given or generated boundary. Parsing runs input through
 * ProgressStream for percent callbacks and through BoundarySearchStream, which reports each
 * delimiter. It records only each part's offset (aqc) and length (L). SavePart later reopens the
 * same source, chosen by lastAction, and slices it with LengthLimitedStream to get the content.
 * Perform lets one action run at a time through currentAction, and the shared WriteContext carries
 * the streams of the copy step in progress. UserImpersonation separately wraps a Windows logon
 * token and impersonation.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace PaymentGateway
{
  internal sealed class MimeMessage : ITimeoutSettings
  {
    /// <summary>
    /// Holds the input (acg) and output (G) streams for the one copy or decode step running; both
    /// are set back to null after each step.
    /// </summary>
    WriteContext context = new WriteContext(null, new object());
    /// <summary>
    /// Nonzero while Perform runs; a second call during that time throws error 284.
    /// </summary>
    int currentAction = 0;
    /// <summary>
    /// Action code of the last Perform; SavePart and GetBytes use it to reopen the parsed input: a
    /// file (1), the bytes in mainPart.K (2) or inputStream (6).
    /// </summary>
    int lastAction = 0;
    string boundaryPrefix = "boundary";
    int maxParts = 100;
    bool dontQuoteBoundary = false;
    bool includeHeaders = false;
    bool allowBlankLine = false;
    /// <summary>
    /// Raw header block for the part being parsed; ParseMessage reads headers from the stream
    /// itself only when this is empty.
    /// </summary>
    byte[] headerBytes = FieldLengthChecker.S;
    /// <summary>
    /// Copy of mainPart.K taken by the last parse action; for action 1 it is turned into a file
    /// name, for action 2 it is the message itself, and SavePart reopens it.
    /// </summary>
    byte[] source = FieldLengthChecker.S;
    /// <summary>
    /// Sum of all part lengths plus one, set by WriteMessage; the extra one keeps the percent
    /// division from dividing by zero when every part is empty.
    /// </summary>
    long totalLength = 0;
    /// <summary>
    /// Percent already given to earlier parts during WriteMessage.
    /// </summary>
    int progress = 0;
    bool dontFoldHeaders = false;
    bool ignoreInvalidQPEncoding = false;
    bool leadingNewLine = true;
    System.String tempFilePath = "";
    Addenda parts = new Addenda();
    MimePart mainPart = null;
    DataStream inputStream = null;
    DataStream outputStream = null;
    MimeListener listener = null;
    bool requireVersionHeader = false;
    bool autoJapaneseCharset = false;
    bool allowMissingBoundary = false;
    bool sanitizeFilename = false;
    TextDecoder HeaderEncoder = new TextDecoder();

    /// <summary>
    /// One instance is shared by all messages and supplies the random number in generated
    /// boundaries.
    /// </summary>
    static private System.Random random = new System.Random();

    /// <summary>
    /// Events reach owner only when it is a MimeListener; with any other owner, notifications are
    /// dropped.
    /// </summary>
    public MimeMessage(object owner, object config) : base(config)
    {
      if (owner is MimeListener)
        listener = (MimeListener) owner;
      this.mainPart = CreatePart();
    }

    /// <summary>
    /// Stores into dontFoldHeaders, so passing true turns folding off; the FoldHeaders getter
    /// returns that same flag.
    /// </summary>
    public void FoldHeaders(bool value)
    {
      dontFoldHeaders = value;
    }

    public bool FoldHeaders()
    {
      return dontFoldHeaders;
    }

    public bool AutoJapaneseCharset()
    {
      return autoJapaneseCharset;
    }

    public void AutoJapaneseCharset(bool value)
    {
      autoJapaneseCharset = value;
    }

    public bool AllowMissingBoundary()
    {
      return allowMissingBoundary;
    }

    public void AllowMissingBoundary(bool value)
    {
      allowMissingBoundary = value;
    }

    public bool SanitizeFilename()
    {
      return sanitizeFilename;
    }

    public void SanitizeFilename(bool value)
    {
      sanitizeFilename = value;
    }

    /// <summary>
    /// Handles one named setting. For each known name, when reader.y() is true the current value is
    /// returned as text; otherwise the value from the reader is stored and an empty string is
    /// returned. Unknown names go to the base class.
    /// </summary>
    protected internal override string ReadSetting(FieldReader reader) {
      if (reader.c("TempFilePath")) 
      {
        if (reader.y()) 
        {
          return GetTempFilePath();
        }
        else 
        {
          SetTempFilePath(reader.c());
        }
      }
      else if (reader.c("MaxParts")) 
      {
        if (reader.y()) 
        {
          return "" + MaxParts();
        }
        else 
        {
          SetMaxParts(reader.Q());
        }
      }
      else if (reader.c("IncludeHeaders")) 
      {
        if (reader.y()) 
        {
          return "" + includeHeaders;
        }
        else 
        {
          includeHeaders = reader.I();
        }
      }
      else if (reader.c("RequireVersionHeader")) 
      {
        if (reader.y()) 
        {
          return "" + requireVersionHeader;
        }
        else 
        {
          requireVersionHeader = reader.I();
        }
      }
      else if (reader.c("DontFoldHeaders")) 
      {
        // FoldHeaders(bool) stores dontFoldHeaders, so this entry passes the value straight
        // through, while the FoldHeaders entry below negates it in both directions.
        if (reader.y()) 
        {
          return "" + FoldHeaders();
        }
        else 
        {
          FoldHeaders(reader.I());
        }
      }
      else if (reader.c("FoldHeaders")) 
      {
        if (reader.y()) 
        {
          return "" + !FoldHeaders();
        }
        else 
        {
          FoldHeaders(!reader.I());
        }
      }
      else if (reader.c("DontQuoteBoundary")) 
      {
        if (reader.y()) 
        {
          return "" + QuoteBoundary();
        }
        else 
        {
          QuoteBoundary(reader.I());
        }
      }
      else if (reader.c("AllowBlankLineBeforeHeaders")) 
      {
        if (reader.y()) 
        {
          return "" + AllowBlankLineBeforeHeaders();
        }
        else 
        {
          AllowBlankLineBeforeHeaders(reader.I());
        }
      }
      else if (reader.c("IgnoreInvalidQPEncoding")) 
      {
        if (reader.y()) 
        {
          return "" + ignoreInvalidQPEncoding;
        }
        else 
        {
          ignoreInvalidQPEncoding = reader.I();
        }
      }
      else if (reader.c("AutoJapaneseCharset")) 
      {
        if (reader.y()) 
        {
          return "" + AutoJapaneseCharset();
        }
        else 
        {
          AutoJapaneseCharset(reader.I());
        }
      }
      else if (reader.c("AllowMissingBoundary")) 
      {
        if (reader.y()) 
        {
          return "" + AllowMissingBoundary();
        }
        else 
        {
          AllowMissingBoundary(reader.I());
        }
      }
      else if (reader.c("SanitizeFilename")) 
      {
        if (reader.y()) {
          return "" + SanitizeFilename();
        }
        else 
        {
          SanitizeFilename(reader.I());
        }
      }
      else 
      {
        return base.ReadSetting(reader);
      }

      return "";
    }

    /// <summary>
    /// A limit of -1 means no limit. Any other value below the current part count calls parts.B
    /// with it. ParseMessage stops adding parts once the count reaches the limit.
    /// </summary>
    public void SetMaxParts(int value)
    {
      maxParts = value;
      if ((parts.l() > value) && (value != -1)) 
      {
        parts.B(value);
      }
    }

    public int MaxParts()
    {
      return maxParts;
    }

    /// <summary>
    /// Drops all parts and puts a new empty main part in place, so the headers, boundary and bytes
    /// of the old one are lost; DoPerform keeps mainPart.K across this call.
    /// </summary>
    public void Reset()
    {
      parts.Clear();
      mainPart = CreatePart();
    }

    public void SetTempFilePath(string path)
    {
      tempFilePath = KeyEncoding.k(path);
    }

    public string GetTempFilePath()
    {
      return tempFilePath;
    }

    public string GetBoundary()
    {
      return mainPart.c();
    }

    public void SetBoundary(string boundary)
    {
      mainPart.p(boundary);
    }

    /// <summary>
    /// After a parse from a file or a byte array, mainPart.K is refilled by extracting the main
    /// part's own range from the source. That range is the body of a message without a boundary,
    /// otherwise the text before the first delimiter. In every other case K is returned unchanged,
    /// and extraction errors return FieldLengthChecker.S instead of throwing.
    /// </summary>
    public byte[] GetBytes()
    {
      if ((lastAction != 2) && (lastAction != 1)) 
      {
        return mainPart.K;
      }

      try 
      {
        SavePart(mainPart, false);
        return (mainPart.K);
      }
      catch (EngineException) 
      {
        return FieldLengthChecker.S;
      }
    }

    public System.String GetPartName()
    {
      return (mainPart.rc());
    }

    public bool QuoteBoundary()
    {
      return dontQuoteBoundary;
    }

    public void QuoteBoundary(bool value)
    {
      dontQuoteBoundary = value;
    }

    public bool AllowBlankLineBeforeHeaders()
    {
      return allowBlankLine;
    }

    public void AllowBlankLineBeforeHeaders(bool value)
    {
      allowBlankLine = value;
    }

    public Addenda GetParts()
    {
      return (this.parts);
    }

    /// <summary>
    /// Valid indexes run from 0 to the part count minus one; anything else throws 202.
    /// </summary>
    public MimePart GetPart(int index)
    {
      if ((index < 0) || (index >= parts.l())) 
      {
        throw (new EngineException(202, "MIMEPart index was outside the bounds of the array."));
      }

      return ((MimePart)parts.a(index));
    }

    /// <summary>
    /// Rebuilds a part's content from its recorded offset and length in the parsed source. The
    /// result goes into part.K, or into a new temporary file under tempFilePath whose tempFile.q()
    /// result goes to part.rL. It depends on lastAction, so it only makes sense after a parse
    /// action.
    /// </summary>
    public void SavePart(MimePart part, bool toTempFile) 
    {
      DataStream input = null;
      int startPosition = 0;
      bool closeInput = true;

      try 
      {
        switch (lastAction) 
        {
          case 1:
            try 
            {
              input = new ReadBufferStream(new FileReadStream(KeyEncoding.kH(source)));
            }
            catch (System.IO.IOException) 
            {
              throw (new EngineException(303, "Could not open file \"" + KeyEncoding.kH(mainPart.K) + "\"."));
            }

            break;

          case 2:
            input = new MemoryReadStream(source);
            break;

          // The caller's stream stays open; its current Y() value is recorded so the finally block
          // can seek it after the slice has been read.
          case 6:
            input = inputStream;
            try 
            {
              startPosition = inputStream.Y();
            }
            catch (System.IO.IOException) 
            {
            }

            closeInput = false;
            break;
        }

        // Seeks the source to the part's offset and caps reads at its length; a failed seek
        // surfaces as an IOException on the first read.
        context.acg = new LengthLimitedStream(input, part.aqc, part.L, closeInput);

        TempFile tempFile = null;

        if (toTempFile) 
        {
          try 
          {
            tempFile = TempFile.h(tempFilePath);
            context.G = new WriteBufferStream(new FileWriteStream(tempFile));
          }
          catch (System.IO.IOException) 
          {
            throw (new EngineException(306, "Could not create temporary file."));
          }
        }
        else 
        {
          context.G = new MemoryWriteStream();
        }

        // The part's ro() value picks the transfer. For 1 and 2 the context's own routines run
        // between acg and G; anything else copies bytes unchanged in 64 KiB blocks until Read
        // returns 0.
        try 
        {
          switch (part.ro()) {
            case 1:
              context.jq(ignoreInvalidQPEncoding);
              break;

            case 2:
              context.Qv();
              break;

            default:
              byte[] buffer = new byte[65536];
              {int count;
              while ((count = context.acg.Read(buffer)) > 0) 
              {
                context.G.K(buffer, 0, count);
              }
              }

              break;
          }
        }
        catch (System.IO.IOException) 
        {
          throw (new EngineException(304, "Could not write to file."));
        }

        if (toTempFile) 
        {
          part.rL(tempFile.q());
        }
        else 
        {
          part.K = ((MemoryWriteStream) context.G).c();
        }
      }
      finally 
      {
        // The input of a stream parse belongs to the caller, so it is not flushed here.
        if ((context.acg != null) && (6 != lastAction)) 
        {
          try 
          {
            context.acg.Flush();
          }
          catch (System.IO.IOException) 
          {
          }
        }

        if (context.G != null) 
        {
          try 
          {
            context.G.Flush();
          }
          catch (System.IO.IOException) 
          {
          }
        }

        // Seeks inputStream by the difference between its current Y() value and the one recorded
        // at the start.
        if (6 == lastAction) 
        {
          if (inputStream != null) 
          {
            try 
            {
              inputStream.Seek((long) (inputStream.Y() - startPosition));
            }
            catch (System.IO.IOException) 
            {
            }
          }
        }

        // Cleared so that no stream stays in the shared context after this call.
        context.acg = null;
        context.G = null;
      }
    }

    public int GetPartLength(int index)
    {
      return (GetPart(index)).re();
    }

    /// <summary>
    /// Walks the message once and records each part's offset and length rather than its content.
    /// With no boundary in the headers, the whole body becomes the only part. Otherwise the
    /// preamble length goes to mainPart, and each delimited section becomes a new part until a
    /// closing delimiter, the end of input or the maxParts limit. Progress is reported from 0 to
    /// 100 percent of length.
    /// </summary>
    internal void ParseMessage(DataStream input, long length) 
    {
      ProgressStream progressStream = new ProgressStream(input, length, 0, 100, this, pk);
      BoundarySearchStream reader = new BoundarySearchStream(progressStream, FieldLengthChecker.oy);
      // Only when the caller supplied no header bytes, reads up to the first FieldLengthChecker.oy
      // match and appends FieldLengthChecker.C.
      if (headerBytes.Length == 0) 
      {
        ByteBuilder builder = new ByteBuilder();
        builder.v(reader.ReadAll());
        builder.W(FieldLengthChecker.C);
        headerBytes = builder.L();
      }

      ApplyHeaders(mainPart);

      // The first MIME-Version header decides. Parenthesized comments are removed and the rest
      // trimmed, so "1.0 (generated)" passes. A missing header leaves an empty string and throws
      // 281.
      if (requireVersionHeader) 
      {
        Addenda headers = mainPart.rL();
        System.String version = "";
        {int i = 0;
        for ( ; i < (int) headers.l(); i++) 
        {
          MimeHeader header = (MimeHeader) headers.E(i);
          if (header.c("MIME-Version")) 
          {
            version = header.VR();
            version = RegexUtil.a(version, "(\\([^\\)]*\\))", "").Trim();
            break;
          }
        }
        }

        if (!version.Equals("1.0")) 
        {
          throw (new EngineException(281, "Unknown MIME Version."));
        }
      }

      // The body starts where header reading stopped.
      mainPart.aqc = reader.GetPosition();

      if (GetBoundary().Length == 0) {
        mainPart.L = (length - mainPart.aqc);
        parts.Add(mainPart);
      }
      else 
      {
        // A delimiter counts only when the next byte is '-', CR, LF, space or tab, so "--abc" does
        // not match inside "--abcd".
        reader.SetRequireDelimiter(true);
        reader.ResetBoundary(KeyEncoding.kt("--" + GetBoundary()));

        reader.ReadText(HeaderEncoder);

        // The preamble length is the bytes consumed minus the delimiter itself ("--" plus the
        // boundary). Example: boundary "abc", body at 100 and position 130 after the delimiter
        // give L = 30 - 5 = 25.
        mainPart.L = (reader.GetPosition() - mainPart.aqc) - (GetBoundary().Length + 2);

        System.String delimiter = "--" + GetBoundary();
        // Part lengths also drop the two bytes counted before each delimiter, hence the extra two.
        int delimiterLength = delimiter.Length + 2;
        // A maxParts of -1 sets no limit; otherwise parsing stops without error once that many
        // parts exist.
        while ((maxParts == -1) || (this.parts.l() < maxParts))
        {
          reader.SetRequireDelimiter(false);
          reader.ResetBoundary(FieldLengthChecker.oy);

          byte[] partHeader = reader.ReadAll();

          // With AllowBlankLineBeforeHeaders set, an empty first header read is skipped and the
          // next read is used. Unless ByteBuilder.B matches that read against "--" or
          // FieldLengthChecker.C, C is put in front of it, so the step below treats both forms
          // alike.
          if ((partHeader.Length == 0) && AllowBlankLineBeforeHeaders()) 
          {
            partHeader = reader.ReadAll();

            if (((partHeader.Length > 0) && !ByteBuilder.B(partHeader, KeyEncoding.kt("--")))) 
            {
              if (!ByteBuilder.B(partHeader, FieldLengthChecker.C)) 
              {
                ByteBuilder prefixed = new ByteBuilder(FieldLengthChecker.C);
                prefixed.W(partHeader);
                partHeader = prefixed.L();
              }
            }
          }

          // A header section that ByteBuilder.B matches against "--" follows a closing delimiter,
          // so no further parts exist.
          if (ByteBuilder.B(partHeader, KeyEncoding.kt("--")))
          {
            break;
          }

          MimePart part = CreateBoundaryPart();
          // On a match, the first two bytes are dropped and C is appended to form the header
          // block; otherwise the part gets no header bytes.
          if (ByteBuilder.B(partHeader, FieldLengthChecker.C))
          {
            ByteBuilder builder = new ByteBuilder();
            builder.q(partHeader, 2, partHeader.Length - 2);
            builder.W(FieldLengthChecker.C);
            headerBytes = builder.L();
          }
          else
          {
            headerBytes = FieldLengthChecker.S;
          }

          ApplyHeaders(part);

          part.aqc = reader.GetPosition();
          reader.SetRequireDelimiter(true);

          reader.ResetBoundary(KeyEncoding.kt(delimiter));

          // With AllowMissingBoundary set, a part that runs to the end of input without a
          // delimiter is kept with all remaining bytes; otherwise error 282 is thrown.
          if (!reader.ReadToBoundary()) 
          {
            if (AllowMissingBoundary()) 
            {
              part.L = (reader.GetPosition() - part.aqc);
              AddPart(part);
              break;
            }

            throw (new EngineException(282, "No MIME-boundary found."));
          }

          // Example: delimiter "--abc" (5 bytes, so delimiterLength is 7), part body at 200 and
          // position 257 after the delimiter give L = 57 - 7 = 50.
          part.L = ((reader.GetPosition() - part.aqc) - delimiterLength);
          AddPart(part);
        }
      }

      try 
      {
        // Passes Seek the negated count of every byte the search stream pulled from input,
        // including read-ahead past the last delimiter.
        input.Seek(( - reader.GetTotalBytes()));
      }
      catch (System.IO.IOException e) 
      {
        throw (new EngineException(e));
      }
    }

    protected internal MimePart CreatePart()
    {
      return new MimePart(false, this);
    }

    protected internal MimePart CreateBoundaryPart()
    {
      return new MimePart(false, this);
    }

    /// <summary>
    /// Renders a part's headers as "Name: value" lines, each ending in CRLF. Unless folding is off,
    /// each line is folded through HeaderEncoder.i at width 70. For the main part it first fills in
    /// a boundary, a multipart/mixed content type and a MIME-Version 1.0 header when they are
    /// missing, so calling it changes mainPart.
    /// </summary>
    System.String BuildHeaders(MimePart part) 
    {
      if (part == mainPart) 
      {
        if (GetBoundary().Length == 0) 
        {
          // The boundary is boundaryPrefix followed by text derived from a random number.
          this.SetBoundary(boundaryPrefix + KeyEncoding.kH(KeyEncoding.P(1, KeyEncoding.kx(random.Next()))));
        }
      }

      if ((part == mainPart) && part.D().Equals("")) 
      {
        part.E("multipart/mixed");
      }

      TextBuilder text = new TextBuilder();
      Addenda headers = part.rL();

      if (part == mainPart) 
      {
        Addenda mainHeaders = part.rL();
        // When HeaderUtil.a does not find MIME-Version, a 1.0 header is passed to CompareText with
        // position 0.
        if (!HeaderUtil.a(mainHeaders, "MIME-Version")) 
        {
          mainHeaders.CompareText(new MimeHeader("MIME-Version", "1.0"), 0);
        }
      }

      {int i = 0;
      while (i < (int) headers.l()) 
      {
        MimeHeader header = (MimeHeader) headers.E(i);
        System.String name = header.z() + ": ";
        if (!dontFoldHeaders) 
        {
          text.b(HeaderEncoder.i(name, header.VR(), 70));
        }
        else 
        {
          text.b(name + header.VR());
        }

        text.b("\r\n");
        i++;
      }
      }

      return (text.k());
    }

    /// <summary>
    /// Decodes headerBytes into header objects, runs each value through HeaderEncoder.l, reports
    /// every header to the listener and then hands the list to the part. The reported index is the
    /// position the part will take when added next, or -1 for the main part, so this must run
    /// before AddPart.
    /// </summary>
    void ApplyHeaders(MimePart part) 
    {
      System.String text = HeaderEncoder.u(headerBytes);
      Addenda headers = new Addenda();
      HeaderUtil.O(headers, text);
      {int i = 0;
      while (i < (int) headers.l()) 
      {
        MimeHeader header = (MimeHeader) headers.E(i);
        header.O(HeaderEncoder.l(header.VR()));
        i++;
      }
      }

      int index = parts.l();

      if (part == mainPart) 
      {
        index = -1;
      }

      {int i = 0;
      while (i < (int) headers.l()) 
      {
        MimeHeader header = (MimeHeader) headers.E(i);
        NotifyPartSaved(index, header.z(), KeyEncoding.kt(header.VR()));
        i++;
      }
      }

      part.v(headers, true, (part == mainPart));
    }

    void WritePart(DataStream output, int index) 
    {
      WritePartContent(output, GetPart(index));
    }

    /// <summary>
    /// Sends one part's content to output. The content comes from part.rs() when set, else from the
    /// file named by part.rq(), else from part.K. Each part gets a share of the 0 to 100 progress
    /// range in proportion to its length. Example: lengths 300 and 700 give totalLength 1001 and
    /// shares 29 and 69, so the second part reports from 29 to 98.
    /// </summary>
    void WritePartContent(DataStream output, MimePart part) 
    {
      try 
      {
        DataStream input;
        if (part.rs() != null) 
        {
          input = part.rs();
        }
        else 
        {
          if (part.rq().Length > 0) 
          {
            try 
            {
              input = new ReadBufferStream(new FileReadStream(part.rq()));
            }
            catch (System.IO.IOException) 
            {
              throw (new EngineException(4, "Could not open file \"" + part.rq() + "\" for read."));
            }
          }
          else 
          {
            input = new MemoryReadStream(part.K);
          }
        }

        int partLength = part.re();

        int share = (int) (((long) partLength * 100) / totalLength);

        context.acg = new ProgressStream(input, partLength, progress, progress + share, this, pk);

        context.G = output;

        progress += share;

        try 
        {
          // As in SavePart, ro() picks one of the context routines or a plain copy in 20000-byte
          // blocks.
          switch (part.ro()) {
            case 1:
              context.QR();
              break;

            case 2:
              context.Qb();
              break;

            default:
              byte[] buffer = new byte[20000];
              {int count;
              while ((count = context.acg.Read(buffer)) > 0) 
              {
                context.G.K(buffer, 0, count);
              }
              }

              break;
          }
        }
        catch (System.IO.IOException) 
        {
          throw (new EngineException(304, "Could not write to file."));
        }
      }
      finally 
      {
        // Only the input is flushed; the output belongs to the caller.
        if (context.acg != null) 
        {
          try 
          {
            context.acg.Flush();
          }
          catch (System.IO.IOException) 
          {
          }
        }

        context.acg = null;
        context.G = null;
      }
    }

    static void WriteBytes(DataStream output, byte[] data) 
    {
      WriteBytes(output, data, 0, data.Length);
    }

    /// <summary>
    /// Wraps any write failure in error 304.
    /// </summary>
    static void WriteBytes(DataStream output, byte[] data, int offset, int count)
    {
      try 
      {
        output.K(data, offset, count);
      }
      catch (System.Exception e)
      {
        throw new EngineException(e, 304, "Could not write to file.");
      }
    }

    /// <summary>
    /// Writes the main headers if enabled. Then for each part it writes C, the part's headers, C,
    /// its content, and C followed by "--boundary". It ends with "--\r\n", which turns the last
    /// delimiter into the closing one. Headers are built even when not written, because that
    /// assigns the boundary used below; with no parts, only the headers are written.
    /// </summary>
    void WriteMessage(DataStream output) 
    {
      System.String headers = BuildHeaders(mainPart);

      if (includeHeaders) 
      {
        WriteBytes(output, KeyEncoding.kt(headers));
      }

      if (parts.l() > 0) 
      {
        if (leadingNewLine) 
        {
          WriteBytes(output, FieldLengthChecker.C);
        }

        byte[] delimiter = KeyEncoding.kt("--" + GetBoundary());
        WriteBytes(output, delimiter);

        // Starts at 1 so the share division never divides by zero; this also keeps each share
        // slightly below its exact value.
        progress = 0;
        totalLength = 1;
        {int i = 0;
        while (i < (int) parts.l()) 
        {
          totalLength += GetPartLength(i);
          i++;
        }
        }

        {int i = 0;
        while (i < (int) parts.l()) 
        {
          MimePart part = GetPart(i);
          WriteBytes(output, FieldLengthChecker.C);
          WriteBytes(output, KeyEncoding.kt(BuildHeaders(part)));
          WriteBytes(output, FieldLengthChecker.C);

          WritePart(output, i);

          WriteBytes(output, FieldLengthChecker.C);
          WriteBytes(output, delimiter);
          i++;
        }
        }

        WriteBytes(output, KeyEncoding.kt("--\r\n"));
      }
    }

    public void Perform(int action)
    {
      DoPerform(action);
    }

    /// <summary>
    /// Runs one action by code. Codes 1, 2 and 6 parse from the file whose name is mainPart.K, from
    /// mainPart.K's bytes, or from inputStream. Codes 3, 4 and 7 write the message to that file,
    /// into mainPart.K, or to outputStream, and 5 resets. A lock on pk allows only one action at a
    /// time, and lastAction is recorded even when the action fails.
    /// </summary>
    void DoPerform(int action) 
    {
      lock (pk) 
      {
        if (currentAction != 0) 
        {
          throw (new EngineException(284, "Busy performing current action."));
        }

        currentAction = action;
      }

      DataStream input = null;
      DataStream output = null;

      try 
      {
        switch (action) 
        {
          case 1:
            // The part name, encoded with HeaderEncoder.Q() when that is set, becomes the header
            // block, and source keeps the input. Both are read before Reset discards the old
            // mainPart, and K is restored afterward.
            source = mainPart.K;

            if (HeaderEncoder.Q().Length > 0) 
            {
              headerBytes = KeyEncoding.I(GetPartName(), HeaderEncoder.Q());
            }
            else 
            {
              headerBytes = KeyEncoding.kt(GetPartName());
            }

            System.String fileName = KeyEncoding.kH(source);

            input = new ReadBufferStream(new FileReadStream(fileName));

            Reset();

            mainPart.K = source;

            // The file's length from TempFile.A() is the total used for progress.
            ParseMessage(input, new TempFile(fileName).A());

            break;

          case 2:
            source = mainPart.K;

            if (HeaderEncoder.Q().Length > 0) 
            {
              headerBytes = KeyEncoding.I(GetPartName(), HeaderEncoder.Q());
            }
            else 
            {
              headerBytes = KeyEncoding.kt(GetPartName());
            }

            input = new MemoryReadStream(mainPart.K);

            Reset();

            mainPart.K = source;

            ParseMessage(input, source.Length);

            break;

          case 6:
            source = mainPart.K;

            if (HeaderEncoder.Q().Length > 0) 
            {
              headerBytes = KeyEncoding.I(GetPartName(), HeaderEncoder.Q());
            }
            else 
            {
              headerBytes = KeyEncoding.kt(GetPartName());
            }

            input = inputStream;

            Reset();

            mainPart.K = source;

            // Stream parses take input.Y() as the total for progress.
            ParseMessage(input, input.Y());

            break;

          case 3:
            output = new WriteBufferStream(new FileWriteStream(KeyEncoding.kH(mainPart.K)));

            WriteMessage(output);

            break;

          case 4:
            output = new MemoryWriteStream();

            WriteMessage(output);

            mainPart.K = ((MemoryWriteStream) output).c();

            break;

          case 7:
            output = outputStream;

            WriteMessage(output);

            break;

          case 5:
            Reset();

            break;
        }
      }
      catch (System.IO.IOException) 
      {
        throw (new EngineException(303, "Could not open file."));
      }
      finally 
      {
        // In action 6 the caller's input stream is not flushed.
        if ((input != null) && (6 != action)) 
        {
          try 
          {
            input.Flush();
          }
          catch (System.IO.IOException) 
          {
          }
        }

        if (output != null) 
        {
          try 
          {
            output.Flush();
          }
          catch (System.IO.IOException) 
          {
          }
        }

        // Set in finally, so a failed parse still changes which source SavePart reopens.
        lastAction = action;

        currentAction = 0;
      }
    }
    
    /// <summary>
    /// Forwards to listener.Q only when a listener exists.
    /// </summary>
    public void NotifyPartSaved(int index, System.String name, byte[] value)
    {
      if (listener != null) 
      {
        listener.Q(index, name, value);
      }
    }

    public void NotifyProgress(int percent) 
    {
      if (listener != null) 
      {
        listener.q(percent);
      }
    }

    public void AddPart(MimePart part)
    {
      parts.Add(part);
    }
  }

  /// <summary>
  /// Passes reads through to source and turns the running byte count into percent callbacks within
  /// startPercent to endPercent.
  /// </summary>
  internal sealed class ProgressStream : DataStream 
  {
    DataStream source;
    long totalLength;
    int startPercent;
    int endPercent;
    long step;
    long bytesRead = 0;
    long lastReported = 0;
    object syncRoot;
    MimeMessage owner;

    internal ProgressStream(DataStream source, long totalLength, int startPercent, int endPercent, MimeMessage owner, object syncRoot) 
    {
      this.source = source;
      this.totalLength = totalLength;
      this.startPercent = startPercent;
      this.endPercent = endPercent;
      this.owner = owner;
      this.syncRoot = syncRoot;

      if (endPercent > startPercent) 
      {
        // Bytes per percent point. Example: 5000 bytes over 0 to 100 give step 50, and the first
        // report comes after 51 bytes, as 0 + 51 * 100 / 5000 = 1. An empty window uses a fixed
        // step of 1000000.
        step = (this.totalLength / (endPercent - startPercent));
      }
      else 
      {
        step = 1000000;
      }
    }

    void Advance(int count) 
    {
      bytesRead += count;

      // Reports only after more than step bytes since the last report; a zero totalLength moves
      // the mark without reporting.
      if ((bytesRead - lastReported) > step) 
      {
        lock (syncRoot) 
        {
          if (totalLength != 0) 
          {
            owner.NotifyProgress(startPercent + ((int) (((bytesRead * (endPercent - startPercent)) / totalLength))));
          }

          lastReported = bytesRead;
        }
      }
    }

    public override int ReadByte() 
    {
      int value = source.ReadByte();
      Advance(1);
      return value;
    }

    public override int Read(byte[] buffer)
    {
      int count = source.Read(buffer);
      Advance(count);
      return count;
    }

    public override int Read(byte[] buffer, int offset, int count) 
    {
      int read = source.Read(buffer, offset, count);
      Advance(read);
      return read;
    }

    public override long Seek(long offset)
    {
      long result = source.Seek(offset);
      // A seek counts as progress by the offset moved.
      bytesRead += offset;
      return result;
    }

    public override void Flush()
    {
      source.Flush();
    }
  }

  /// <summary>
  /// Reads source through a buffer and stops at each occurrence of boundary. Read and ReadByte
  /// return -2 there after skipping the boundary bytes, and -1 at the end. ResetBoundary switches
  /// the pattern mid-stream without losing buffered bytes.
  /// </summary>
  internal sealed class BoundarySearchStream : DataStream 
  {
    DataStream source;
    byte[] boundary;
    bool moreData = true;
    int bufferSize = 20000;
    int totalRead = 0;
    int position = 0;
    /// <summary>
    /// Starts past the end of the first buffer, so no boundary is reported until FindBoundary runs.
    /// </summary>
    int boundaryIndex = 20001;
    /// <summary>
    /// Position from which a boundary could run past the buffered bytes; reads that reach it refill
    /// first.
    /// </summary>
    int refillMark = 0;
    int length = 0;
    byte[] buffer = new byte[20000];
    /// <summary>
    /// Read failures from source are kept here and thrown on the next read.
    /// </summary>
    internal System.IO.IOException pendingError = null;
    bool boundaryFound = false;
    bool requireDelimiter = false;

    internal BoundarySearchStream(DataStream source, byte[] boundary) 
    {
      this.source = source;
      this.boundary = boundary;
    }

    void FindBoundary() 
    {
      // Example: length 20000 and a 5-byte boundary give refillMark 19996.
      refillMark = (length - boundary.Length) + 1;

      int index = position;
      while (true) 
      {
        index = ByteBuilder.Q(buffer, boundary, index, length);
        // With requireDelimiter, a match followed by any byte other than '-', CR, LF, space or tab
        // is skipped and the search resumes after it. A match that ends at the buffer's last slot
        // is accepted without that check.
        if (requireDelimiter && (index != -1) && ((buffer.Length > (index + boundary.Length)))) 
        {
          byte next = buffer[index + boundary.Length];
          if ((next == '-') || (next == '\r') || (next == '\n') || (next == ' ') || (next == '\t')) 
          {
            break;
          }

          index += boundary.Length;
          continue;
        }

        break;
      }

      // No match puts boundaryIndex at length + 1, a position that reading never reaches.
      if (index != -1)
        boundaryIndex = index;
      else
        boundaryIndex = length + 1;
    }

    public void SetRequireDelimiter(bool value) 
    {
      requireDelimiter = value;
    }

    internal void ResetBoundary(byte[] newBoundary) 
    {
      boundaryFound = false;

      boundary = newBoundary;

      // Refills first when fewer bytes than the new boundary remain buffered, so a boundary can be
      // matched whole.
      if ((position + newBoundary.Length) > length) 
      {
        Refill();
      }

      FindBoundary();
    }

    /// <summary>
    /// Moves the unread bytes to the front and fills the rest from source. A -1 from source clears
    /// moreData, and totalRead counts only bytes actually read.
    /// </summary>
    void Refill() 
    {
      int remaining = length - position;

      ArrayUtil.i(buffer, position, buffer, 0, remaining);
      refillMark -= position;
      position = 0;

      try 
      {
        int count = source.Read(buffer, remaining, bufferSize - remaining);
        if ((moreData = (count != -1)) == false) 
        {
          count = 0;
        }

        length = remaining + count;
        totalRead += count;
      }
      catch (System.IO.IOException e) 
      {
        pendingError = e;
      }
    }

    /// <summary>
    /// Replaces the buffer with one of size bytes and keeps that size for later refills; unread
    /// bytes move to the front.
    /// </summary>
    void Grow(int size) 
    {
      int remaining = length - position;
      System.Byte[] oldBuffer = buffer;
      buffer = new byte[bufferSize = size];

      ArrayUtil.i (oldBuffer, position, buffer, 0, remaining);
      position = 0;

      try 
      {
        int count = source.Read(buffer, remaining, size - remaining);
        if ((moreData = (count != -1)) == false) 
        {
          count = 0;
        }

        length = remaining + count;
        totalRead += count;
      }
      catch (System.IO.IOException e) 
      {
        pendingError = e;
      }
    }

    public override int ReadByte() 
    {
      if (pendingError != null) 
      {
        throw (pendingError);
      }

      // Once source is exhausted, the remaining bytes are returned without boundary checks.
      if (moreData == false) 
      {
        int value;
        if (position >= length) 
        {
          value = -1;
        }
        else 
        {
          int current;
          byte[] data = buffer;
          position = (current = position) + 1;
          value = data[current];
        }

        return value;
      }

      // At a boundary, position skips past it and the search moves to the next match before -2 is
      // returned.
      if (position == boundaryIndex) 
      {
        position += boundary.Length;

        FindBoundary();

        boundaryFound = true;

        return -2;
      }

      // After the refill, the recursive call reads the byte from the shifted buffer.
      if (position == refillMark) 
      {
        Refill();
        FindBoundary();

        return (ReadByte());
      }
      else 
      {
        int current;
        byte[] data = buffer;
        position = (current = position) + 1;
        return data[current];
      }
    }

    public override int Read(byte[] target, int offset, int count) 
    {
      if (pendingError != null) 
      {
        throw (pendingError);
      }

      if (moreData == false) 
      {
        int available = (count < ((length - position))) ? count : (length - position);
        if (available == 0) 
        {
          return -1;
        }

        ArrayUtil.i (buffer, position, target, offset, available);
        position += available;
        return available;
      }

      if (position == boundaryIndex) 
      {
        position += boundary.Length;

        FindBoundary();

        boundaryFound = true;

        return -2;
      }

      // A boundary inside the requested range cuts the read short, so the next call starts at the
      // boundary and returns -2.
      if ((((position + count) >= boundaryIndex) && (boundaryIndex < length))) 
      {
        int available = boundaryIndex - position;

        ArrayUtil.i (buffer, position, target, offset, available);
        position = boundaryIndex;

        return available;
      }

      // If the request plus one boundary would run past the buffered data, the buffer grows to
      // count plus the boundary length and the read is retried.
      if (((position + count) + boundary.Length) > length) 
      {
        Grow(count + boundary.Length);
        FindBoundary();

        return (Read(target, offset, count));
      }

      // Crossing refillMark refills and retries, so a boundary at the buffer edge is still seen.
      if ((position + count) > refillMark) 
      {
        Refill();
        FindBoundary();

        return (Read(target, offset, count));
      }

      ArrayUtil.i (buffer, position, target, offset, count);
      position += count;

      return count;
    }

    internal System.String ReadText(TextDecoder decoder) 
    {
      try 
      {
        byte[] chunk = new byte[20000];

        ByteBuilder builder = new ByteBuilder();
        {int count;
        // Loops until Read returns -1 at the end or -2 at the boundary.
        while ((count = Read(chunk)) >= 0) 
        {
          builder.D(chunk, 0, count);
        }
        }

        return decoder.u(builder.L());
      }
      catch (System.IO.IOException e) 
      {
        throw (new EngineException(e));
      }
    }

    internal byte[] ReadAll() 
    {
      try 
      {
        byte[] chunk = new byte[20000];
        ByteBuilder builder = new ByteBuilder();

        {int count;
        while ((count = Read(chunk)) >= 0) 
          builder.D(chunk, 0, count);
        }

        return builder.L();
      }
      catch (System.IO.IOException e) 
      {
        throw (new EngineException(e));
      }
    }

    /// <summary>
    /// Offset in source of the next unread byte: bytes read so far minus those still buffered.
    /// Example: totalRead 20000, length 20000 and position 150 give 150.
    /// </summary>
    internal long GetPosition() 
    {
      return (totalRead - ((length - position)));
    }

    internal long GetTotalBytes() 
    {
      return totalRead;
    }

    internal bool ReadToBoundary() 
    {
      try 
      {
        byte[] chunk = new byte[20000];
        int count;
        while ((count = Read(chunk)) >= 0) 
        {
        }

        // True only when reading stopped at the boundary rather than at the end of input.
        if (count == -2) 
        {
          return true;
        }

        return false;
      }
      catch (System.IO.IOException) 
      {
        throw (new EngineException(305, "Could not read file."));
      }
    }

    public override void Flush()
    {
      source.Flush();
    }
  }

  /// <summary>
  /// Exposes length bytes of source starting at offset, one byte at a time; a length of -1 reads to
  /// the end of source.
  /// </summary>
  internal sealed class LengthLimitedStream : DataStream
  {
    DataStream source;
    long remaining;
    System.IO.IOException error = null;
    bool closeSource = true;

    internal LengthLimitedStream(DataStream source, long offset, long length, bool closeSource) 
    {
      this.source = source;
      try 
      {
        // A seek that lands elsewhere or fails is stored and thrown on the first read.
        if (source.Seek(offset) != offset) 
        {
          error = new System.IO.IOException();
        }
      }
      catch (System.IO.IOException e) 
      {
        error = e;
      }

      remaining = length;
      this.closeSource = closeSource;
    }

    public override int Read(byte[] buffer, int offset, int count) 
    {
      // Clamps count to the space left in buffer; at the limit Read returns 0, not -1.
      if ((offset + count) > buffer.Length) 
      {
        count = buffer.Length - offset;
      }

      int total = 0; 
      int value;
      while (total < count) 
      {
        value = ReadByte();
        if (value == -1)
          break;
        buffer[offset++] = (byte) value;
        total++;
      }

      return total;
    }

    public override int ReadByte()
    {
      if (error != null) 
      {
        throw (error);
      }

      if (remaining == -1) 
      {
        return source.ReadByte();
      }

      if (remaining > 0) 
      {
        remaining--;
        return source.ReadByte();
      }
      else 
      {
        return -1;
      }
    }

    public override void Flush()
    {
      // Flushes the source only when this stream owns it.
      if (closeSource)
      {
        source.Flush();
      }
    }
  }

  /// <summary>
  /// Holds a Windows logon token and the impersonation context made from it; Revert undoes both,
  /// and the finalizer calls Revert too.
  /// </summary>
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
  internal sealed class UserImpersonation
  {
    System.IntPtr token = System.IntPtr.Zero;
    System.Security.Principal.WindowsImpersonationContext context;

    [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
    internal static extern bool CloseHandle(System.IntPtr handle);

    [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError=true)]
    public static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out System.IntPtr userToken);

    ~UserImpersonation()
    {
      Revert();
    }

    internal void Impersonate(System.String userName, System.String password) 
    {
      // Any earlier impersonation is undone and its token closed first.
      Revert();

      System.String domain = "";
      int separator = userName.IndexOf("\\");
      if (separator > -1) 
      {
        domain = userName.Substring(0, separator);
        userName = userName.Substring(separator + 1);
      }

      LogonUser(userName, domain, password, 3, 0, out token);

      // Logon failure is detected by a zero token rather than by the returned bool, and throws
      // CSystemException.
      if (token == System.IntPtr.Zero) 
      {
        throw(new nsoftware.Sys.Internal.Public.CSystemException());
      }

      context =  System.Security.Principal.WindowsIdentity.Impersonate(token);
    }

    /// <summary>
    /// Can run repeatedly: after the first call, context and token are cleared, so later calls do
    /// nothing.
    /// </summary>
    internal void Revert() 
    {
      if (context != null)
      {
        context.Undo();
      }

      context = null;

      if (token != System.IntPtr.Zero) 
      {
        CloseHandle(token);
      }

      token = System.IntPtr.Zero;
    }
  }
}
