/*
 * Runs the EMV CA public key file download. It builds FileDLGrp request bodies, reads FunCode,
 * offsets, file details and response codes back from the /GMF/AdminResponse XML, and parses key
 * records into caKeys. DownloadKeys and CheckForUpdate both go through RunKeyDownload. When
 * keySource is 1, RunKeyDownload hands the work to PaymentechKeyDownloader. Otherwise it loops on
 * requests itself, steered by functionCode, fileOffset, blockSequence and restartDownload, which
 * AddFileDownloadGroup reads and OnTransactionResult updates. Key text from successive blocks is
 * joined in pendingKeyText and keyData, and events reach the owner only when it implements
 * IEmvKeyManager.
 */
namespace PaymentGateway
{
    using System;

    internal sealed class ComponentCore : GatewayTransaction
    {
        private int fileSize;
        private TextBuffer keyData = new TextBuffer();
        private bool updateAvailable;
        private int keySource;
        private TextBuffer fileCreationDate = new TextBuffer();
        private TextBuffer fileCrc = new TextBuffer();
        private TextBuffer clientNumber = new TextBuffer();
        private TextBuffer sequenceNumber = new TextBuffer();
        private TextBuffer referenceNumber = new TextBuffer();
        private TextBuffer emvData = new TextBuffer();
        /// <summary>
        /// Maximum block size sent as ReqFBMaxSize. The constructor sets it to 0x3e7 (999), the
        /// KeyBlockSize setting can change it, and ResetState does not touch it.
        /// </summary>
        private int keyBlockSize;
        /// <summary>
        /// Stays true until a C block arrives; while it is true and the code is D, FBSeq is sent as
        /// "0001" instead of blockSequence.
        /// </summary>
        private bool restartDownload;
        private int blockSequence;
        private int fileOffset;
        /// <summary>
        /// Filled by ParseKeyData or replaced by the downloader's list. ResetState swaps in a new
        /// list, so a list fetched earlier through GetCaKeys keeps its entries.
        /// </summary>
        private ObjectList caKeys = new ObjectList();
        private IEmvKeyManager keyManager = null;
        /// <summary>
        /// Written only by RunKeyDownload (R or D before sending, D after a U) and by
        /// OnTransactionResult (the host's FunCode). Its value decides both the contents of the
        /// next request and the next step of the loop.
        /// </summary>
        private TextBuffer functionCode = new TextBuffer();
        private TextBuffer responseCode = new TextBuffer();
        private TextBuffer errorData = new TextBuffer();
        /// <summary>
        /// Holds key text that is not yet parsed, so an incomplete last line can carry over from
        /// one block to the next.
        /// </summary>
        private TextBuffer pendingKeyText = new TextBuffer();

        /// <summary>
        /// The owner is kept as keyManager only when it implements IEmvKeyManager. An
        /// EngineException thrown by ResetState during construction is ignored, and keyBlockSize is
        /// set after that call.
        /// </summary>
        public ComponentCore(object owner, object state) : base(owner, state)
        {
            if (owner is IEmvKeyManager)
            {
                this.keyManager = (IEmvKeyManager) owner;
            }
            try
            {
                this.ResetState();
            }
            catch (EngineException)
            {
            }
            this.keyBlockSize = 0x3e7;
        }

        public string GetBillingAddress()
        {
            return this.fileCreationDate.S();
        }

        public void SetFileCreationDate(string value)
        {
            FieldWriter.D(this.fileCreationDate, value, 14, 14, 2);
        }

        public int GetFileSize()
        {
            return this.fileSize;
        }

        public void SetFileSize(int value)
        {
            this.fileSize = value;
        }

        public string GetStan()
        {
            return this.fileCrc.S();
        }

        public void SetFileCrc(string value)
        {
            FieldWriter.D(this.fileCrc, value, 4, 4, 0);
        }

        public bool SubmitKeyUpdate()
        {
            return this.updateAvailable;
        }

        public int GetIndustryType()
        {
            return this.keySource;
        }

        public void SetReversalReason(int value)
        {
            this.keySource = value;
        }

        /// <summary>
        /// Returns 0 while sequenceNumber.v() is not positive, so h() is called only on a stored
        /// value.
        /// </summary>
        public int GetSequenceNumber()
        {
            return (this.sequenceNumber.v() > 0) ? this.sequenceNumber.h() : 0;
        }

        public void SetSequenceNumber(int value)
        {
            // 0xf423f is 999999.
            FieldWriter.SetNumber(this.sequenceNumber, value, 0xf423f);
        }

        public string GetClientNumber()
        {
            return this.clientNumber.S();
        }

        public void SetUtcTransactionDate(string value)
        {
            FieldWriter.D(this.clientNumber, value, 4, 4, 0);
        }

        public string GetReferenceNumber()
        {
            return this.referenceNumber.S();
        }

        public void SetReferenceNumber(string value)
        {
            this.referenceNumber.g(value);
        }

        public string GetEmvData()
        {
            return this.emvData.S();
        }

        public void SetEmvData(string value)
        {
            this.emvData.g(value);
        }

        public ObjectList GetCaKeys()
        {
            return this.caKeys;
        }

        /// <summary>
        /// TransactionCode 0x11 is the value AddFileDownloadGroup needs before it writes FileDLGrp.
        /// RunKeyDownload sets its own starting values for functionCode, fileOffset and
        /// blockSequence, so they are not reset here.
        /// </summary>
        public override int ResetState()
        {
            base.ResetState();
            this.keyData.q();
            this.fileCreationDate.q();
            this.fileCrc.q();
            this.clientNumber.q();
            this.sequenceNumber.q();
            this.pendingKeyText.q();
            this.caKeys = new ObjectList();
            this.referenceNumber.q();
            this.emvData.q();
            this.fileSize = 0;
            this.keySource = 0;
            this.TransactionCode = 0x11;
            this.updateAvailable = false;
            return 0;
        }

        public void DownloadKeys()
        {
            this.RunKeyDownload(true);
        }

        public void CheckForUpdate()
        {
            this.RunKeyDownload(false);
        }

        /// <summary>
        /// Builds CommonGrp and then FileDLGrp into one buffer and passes it with the writer to
        /// WriteGmfEnvelope; FileDLGrp is added only when TransactionCode is 0x11.
        /// </summary>
        public override int WriteRequestBody(RecordWriter2 writer)
        {
            TextBuffer body = new TextBuffer();
            this.AddCommonGroup(body);
            this.AddFileDownloadGroup(body);
            this.WriteGmfEnvelope(body, writer);
            return 0;
        }

        /// <summary>
        /// The STAN is taken from base.GetStan because this class's own GetStan returns fileCrc.
        /// </summary>
        protected internal override void AddCommonGroup(TextBuffer buffer)
        {
            buffer.f("<CommonGrp>");
            FieldWriter.p(buffer, "TxnType", this.GetTransactionTypeName());
            FieldWriter.p(buffer, "LocalDateTime", this.GetLocalTransactionDate());
            FieldWriter.p(buffer, "TrnmsnDateTime", this.GetUtcTransactionDate());
            FieldWriter.p(buffer, "STAN", base.GetStan());
            FieldWriter.p(buffer, "TPPID", this.GetTppId());
            FieldWriter.p(buffer, "TermID", ((IMerchantSettings) this).GetTerminalId());
            FieldWriter.p(buffer, "MerchID", this.GetMerchantNumber());
            FieldWriter.p(buffer, "GroupID", ((IMerchantSettings) this).GetGroupId());
            buffer.f("</CommonGrp>");
        }

        /// <summary>
        /// KeyBlockSize can be read or written. KeyData is answered only when field.y() holds; any
        /// other KeyData access falls through to base.ReadSetting like any other name.
        /// </summary>
        protected internal override string ReadSetting(FieldReader field)
        {
            if (field.c("KeyBlockSize"))
            {
                if (field.y())
                {
                    return ("" + this.keyBlockSize);
                }
                this.keyBlockSize = field.Q();
                return "";
            }
            if (field.c("KeyData") && field.y())
            {
                return ("" + this.keyData.S());
            }
            return base.ReadSetting(field);
        }

        /// <summary>
        /// FileDLGrp and RespGrp are read independently, and a group missing from the response
        /// leaves its fields unchanged.
        /// </summary>
        public override int OnTransactionResult(string xml)
        {
            XmlDocumentReader document = new XmlDocumentReader((object) null, new object());
            document.p(true);
            document.g(xml);
            TextBuffer path = new TextBuffer();
            path.g("/GMF/AdminResponse/FileDLGrp");
            if (document.bI(path.S()))
            {
                this.functionCode.g(ResponseXmlReader.i(document, path.S(), "/FunCode"));
                // fileOffset comes straight from NextFileDLOffset and is sent back as
                // ReqFileOffset in the next download request.
                this.fileOffset = ((IEngineAccess) this).W(ResponseXmlReader.i(document, path.S(), "/NextFileDLOffset"));
                // Only C and L carry FBData. C is passed to ParseKeyData as a block with more to
                // come, so it may hold back a partial last line; L is passed as the final block.
                if (this.functionCode.c("C") || this.functionCode.c("L"))
                {
                    TextBuffer block = new TextBuffer();
                    block.g(ResponseXmlReader.i(document, path.S(), "/FBData"));
                    this.ParseKeyData(block.S(), this.functionCode.c("C"));
                    this.keyData.t(block.B());
                }
                // L and U carry the current file's creation date, CRC and size, which a later R
                // request echoes for industries that are not keyed.
                if (this.functionCode.l("L") || this.functionCode.l("U"))
                {
                    this.fileCreationDate.g(ResponseXmlReader.i(document, path.S(), "/CurrFileCreationDt"));
                    this.fileCrc.g(ResponseXmlReader.i(document, path.S(), "/FileCRC16"));
                    this.fileSize = ((IEngineAccess) this).W(ResponseXmlReader.i(document, path.S(), "/FileSize"));
                }
            }
            path.g("/GMF/AdminResponse/RespGrp");
            if (document.bI(path.S()))
            {
                this.responseCode.g(ResponseXmlReader.i(document, path.S(), "/RespCode"));
                this.errorData.g(ResponseXmlReader.i(document, path.S(), "/ErrorData"));
            }
            return 0;
        }

        protected internal void AddFileDownloadGroup(TextBuffer body)
        {
            if (this.TransactionCode == 0x11)
            {
                // isDownload is true for any functionCode other than R, so once a U has been
                // rewritten to D the request is a download.
                bool isDownload = !this.functionCode.l("R");
                bool isKeyed = this.IsKeyedIndustry();
                TextBuffer group = new TextBuffer();
                group.g("<FileDLGrp>");
                FieldWriter.p(group, "FileType", "EMV2KEY");
                FieldWriter.p(group, "FunCode", this.functionCode.l("R") ? "R" : "D");
                // Only an R request for an industry type other than 4 or 6 reports the stored file
                // details. "01011900000000" and "0000" are sent when no creation date or CRC is
                // stored.
                if (!isKeyed && !isDownload)
                {
                    TextBuffer size = new TextBuffer();
                    size.y(this.fileSize);
                    FieldWriter.p(group, "CurrFileCreationDt", (this.fileCreationDate.v() > 0) ? this.fileCreationDate.S() : "01011900000000");
                    FieldWriter.p(group, "FileSize", size.S(), true);
                    FieldWriter.p(group, "FileCRC16", (this.fileCrc.v() > 0) ? this.fileCrc.S() : "0000");
                }
                if (isDownload)
                {
                    RecordWriter2 sequence = new RecordWriter2();
                    // Example: the first D request has restartDownload true and sends "0001".
                    // After a C response, restartDownload is false and blockSequence, which the
                    // loop has raised to 2, is used instead. A U response sets restartDownload
                    // again, so the next D goes out as "0001" while blockSequence keeps counting.
                    if (this.restartDownload && this.functionCode.l("D"))
                    {
                        ((RecordWriter2) sequence).r("0001");
                    }
                    else
                    {
                        sequence.N(this.blockSequence, 4, '0');
                    }
                    FieldWriter.p(group, "FBSeq", sequence.c());
                }
                // Block size and offset are requested only for downloads by industries that are
                // not keyed.
                if (!isKeyed && isDownload)
                {
                    FieldWriter.h(group, "ReqFBMaxSize", this.keyBlockSize);
                    FieldWriter.h(group, "ReqFileOffset", this.fileOffset);
                }
                group.f("</FileDLGrp>");
                this.AppendGroup(body, group, "<FileDLGrp>");
            }
        }

        /// <summary>
        /// When download is false, only one "R" request is sent, and updateAvailable records
        /// whether the host answered "U". When download is true, the loop requests blocks until the
        /// host returns function code "L" or "N". A RespCode other than "000" throws.
        /// </summary>
        private void RunKeyDownload(bool download)
        {
            // keySource 1, set through SetReversalReason, bypasses the GMF loop and supports only
            // a full download.
            if (this.keySource == 1)
            {
                if (!download)
                {
                    throw new EngineException(0x323, "CheckForUpdate is not applicable to Paymentech.");
                }
                // The downloader receives this object's merchant, reference, EMV, URL, terminal,
                // client and sequence values. Its key text and key list then replace keyData and
                // caKeys.
                PaymentechKeyDownloader downloader = new PaymentechKeyDownloader(this.keyManager, new object());
                downloader.SetMerchantNumber(this.GetMerchantNumber());
                downloader.SetReferenceNumber(this.GetReferenceNumber());
                downloader.SetEmvData(this.GetEmvData());
                downloader.SetHostUrl(this.GetUrl());
                downloader.SetTerminalId(((IMerchantSettings) this).GetTerminalId());
                downloader.SetClientNumber(this.GetClientNumber());
                downloader.SetSequenceNumber(this.GetSequenceNumber());
                downloader.Download();
                this.keyData.g(downloader.GetKeyData());
                this.caKeys = downloader.GetKeys();
            }
            else
            {
                RecordWriter2 writer = new RecordWriter2();
                // Every run starts with restartDownload true. A full download also empties keyData
                // and starts at offset 0 and block 1, while an R check leaves the existing key
                // state alone.
                this.restartDownload = true;
                this.TransactionCode = 0x11;
                if (!download)
                {
                    this.functionCode.g("R");
                }
                else
                {
                    this.functionCode.g("D");
                    this.keyData.q();
                    this.fileOffset = 0;
                    this.blockSequence = 1;
                }
                // Each approved block carries RespCode "000"; only "N", "L" or an error ends the loop.
                while (true)
                {
                    // On the first pass functionCode is R or D, matches no branch, and the request
                    // is sent at once; on later passes it holds the previous response's FunCode. A
                    // U switches the loop back to D at offset 0, so FBSeq restarts at "0001".
                    if (this.functionCode.l("U"))
                    {
                        this.restartDownload = true;
                        this.functionCode.g("D");
                        this.fileOffset = 0;
                    }
                    else if (this.functionCode.l("N"))
                    {
                        // N ends a download without changing keyData or caKeys.
                        this.updateAvailable = false;
                        return;
                    }
                    else if (this.functionCode.l("C"))
                    {
                        // After the first C, FBSeq follows blockSequence.
                        this.restartDownload = false;
                    }
                    else if (this.functionCode.l("L"))
                    {
                        return;
                    }
                    else if (this.functionCode.l("E"))
                    {
                        // An E is reached only when that response's RespCode was "000", because
                        // any other code throws straight after sending.
                        TextBuffer message = new TextBuffer();
                        message.g("Error while downloading the key. ");
                        message.f(this.errorData.S());
                        throw new EngineException(0x321, message.S());
                    }
                    writer.y();
                    this.ExecuteTransaction();
                    // This check runs before functionCode is looked at, so an error response
                    // throws 0x321 even if it carried a FunCode.
                    if (!this.responseCode.l("000"))
                    {
                        throw new EngineException(0x321, "Error while downloading the key. " + this.errorData.S());
                    }
                    // For a check, the single response decides updateAvailable and the loop ends,
                    // leaving the host's code in functionCode.
                    if (!download)
                    {
                        this.updateAvailable = this.functionCode.l("U");
                        return;
                    }
                    // Counts blocks for FBSeq; the count is ignored while restartDownload is true
                    // and the code is D.
                    this.blockSequence++;
                }
            }
        }

        /// <summary>
        /// Appends text to pendingKeyText and parses it line by line. A two-field line is a header
        /// that must be CA_KEYS for parsing to go on. An eight-field line becomes a KeyDetailsCore
        /// in caKeys, and any other count is an error unless it is the last line. moreBlocks is
        /// true for a C block.
        /// </summary>
        private void ParseKeyData(string text, bool moreBlocks)
        {
            this.pendingKeyText.f(text);
            this.pendingKeyText.k("\r", "");
            CsvSplitter lines = new CsvSplitter();
            CsvSplitter fields = new CsvSplitter();
            lines.D(this.pendingKeyText.S(), "\n");
            lines.J(true);
            TextBuffer line = new TextBuffer();
            bool keepLine = true;
            while (lines.u())
            {
                line.g(lines.O());
                fields.D(line.S(), ",");
                fields.J(true);
                // fieldCount starts at 1 and gains one for each ',' found by line.w, so "a,b"
                // gives 2 and a key record with seven commas gives 8.
                int position = 0;
                int fieldCount = 1;
                while (position >= 0)
                {
                    position = line.w(",", position);
                    if (position >= 0)
                    {
                        position++;
                        fieldCount++;
                    }
                }
                if (fieldCount == 2)
                {
                    TextBuffer header = new TextBuffer();
                    header.g(fields.O());
                    // A header other than CA_KEYS stops parsing and keeps that line in
                    // pendingKeyText.
                    if (!header.l("CA_KEYS"))
                    {
                        keepLine = true;
                        break;
                    }
                    keepLine = false;
                    continue;
                }
                if (fieldCount == 8)
                {
                    // On the last line of a C block, an eight-field line is held back unless
                    // pendingKeyText.q("\n") holds, because its final field may be cut off at the
                    // block boundary.
                    if ((moreBlocks && !lines.u()) && !this.pendingKeyText.q("\n"))
                    {
                        keepLine = true;
                        break;
                    }
                    KeyDetailsCore key = new KeyDetailsCore();
                    // Field order: RID, two skipped fields, key index, exponent, modulus,
                    // checksum, expiration date.
                    key.SetRid(fields.O());
                    fields.O();
                    fields.O();
                    key.SetKeyIndex(fields.O());
                    key.SetExponent(fields.O());
                    key.SetModulus(fields.O());
                    key.SetChecksum(fields.O());
                    key.SetExpirationDate(fields.O());
                    this.caKeys.Add(key);
                    keepLine = false;
                }
                else
                {
                    // Example: a C block ending in "A000000003,x,y,92" gives fieldCount 4 on its
                    // last line, so that line is kept for the next block instead of throwing. The
                    // same line followed by more lines throws 0x321.
                    keepLine = true;
                    if (lines.u())
                    {
                        throw new EngineException(0x321, "Invalid format of key data.");
                    }
                    break;
                }
            }
            // When keepLine is set, pendingKeyText is rebuilt from the last line read so the next
            // block's text joins it; otherwise that text has been used and the buffer is cleared.
            if (keepLine)
            {
                this.pendingKeyText.v(line.S(), line.v());
            }
            else
            {
                this.pendingKeyText.q();
            }
        }

        /// <summary>
        /// Industry types 4 and 6 count as keyed; for them the request leaves out the file details,
        /// ReqFBMaxSize and ReqFileOffset.
        /// </summary>
        protected internal bool IsKeyedIndustry()
        {
            return ((((FdmsTransaction) this).GetIndustryType() == 6) || (((FdmsTransaction) this).GetIndustryType() == 4));
        }

        /// <summary>
        /// This override and the five that follow forward to keyManager only when the owner
        /// implemented IEmvKeyManager; otherwise the event is dropped.
        /// </summary>
        public override void LogMessage(string message)
        {
            if (this.keyManager != null)
            {
                this.keyManager.FireStatus(message);
            }
        }

        public override void OnError(int code, string description)
        {
            if (this.keyManager != null)
            {
                this.keyManager.FireError(code, description);
            }
        }

        public override void OnConnected(int code, string description)
        {
            if (this.keyManager != null)
            {
                this.keyManager.FireConnected(code, description);
            }
        }

        public override void OnDisconnected(int code, string description)
        {
            if (this.keyManager != null)
            {
                this.keyManager.FireDisconnected(code, description);
            }
        }

        public override void OnResponseBytes(byte[] packet)
        {
            if (this.keyManager != null)
                this.keyManager.FireDataPacketIn(packet);
        }

        public override void OnRequestBytes(byte[] packet)
        {
            if (this.keyManager != null)
                this.keyManager.FireDataPacketOut(packet);
        }
    }
}
