/*
 * Presents a dialog for choosing a certificate or key from the system store, the user store, a PFX
 * file, PEM or PPK key files, a public key or certificate, or an SSH public key, each on its own
 * tab. The form hands itself to a StoreManager and receives results through the IImportListener
 * callbacks: store names collect in storeNames and certificates in entries, and LoadStores and
 * ListCertificates copy those buffers into combo boxes and list views, then empty them. Whatever
 * the user picks, or whatever ShowEntry restores from a saved CertificateData, lands in the
 * selected field, which SelectedEntry returns and which goes together with enabling OK and Clear.
 * In private-key mode the two public key tabs are removed and certificates reported without a
 * private key are dropped. Calls into StoreManager keep an order, with k given the store type
 * before stores are listed or opened.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
namespace PaymentGateway {
    /// <summary>
    /// Passes itself to StoreManager twice in the constructor, so the IImportListener methods below
    /// are where listing results come back into this form.
    /// </summary>
    internal class CertificateSelectorForm : Form, IImportListener {
        protected CheckBox ShowPasswordCheckBox;
        protected Button CancelDialogButton;
        protected Button OkButton;
        protected Button ClearButton;
        protected TabControl MainTabs;
        protected TabPage SystemStoreTab;
        protected TabPage UserStoreTab;
        protected TabPage PfxFileTab;
        protected TabPage PemFileTab;
        protected TabPage PpkFileTab;
        protected TabPage PublicKeyTab;
        protected TabPage SshPublicKeyTab;
        protected GroupBox SystemStoreGroup;
        protected GroupBox SystemCertificatesGroup;
        protected ComboBox SystemStoreComboBox;
        protected ListView SystemCertificatesList;
        protected ColumnHeader SystemIssuedToHeader;
        protected ColumnHeader SystemIssuedByHeader;
        protected ColumnHeader SystemExpirationHeader;
        protected GroupBox UserCertificatesGroup;
        protected ListView UserCertificatesList;
        protected ColumnHeader UserIssuedToHeader;
        protected ColumnHeader UserIssuedByHeader;
        protected ColumnHeader UserExpirationHeader;
        protected GroupBox UserStoreGroup;
        protected ComboBox UserStoreComboBox;
        protected GroupBox UserAccountGroup;
        protected GroupBox PfxCertificatesGroup;
        protected ListView PfxCertificatesList;
        protected ColumnHeader PfxIssuedToHeader;
        protected ColumnHeader PfxIssuedByHeader;
        protected ColumnHeader PfxExpirationHeader;
        protected GroupBox PfxFileGroup;
        protected Button PfxOpenButton;
        protected GroupBox PemKeyGroup;
        protected TextBox PemKeyTextBox;
        protected GroupBox PpkKeyGroup;
        protected TextBox PpkKeyTextBox;
        protected TextBox PfxPathTextBox;
        protected GroupBox PublicKeyDataGroup;
        protected TextBox PublicKeyDataTextBox;
        protected GroupBox PublicKeyGroup;
        protected Button PublicKeyOpenButton;
        protected Button PublicKeyBrowseButton;
        protected TextBox PublicKeyPathTextBox;
        protected OpenFileDialog OpenKeyFileDialog;
        protected Label CurrentUserLabel;
        protected Button ChangeUserButton;
        protected Label PfxPasswordLabel;
        protected TextBox PfxPasswordTextBox;
        protected Label PfxLocationLabel;
        protected GroupBox PemFileGroup;
        protected Label PemPasswordLabel;
        protected TextBox PemPasswordTextBox;
        protected Label PemLocationLabel;
        protected Button PemOpenButton;
        protected TextBox PemPathTextBox;
        protected Button PemBrowseButton;
        protected GroupBox PpkFileGroup;
        protected Label PpkPasswordLabel;
        protected TextBox PpkPasswordTextBox;
        protected Label PpkLocationLabel;
        protected Button PpkOpenButton;
        protected TextBox PpkPathTextBox;
        protected Button PpkBrowseButton;
        protected GroupBox SshKeyDataGroup;
        protected TextBox SshKeyDataTextBox;
        protected GroupBox SshKeyGroup;
        protected Button SshOpenButton;
        protected Button SshBrowseButton;
        protected TextBox SshPathTextBox;
        /// <summary>
        /// Returned as is by Resources(), which ChangeUserClicked hands to the user change dialog.
        /// </summary>
        System.Resources.ResourceManager resourceManager;
        /// <summary>
        /// The current choice on any tab; set by list clicks, SelectCertificate and the Show
        /// methods, and null after Clear or when a key data box is emptied.
        /// </summary>
        CertificateData selected = null;
        /// <summary>
        /// Shared by FormatDate so the English month abbreviations parse no matter what culture the
        /// machine uses.
        /// </summary>
        static IFormatProvider invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>
        /// Parses text in the exact "dd-MMM-yyyy HH:mm:ss" form with the invariant culture, so
        /// month names must be English abbreviations. The result is shown as a short date in the
        /// current culture. Any other layout throws FormatException.
        /// </summary>
        private static string FormatDate(string date) {
            return DateTime.ParseExact(date, "dd-MMM-yyyy HH:mm:ss", invariantCulture).ToShortDateString();
        }
        /// <summary>
        /// The parameterless form keeps all seven tabs and accepts certificates with or without a
        /// private key.
        /// </summary>
        public CertificateSelectorForm() : this(false) {}
        StoreManager storeManager = null;
        UserImpersonation impersonation = null;
        /// <summary>
        /// Filled by the certificate callback while ListCertificates runs storeManager.E(), then
        /// emptied once copied into a list view.
        /// </summary>
        ArrayList entries = new ArrayList();
        /// <summary>
        /// Filled by the store name callback while LoadStores runs Q or N, then emptied once copied
        /// into a combo box.
        /// </summary>
        ArrayList storeNames = new ArrayList();
        bool privateKeyMode = false;
        public CertificateSelectorForm(bool privateKeysOnly) {
            privateKeyMode = privateKeysOnly;
            InitializeComponent();
            // storeManager must exist before the tab switch below, because that switch can reach
            // LoadUserStore through RefreshCurrentTab.
            storeManager = new StoreManager(this, this);
            impersonation = new UserImpersonation();
            // The tabs are removed before any tab is selected, so only the five remaining tabs are
            // ever loaded in this mode.
            if (privateKeyMode) {
                Name = "PrivateKeySelectorForm";
                Text = "Select a Private Key";
                MainTabs.TabPages.Remove(PublicKeyTab);
                MainTabs.TabPages.Remove(SshPublicKeyTab);
            }
            // Switching to the user store tab can raise SelectedIndexChanged. The explicit refresh
            // still loads the store when the tab does not change.
            MainTabs.SelectedTab = UserStoreTab;
            RefreshCurrentTab(null, null);
        }
        /// <summary>
        /// Builds the seven tabs and wires every handler; MainTabs.SelectedIndexChanged is attached
        /// after SelectedIndex is set to 0, so no refresh runs here. OK starts disabled, Enter and
        /// Esc map to OK and Cancel, and the PFX Open button is wired to BrowseClicked rather than
        /// OpenClicked.
        /// </summary>
        void InitializeComponent() {
            CancelDialogButton = new Button();
            OkButton = new Button();
            ClearButton = new Button();
            OpenKeyFileDialog = new OpenFileDialog();
            MainTabs = new TabControl();
            UserStoreTab = new TabPage();
            UserAccountGroup = new GroupBox();
            CurrentUserLabel = new Label();
            ChangeUserButton = new Button();
            UserCertificatesGroup = new GroupBox();
            UserCertificatesList = new ListView();
            UserIssuedToHeader = new ColumnHeader();
            UserIssuedByHeader = new ColumnHeader();
            UserExpirationHeader = new ColumnHeader();
            UserStoreGroup = new GroupBox();
            UserStoreComboBox = new ComboBox();
            SystemStoreTab = new TabPage();
            SystemCertificatesGroup = new GroupBox();
            SystemCertificatesList = new ListView();
            SystemIssuedToHeader = new ColumnHeader();
            SystemIssuedByHeader = new ColumnHeader();
            SystemExpirationHeader = new ColumnHeader();
            SystemStoreGroup = new GroupBox();
            SystemStoreComboBox = new ComboBox();
            PfxFileTab = new TabPage();
            PfxCertificatesGroup = new GroupBox();
            PfxCertificatesList = new ListView();
            PfxIssuedToHeader = new ColumnHeader();
            PfxIssuedByHeader = new ColumnHeader();
            PfxExpirationHeader = new ColumnHeader();
            PfxFileGroup = new GroupBox();
            ShowPasswordCheckBox = new CheckBox();
            PfxPasswordLabel = new Label();
            PfxPathTextBox = new TextBox();
            PfxPasswordTextBox = new TextBox();
            PfxOpenButton = new Button();
            PfxLocationLabel = new Label();
            PemFileTab = new TabPage();
            PemFileGroup = new GroupBox();
            PemPasswordLabel = new Label();
            PemPasswordTextBox = new TextBox();
            PemLocationLabel = new Label();
            PemOpenButton = new Button();
            PemPathTextBox = new TextBox();
            PemBrowseButton = new Button();
            PemKeyGroup = new GroupBox();
            PemKeyTextBox = new TextBox();
            PpkFileTab = new TabPage();
            PpkFileGroup = new GroupBox();
            PpkPasswordLabel = new Label();
            PpkPasswordTextBox = new TextBox();
            PpkLocationLabel = new Label();
            PpkOpenButton = new Button();
            PpkPathTextBox = new TextBox();
            PpkBrowseButton = new Button();
            PpkKeyGroup = new GroupBox();
            PpkKeyTextBox = new TextBox();
            PublicKeyTab = new TabPage();
            PublicKeyDataGroup = new GroupBox();
            PublicKeyDataTextBox = new TextBox();
            PublicKeyGroup = new GroupBox();
            PublicKeyOpenButton = new Button();
            PublicKeyPathTextBox = new TextBox();
            PublicKeyBrowseButton = new Button();
            SshPublicKeyTab = new TabPage();
            SshKeyDataGroup = new GroupBox();
            SshKeyDataTextBox = new TextBox();
            SshKeyGroup = new GroupBox();
            SshOpenButton = new Button();
            SshPathTextBox = new TextBox();
            SshBrowseButton = new Button();
            MainTabs.SuspendLayout();
            UserStoreTab.SuspendLayout();
            UserAccountGroup.SuspendLayout();
            UserCertificatesGroup.SuspendLayout();
            UserStoreGroup.SuspendLayout();
            SystemStoreTab.SuspendLayout();
            SystemCertificatesGroup.SuspendLayout();
            SystemStoreGroup.SuspendLayout();
            PfxFileTab.SuspendLayout();
            PfxCertificatesGroup.SuspendLayout();
            PfxFileGroup.SuspendLayout();
            PemFileTab.SuspendLayout();
            PemFileGroup.SuspendLayout();
            PemKeyGroup.SuspendLayout();
            PpkFileTab.SuspendLayout();
            PpkFileGroup.SuspendLayout();
            PpkKeyGroup.SuspendLayout();
            PublicKeyTab.SuspendLayout();
            PublicKeyDataGroup.SuspendLayout();
            PublicKeyGroup.SuspendLayout();
            SshPublicKeyTab.SuspendLayout();
            SshKeyDataGroup.SuspendLayout();
            SuspendLayout();
            CancelDialogButton.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            CancelDialogButton.DialogResult = DialogResult.Cancel;
            CancelDialogButton.Location = new Point(525, 334);
            CancelDialogButton.Name = "V";
            CancelDialogButton.Size = new Size(75, 23);
            CancelDialogButton.TabIndex = 6;
            CancelDialogButton.Text = "Cancel";
            OkButton.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            OkButton.DialogResult = DialogResult.OK;
            OkButton.Location = new Point(444, 334);
            OkButton.Name = "R";
            OkButton.Size = new Size(75, 23);
            OkButton.TabIndex = 5;
            OkButton.Text = "OK";
            OkButton.Enabled = false;
            ClearButton.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            ClearButton.Location = new Point(12, 334);
            ClearButton.Name = "D";
            ClearButton.Size = new Size(75, 23);
            ClearButton.TabIndex = 6;
            ClearButton.Text = "Clear";
            ClearButton.Click += ClearSelection;
            ClearButton.Enabled = false;
            MainTabs.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            MainTabs.Controls.Add(SystemStoreTab);
            MainTabs.Controls.Add(UserStoreTab);
            MainTabs.Controls.Add(PfxFileTab);
            MainTabs.Controls.Add(PemFileTab);
            MainTabs.Controls.Add(PpkFileTab);
            MainTabs.Controls.Add(PublicKeyTab);
            MainTabs.Controls.Add(SshPublicKeyTab);
            MainTabs.Location = new Point(12, 12);
            MainTabs.Name = "p";
            MainTabs.SelectedIndex = 0;
            MainTabs.Size = new Size(588, 316);
            MainTabs.TabIndex = 7;
            MainTabs.SelectedIndexChanged += RefreshCurrentTab;
            SystemStoreTab.Controls.Add(SystemCertificatesGroup);
            SystemStoreTab.Controls.Add(SystemStoreGroup);
            SystemStoreTab.Location = new Point(4, 22);
            SystemStoreTab.Name = "w";
            SystemStoreTab.Size = new Size(580, 290);
            SystemStoreTab.TabIndex = 0;
            SystemStoreTab.Text = "System Store";
            SystemCertificatesGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            SystemCertificatesGroup.Controls.Add(SystemCertificatesList);
            SystemCertificatesGroup.Location = new Point(3, 55);
            SystemCertificatesGroup.Name = "a";
            SystemCertificatesGroup.Size = new Size(574, 232);
            SystemCertificatesGroup.TabIndex = 1;
            SystemCertificatesGroup.TabStop = false;
            SystemCertificatesGroup.Text = "Certificates";
            SystemCertificatesList.AllowColumnReorder = true;
            SystemCertificatesList.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            SystemCertificatesList.Columns.AddRange(new ColumnHeader[] { SystemIssuedToHeader, SystemIssuedByHeader, SystemExpirationHeader });
            SystemCertificatesList.Location = new Point(6, 19);
            SystemCertificatesList.Name = "c";
            SystemCertificatesList.MultiSelect = false;
            SystemCertificatesList.HideSelection = false;
            SystemCertificatesList.FullRowSelect = true;
            SystemCertificatesList.Size = new Size(562, 207);
            SystemCertificatesList.TabIndex = 0;
            SystemCertificatesList.View = View.Details;
            SystemCertificatesList.Click += CertificateListClicked;
            SystemIssuedToHeader.Text = "Issued To";
            SystemIssuedToHeader.Width = 204;
            SystemIssuedByHeader.Text = "Issued By";
            SystemIssuedByHeader.Width = 204;
            SystemExpirationHeader.Text = "Expiration Date";
            SystemExpirationHeader.Width = 150;
            SystemStoreGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            SystemStoreGroup.Controls.Add(SystemStoreComboBox);
            SystemStoreGroup.Location = new Point(3, 3);
            SystemStoreGroup.Name = "x";
            SystemStoreGroup.Size = new Size(574, 46);
            SystemStoreGroup.TabIndex = 0;
            SystemStoreGroup.TabStop = false;
            SystemStoreGroup.Text = "Store";
            SystemStoreComboBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            SystemStoreComboBox.Location = new Point(6, 19);
            SystemStoreComboBox.Name = "H";
            SystemStoreComboBox.Size = new Size(562, 21);
            SystemStoreComboBox.TabIndex = 0;
            SystemStoreComboBox.SelectedIndexChanged += SystemStoreChanged;
            UserStoreTab.Controls.Add(UserAccountGroup);
            UserStoreTab.Controls.Add(UserCertificatesGroup);
            UserStoreTab.Controls.Add(UserStoreGroup);
            UserStoreTab.Location = new Point(4, 22);
            UserStoreTab.Name = "M";
            UserStoreTab.Size = new Size(580, 290);
            UserStoreTab.TabIndex = 1;
            UserStoreTab.Text = "User Store";
            UserAccountGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            UserAccountGroup.Controls.Add(CurrentUserLabel);
            UserAccountGroup.Controls.Add(ChangeUserButton);
            UserAccountGroup.Location = new Point(329, 3);
            UserAccountGroup.Name = "lj";
            UserAccountGroup.Size = new Size(248, 46);
            UserAccountGroup.TabIndex = 1;
            UserAccountGroup.TabStop = false;
            UserAccountGroup.Text = "User Account";
            CurrentUserLabel.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            CurrentUserLabel.Location = new Point(6, 22);
            CurrentUserLabel.Name = "bl";
            CurrentUserLabel.Size = new Size(155, 18);
            CurrentUserLabel.TabIndex = 0;
            CurrentUserLabel.Text = "Current User";
            ChangeUserButton.Location = new Point(167, 17);
            ChangeUserButton.Name = "bb";
            ChangeUserButton.Size = new Size(75, 23);
            ChangeUserButton.TabIndex = 1;
            ChangeUserButton.Text = "Change...";
            ChangeUserButton.Click += ChangeUserClicked;
            UserCertificatesGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            UserCertificatesGroup.Controls.Add(UserCertificatesList);
            UserCertificatesGroup.Location = new Point(3, 55);
            UserCertificatesGroup.Name = "ls";
            UserCertificatesGroup.Size = new Size(574, 232);
            UserCertificatesGroup.TabIndex = 2;
            UserCertificatesGroup.TabStop = false;
            UserCertificatesGroup.Text = "Certificates";
            UserCertificatesList.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            UserCertificatesList.Columns.AddRange(new ColumnHeader[] { UserIssuedToHeader, UserIssuedByHeader, UserExpirationHeader });
            UserCertificatesList.Location = new Point(6, 19);
            UserCertificatesList.Name = "ll";
            UserCertificatesList.MultiSelect = false;
            UserCertificatesList.HideSelection = false;
            UserCertificatesList.FullRowSelect = true;
            UserCertificatesList.Size = new Size(562, 207);
            UserCertificatesList.TabIndex = 0;
            UserCertificatesList.View = View.Details;
            UserCertificatesList.Click += CertificateListClicked;
            UserIssuedToHeader.Text = "Issued To";
            UserIssuedToHeader.Width = 204;
            UserIssuedByHeader.Text = "Issued By";
            UserIssuedByHeader.Width = 204;
            UserExpirationHeader.Text = "Expiration Date";
            UserExpirationHeader.Width = 150;
            UserStoreGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            UserStoreGroup.Controls.Add(UserStoreComboBox);
            UserStoreGroup.Location = new Point(3, 3);
            UserStoreGroup.Name = "lG";
            UserStoreGroup.Size = new Size(320, 46);
            UserStoreGroup.TabIndex = 0;
            UserStoreGroup.TabStop = false;
            UserStoreGroup.Text = "Store";
            UserStoreComboBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            UserStoreComboBox.Location = new Point(6, 19);
            UserStoreComboBox.Name = "li";
            UserStoreComboBox.Size = new Size(308, 21);
            UserStoreComboBox.TabIndex = 0;
            UserStoreComboBox.SelectedIndexChanged += UserStoreChanged;
            PfxFileTab.Controls.Add(PfxCertificatesGroup);
            PfxFileTab.Controls.Add(PfxFileGroup);
            PfxFileTab.Location = new Point(4, 22);
            PfxFileTab.Name = "e";
            PfxFileTab.Size = new Size(580, 290);
            PfxFileTab.TabIndex = 2;
            PfxFileTab.Text = "PFX File";
            PfxCertificatesGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            PfxCertificatesGroup.Controls.Add(PfxCertificatesList);
            PfxCertificatesGroup.Location = new Point(3, 83);
            PfxCertificatesGroup.Name = "lV";
            PfxCertificatesGroup.Size = new Size(574, 204);
            PfxCertificatesGroup.TabIndex = 1;
            PfxCertificatesGroup.TabStop = false;
            PfxCertificatesGroup.Text = "Certificates";
            PfxCertificatesList.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            PfxCertificatesList.Columns.AddRange(new ColumnHeader[] { PfxIssuedToHeader, PfxIssuedByHeader, PfxExpirationHeader });
            PfxCertificatesList.Location = new Point(6, 19);
            PfxCertificatesList.Name = "lR";
            PfxCertificatesList.MultiSelect = false;
            PfxCertificatesList.HideSelection = false;
            PfxCertificatesList.FullRowSelect = true;
            PfxCertificatesList.Size = new Size(562, 179);
            PfxCertificatesList.TabIndex = 0;
            PfxCertificatesList.View = View.Details;
            PfxCertificatesList.Click += CertificateListClicked;
            PfxIssuedToHeader.Text = "Issued To";
            PfxIssuedToHeader.Width = 204;
            PfxIssuedByHeader.Text = "Issued By";
            PfxIssuedByHeader.Width = 204;
            PfxExpirationHeader.Text = "Expiration Date";
            PfxExpirationHeader.Width = 150;
            PfxFileGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            PfxFileGroup.Controls.Add(ShowPasswordCheckBox);
            PfxFileGroup.Controls.Add(PfxPasswordLabel);
            PfxFileGroup.Controls.Add(PfxPathTextBox);
            PfxFileGroup.Controls.Add(PfxPasswordTextBox);
            PfxFileGroup.Controls.Add(PfxOpenButton);
            PfxFileGroup.Controls.Add(PfxLocationLabel);
            PfxFileGroup.Location = new Point(3, 3);
            PfxFileGroup.Name = "lM";
            PfxFileGroup.Size = new Size(574, 74);
            PfxFileGroup.TabIndex = 0;
            PfxFileGroup.TabStop = false;
            PfxFileGroup.Text = "PFX File";
            ShowPasswordCheckBox.AutoSize = true;
            ShowPasswordCheckBox.Location = new Point(466, 49);
            ShowPasswordCheckBox.Name = "l";
            ShowPasswordCheckBox.Size = new Size(102, 17);
            ShowPasswordCheckBox.TabIndex = 5;
            ShowPasswordCheckBox.Text = "Show Password";
            ShowPasswordCheckBox.UseVisualStyleBackColor = true;
            ShowPasswordCheckBox.CheckedChanged += ShowPasswordChanged;
            PfxPasswordLabel.Location = new Point(6, 50);
            PfxPasswordLabel.Name = "bT";
            PfxPasswordLabel.Size = new Size(120, 13);
            PfxPasswordLabel.TabIndex = 3;
            PfxPasswordLabel.Text = "Password (Optional):";
            PfxPathTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            PfxPathTextBox.Location = new Point(132, 18);
            PfxPathTextBox.Name = "lx";
            PfxPathTextBox.Size = new Size(328, 20);
            PfxPathTextBox.TabIndex = 1;
            PfxPasswordTextBox.Location = new Point(132, 47);
            PfxPasswordTextBox.Name = "bO";
            PfxPasswordTextBox.Size = new Size(328, 20);
            PfxPasswordTextBox.TabIndex = 4;
            PfxPasswordTextBox.UseSystemPasswordChar = true;
            PfxOpenButton.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            PfxOpenButton.Location = new Point(466, 16);
            PfxOpenButton.Name = "le";
            PfxOpenButton.Size = new Size(75, 23);
            PfxOpenButton.TabIndex = 2;
            PfxOpenButton.Text = "Open";
            PfxOpenButton.Click += BrowseClicked;
            PfxLocationLabel.Location = new Point(6, 21);
            PfxLocationLabel.Name = "bG";
            PfxLocationLabel.Size = new Size(120, 13);
            PfxLocationLabel.TabIndex = 0;
            PfxLocationLabel.Text = "PFX File Location:";
            PemFileTab.Controls.Add(PemFileGroup);
            PemFileTab.Controls.Add(PemKeyGroup);
            PemFileTab.Location = new Point(4, 22);
            PemFileTab.Name = "U";
            PemFileTab.Size = new Size(580, 290);
            PemFileTab.TabIndex = 3;
            PemFileTab.Text = "PEM";
            PemFileGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            PemFileGroup.Controls.Add(PemPasswordLabel);
            PemFileGroup.Controls.Add(PemPasswordTextBox);
            PemFileGroup.Controls.Add(PemLocationLabel);
            PemFileGroup.Controls.Add(PemOpenButton);
            PemFileGroup.Controls.Add(PemPathTextBox);
            PemFileGroup.Controls.Add(PemBrowseButton);
            PemFileGroup.Location = new Point(3, 3);
            PemFileGroup.Name = "bi";
            PemFileGroup.Size = new Size(574, 74);
            PemFileGroup.TabIndex = 0;
            PemFileGroup.TabStop = false;
            PemFileGroup.Text = "PEM File";
            PemPasswordLabel.Location = new Point(6, 50);
            PemPasswordLabel.Name = "bj";
            PemPasswordLabel.Size = new Size(120, 13);
            PemPasswordLabel.TabIndex = 3;
            PemPasswordLabel.Text = "Password (Optional):";
            PemPasswordTextBox.Location = new Point(132, 47);
            PemPasswordTextBox.Name = "bV";
            PemPasswordTextBox.Size = new Size(200, 20);
            PemPasswordTextBox.TabIndex = 4;
            PemPasswordTextBox.UseSystemPasswordChar = true;
            PemLocationLabel.Location = new Point(6, 21);
            PemLocationLabel.Name = "bR";
            PemLocationLabel.Size = new Size(120, 13);
            PemLocationLabel.TabIndex = 0;
            PemLocationLabel.Text = "PEM File Location:";
            PemOpenButton.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            PemOpenButton.Location = new Point(493, 45);
            PemOpenButton.Name = "bPEMOpen";
            PemOpenButton.Size = new Size(75, 23);
            PemOpenButton.TabIndex = 5;
            PemOpenButton.Text = "Open";
            PemOpenButton.Click += OpenClicked;
            PemPathTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            PemPathTextBox.Location = new Point(132, 18);
            PemPathTextBox.Name = "bp";
            PemPathTextBox.Size = new Size(355, 20);
            PemPathTextBox.TabIndex = 1;
            PemBrowseButton.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            PemBrowseButton.Location = new Point(493, 16);
            PemBrowseButton.Name = "bPEMBrowse";
            PemBrowseButton.Size = new Size(75, 23);
            PemBrowseButton.TabIndex = 2;
            PemBrowseButton.Text = "Browse...";
            PemBrowseButton.Click += BrowseClicked;
            PemKeyGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            PemKeyGroup.Controls.Add(PemKeyTextBox);
            PemKeyGroup.Location = new Point(3, 83);
            PemKeyGroup.Name = "lU";
            PemKeyGroup.Size = new Size(574, 204);
            PemKeyGroup.TabIndex = 1;
            PemKeyGroup.TabStop = false;
            PemKeyGroup.Text = "PEM-Encoded Key";
            PemKeyTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            PemKeyTextBox.Font = new Font("Courier New", 8.25F);
            PemKeyTextBox.Location = new Point(6, 19);
            PemKeyTextBox.Multiline = true;
            PemKeyTextBox.Name = "lQ";
            PemKeyTextBox.ScrollBars = ScrollBars.Both;
            PemKeyTextBox.Size = new Size(562, 179);
            PemKeyTextBox.TabIndex = 0;
            PpkFileTab.Controls.Add(PpkFileGroup);
            PpkFileTab.Controls.Add(PpkKeyGroup);
            PpkFileTab.Location = new Point(4, 22);
            PpkFileTab.Name = "Q";
            PpkFileTab.Size = new Size(580, 290);
            PpkFileTab.TabIndex = 3;
            PpkFileTab.Text = "PPK";
            PpkFileGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            PpkFileGroup.Controls.Add(PpkPasswordLabel);
            PpkFileGroup.Controls.Add(PpkPasswordTextBox);
            PpkFileGroup.Controls.Add(PpkLocationLabel);
            PpkFileGroup.Controls.Add(PpkOpenButton);
            PpkFileGroup.Controls.Add(PpkPathTextBox);
            PpkFileGroup.Controls.Add(PpkBrowseButton);
            PpkFileGroup.Location = new Point(3, 3);
            PpkFileGroup.Name = "bM";
            PpkFileGroup.Size = new Size(574, 74);
            PpkFileGroup.TabIndex = 0;
            PpkFileGroup.TabStop = false;
            PpkFileGroup.Text = "PPK File";
            PpkPasswordLabel.Location = new Point(6, 50);
            PpkPasswordLabel.Name = "be";
            PpkPasswordLabel.Size = new Size(120, 13);
            PpkPasswordLabel.TabIndex = 3;
            PpkPasswordLabel.Text = "Password (Optional):";
            PpkPasswordTextBox.Location = new Point(132, 47);
            PpkPasswordTextBox.Name = "bU";
            PpkPasswordTextBox.Size = new Size(200, 20);
            PpkPasswordTextBox.TabIndex = 4;
            PpkPasswordTextBox.UseSystemPasswordChar = true;
            PpkLocationLabel.Location = new Point(6, 21);
            PpkLocationLabel.Name = "bQ";
            PpkLocationLabel.Size = new Size(120, 13);
            PpkLocationLabel.TabIndex = 0;
            PpkLocationLabel.Text = "PPK File Location:";
            PpkOpenButton.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            PpkOpenButton.Location = new Point(493, 45);
            PpkOpenButton.Name = "bPPKOpen";
            PpkOpenButton.Size = new Size(75, 23);
            PpkOpenButton.TabIndex = 5;
            PpkOpenButton.Text = "Open";
            PpkOpenButton.Click += OpenClicked;
            PpkPathTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            PpkPathTextBox.Location = new Point(132, 18);
            PpkPathTextBox.Name = "by";
            PpkPathTextBox.Size = new Size(355, 20);
            PpkPathTextBox.TabIndex = 1;
            PpkBrowseButton.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            PpkBrowseButton.Location = new Point(493, 16);
            PpkBrowseButton.Name = "bPPKBrowse";
            PpkBrowseButton.Size = new Size(75, 23);
            PpkBrowseButton.TabIndex = 2;
            PpkBrowseButton.Text = "Browse...";
            PpkBrowseButton.Click += BrowseClicked;
            PpkKeyGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            PpkKeyGroup.Controls.Add(PpkKeyTextBox);
            PpkKeyGroup.Location = new Point(3, 83);
            PpkKeyGroup.Name = "ln";
            PpkKeyGroup.Size = new Size(574, 204);
            PpkKeyGroup.TabIndex = 1;
            PpkKeyGroup.TabStop = false;
            PpkKeyGroup.Text = "PEM-Encoded Key";
            PpkKeyTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            PpkKeyTextBox.Font = new Font("Courier New", 8.25F);
            PpkKeyTextBox.Location = new Point(6, 19);
            PpkKeyTextBox.Multiline = true;
            PpkKeyTextBox.Name = "ly";
            PpkKeyTextBox.ScrollBars = ScrollBars.Both;
            PpkKeyTextBox.Size = new Size(562, 179);
            PpkKeyTextBox.TabIndex = 0;
            PublicKeyTab.Controls.Add(PublicKeyDataGroup);
            PublicKeyTab.Controls.Add(PublicKeyGroup);
            PublicKeyTab.Location = new Point(4, 22);
            PublicKeyTab.Name = "n";
            PublicKeyTab.Size = new Size(580, 290);
            PublicKeyTab.TabIndex = 4;
            PublicKeyTab.Text = "Public Key / Certificate";
            PublicKeyDataGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            PublicKeyDataGroup.Controls.Add(PublicKeyDataTextBox);
            PublicKeyDataGroup.Location = new Point(3, 55);
            PublicKeyDataGroup.Name = "la";
            PublicKeyDataGroup.Size = new Size(574, 232);
            PublicKeyDataGroup.TabIndex = 1;
            PublicKeyDataGroup.TabStop = false;
            PublicKeyDataGroup.Text = "Public Key Data";
            PublicKeyDataTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            PublicKeyDataTextBox.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            PublicKeyDataTextBox.Location = new Point(6, 19);
            PublicKeyDataTextBox.Multiline = true;
            PublicKeyDataTextBox.Name = "lH";
            PublicKeyDataTextBox.ScrollBars = ScrollBars.Both;
            PublicKeyDataTextBox.Size = new Size(562, 207);
            PublicKeyDataTextBox.TabIndex = 0;
            PublicKeyDataTextBox.ModifiedChanged += PublicKeyDataChanged;
            PublicKeyGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            PublicKeyGroup.Controls.Add(PublicKeyOpenButton);
            PublicKeyGroup.Controls.Add(PublicKeyPathTextBox);
            PublicKeyGroup.Controls.Add(PublicKeyBrowseButton);
            PublicKeyGroup.Location = new Point(3, 3);
            PublicKeyGroup.Name = "lc";
            PublicKeyGroup.Size = new Size(574, 46);
            PublicKeyGroup.TabIndex = 0;
            PublicKeyGroup.TabStop = false;
            PublicKeyGroup.Text = "Public Key";
            PublicKeyOpenButton.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            PublicKeyOpenButton.Location = new Point(493, 17);
            PublicKeyOpenButton.Name = "lk";
            PublicKeyOpenButton.Size = new Size(75, 23);
            PublicKeyOpenButton.TabIndex = 2;
            PublicKeyOpenButton.Text = "Open";
            PublicKeyOpenButton.Click += OpenClicked;
            PublicKeyPathTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            PublicKeyPathTextBox.Location = new Point(6, 19);
            PublicKeyPathTextBox.Name = "lz";
            PublicKeyPathTextBox.Size = new Size(400, 20);
            PublicKeyPathTextBox.TabIndex = 0;
            PublicKeyBrowseButton.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            PublicKeyBrowseButton.Location = new Point(412, 17);
            PublicKeyBrowseButton.Name = "lF";
            PublicKeyBrowseButton.Size = new Size(75, 23);
            PublicKeyBrowseButton.TabIndex = 1;
            PublicKeyBrowseButton.Text = "Browse...";
            PublicKeyBrowseButton.Click += BrowseClicked;
            SshPublicKeyTab.Controls.Add(SshKeyGroup);
            SshPublicKeyTab.Controls.Add(SshKeyDataGroup);
            SshPublicKeyTab.Location = new Point(4, 22);
            SshPublicKeyTab.Name = "y";
            SshPublicKeyTab.Size = new Size(580, 290);
            SshPublicKeyTab.TabIndex = 5;
            SshPublicKeyTab.Text = "SSH Public Key";
            SshKeyDataGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            SshKeyDataGroup.Controls.Add(SshKeyDataTextBox);
            SshKeyDataGroup.Location = new Point(3, 55);
            SshKeyDataGroup.Name = "ba";
            SshKeyDataGroup.Size = new Size(574, 232);
            SshKeyDataGroup.TabIndex = 1;
            SshKeyDataGroup.TabStop = false;
            SshKeyDataGroup.Text = "SSH Public Key Data";
            SshKeyDataTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            SshKeyDataTextBox.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SshKeyDataTextBox.Location = new Point(6, 19);
            SshKeyDataTextBox.Multiline = true;
            SshKeyDataTextBox.Name = "bH";
            SshKeyDataTextBox.ScrollBars = ScrollBars.Both;
            SshKeyDataTextBox.Size = new Size(562, 207);
            SshKeyDataTextBox.TabIndex = 0;
            SshKeyDataTextBox.ModifiedChanged += SshKeyDataChanged;
            SshKeyGroup.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            SshKeyGroup.Controls.Add(SshOpenButton);
            SshKeyGroup.Controls.Add(SshPathTextBox);
            SshKeyGroup.Controls.Add(SshBrowseButton);
            SshKeyGroup.Location = new Point(3, 3);
            SshKeyGroup.Name = "bc";
            SshKeyGroup.Size = new Size(574, 46);
            SshKeyGroup.TabIndex = 0;
            SshKeyGroup.TabStop = false;
            SshKeyGroup.Text = "SSH Public Key";
            SshOpenButton.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            SshOpenButton.Location = new Point(493, 17);
            SshOpenButton.Name = "bk";
            SshOpenButton.Size = new Size(75, 23);
            SshOpenButton.TabIndex = 2;
            SshOpenButton.Text = "Open";
            SshOpenButton.Click += OpenClicked;
            SshPathTextBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
            SshPathTextBox.Location = new Point(6, 19);
            SshPathTextBox.Name = "bz";
            SshPathTextBox.Size = new Size(400, 20);
            SshPathTextBox.TabIndex = 0;
            SshBrowseButton.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            SshBrowseButton.Location = new Point(412, 17);
            SshBrowseButton.Name = "bF";
            SshBrowseButton.Size = new Size(75, 23);
            SshBrowseButton.TabIndex = 1;
            SshBrowseButton.Text = "Browse...";
            SshBrowseButton.Click += BrowseClicked;
            AcceptButton = OkButton;
            CancelButton = CancelDialogButton;
            ClientSize = new Size(612, 369);
            Controls.Add(MainTabs);
            Controls.Add(OkButton);
            Controls.Add(ClearButton);
            Controls.Add(CancelDialogButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "CertificateSelectorForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select a Public Key or Certificate";
            MainTabs.ResumeLayout(false);
            UserStoreTab.ResumeLayout(false);
            UserAccountGroup.ResumeLayout(false);
            UserCertificatesGroup.ResumeLayout(false);
            UserStoreGroup.ResumeLayout(false);
            SystemStoreTab.ResumeLayout(false);
            SystemCertificatesGroup.ResumeLayout(false);
            SystemStoreGroup.ResumeLayout(false);
            PfxFileTab.ResumeLayout(false);
            PfxCertificatesGroup.ResumeLayout(false);
            PfxFileGroup.ResumeLayout(false);
            PfxFileGroup.PerformLayout();
            PemFileTab.ResumeLayout(false);
            PemFileGroup.ResumeLayout(false);
            PemFileGroup.PerformLayout();
            PemKeyGroup.ResumeLayout(false);
            PemKeyGroup.PerformLayout();
            PpkFileTab.ResumeLayout(false);
            PpkFileGroup.ResumeLayout(false);
            PpkFileGroup.PerformLayout();
            PpkKeyGroup.ResumeLayout(false);
            PpkKeyGroup.PerformLayout();
            PublicKeyTab.ResumeLayout(false);
            PublicKeyDataGroup.ResumeLayout(false);
            PublicKeyDataGroup.PerformLayout();
            PublicKeyGroup.ResumeLayout(false);
            PublicKeyGroup.PerformLayout();
            SshPublicKeyTab.ResumeLayout(false);
            SshKeyDataGroup.ResumeLayout(false);
            SshKeyDataGroup.PerformLayout();
            SshKeyGroup.ResumeLayout(false);
            SshKeyGroup.PerformLayout();
            ResumeLayout(false);
        }
        /// <summary>
        /// Handler for Clear; it empties the selection of the three certificate lists and drops
        /// selected, while the PEM, PPK, public key and SSH boxes keep their text.
        /// </summary>
        void ClearSelection(object sender, EventArgs args) {
            SystemCertificatesList.SelectedItems.Clear();
            UserCertificatesList.SelectedItems.Clear();
            PfxCertificatesList.SelectedItems.Clear();
            selected = null;
            ClearButton.Enabled = false;
        }
        /// <summary>
        /// Handler for tab changes and also called directly by the constructor and ShowEntry. Only
        /// the two store tabs reload here; file and key tabs keep what they showed, and selected is
        /// left as it was.
        /// </summary>
        void RefreshCurrentTab(object sender, EventArgs args) {
            if (DesignMode) {
                return;
            }
            // OK stays disabled after a tab change until something is chosen on the new tab.
            OkButton.Enabled = false;
            if (MainTabs.SelectedTab == SystemStoreTab) {
                LoadStores(1, SystemStoreComboBox);
            } else if (MainTabs.SelectedTab == UserStoreTab) {
                LoadUserStore();
            }
        }
        /// <summary>
        /// Callbacks this dialog does not need are left empty on purpose.
        /// </summary>
        void IImportListener.R(byte[] data, string label, string issuer, string subject, int index, int count) {}
        /// <summary>
        /// The only callback that records certificates; ListCertificates depends on it to fill
        /// entries.
        /// </summary>
        void IImportListener.R(byte[] data, string label, string issuer, string subject, bool hasPrivateKey) {
            // In private-key mode, certificates without a private key are dropped here, so they
            // never reach any list.
            if (!privateKeyMode || hasPrivateKey) {
                // The entry takes three values read from storeManager at the time of the callback
                // plus label; data, issuer and subject are not used.
                this.entries.Add(new CertificateData(storeManager.a(), storeManager.B(), storeManager.r(), label));
            }
        }
        void IImportListener.R(string text, int code, string info, int flags) {}
        void IImportListener.R(int code, string message) {}
        /// <summary>
        /// Collects names for LoadStores, which reads storeNames right after Q or N returns.
        /// </summary>
        void IImportListener.R(string storeName) {
            storeNames.Add(storeName);
        }
        /// <summary>
        /// Returns null when nothing is chosen, after Clear, or after a key data box was emptied.
        /// </summary>
        protected CertificateData SelectedEntry() {
            return selected;
        }
        /// <summary>
        /// Restores a saved entry in two passes: the first switch on I() picks the tab, the refresh
        /// reloads that tab, and the second switch finds the entry in the reloaded controls. For
        /// example an entry whose I() is 9 opens the Public Key tab and goes through the non-8
        /// branch of ShowPublicKey. A value with no case leaves the tab as it was and only
        /// refreshes it.
        /// </summary>
        protected void ShowEntry(CertificateData entry) {
            try {
                if (entry != null){
                    switch (entry.I()) {
                    case 0:
                        MainTabs.SelectedTab = UserStoreTab;
                        break;
                    case 1:
                        MainTabs.SelectedTab = SystemStoreTab;
                        break;
                    case 2:
                        MainTabs.SelectedTab = PfxFileTab;
                        break;
                    case 6:
                        MainTabs.SelectedTab = PemFileTab;
                        break;
                    case 14:
                        MainTabs.SelectedTab = PpkFileTab;
                        break;
                    case 8:
                    case 9:
                        MainTabs.SelectedTab = PublicKeyTab;
                        break;
                    case 10:
                    case 13:
                        MainTabs.SelectedTab = SshPublicKeyTab;
                        break;
                    }
                } else {
                    // With no entry, the dialog falls back to the system store tab.
                    MainTabs.SelectedTab = SystemStoreTab;
                }
                // The lists must be refilled for the new tab before the saved entry can be found
                // and selected in them.
                RefreshCurrentTab(null, null);
                if (entry != null) {
                    switch (entry.I()) {
                    case 0:
                        // Assigning the store name can raise SelectedIndexChanged, which opens
                        // that store and lists it before SelectCertificate looks for the entry.
                        UserStoreComboBox.SelectedItem = KeyEncoding.kH(entry.E());
                        SelectCertificate(UserCertificatesList, entry);
                        break;
                    case 1:
                        SystemStoreComboBox.SelectedItem = KeyEncoding.kH(entry.E());
                        SelectCertificate(SystemCertificatesList, entry);
                        break;
                    case 2:
                        // A PFX entry is restored by reopening its file with the stored password
                        // and then matching the certificate.
                        PfxPathTextBox.Text = KeyEncoding.kH(entry.E());
                        PfxPasswordTextBox.Text = entry.t();
                        // A wrong stored password makes this throw, and the catch below reports
                        // it; the PFX tab is already showing at that point.
                        OpenStore(2, PfxPathTextBox.Text, PfxPasswordTextBox.Text);
                        ListCertificates(PfxCertificatesList);
                        SelectCertificate(PfxCertificatesList, entry);
                        break;
                    case 6:
                        ShowPemEntry(entry);
                        break;
                    case 14:
                        ShowPpkEntry(entry);
                        break;
                    case 8:
                    case 9:
                        ShowPublicKey(entry);
                        break;
                    case 10:
                    case 13:
                        ShowSshKey(entry);
                        break;
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(this, ex.Message, "Error Reloading Certificate", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        void LoadUserStore() {
            string domain = Environment.UserDomainName;
            string user = Environment.UserName;
            // Without a domain, only the user name is shown.
            if (domain.Length > 0) {
                CurrentUserLabel.Text = domain + "\\" + user;
            } else {
                CurrentUserLabel.Text = user;
            }
            LoadStores(0, UserStoreComboBox);
        }
        /// <summary>
        /// storeType 0 lists user stores through Q and 1 lists system stores through N; any other
        /// value lists nothing and leaves the combo box empty.
        /// </summary>
        void LoadStores(int storeType, ComboBox comboBox) {
            storeNames.Clear();
            comboBox.Items.Clear();
            // The store type must be set before listing. The store names come back one by one
            // through IImportListener.R(string) into storeNames, which is why storeNames is
            // cleared before the call and again after it is copied.
            storeManager.k(storeType);
            switch (storeType) {
            case 0:
                storeManager.Q();
                break;
            case 1:
                storeManager.N();
                break;
            }
            foreach (string name in storeNames) {
                comboBox.Items.Add(name);
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which opens the first store and
            // fills its certificate list. An empty store list leaves the combo box and the list
            // untouched.
            if (comboBox.Items.Count > 0) {
                comboBox.SelectedIndex = 0;
            }
            storeNames.Clear();
        }
        /// <summary>
        /// The type and password are given to storeManager before O receives the store name passed
        /// through KeyEncoding.kt. Exceptions are not caught here, so each caller decides how a
        /// failed open is handled.
        /// </summary>
        void OpenStore(int storeType, string store, string password) {
            storeManager.k(storeType);
            storeManager.X(password);
            storeManager.O(KeyEncoding.kt(store));
        }
        /// <summary>
        /// The combo box items are the names collected by LoadStores, so SelectedItem is always a
        /// string here; user and system stores open with an empty password.
        /// </summary>
        void UserStoreChanged(object sender, EventArgs args) {
            OpenStore(0, (string) ((ComboBox) sender).SelectedItem, "");
            ListCertificates(UserCertificatesList);
        }
        void SystemStoreChanged(object sender, EventArgs args) {
            OpenStore(1, (string) ((ComboBox) sender).SelectedItem, "");
            ListCertificates(SystemCertificatesList);
        }
        /// <summary>
        /// Shared by the three certificate lists: GW fills the Issued To column, Gz the Issued By
        /// column and the formatted Gt the Expiration Date column, and each item's Tag keeps its
        /// CertificateData for later matching.
        /// </summary>
        void ListCertificates(ListView list) {
            list.Items.Clear();
            list.Focus();
            entries.Clear();
            // Certificates arrive through the IImportListener.R callback that takes hasPrivateKey,
            // which appends them to entries. entries is cleared on both sides so a later listing
            // never sees stale items.
            storeManager.E();
            foreach (CertificateData entry in entries) {
                ListViewItem item = new ListViewItem();
                item.Text = entry.GW();
                item.SubItems.Add(entry.Gz());
                item.SubItems.Add(FormatDate(entry.Gt()));
                item.Tag = entry;
                list.Items.Add(item);
            }
            entries.Clear();
            if (list.Items.Count > 0) {
                // The first certificate is auto-selected, which also enables OK and Clear. An
                // empty list leaves the previous selection as it was.
                SelectCertificate(list, (CertificateData) (list.Items[0].Tag));
            }
        }
        /// <summary>
        /// Shared by the three certificate lists; a click that leaves nothing selected changes
        /// neither selected nor the buttons.
        /// </summary>
        void CertificateListClicked(object sender, EventArgs args) {
            ListView list = sender as ListView;
            if (list != null && list.SelectedItems.Count > 0) {
                selected = (CertificateData)list.SelectedItems[0].Tag;
                // storeManager.y receives the clicked entry before OK is enabled.
                storeManager.y(selected);
                ClearButton.Enabled = OkButton.Enabled = true;
            }
        }
        /// <summary>
        /// If no item matches, the list is left with nothing selected while selected and the
        /// buttons keep their earlier state.
        /// </summary>
        void SelectCertificate(ListView list, CertificateData target) {
            list.SelectedItems.Clear();
            list.Focus();
            foreach (ListViewItem item in list.Items) {
                CertificateData entry = (CertificateData) (item.Tag);
                // Items are matched on the GW value. Every match is marked, and selected ends up
                // as the last match found.
                if (KeyEncoding.E(target.GW(), entry.GW())) {
                    item.Selected = true;
                    item.Focused = true;
                    selected = entry;
                    ClearButton.Enabled = OkButton.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Shared by the PFX Open button and the four Browse buttons. Only the PFX branch opens the
        /// file at once; the other branches just fill a path box and wait for the matching Open
        /// button. Any sender not listed falls through to the PEM branches.
        /// </summary>
        void BrowseClicked(object sender, EventArgs args) {
            if (sender == PfxOpenButton) {
                if (BrowseForFile(PfxPathTextBox, "PFX Files (*.pfx;*.p12)|*.pfx;*.p12")) {
                    try {
                        OpenStore(2, PfxPathTextBox.Text, PfxPasswordTextBox.Text);
                        ListCertificates(PfxCertificatesList);
                    } catch (Exception) {
                        // Any failure with the typed password, including an empty one, moves to
                        // the password prompt.
                        PromptPfxPassword();
                    }
                }
            } else if (sender == PublicKeyBrowseButton) {
                BrowseForFile(PublicKeyPathTextBox, "Certificate Files (*.cer;*.der)|*.cer;*.der");
            } else if (sender == SshBrowseButton) {
                BrowseForFile(SshPathTextBox, "SSH Public Key Files (*)|*");
            } else if (sender == PpkBrowseButton) {
                BrowseForFile(PpkPathTextBox, "PuTTY Private Key Files (*.ppk)|*.ppk");
            } else if (privateKeyMode) {
                BrowseForFile(PemPathTextBox, "Private Key Files (*.pem;*.priv)|*.pem;*.priv");
            } else {
                BrowseForFile(PemPathTextBox, "Public Key Files (*.pem;*.pub)|*.pem;*.pub|Private Key Files (*.priv)|*.priv");
            }
        }
        /// <summary>
        /// For example a wrong first password throws inside the loop, the catch keeps opened false
        /// and the dialog comes back; a right second password lists the file and ends the loop.
        /// Cancel ends it with the PFX password box unchanged.
        /// </summary>
        void PromptPfxPassword() {
            PasswordDialog dialog = new PasswordDialog();
            bool opened = false;
            // The dialog is shown again after each failed open. It ends only on a successful open
            // or when the user leaves it with anything but OK.
            while (!opened) {
                try {
                    if (DialogResult.OK == dialog.ShowDialog(this)) {
                        OpenStore(2, PfxPathTextBox.Text, dialog.GetPassword());
                        ListCertificates(PfxCertificatesList);
                        opened = true;
                    } else {
                        break;
                    }
                } catch {
                    opened = false;
                }
            }
            // The entered password is copied back only after the file opened with it.
            if (opened) PfxPasswordTextBox.Text = dialog.GetPassword();
            dialog.Dispose();
        }
        /// <summary>
        /// One OpenFileDialog serves every tab, so its filter is rebuilt on each call. On Cancel
        /// the target box is left unchanged and false is returned, which keeps BrowseClicked from
        /// opening a PFX file.
        /// </summary>
        bool BrowseForFile(TextBox target, string filter) {
            // All Files is always appended so files with other extensions can still be picked.
            OpenKeyFileDialog.Filter = filter + "|All Files (*.*)|*.*";
            if (OpenKeyFileDialog.ShowDialog() == DialogResult.OK) {
                target.Text = OpenKeyFileDialog.FileName;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Used by OpenClicked and ShowEntry. For example key text "X" from OO and a public part
        /// decoding to "Y" give "X\r\nY"; an empty public part leaves just "X".
        /// </summary>
        void ShowPemEntry(CertificateData entry) {
            PemPathTextBox.Text = KeyEncoding.kH(entry.E());
            PemPasswordTextBox.Text = entry.t();
            PemKeyTextBox.Text = entry.OO();
            string publicKey = KeyEncoding.kH(entry.Gb());
            // A non-empty public key part is shown under the key text on its own line.
            if (publicKey.Length > 0) {
                PemKeyTextBox.Text += "\r\n" + publicKey;
            }
            selected = entry;
            ClearButton.Enabled = OkButton.Enabled = true;
        }
        /// <summary>
        /// Mirrors ShowPemEntry for the PPK tab's boxes, and is reached from OpenClicked and from
        /// ShowEntry for I() equal to 14.
        /// </summary>
        void ShowPpkEntry(CertificateData entry) {
            PpkPathTextBox.Text = KeyEncoding.kH(entry.E());
            PpkPasswordTextBox.Text = entry.t();
            PpkKeyTextBox.Text = entry.OO();
            string publicKey = KeyEncoding.kH(entry.Gb());
            // A non-empty public key part is shown under the key text on its own line.
            if (publicKey.Length > 0) {
                PpkKeyTextBox.Text += "\r\n" + publicKey;
            }
            selected = entry;
            ClearButton.Enabled = OkButton.Enabled = true;
        }
        /// <summary>
        /// A user edit flips Modified to true and raises ModifiedChanged; ShowPublicKey sets it
        /// back to false, which raises the event again but fails the check below. If parsing
        /// throws, ShowPublicKey is not reached and Modified stays true.
        /// </summary>
        void PublicKeyDataChanged(object sender, EventArgs args) {
            // Modified is true only for user edits, so text set by code does not reparse. An empty
            // box clears the selection.
            if (PublicKeyDataTextBox.Modified) {
                try{
                    string text = PublicKeyDataTextBox.Text;
                    if (text.Length == 0){
                        ShowPublicKey(null);
                    } else {
                        // The pasted text goes through kt into the same one-argument constructor
                        // that OpenClicked uses with a file path.
                        ShowPublicKey(new CertificateData(KeyEncoding.kt(text)));
                    }
                } catch (Exception ex) {
                    MessageBox.Show(this, ex.Message, "Error Parsing Public Key Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// Reached from ShowEntry for I() of 8 or 9, from OpenClicked and from typed data; null
        /// disables OK and Clear and leaves selected null.
        /// </summary>
        void ShowPublicKey(CertificateData entry) {
            if (entry != null) {
                // For type 8 the file path is shown with its key data. For other types the path is
                // cleared and the data is shown in the text box.
                if (entry.I() == 8) {
                    PublicKeyPathTextBox.Text = KeyEncoding.kH(entry.E());
                    PublicKeyDataTextBox.Text = KeyEncoding.kH(entry.Gb());
                } else {
                    PublicKeyPathTextBox.Text = "";
                    PublicKeyDataTextBox.Text = KeyEncoding.kH(entry.E());
                }
                ClearButton.Enabled = OkButton.Enabled = true;
            } else {
                ClearButton.Enabled = OkButton.Enabled = false;
            }
            // Resetting Modified keeps the text assignment above from counting as a user edit.
            PublicKeyDataTextBox.Modified = false;
            selected = entry;
        }
        /// <summary>
        /// Follows the same Modified cycle as PublicKeyDataChanged, with ShowSshKey resetting the
        /// flag.
        /// </summary>
        void SshKeyDataChanged(object sender, EventArgs args) {
            if (SshKeyDataTextBox.Modified) {
                try{
                    string text = SshKeyDataTextBox.Text;
                    if (text.Length == 0){
                        ShowSshKey(null);
                    } else {
                        // Pasted SSH key text is wrapped as type 10, while SSH keys opened from a
                        // file use type 13.
                        ShowSshKey(new CertificateData(10, KeyEncoding.kt(text), "", "*"));
                    }
                } catch (Exception ex) {
                    MessageBox.Show(this, ex.Message, "Error Parsing SSH Public Key Data", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// Unlike ShowPublicKey, only the data box is written, from Gb for both pasted and file
        /// entries; the path box keeps whatever it had.
        /// </summary>
        void ShowSshKey(CertificateData entry) {
            if (entry != null) {
                SshKeyDataTextBox.Text = KeyEncoding.kH(entry.Gb());
                ClearButton.Enabled = OkButton.Enabled = true;
            } else {
                ClearButton.Enabled = OkButton.Enabled = false;
            }
            // Resetting Modified keeps the text assignment above from counting as a user edit.
            SshKeyDataTextBox.Modified = false;
            selected = entry;
        }
        /// <summary>
        /// Handles the PEM, PPK, public key and SSH Open buttons, building an entry from the typed
        /// path and password. Errors from building or showing the entry are reported in one message
        /// box and leave the earlier selection in place.
        /// </summary>
        void OpenClicked(object sender, EventArgs args) {
            try {
                if (sender == PemOpenButton) {
                    ShowPemEntry(new CertificateData(6, PemPathTextBox.Text, PemPasswordTextBox.Text, "*"));
                } else if (sender == PpkOpenButton) {
                    ShowPpkEntry(new CertificateData(14, PpkPathTextBox.Text, PpkPasswordTextBox.Text, "*"));
                } else if (sender == PublicKeyOpenButton) {
                    ShowPublicKey(new CertificateData(PublicKeyPathTextBox.Text));
                } else if (sender == SshOpenButton) {
                    ShowSshKey(new CertificateData(13, SshPathTextBox.Text, "", "*"));
                }
            } catch (Exception ex) {
                MessageBox.Show(this, ex.Message, "Error Opening File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Cancel in the user change dialog leaves the current identity and the listed user store
        /// as they were. A failure inside LoadUserStore after a successful impersonation is also
        /// caught and reverted.
        /// </summary>
        void ChangeUserClicked(object sender, EventArgs args) {
            try {
                UserChangeDialog dialog = new UserChangeDialog();
                dialog.ApplyResources(Resources());
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    // Store listing runs under the new account only after impersonation succeeds,
                    // so the user store is reloaded right after.
                    impersonation.Impersonate(dialog.GetUsername(), dialog.GetPassword());
                    LoadUserStore();
                }
            } catch (Exception ex) {
                // Any failure reverts impersonation so later store loads run under the process
                // account again.
                impersonation.Revert();
                MessageBox.Show(this, ex.Message, "Failed User Change", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The check is on the sender because this handler could be attached to other boxes; only
        /// ShowPasswordCheckBox uses it now.
        /// </summary>
        void ShowPasswordChanged(object sender, EventArgs args) {
            if (sender == ShowPasswordCheckBox) {
                // Only the PFX password box is toggled. The PEM and PPK password boxes stay
                // masked.
                PfxPasswordTextBox.UseSystemPasswordChar = !ShowPasswordCheckBox.Checked;
            }
        }
        /// <summary>
        /// ChangeUserClicked passes this to the user change dialog's ApplyResources.
        /// </summary>
        public System.Resources.ResourceManager Resources() {
            return resourceManager;
        }
    }
}
