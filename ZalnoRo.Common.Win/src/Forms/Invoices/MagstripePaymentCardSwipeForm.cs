/*
 * Shows a topmost swipe prompt whose key presses go to a MagstripeKeyReader, then waits for one of
 * the reader's three card events. A successful scan stores the parsed card in Card and closes the
 * form. A failed scan or a track error makes the form taller so the status label below the
 * progress panel shows the reason. Before the first key of a swipe, C, D, G and B send clipboard
 * text or sample data straight to the reader.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZalnoRo.CreditCard;
using ZalnoRo.CreditCard.Magstripe;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashForm;
using DevExpress.XtraWaitForm;

namespace ZalnoRo.Common.Win.Forms.Invoices;

/// <summary>
/// Credit card magstripe swipe form.
/// </summary>
public class MagstripePaymentCardSwipeForm : SplashFormBase {

	#region Properties - Structures/Classes

	/// <summary>
	/// Magstripe key reader
	/// </summary>
	private readonly MagstripeKeyReader keyReader;

	public PaymentCard Card { get; private set; }

	private IContainer components;
	private LabelControl labelStatus;
	private ProgressPanel progressPanel1;

	#endregion

	#region Properties - Units/Variables

	/// <summary>
	/// Set to true at the end of every KeyDown and cleared by each reader event, so the letter
	/// shortcuts work only as the first key after a result.
	/// </summary>
	bool started = false;

	#endregion

	#region Methods - Constructor/Destructor

	/// <summary>
	/// Default constructor to initialize the components.
	/// </summary>
	public MagstripePaymentCardSwipeForm() {
		keyReader = new MagstripeKeyReader();
		InitializeComponent();
		// KeyPress sends each typed character to the reader, which raises one of these handlers.
		this.keyReader.CardScanSuccessful += this.keyReader_CardScanSuccessful;
		this.keyReader.CardScanFailed += this.keyReader_CardScanFailed;
		this.keyReader.CardScanTrackError += this.keyReader_CardScanTrackError;
		KeyPress += keyReader.KeyPress;
	}

	/// <summary>
	/// Destructor to uninitiailze the components.
	/// </summary>
	~MagstripePaymentCardSwipeForm() {
		keyReader.Dispose();
	}

	#endregion

	#region Methods - Functionality

	public void SetCaption(string caption) {
		this.progressPanel1.Caption = caption;
	}

	public void SetDescription(string description) {
		this.progressPanel1.Description = description;
	}

	/// <summary>
	/// Processes track error event of the magstripe card.
	/// </summary>
	/// <param name="sender">CardScanTrackError event.</param>
	/// <param name="e">Track error specific details.</param>
	private void keyReader_CardScanTrackError(object sender, CreditCardTrackErrorEventArgs e) {
		// A height of 140 shows labelStatus, which sits at y=88, below the 76-pixel client area
		// the form starts with.
		this.Height = 140;
		this.labelStatus.Text = "One or more tracks are damaged on the card.";
		started = false;
	}

	/// <summary>
	/// Processes scan failed event of the magstripe card.
	/// </summary>
	/// <param name="sender">CardScanFailed event.</param>
	/// <param name="e">Scan fail process details.</param>
	private void keyReader_CardScanFailed(object sender, CreditCardMagstripeFailedEventArgs e) {
		// Null data or data of length 1 returns early, so the form size, the label and started
		// stay unchanged.
		if (e.Data == null || (e.Data != null && e.Data.Length == 1))
			return;
		this.Height = 140;
		this.labelStatus.Text = string.Format("{0}: {1}", e.Reason, e.Message);
		started = false;
	}

	/// <summary>
	/// Processes the magstripe card data swipe successful operation.
	/// </summary>
	/// <param name="sender">CardScanSuccessful event.</param>
	/// <param name="e">Card data.</param>
	private void keyReader_CardScanSuccessful(object sender, CreditCardMagstripeSuccesfulEventArgs e) {
		// Card is set before Close so the caller can read it after the dialog returns.
		Card = e.CreditCard;
		this.Close();
		started = false;
	}

	private void CreditCardSwipeForm_KeyDown(object sender, KeyEventArgs e) {
		if (e.KeyData == Keys.Escape) {
			e.Handled = true;
			// Setting DialogResult closes a modally shown form, and Card stays as it was.
			this.DialogResult = DialogResult.Cancel;
		}

		if (!started) {
			if (e.KeyData == Keys.C) {
				e.Handled = true;
				var clipboard = Clipboard.GetText();
				keyReader.ProcessRawData(clipboard);
			}
			if (e.KeyData == Keys.D) {
				e.Handled = true;
				var demo = Constants.CREDITCARD_MAGSTRIPE_DEMO;
				keyReader.ProcessRawData(demo);
			}
			if (e.KeyData == Keys.G) {
				e.Handled = true;
				var demo = Constants.GIFTCARD_MAGSTRIPE_DEMO;
				keyReader.ProcessRawData(demo);
			}
			if (e.KeyData == Keys.B) {
				e.Handled = true;
				var demo = Constants.GIFTCARD_BARCODE_DEMO;
				keyReader.ProcessRawData(demo);
			}
		}

		started = true;
	}

	#endregion

	#region Methods - Designer

	protected override void Dispose(bool disposing) {
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// KeyDown is wired on both the panel and the form, so the handler runs for keys that reach
	/// either of them.
	/// </summary>
	private void InitializeComponent() {
		this.labelStatus = new LabelControl();
		this.progressPanel1 = new ProgressPanel();
		this.SuspendLayout();
		// 
		// labelStatus
		// 
		this.labelStatus.Location = new Point(12, 88);
		this.labelStatus.Name = "labelStatus";
		this.labelStatus.Size = new Size(56, 13);
		this.labelStatus.TabIndex = 7;
		this.labelStatus.Text = "StatusLabel";
		// 
		// progressPanel1
		// 
		this.progressPanel1.Appearance.BackColor = Color.Transparent;
		this.progressPanel1.Appearance.Options.UseBackColor = true;
		this.progressPanel1.AppearanceCaption.Font = new Font("Microsoft Sans Serif", 12F);
		this.progressPanel1.AppearanceCaption.Options.UseFont = true;
		this.progressPanel1.AppearanceDescription.Font = new Font("Microsoft Sans Serif", 8.25F);
		this.progressPanel1.AppearanceDescription.Options.UseFont = true;
		this.progressPanel1.BarAnimationElementThickness = 2;
		this.progressPanel1.Caption = "Swipe card";
		this.progressPanel1.Description = "Press ESC to cancel";
		this.progressPanel1.Location = new Point(12, 6);
		this.progressPanel1.Name = "progressPanel1";
		this.progressPanel1.Size = new Size(340, 65);
		this.progressPanel1.TabIndex = 8;
		this.progressPanel1.Text = "progressPanel1";
		this.progressPanel1.KeyDown += this.CreditCardSwipeForm_KeyDown;
		// 
		// MagstripePaymentCardSwipeForm
		// 
		this.AutoScaleDimensions = new SizeF(96F, 96F);
		this.AutoScaleMode = AutoScaleMode.Dpi;
		this.ClientSize = new Size(364, 76);
		this.Controls.Add(this.progressPanel1);
		this.Controls.Add(this.labelStatus);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "MagneticStripePaymentCardSwipeForm";
		this.ShowIcon = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.TopMost = true;
		this.KeyDown += this.CreditCardSwipeForm_KeyDown;
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion
}
