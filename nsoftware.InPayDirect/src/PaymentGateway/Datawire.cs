/*
 * Collects a password in a small masked dialog, and talks to a remote payment host over HTTP using
 * XML request envelopes. PaymentAdapter forwards card data to a CardBrand object and, through
 * ExceptionsOnValidate, chooses whether Commit failures are thrown or reported to an
 * ErrorListener. IMerchantSettings holds the merchant identity, builds each request header from
 * it, and sends either a single transaction or a session of initiate, transaction and terminate
 * calls. Each send stores the host reply in Response, checks the Status element, and requires
 * ReturnCode "000". Session calls need the SessionContext that the initiate reply fills in.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace PaymentGateway
{
	/// <summary>
	/// Modal prompt: the caller shows it, checks which button closed it, then reads GetPassword.
	/// </summary>
	internal class PasswordDialog : Form
	{
		private Button okButton;
		private Button cancelButton;
		private TextBox passwordTextBox;
		private Label passwordLabel;
		private CheckBox showPasswordCheckBox;
		/// <summary>
		/// Designer container released in Dispose; no code here adds to it, so it can stay null,
		/// which Dispose allows for.
		/// </summary>
		private IContainer components = null;
        public PasswordDialog()
		{
            InitializeComponent();
		}

        /// <summary>
        /// Returns the raw text box contents, so an empty string comes back when nothing was typed.
        /// It does not depend on which button closed the dialog.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialName]
        public string GetPassword()
		{
			return passwordTextBox.Text;
		}

        /// <summary>
        /// Wired to CheckedChanged in InitializeComponent, so the mask follows the check box every
        /// time it toggles.
        /// </summary>
        private void OnShowPasswordChanged(object sender, global::System.EventArgs e)
        {
            if (showPasswordCheckBox.Checked)
            {
                // A PasswordChar of '\0' turns masking off, so the typed text shows in plain form.
                passwordTextBox.PasswordChar = '\0';
            }
            else
            {
                // Restores the same '*' mask set at construction.
                passwordTextBox.PasswordChar = '*';
            }
        }

        /// <summary>
        /// Releases the designer container only on an explicit dispose; the base call always runs
        /// so the form's own handles are freed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton and CancelButton below let Enter and Esc close the dialog with OK or
        /// Cancel, through each button's DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.showPasswordCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(260, 38);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "&OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(341, 38);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(74, 12);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(342, 20);
            this.passwordTextBox.TabIndex = 1;
            this.passwordTextBox.PasswordChar = '*';
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(12, 15);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(56, 13);
            this.passwordLabel.TabIndex = 0;
            this.passwordLabel.Text = "&Password:";
            // 
            // showPasswordCheckBox
            // 
            this.showPasswordCheckBox.AutoSize = true;
            this.showPasswordCheckBox.Location = new System.Drawing.Point(15, 38);
            this.showPasswordCheckBox.Name = "showPasswordCheckBox";
            this.showPasswordCheckBox.Size = new System.Drawing.Size(102, 17);
            this.showPasswordCheckBox.TabIndex = 2;
            this.showPasswordCheckBox.Text = "&Show Password";
            this.showPasswordCheckBox.UseVisualStyleBackColor = true;
            this.showPasswordCheckBox.CheckedChanged += new System.EventHandler(this.OnShowPasswordChanged);
            // 
            // PasswordDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(428, 73);
            this.Controls.Add(this.showPasswordCheckBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PasswordDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Enter Password";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }


	/// <summary>
	/// Adds no behaviour of its own; both constructors hand everything to HostConnection.
	/// </summary>
	internal class SocketConnection : HostConnection
	{
		/// <summary>
		/// No socket is given here, so null is passed on to the three-argument form.
		/// </summary>
		public SocketConnection(object owner, object settings) : this(owner, null, settings)
        {
        }

        public SocketConnection(object owner, System.Net.Sockets.Socket socket, object settings) : base(owner, socket, settings)
        {
        }
	}

	/// <summary>
	/// Adds an error policy around a CardBrand. Its getters and setters pass straight through to
	/// card, and Commit either rethrows or reports failures.
	/// </summary>
	internal sealed class PaymentAdapter : ITimeoutSettings {
        private ErrorListener errorListener;
        /// <summary>
        /// Becomes true only once Open completes. If card.nO() throws during construction, the flag
        /// stays false and Commit reports errors instead of throwing.
        /// </summary>
        private bool exceptionsOnValidate;
        private CardBrand card = new CardBrand();
        /// <summary>
        /// The listener is kept only when it really is an ErrorListener; any other object leaves
        /// errorListener null, and OnError then does nothing.
        /// </summary>
        public PaymentAdapter(object listener, object settings) : base(settings)
        {
            if (listener is ErrorListener)
            {
                this.errorListener = (ErrorListener)listener;
            }
            // An EngineException from Open is dropped here, so construction still succeeds and the
            // adapter stays in its non-throwing mode.
            try
            {
                this.Open();
            }
            catch (EngineException)
            {
            }
        }

        /// <summary>
        /// Passes each error code and message on to the listener when one was supplied at
        /// construction.
        /// </summary>
        public override void OnError(int code, string message)
        {
            if (this.errorListener != null)
            {
                this.errorListener.FireError(code, message);
            }
        }

        /// <summary>
        /// The flag is set only after the card call returns; a throw from that call leaves the
        /// earlier mode in place.
        /// </summary>
        public void Open()
        {
            this.card.nO();
            this.exceptionsOnValidate = true;
        }
        /// <summary>
        /// Failures from card.nL() take one of two paths, chosen by exceptionsOnValidate.
        /// </summary>
        public void Commit()
        {
            try
            {
                this.card.nL();
            }
            catch (EngineException ex)
            {
                // In throwing mode the failure is wrapped in a new EngineException and propagated
                // to the caller.
                if (this.exceptionsOnValidate)
                {
                    throw new EngineException(ex);
                }
                // In reporting mode the failure goes to ReportError, and Commit returns normally.
                ReportError(ex);
            }
        }

        /// <summary>
        /// These accessors and the setters below hold no copies; every value lives in card.
        /// </summary>
        public int GetResultCode()
        {
            return this.card.c();
        }
        public string GetMessage()
        {
            return this.card.g();
        }
        public bool IsOpen()
        {
            return this.card.Z();
        }
        public bool IsValid()
        {
            return this.card.nb();
        }
        public int GetSequenceNumber()
        {
            return this.card.nn();
        }
        public string GetReceipt()
        {
            return this.card.O();
        }
        
        public int GetAmount()
        {
            return this.card.J();
        }
        public int GetLength()
        {
            return this.card.u();
        }
        public string GetAuthCode()
        {
            return this.card.X();
        }
        public void SetCardHolder(string value)
        {
            this.card.S(value);
        }
        public void SetExpiry(int value)
        {
            this.card.v(value);
        }
        public void SetOption(int value)
        {
            this.card.E(value);
        }
        public void SetReference(string value)
        {
            this.card.W(value);
        }

        /// <summary>
        /// Handles two adapter-level settings and passes every other name to the base class.
        /// </summary>
        protected internal override string ReadSetting(FieldReader setting)
        {
            if (setting.c("NameOnCard"))
            {
                // NameOnCard is served here only when this inner test holds. Otherwise control
                // falls to the base ReadSetting at the end.
                if (setting.y())
                {
                    return this.card.nD();
                }
            }
            else
            {
                if (setting.c("ExceptionsOnValidate"))
                {
                    if (setting.y())
                    {
                        // Returns the flag as the literal text "True" or "False".
                        return (exceptionsOnValidate ? "True" : "False");
                    }
                    // Stores the new value and returns an empty string, as the other write paths
                    // in this document do.
                    exceptionsOnValidate = setting.I();
                    return "";
                }
            }
            return base.ReadSetting(setting);
        }
    }
	/// <summary>
	/// Holds the merchant identity and per-request buffers, builds XML request envelopes, sends
	/// them, and decodes the status, return code and payload of each reply.
	/// </summary>
	internal class IMerchantSettings : ClientBase {
        /// <summary>
        /// When set, the request payload is base64-encoded and tagged Encoding='base64', and reply
        /// payloads are decoded the same way.
        /// </summary>
        public bool UseBase64;
        private int clientTimeout;
        private bool debugTrace;
        /// <summary>
        /// Accepts only 0 to 3 (see SetPlatform). A value of 3 adds GroupId to the Auth header and
        /// makes GroupId required.
        /// </summary>
        private int platform;

        protected internal TextBuffer AppId = new TextBuffer();
        public TextBuffer DeviceId = new TextBuffer();
        public TextBuffer MerchantNumber = new TextBuffer();
        public TextBuffer MerchantTerminal = new TextBuffer();
        public TextBuffer ServiceIdBuffer = new TextBuffer();
        public TextBuffer GroupIdBuffer = new TextBuffer();
        public TextBuffer ReturnStatus = new TextBuffer();
        public TextBuffer ReturnCode = new TextBuffer();
        /// <summary>
        /// Filled from the initiate-session reply and sent back in every later session transaction
        /// and terminate request. It is cleared whenever a new session is started.
        /// </summary>
        public TextBuffer SessionContext = new TextBuffer();
        /// <summary>
        /// Response holds the raw reply text, Request the outgoing payload, and Payload the payload
        /// taken from the last reply.
        /// </summary>
        public RecordWriter2 Response = new RecordWriter2();
        protected internal RecordWriter2 Payload = new RecordWriter2();
        protected internal RecordWriter2 Request = new RecordWriter2();
        public StringHelper XmlWriter = new StringHelper();
        public XmlFieldReader XmlReader = new XmlFieldReader();
        public IMerchantSettings(object owner, object settings) : base(owner, settings) {
        }
        /// <summary>
        /// Empty hooks: logging and raw request or reply bytes are dropped here unless a subclass
        /// overrides them.
        /// </summary>
        public override void LogMessage(string message)
        {
        }
        public override void OnResponseBytes(byte[] data)
        {
        }
        public override void OnRequestBytes(byte[] data)
        {
        }
        public string GetAppId()
        {
            return this.AppId.S();
        }
        public int GetClientTimeout()
        {
            return this.clientTimeout;
        }
        public string GetDeviceId()
        {
            return this.DeviceId.S();
        }
        public bool IsDebugTrace()
        {
            return this.debugTrace;
        }
        public int GetPlatform()
        {
            return this.platform;
        }
        public string GetMerchantNumber()
        {
            return this.MerchantNumber.S();
        }
        public string GetTerminalId()
        {
            return this.MerchantTerminal.S();
        }
        public string GetServiceId()
        {
            return this.ServiceIdBuffer.S();
        }
        public string GetGroupId()
        {
            return this.GroupIdBuffer.S();
        }
        public string GetReturnStatus()
        {
            return this.ReturnStatus.S();
        }
        public string GetReturnCode()
        {
            return this.ReturnCode.S();
        }
        public string GetStatusValue()
        {
            return this.ReturnStatus.S();
        }
        /// <summary>
        /// Returns an empty string in this class, so ValidateRequiredFields rejects every request
        /// unless a subclass overrides this.
        /// </summary>
        public virtual string GetClientRef()
        {
            return "";
        }
        /// <summary>
        /// Keeps a local copy for the ClientTimeout header attribute and also forwards the value to
        /// the base connection.
        /// </summary>
        public override void SetTimeout(int timeout)
        {
            this.clientTimeout = timeout;
            base.SetTimeout(timeout);
        }
        public int SetAppId(string value)
        {
            return this.AppId.g(value);
        }
        /// <summary>
        /// Used by the ClientTimeout setting. Unlike SetTimeout, it changes only the header value
        /// and does not forward the value to the base class.
        /// </summary>
        public int ApplyClientTimeout(int timeout)
        {
            this.clientTimeout = timeout;
            return 0;
        }
        public int SetDeviceId(string value)
        {
            return this.DeviceId.g(value);
        }
        /// <summary>
        /// Stores the platform and sets its matching ServiceId, replacing any ServiceId set
        /// earlier.
        /// </summary>
        public virtual int SetPlatform(int value)
        {
            // Any value outside 0 to 3 throws 503 before anything is stored, so the platform and
            // ServiceId stay unchanged.
            if (value != 0 && value != 1 && value != 2 && value != 3)
            {
                throw new EngineException(503, "Invalid FDMSPlatform");
            }
            this.platform = value;
            // Mapping: 2 gives "111", 1 gives "116", 3 gives "160", and 0 falls through to "104".
            // For example, SetPlatform(1) leaves ServiceIdBuffer holding "116".
            if (value == 2)
            {
                this.SetServiceId("111");
            }
            else
            {
                if (value == 1)
                {
                    this.SetServiceId("116");
                }
                else
                {
                    if (value == 3)
                    {
                        this.SetServiceId("160");
                    }
                    else
                    {
                        this.SetServiceId("104");
                    }
                }
            }
            return 0;
        }
        public virtual int SetMerchantNumber(string value)
        {
            return this.MerchantNumber.g(value);
        }
        public int SetTerminalId(string value)
        {
            return this.MerchantTerminal.g(value);
        }
        public int SetServiceId(string value)
        {
            return this.ServiceIdBuffer.g(value);
        }
        public int SetGroupId(string value)
        {
            return this.GroupIdBuffer.g(value);
        }
        /// <summary>
        /// Clears the encoding and trace flags, the AppId and the last status and return code.
        /// Merchant number, terminal, device and service IDs are kept.
        /// </summary>
        public virtual int ResetState()
        {
            this.UseBase64 = false;
            this.debugTrace = false;
            this.SetAppId("");
            this.ReturnStatus.q();
            this.ReturnCode.q();
            this.ru(true);
            return 0;
        }
        /// <summary>
        /// Reads or writes one named setting. A read returns the current value as text, a write
        /// stores the value and returns "", and unknown names go to the base class.
        /// </summary>
        protected internal override string ReadSetting(FieldReader setting)
        {
            if (setting.c("B64Payloads"))
            {
                if (!setting.y())
                {
                    UseBase64 = setting.I();
                }
                else
                {
                    return (UseBase64 ? "True" : "False");
                }
            }
            else
            {
                if (setting.c("ClientTimeout"))
                {
                    if (!setting.y())
                    {
                        // This path sets the header timeout only, through ApplyClientTimeout, and
                        // leaves the base connection timeout unchanged.
                        this.ApplyClientTimeout(setting.Q());
                    }
                    else
                    {
                        return "" + this.GetClientTimeout();
                    }
                }
                else
                {
                    if (setting.c("DebugTrace"))
                    {
                        if (!setting.y())
                        {
                            debugTrace = setting.I();
                        }
                        else
                        {
                            return (debugTrace ? "True" : "False");
                        }
                    }
                    else
                    {
                        if (setting.c("ServiceId"))
                        {
                            if (!setting.y())
                            {
                                this.SetServiceId(setting.c());
                            }
                            else
                            {
                                return this.GetServiceId();
                            }
                        }
                        else
                        {
                            // The Firewall* names read and write the shared FirewallSettings
                            // object rather than fields of this instance.
                            if (setting.c("FirewallAutoDetect"))
                            {
                                if (setting.y())
                                {
                                    return (FirewallSettings.I() ? "True" : "False");
                                }
                                FirewallSettings.y(setting.I());
                            }
                            else
                            {
                                if (setting.c("FirewallHost"))
                                {
                                    if (setting.y())
                                    {
                                        return FirewallSettings.B();
                                    }
                                    FirewallSettings.O(setting.c());
                                }
                                else
                                {
                                    if (setting.c("FirewallPort"))
                                    {
                                        if (setting.y())
                                        {
                                            return "" + FirewallSettings.t();
                                        }
                                        FirewallSettings.p(setting.Q());
                                    }
                                    else
                                    {
                                        if (setting.c("FirewallType"))
                                        {
                                            if (setting.y())
                                            {
                                                return "" + FirewallSettings.S();
                                            }
                                            FirewallSettings.M(setting.Q());
                                        }
                                        else
                                        {
                                            if (setting.c("FirewallUser"))
                                            {
                                                if (setting.y())
                                                {
                                                    return FirewallSettings.l();
                                                }
                                                FirewallSettings.Q(setting.c());
                                            }
                                            else
                                            {
                                                if (setting.c("FirewallPassword"))
                                                {
                                                    if (setting.y())
                                                    {
                                                        return FirewallSettings.r();
                                                    }
                                                    FirewallSettings.D(setting.c());
                                                }
                                                else
                                                {
                                                    // Only names not matched above reach the base
                                                    // handler; every matched write ends at the return ""
                                                    // below.
                                                    return base.ReadSetting(setting);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return "";
        }
        public void SendBuffer(TextBuffer buffer)
        {
            this.rf(buffer.B());
        }
        public string GetResponseText()
        {
            return KeyEncoding.kH(this.Lt());
        }
        /// <summary>
        /// UseBase64 decides how the payload is encoded. The Payload element written later must
        /// carry the matching Encoding attribute.
        /// </summary>
        protected internal virtual int PrepareRequest(RecordWriter2 record)
        {
            // A temporary RecordWriter2 is filled from record, then record is refilled from it.
            // The encoded form therefore replaces the original in the same object that callers
            // later read.
            if (this.UseBase64)
            {
                RecordWriter2 encoded = new RecordWriter2();
                encoded.KZ(record);
                record.y();
                record.M(encoded.h(), encoded.J());
            }
            else
            {
                // Without base64, the payload is passed through XmlWriter in place.
                this.EncodeRecord(record);
            }
            return 0;
        }
        private int EncodeRecord(RecordWriter2 record)
        {
            return this.XmlWriter.u(record);
        }
        protected internal virtual int ParseResponse(RecordWriter2 record)
        {
            return this.XmlWriter.X(record);
        }
        /// <summary>
        /// Copies text into output, sending each run between '&amp;' and ';' to DecodeEntity
        /// instead. For example, "a&amp;lt;b" becomes "a&lt;b".
        /// </summary>
        public int DecodeEntities(string text, TextBuffer output)
        {
            TextBuffer target = null;
            TextBuffer entity = new TextBuffer();
            target = output;
            for (int index = 0; index < base.D(text); index++)
            {
                char current = text[index];
                // '&' sends the following characters to the entity buffer rather than to output.
                if (current == '&')
                {
                    target = entity;
                }
                else
                {
                    // ';' switches back to output and replaces the collected name with its decoded
                    // text.
                    if (current == ';')
                    {
                        target = output;
                        this.DecodeEntity(entity, output);
                    }
                    else
                    {
                        target.D(current);
                    }
                }
            }
            // An '&' with no closing ';' leaves its name in entity; it is written back with its
            // '&', so "a&b" stays "a&b".
            if (entity.v() > 0)
            {
                output.D('&');
                output.f(entity.S());
            }
            return 0;
        }
        /// <summary>
        /// Known names (quot, amp, lt, gt, apos) become their single characters. Any other name is
        /// written back unchanged as "&amp;name;", so unknown entities survive.
        /// </summary>
        public int DecodeEntity(TextBuffer entity, TextBuffer output)
        {
            if (entity.c("quot"))
            {
                output.D('"');
            }
            else
            {
                if (entity.c("amp"))
                {
                    output.D('&');
                }
                else
                {
                    if (entity.c("lt"))
                    {
                        output.D('<');
                    }
                    else
                    {
                        if (entity.c("gt"))
                        {
                            output.D('>');
                        }
                        else
                        {
                            if (entity.c("apos"))
                            {
                                output.D('\'');
                            }
                            else
                            {
                                output.D('&');
                                output.f(entity.S());
                                output.D(';');
                            }
                        }
                    }
                }
            }
            entity.q();
            return 0;
        }
        /// <summary>
        /// Sets the target URL and performs the send while holding pk, so concurrent sends on this
        /// object do not interleave.
        /// </summary>
        public int SendLocked(string url)
        {
            lock (pk)
            {
                this.SetUrl(url);
                this.rs(2);
                FC(false);
            }
            return 0;
        }
        /// <summary>
        /// Sends the already buffered packet, captures whatever the host returned, then parses it
        /// for the given session type.
        /// </summary>
        public int Post(int sessionType)
        {
            TextBuffer message = new TextBuffer();
            message.g("Posting data to ");
            message.f(GetUrl());
            this.LogMessage(message.S());
            // The same lock that SendLocked takes. A thread may re-enter a lock it already holds,
            // so the nested acquire inside SendLocked does not block.
            lock (pk)
            {
                try
                {
                    this.SendLocked(GetUrl());
                }
                finally {
                    // Runs even when the send throws, so Response reflects the host's reply,
                    // possibly empty, before the exception propagates. Parsing below is then
                    // skipped.
                    this.Response.h(this.GetResponseText());
                    if (this.Response.J() > 0)
                    {
                        this.LogMessage("Response received from host.");
                    }
                    else
                    {
                        this.LogMessage("No response received from host.");
                    }
                    if (this.IsDebugTrace())
                    {
                        this.LogMessage(this.Response.c());
                    }
                }
            }
            // Reached only after a send that did not throw.
            return this.ParseSessionResponse(sessionType);
        }
        /// <summary>
        /// Sends one stand-alone transaction: it encodes the payload, wraps it in a Transaction
        /// element under the shared header, posts it and parses the TransactionResponse.
        /// </summary>
        public int SendTransaction(string data, int length)
        {
            // Clears Request and Payload so nothing from a previous call leaks into this packet or
            // into the reply payload.
            this.Request.y();
            this.Payload.y();
            this.Request.E(data, length);
            this.PrepareRequest(this.Request);
            TextBuffer packet = new TextBuffer();
            this.XmlWriter.O(true);
            this.LogMessage("Building Transaction packet.");
            // The header leaves the Request element open; the closing tag is written after the
            // Transaction element below.
            this.BuildXmlHeader(packet, "'http://www.datawire.net/xmldtd/dwxmlapi3.dtd'");
            packet.f("<Transaction>\n");
            this.XmlWriter.p(packet, "ServiceID", this.GetServiceId());
            packet.f("<Payload");
            // The attribute must match the encoding that PrepareRequest applied, or the host will
            // misread the payload.
            if (this.UseBase64)
            {
                packet.f(" Encoding='base64'");
            }
            packet.D('>');
            packet.x(this.Request.h(), this.Request.J());
            packet.f("</Payload>\n");
            packet.f("</Transaction>\n</Request>");
            this.LogMessage("Sending Payload Transaction");
            if (this.IsDebugTrace())
            {
                this.LogMessage(packet.S());
            }
            this.OnRequestBytes(packet.B());
            this.SendBuffer(packet);
            TextBuffer postMessage = new TextBuffer();
            postMessage.g("Posting data to ");
            postMessage.f(this.GetUrl());
            this.LogMessage(postMessage.S());
            // On failure, the reply text is logged in trace mode and the raw bytes still go to
            // OnResponseBytes before the exception is rethrown.
            try
            {
                this.SendLocked(this.GetUrl());
            }
            catch (EngineException ex)
            {
                if (this.debugTrace && base.D(this.GetResponseText()) > 0)
                {
                    this.LogMessage("Error received from server.");
                    this.LogMessage(this.GetResponseText());
                }
                this.OnResponseBytes(this.Lt());
                throw ex;
            }
            this.LogMessage("Response received from server.");
            // Response is filled only on success here, unlike Post, which captures it in a finally
            // block.
            this.Response.h(this.GetResponseText());
            if (this.IsDebugTrace())
            {
                this.LogMessage(this.Response.c());
            }
            this.OnResponseBytes(this.Lt());
            // Throws 530 or 531 if the status or return code is not acceptable, so a return of 0
            // means the host accepted the transaction.
            return this.ParseTransactionResponse();
        }
        /// <summary>
        /// Builds one step of a session. Type 0 starts it and fetches the SessionContext, type 1
        /// carries a payload inside it, and type 2 ends it. Calls must follow that order, because
        /// types 1 and 2 need the context that a type 0 reply stores.
        /// </summary>
        public int SendSessionTransaction(string data, int length, int sessionType)
        {
            TextBuffer packet = new TextBuffer();
            this.Request.y();
            this.Payload.y();
            this.XmlWriter.O(true);
            this.Request.E(data, length);
            this.PrepareRequest(this.Request);
            this.BuildXmlHeader(packet, "'http://www.datawire.net/xmldtd/dwxmlapi3.dtd'");
            switch (sessionType)
            {
                case 0:
                    this.LogMessage("Building Initiate Session request");
                    // Starting a session drops any previous context, so an earlier session cannot
                    // be continued after a new initiate.
                    this.SessionContext.q();
                    packet.f("<InitiateSession>\n");
                    this.XmlWriter.p(packet, "ServiceID", this.GetServiceId());
                    break;
                case 1:
                    this.LogMessage("Building Session Payload transaction.");
                    // No context means no successful initiate has happened yet, so the packet is
                    // refused with 552 before it is sent.
                    if (this.SessionContext.v() == 0)
                    {
                        throw new EngineException(552, "Cannot send settlement record without a Session Context.");
                    }
                    // A session transaction must carry data. Initiate and terminate may be empty,
                    // since the Payload element below is optional.
                    if (length == 0)
                    {
                        throw new EngineException(553, "Cannot send empty payload in session transaction.");
                    }
                    packet.f("<SessionTransaction>\n");
                    this.XmlWriter.X(packet, "SessionContext", this.SessionContext);
                    break;
                case 2:
                    this.LogMessage("Building Terminate Session request.");
                    if (this.SessionContext.v() == 0)
                    {
                        throw new EngineException(552, "Cannot send session transaction without a context.");
                    }
                    packet.f("<TerminateSession>\n");
                    this.XmlWriter.X(packet, "SessionContext", this.SessionContext);
                    break;
                default:
                    throw new EngineException(508, "Invalid session type.");
            }
            // With length 0, no Payload element is written at all. For example, an empty initiate
            // request contains only ServiceID.
            if (length > 0)
            {
                packet.f("<Payload");
                if (this.UseBase64)
                {
                    packet.f(" Encoding='base64'");
                }
                packet.D('>');
                packet.x(this.Request.h(), this.Request.J());
                packet.f("</Payload>\n");
            }
            // Closes the element opened in the first switch; both switches must list the same
            // session types.
            switch (sessionType)
            {
                case 0:
                    packet.f("</InitiateSession>\n");
                    break;
                case 1:
                    packet.f("</SessionTransaction>\n");
                    break;
                case 2:
                    packet.f("</TerminateSession>\n");
                    break;
                default:
                    throw new EngineException(508, "Invalid session type.");
            }
            // Closes the Request element that BuildXmlHeader left open.
            packet.f("</Request>");
            this.LogMessage("Sending Session Transaction");
            if (this.IsDebugTrace())
            {
                this.LogMessage(packet.S());
            }
            this.SendBuffer(packet);
            // Post sends, captures the reply and dispatches to ParseSessionResponse with the same
            // session type.
            return this.Post(sessionType);
        }
        /// <summary>
        /// Takes the ReturnCode and Payload from the TransactionResponse element, decodes the
        /// payload, then checks status and return code. Any EngineException from the status check
        /// becomes error 530.
        /// </summary>
        public virtual int ParseTransactionResponse()
        {
            XmlDocumentReader document = new XmlDocumentReader(null, new object());
            document.p(true);
            document.g(this.Response.c());
            this.ReturnCode.g(this.XmlReader.B(document, "/Response/TransactionResponse/ReturnCode"));
            this.Payload.h(this.XmlReader.B(document, "/Response/TransactionResponse/Payload"));
            // The decoding mirrors PrepareRequest: base64 when UseBase64 is set, otherwise
            // XmlWriter decoding.
            if (this.UseBase64)
            {
                this.Payload.M();
            }
            else
            {
                this.ParseResponse(this.Payload);
            }
            // The hook sees the decoded payload before the status and return code are checked, so
            // it runs even for replies that are then rejected.
            this.OnTransactionResult(this.Payload.c());
            try
            {
                this.ValidateResponse(document);
            }
            catch (EngineException ex)
            {
                TextBuffer message = new TextBuffer();
                message.g(ex.GetDescription());
                throw new EngineException(530, message.S());
            }
            // Only "000" counts as success. Any other code throws 531 with the text from
            // GetErrorMessage.
            if (!this.ReturnCode.c("000"))
            {
                throw new EngineException(531, this.GetErrorMessage(this.ReturnCode.h()));
            }
            return 0;
        }
        /// <summary>
        /// Checks the reply for one session step. It rejects empty replies and bad status, requires
        /// ReturnCode "000", and reads the payload from the element that matches the step.
        /// </summary>
        private int ParseSessionResponse(int sessionType)
        {
            // An empty reply throws 520 here, so the XML parse below never runs on empty input.
            if (this.Response.J() == 0)
            {
                throw new EngineException(520, "Empty response returned from host.");
            }
            XmlDocumentReader document = new XmlDocumentReader(null, new object());
            document.p(true);
            document.g(this.Response.c());
            // Status is checked before the return code, so a non-OK status raises 530 even when a
            // return code is present.
            this.ValidateResponse(document);
            switch (sessionType)
            {
                case 0:
                    this.ReturnCode.g(this.XmlReader.B(document, "/Response/InitiateSessionResponse/ReturnCode"));
                    if (!this.ReturnCode.c("000"))
                    {
                        throw new EngineException(531, this.GetErrorMessage(this.ReturnCode.h()));
                    }
                    // Only the initiate reply supplies the SessionContext that later session calls
                    // need.
                    this.XmlReader.l(document, "/Response/InitiateSessionResponse/SessionContext", this.SessionContext);
                    this.Payload.h(this.XmlReader.B(document, "/Response/InitiateSessionResponse/Payload"));
                    break;
                case 1:
                    this.ReturnCode.g(this.XmlReader.B(document, "/Response/SessionTransactionResponse/ReturnCode"));
                    if (!this.ReturnCode.c("000"))
                    {
                        throw new EngineException(531, this.GetErrorMessage(this.ReturnCode.h()));
                    }
                    this.Payload.h(this.XmlReader.B(document, "/Response/SessionTransactionResponse/Payload"));
                    break;
                case 2:
                    this.ReturnCode.g(this.XmlReader.B(document, "/Response/TerminateSessionResponse/ReturnCode"));
                    if (!this.ReturnCode.c("000"))
                    {
                        throw new EngineException(531, this.GetErrorMessage(this.ReturnCode.h()));
                    }
                    this.Payload.h(this.XmlReader.B(document, "/Response/TerminateSessionResponse/Payload"));
                    break;
                default:
                    throw new EngineException(508, "Invalid session type.");
            }
            // An empty reply payload is left as it is rather than decoded.
            if (this.Payload.J() > 0)
            {
                if (this.UseBase64)
                {
                    this.Payload.M();
                }
                else
                {
                    this.ParseResponse(this.Payload);
                }
            }
            return 0;
        }
        /// <summary>
        /// Empty hook: subclasses can override it to act on each transaction reply payload.
        /// </summary>
        public virtual int OnTransactionResult(string payload)
        {
            return 0;
        }
        /// <summary>
        /// Requires a Status element and a StatusCode value. Accepts "OK" or "Retry" and throws 530
        /// for any other status, so callers must tell a retry apart themselves from ReturnStatus.
        /// </summary>
        public int ValidateResponse(XmlDocumentReader document)
        {
            // A missing Status element becomes the more specific error 529.
            try
            {
                document.bN("/Response/Status");
            }
            catch (EngineException)
            {
                {
                    throw new EngineException(529, "No Status returned in the response.");
                }
            }
            if ((object)document.W(0) == null || this.CompareText(document.W(0), "StatusCode") != 0)
            {
                throw new EngineException(529, "No StatusCode attribute returned in Status tag.");
            }
            this.ReturnStatus.g(document.Q(0));
            // "Retry" is accepted here, so the caller goes on to the return-code check rather than
            // stopping at the status.
            if (this.ReturnStatus.l("OK") || this.ReturnStatus.l("Retry"))
            {
                return 0;
            }
            // The error text quotes the status and appends the server's message with XML entities
            // decoded. For example, 'Failed' StatusCode returned by server: a<b.
            TextBuffer message = new TextBuffer();
            message.g("'");
            message.f(this.ReturnStatus.S());
            message.f("' StatusCode returned by server: ");
            this.DecodeEntities(document.kw(), message);
            throw new EngineException(530, message.S());
        }
        /// <summary>
        /// Maps a numeric return code to readable text. Zero gives an empty string, and any code
        /// not listed gives a generic message.
        /// </summary>
        public string GetErrorMessage(int code)
        {
            switch (code)
            {
                case 0:
                    return "";
                case 200:
                    return "Host Busy. The processor's Host is busy and is currently unable to service this request.";
                case 201:
                    return "The processor's Host is currently unavailable.";
                case 202:
                    return "Host Connect Error. Could not connect to the processor's Host.";
                case 203:
                    return "Host Drop. The processor's Host disconnected during the transaction before sending a response.";
                case 204:
                    return "An error was encountered while communicating with the processor's Host.";
                case 205:
                    return "No response from the processor's Host.";
                case 206:
                    return "Host Send Error. An error was encountered when sending the request to the processor and the Host daemon cannot continue sending packets to the processor because the connection is broken.";
                case 405:
                    return "Vxn Timeout. The request could not be processed.";
                case 505:
                    return "Network Error. The request could not be processed.";
                case 6:
                    return "Session Timeout.";
            }
            return "Unknown Datawire Return Code.";
        }
        /// <summary>
        /// Starts every request: it writes the XML declaration, the DOCTYPE naming the given DTD,
        /// an open Request element with Version 3 and the ClientTimeout, and the ReqClientID block.
        /// The Request element is left open for the caller.
        /// </summary>
        public virtual int BuildXmlHeader(TextBuffer header, string dtd)
        {
            this.rv("");
            this.rN("text/xml");
            header.g("<?xml version='1.0' encoding='UTF-8'?>\n");
            header.f("<!DOCTYPE Request PUBLIC '-//Datawire Communication Networks/NC//TDT VXN XML Version 3.0//EN' ");
            header.f(dtd);
            header.f(">\n");
            header.f("<Request Version='3' ClientTimeout='");
            header.y(this.GetClientTimeout());
            header.f("'>\n");
            header.f("<ReqClientID>\n");
            TextBuffer auth = new TextBuffer();
            // The Auth value is built from the group ID (only on platform 3), the merchant number,
            // '|' and the terminal ID. For example, merchant "123" with terminal "45" gives
            // "123|45", and with platform 3 and group "G" gives "G123|45"; no separator follows
            // the group.
            if (this.GetPlatform() == 3)
            {
                auth.g(this.GetGroupId());
            }
            auth.f(this.GetMerchantNumber());
            auth.D('|');
            auth.f(this.GetTerminalId());
            this.XmlWriter.p(header, "DID", this.GetDeviceId());
            this.XmlWriter.p(header, "App", this.GetAppId());
            this.XmlWriter.X(header, "Auth", auth);
            this.XmlWriter.p(header, "ClientRef", this.GetClientRef());
            header.f("</ReqClientID>\n");
            return 0;
        }
        /// <summary>
        /// Empty hook that returns 0; subclasses can override it.
        /// </summary>
        protected internal virtual int OnBeforeSend()
        {
            return 0;
        }
        /// <summary>
        /// Checks that each field needed by the header is present and throws 593 naming the first
        /// one missing. The checks run in the order shown.
        /// </summary>
        public virtual int ValidateRequiredFields()
        {
            if (this.MerchantNumber.c(""))
            {
                throw new EngineException(593, "You must specify a MerchantNumber (MID).");
            }
            if (this.MerchantTerminal.c(""))
            {
                throw new EngineException(593, "You must specify a MerchantTerminalId (TID).");
            }
            if (this.ServiceIdBuffer.c(""))
            {
                throw new EngineException(593, "You must specify a ServiceId.");
            }
            // Depends on GetClientRef, which is empty in this class, so this check fails unless a
            // subclass supplies a reference.
            if (base.D(this.GetClientRef()) == 0)
            {
                throw new EngineException(593, "You must specify a unique TransactionNumber (ClientRef).");
            }
            // GroupId is required only on platform 3, the only platform whose Auth value includes
            // it.
            if (this.GetPlatform() == 3 && this.GroupIdBuffer.c(""))
            {
                throw new EngineException(593, "You must specify a GroupId.");
            }
            return 0;
        }
    }
}
