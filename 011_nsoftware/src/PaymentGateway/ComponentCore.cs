namespace PaymentGateway
{
    using System;

    /// <summary>
    /// Downloads the EMV2KEY file of CA public keys block by block, or with keySource 1 delegates
    /// the whole download to PaymentechKeyDownloader. ParseResponseXml feeds each block to
    /// ParseKeyData, which collects complete key records into caKeys.
    /// </summary>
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
        private int keyBlockSize;
        private bool restartDownload;
        private int blockSequence;
        private int fileOffset;
        private ObjectList caKeys = new ObjectList();
        private IEmvKeyManager keyManager = null;
        private TextBuffer functionCode = new TextBuffer();
        private TextBuffer responseCode = new TextBuffer();
        private TextBuffer errorData = new TextBuffer();
        private TextBuffer pendingKeyText = new TextBuffer();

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
            // Set after ResetState because ResetState does not touch it. It stays at 999 unless
            // changed through the "KeyBlockSize" field, and it is sent as ReqFBMaxSize.
            this.keyBlockSize = 0x3e7;
        }

        public string GetBillingAddress()
        {
            return this.fileCreationDate.GetValue();
        }

        public void SetFileCreationDate(string value)
        {
            FieldWriter.SetFixedText(this.fileCreationDate, value, 14, 14, 2);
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
            return this.fileCrc.GetValue();
        }

        public void SetFileCrc(string value)
        {
            FieldWriter.SetFixedText(this.fileCrc, value, 4, 4, 0);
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

        public int GetSequenceNumber()
        {
            return (this.sequenceNumber.GetLength() > 0) ? this.sequenceNumber.ToInt() : 0;
        }

        public void SetSequenceNumber(int value)
        {
            FieldWriter.SetNumber(this.sequenceNumber, value, 0xf423f);
        }

        public string GetClientNumber()
        {
            return this.clientNumber.GetValue();
        }

        public void SetUtcTransactionDate(string value)
        {
            FieldWriter.SetFixedText(this.clientNumber, value, 4, 4, 0);
        }

        public string GetReferenceNumber()
        {
            return this.referenceNumber.GetValue();
        }

        public void SetReferenceNumber(string value)
        {
            this.referenceNumber.SetValue(value);
        }

        public string GetEmvData()
        {
            return this.emvData.GetValue();
        }

        public void SetEmvData(string value)
        {
            this.emvData.SetValue(value);
        }

        public ObjectList GetCaKeys()
        {
            return this.caKeys;
        }

        /// <summary>
        /// This does not reset functionCode, responseCode, fileOffset or blockSequence. Those carry
        /// over between calls, so RunKeyDownload sets the ones it needs before it loops.
        /// </summary>
        public override int ResetState()
        {
            base.ResetState();
            this.keyData.Clear();
            this.fileCreationDate.Clear();
            this.fileCrc.Clear();
            this.clientNumber.Clear();
            this.sequenceNumber.Clear();
            this.pendingKeyText.Clear();
            // A new list is created rather than cleared, so a list handed out earlier by GetCaKeys
            // keeps the keys it already held.
            this.caKeys = new ObjectList();
            this.referenceNumber.Clear();
            this.emvData.Clear();
            this.fileSize = 0;
            this.keySource = 0;
            // 0x11 is the only code for which AddFileDownloadGroup writes a FileDLGrp.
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

        public override int WriteRequestBody(RecordWriter2 writer)
        {
            TextBuffer body = new TextBuffer();
            this.AddCommonGroup(body);
            this.AddFileDownloadGroup(body);
            this.WriteGmfEnvelope(body, writer);
            return 0;
        }

        protected internal override void AddCommonGroup(TextBuffer buffer)
        {
            buffer.Append("<CommonGrp>");
            FieldWriter.AppendElement(buffer, "TxnType", this.GetTransactionTypeName());
            FieldWriter.AppendElement(buffer, "LocalDateTime", this.GetLocalTransactionDate());
            FieldWriter.AppendElement(buffer, "TrnmsnDateTime", this.GetUtcTransactionDate());
            FieldWriter.AppendElement(buffer, "STAN", base.GetStan());
            FieldWriter.AppendElement(buffer, "TPPID", this.GetTppId());
            FieldWriter.AppendElement(buffer, "TermID", ((IMerchantSettings) this).GetTerminalId());
            FieldWriter.AppendElement(buffer, "MerchID", this.GetMerchantId());
            FieldWriter.AppendElement(buffer, "GroupID", ((IMerchantSettings) this).GetGroupId());
            buffer.Append("</CommonGrp>");
        }

        /// <summary>
        /// "KeyBlockSize" can be both read and written. "KeyData" can only be read; a write falls
        /// through to the base class.
        /// </summary>
        protected internal override string ReadFieldValue(FieldReader field)
        {
            if (field.IsNamed("KeyBlockSize"))
            {
                if (field.IsGet())
                {
                    return ("" + this.keyBlockSize);
                }
                this.keyBlockSize = field.GetIntValue();
                return "";
            }
            if (field.IsNamed("KeyData") && field.IsGet())
            {
                return ("" + this.keyData.GetValue());
            }
            return base.ReadFieldValue(field);
        }

        /// <summary>
        /// Parsing a block that carries data ("C" or "L") appends that block to keyData and to the
        /// pending key text. A response with neither group leaves responseCode unchanged, so the
        /// download loop keeps running.
        /// </summary>
        public override int ParseResponseXml(string xml)
        {
            XmlDocumentReader document = new XmlDocumentReader((object) null, new object());
            document.SetBuildDom(true);
            document.Parse(xml);
            TextBuffer path = new TextBuffer();
            path.SetValue("/GMF/AdminResponse/FileDLGrp");
            if (document.Exists(path.GetValue()))
            {
                this.functionCode.SetValue(ResponseXmlReader.GetText(document, path.GetValue(), "/FunCode"));
                // The host supplies the next offset, and that offset is sent back as ReqFileOffset
                // on the next request.
                this.fileOffset = ((IEngineAccess) this).ParseInt(ResponseXmlReader.GetText(document, path.GetValue(), "/NextFileDLOffset"));
                if (this.functionCode.IsEqual("C") || this.functionCode.IsEqual("L"))
                {
                    TextBuffer block = new TextBuffer();
                    block.SetValue(ResponseXmlReader.GetText(document, path.GetValue(), "/FBData"));
                    // "C" means more blocks follow, so a partial last line is held back until the
                    // next block arrives.
                    this.ParseKeyData(block.GetValue(), this.functionCode.IsEqual("C"));
                    this.keyData.AppendBytes(block.ToBytes());
                }
                // File metadata is only recorded on the last block ("L") or on an update notice
                // ("U"). An "R" request then sends this metadata back to the host.
                if (this.functionCode.IsEqualIgnoreCase("L") || this.functionCode.IsEqualIgnoreCase("U"))
                {
                    this.fileCreationDate.SetValue(ResponseXmlReader.GetText(document, path.GetValue(), "/CurrFileCreationDt"));
                    this.fileCrc.SetValue(ResponseXmlReader.GetText(document, path.GetValue(), "/FileCRC16"));
                    this.fileSize = ((IEngineAccess) this).ParseInt(ResponseXmlReader.GetText(document, path.GetValue(), "/FileSize"));
                }
            }
            path.SetValue("/GMF/AdminResponse/RespGrp");
            if (document.Exists(path.GetValue()))
            {
                this.responseCode.SetValue(ResponseXmlReader.GetText(document, path.GetValue(), "/RespCode"));
                this.errorData.SetValue(ResponseXmlReader.GetText(document, path.GetValue(), "/ErrorData"));
            }
            return 0;
        }

        protected internal void AddFileDownloadGroup(TextBuffer body)
        {
            // The group is only written for 0x11, so other transaction codes send CommonGrp alone.
            if (this.TransactionCode == 0x11)
            {
                // Anything except "R" counts as a download request, including the "C" and "L"
                // states left over from the previous response, and is sent as FunCode "D".
                bool isDownload = !this.functionCode.IsEqualIgnoreCase("R");
                bool isKeyed = this.IsKeyedIndustry();
                TextBuffer group = new TextBuffer();
                group.SetValue("<FileDLGrp>");
                FieldWriter.AppendElement(group, "FileType", "EMV2KEY");
                FieldWriter.AppendElement(group, "FunCode", this.functionCode.IsEqualIgnoreCase("R") ? "R" : "D");
                // Only an "R" check for a non-keyed industry sends the current file metadata.
                // Without stored values, the defaults "01011900000000" and "0000" are sent.
                if (!isKeyed && !isDownload)
                {
                    TextBuffer size = new TextBuffer();
                    size.AppendInt(this.fileSize);
                    FieldWriter.AppendElement(group, "CurrFileCreationDt", (this.fileCreationDate.GetLength() > 0) ? this.fileCreationDate.GetValue() : "01011900000000");
                    FieldWriter.AppendElement(group, "FileSize", size.GetValue(), true);
                    FieldWriter.AppendElement(group, "FileCRC16", (this.fileCrc.GetLength() > 0) ? this.fileCrc.GetValue() : "0000");
                }
                if (isDownload)
                {
                    RecordWriter sequence = new RecordWriter();
                    // Once "C" clears restartDownload, later requests number their blocks from
                    // blockSequence. The "0001" restart value is used only while the state is
                    // still "D".
                    if (this.restartDownload && this.functionCode.IsEqualIgnoreCase("D"))
                    {
                        ((RecordWriter2) sequence).AppendText("0001");
                    }
                    else
                    {
                        sequence.AppendPadded(this.blockSequence, 4, '0');
                    }
                    FieldWriter.AppendElement(group, "FBSeq", sequence.GetValue());
                }
                // Industry types 4 and 6 send only the sequence number, with no size or offset.
                if (!isKeyed && isDownload)
                {
                    FieldWriter.AppendNumberElement(group, "ReqFBMaxSize", this.keyBlockSize);
                    FieldWriter.AppendNumberElement(group, "ReqFileOffset", this.fileOffset);
                }
                group.Append("</FileDLGrp>");
                this.AppendGroup(body, group, "<FileDLGrp>");
            }
        }

        /// <summary>
        /// When download is false, only one "R" request is sent, and updateAvailable records
        /// whether the host answered "U". When download is true, the loop requests blocks until the
        /// host returns RespCode "000" or function code "L".
        /// </summary>
        private void RunKeyDownload(bool download)
        {
            if (this.keySource == 1)
            {
                if (!download)
                {
                    // The keySource 1 path has no check-only mode.
                    throw new EngineException(0x323, "CheckForUpdate is not applicable to Paymentech.");
                }
                PaymentechKeyDownloader downloader = new PaymentechKeyDownloader(this.keyManager, new object());
                downloader.SetMerchantNumber(this.GetMerchantNumber());
                downloader.SetReferenceNumber(this.GetReferenceNumber());
                downloader.SetEmvData(this.GetEmvData());
                downloader.SetHostUrl(this.GetHostUrl());
                downloader.SetTerminalId(((IMerchantSettings) this).GetTerminalId());
                downloader.SetClientNumber(this.GetClientNumber());
                downloader.SetSequenceNumber(this.GetSequenceNumber());
                downloader.Download();
                this.keyData.SetValue(downloader.GetKeyData());
                this.caKeys = downloader.GetKeys();
            }
            else
            {
                RecordWriter2 writer = new RecordWriter2();
                // restartDownload is set again for every call, so the first "D" request is always
                // sent as sequence 0001.
                this.restartDownload = true;
                this.TransactionCode = 0x11;
                if (!download)
                {
                    this.functionCode.SetValue("R");
                }
                else
                {
                    this.functionCode.SetValue("D");
                    // Only a full download clears keyData and the offset. A check leaves the
                    // earlier key data in place.
                    this.keyData.Clear();
                    this.fileOffset = 0;
                    this.blockSequence = 1;
                }
                // A responseCode of "000" left over from an earlier call means the loop body never
                // runs.
                while (!this.responseCode.IsEqualIgnoreCase("000"))
                {
                    // When the host says "U", the download starts again from offset 0, but
                    // blockSequence keeps counting.
                    if (this.functionCode.IsEqualIgnoreCase("U"))
                    {
                        this.restartDownload = true;
                        this.functionCode.SetValue("D");
                        this.fileOffset = 0;
                    }
                    else if (this.functionCode.IsEqualIgnoreCase("N"))
                    {
                        this.updateAvailable = false;
                        return;
                    }
                    else if (this.functionCode.IsEqualIgnoreCase("C"))
                    {
                        this.restartDownload = false;
                    }
                    else if (this.functionCode.IsEqualIgnoreCase("L"))
                    {
                        // "L" was the last block. Its data and file metadata were already stored
                        // by ParseResponseXml.
                        return;
                    }
                    else if (this.functionCode.IsEqualIgnoreCase("E"))
                    {
                        TextBuffer message = new TextBuffer();
                        message.SetValue("Error while downloading the key. ");
                        message.Append(this.errorData.GetValue());
                        throw new EngineException(0x321, message.GetValue());
                    }
                    writer.Clear();
                    this.ExecuteTransaction();
                    if (!download)
                    {
                        this.updateAvailable = this.functionCode.IsEqualIgnoreCase("U");
                        return;
                    }
                    // The count increases after every round trip. A "D" request that is sent as
                    // "0001" still advances it, so the next block is 2.
                    this.blockSequence++;
                }
            }
        }

        /// <summary>
        /// Splits the key file into CSV lines. A two-field line is a header and must name CA_KEYS.
        /// An eight-field line is one key. An unfinished last line is kept in pendingKeyText and
        /// joined to the start of the next block.
        /// </summary>
        private void ParseKeyData(string text, bool moreBlocks)
        {
            this.pendingKeyText.Append(text);
            this.pendingKeyText.Replace("\r", "");
            CsvSplitter lines = new CsvSplitter();
            CsvSplitter fields = new CsvSplitter();
            lines.Split(this.pendingKeyText.GetValue(), "\n");
            lines.SetIgnoreEmpty(true);
            TextBuffer line = new TextBuffer();
            bool keepLine = true;
            while (lines.HasNext())
            {
                line.SetValue(lines.Next());
                fields.Split(line.GetValue(), ",");
                fields.SetIgnoreEmpty(true);
                // Fields are counted as commas plus one, so empty fields count too. Example:
                // "a,,b" gives 3 fields.
                int position = 0;
                int fieldCount = 1;
                while (position >= 0)
                {
                    position = line.IndexOf(",", position);
                    if (position >= 0)
                    {
                        position++;
                        fieldCount++;
                    }
                }
                if (fieldCount == 2)
                {
                    TextBuffer header = new TextBuffer();
                    header.SetValue(fields.Next());
                    if (!header.IsEqualIgnoreCase("CA_KEYS"))
                    {
                        keepLine = true;
                        break;
                    }
                    keepLine = false;
                    continue;
                }
                if (fieldCount == 8)
                {
                    // When more blocks follow and the text does not end in a newline, the last
                    // eight-field line may still be cut off, so it is kept for later instead of
                    // being parsed.
                    if ((moreBlocks && !lines.HasNext()) && !this.pendingKeyText.EndsWith("\n"))
                    {
                        keepLine = true;
                        break;
                    }
                    KeyDetailsCore key = new KeyDetailsCore();
                    key.SetRid(fields.Next());
                    // Fields 2 and 3 are skipped, so the key gets the RID, key index, exponent,
                    // modulus, checksum and expiry from the other six fields.
                    fields.Next();
                    fields.Next();
                    key.SetKeyIndex(fields.Next());
                    key.SetExponent(fields.Next());
                    key.SetModulus(fields.Next());
                    key.SetChecksum(fields.Next());
                    key.SetExpirationDate(fields.Next());
                    this.caKeys.Add(key);
                    keepLine = false;
                }
                else
                {
                    keepLine = true;
                    // A bad line is only allowed as the last line, where it may be half of a
                    // record split across blocks. Anywhere else it is a format error.
                    if (lines.HasNext())
                    {
                        throw new EngineException(0x321, "Invalid format of key data.");
                    }
                    break;
                }
            }
            if (keepLine)
            {
                // Keeps the current line. The break statements above leave `line` on that line, so
                // this is the text carried into the next block.
                this.pendingKeyText.SetLeft(line.GetValue(), line.GetLength());
            }
            else
            {
                this.pendingKeyText.Clear();
            }
        }

        /// <summary>
        /// Industry types 6 and 4 use the shorter FileDLGrp with no metadata, size or offset.
        /// </summary>
        protected internal bool IsKeyedIndustry()
        {
            return ((((FdmsTransaction) this).GetIndustryType() == 6) || (((FdmsTransaction) this).GetIndustryType() == 4));
        }

        public override void OnStatus(string message)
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

        public override void OnDataPacketIn(byte[] packet)
        {
            if (this.keyManager != null)
                this.keyManager.FireDataPacketIn(packet);
        }

        public override void OnDataPacketOut(byte[] packet)
        {
            if (this.keyManager != null)
                this.keyManager.FireDataPacketOut(packet);
        }
    }
}
