/*
 * A user control that shows the state of one Windows service and lets the user start, stop,
 * restart, enable or disable it through a ServiceControllerEx. A one-second timer calls
 * UpdateServiceStatus, which reads the startup type, refreshes the controller, writes the status
 * label and sets which buttons are enabled. The Start, Stop and Restart buttons raise their public
 * events before they act on the service. The check button switches the startup type between
 * automatic and disabled. Status only makes sense once ServiceName is set, and setting it updates
 * the display at once.
 */
using System;
using System.ServiceProcess;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ZalnoRo.ControlPanel
{
	public class ServiceControlUserControl : DevExpress.XtraEditors.XtraUserControl
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.SimpleButton buttonRestartService;
		private DevExpress.XtraEditors.SimpleButton buttonStopService;
		private DevExpress.XtraEditors.SimpleButton buttonStartService;
		private DevExpress.XtraEditors.LabelControl labelServiceStatus;
		private System.Windows.Forms.Timer timerServiceStatus;
		private ServiceControllerEx serviceController;
		private DevExpress.XtraEditors.CheckButton checkButtonStartupControl;
		private LabelControl labelControlServiceDescription;

		/// <summary>
		/// The setter refreshes the display right away instead of waiting up to a second for the
		/// next timer tick.
		/// </summary>
		public string ServiceName
		{
			get { return serviceController.ServiceName; }
			set 
			{
				serviceController.ServiceName = value; 
				UpdateServiceStatus();
			}
		}

		public string ServiceDescription
		{
			get { return labelControlServiceDescription.Text; }
			set { labelControlServiceDescription.Text = value; }
		}

		public System.ServiceProcess.ServiceControllerStatus Status
		{
			get { return serviceController.Status; }
		}

		public ServiceControlUserControl()
		{
			InitializeComponent();

			// The timer is only enabled once InitializeComponent has created every control, so the
			// first tick never finds a null field.
			timerServiceStatus.Enabled = true;
		}

		private void timerServiceStatus_Tick(object sender, System.EventArgs e)
		{
			UpdateServiceStatus();
		}

		private void UpdateServiceStatus()
		{
			try
			{
				// If this assignment raises CheckedChanged, the handler finds the check state and
				// startup type already agree, so it changes nothing.
				checkButtonStartupControl.Checked = (serviceController.StartupType == "Auto");

				serviceController.Refresh();

				// Example: a running service whose startup type is not automatic gives "The <name>
				// is currently running and disabled." A start-pending service gives "waiting to
				// start".
				string s = checkButtonStartupControl.Checked ? "" : " and disabled";
				labelServiceStatus.Text = string.Format("<size=+2>The {0} is currently {1}{2}.",serviceController.DisplayName, GetServiceControllerStatusText(serviceController.Status).ToLower(),s);
				
				// A service that is not set to automatic gets no usable buttons, so the
				// status-based enabling below is skipped.
				if (!checkButtonStartupControl.Checked)
				{
					DisableAllControlButtons();
					UpdateStartupModeCheckButtonText();
					return;
				}

				UpdateControllerButtons(serviceController.Status);
			}
			catch (Exception e)
			{
				// Any failure, such as a service that cannot be opened, puts the exception text in
				// the label and disables every button, the check button included.
				labelServiceStatus.Text =  e.Message;
				DisableAllControlButtons();
				checkButtonStartupControl.Enabled = false;
			}
		}

		private void UpdateControllerButtons(System.ServiceProcess.ServiceControllerStatus serviceControllerStatus)
		{
			// Paused, PausePending and ContinuePending match no case, so the buttons keep their
			// previous Enabled states.
			switch (serviceControllerStatus)
			{
				case System.ServiceProcess.ServiceControllerStatus.StartPending:
				case System.ServiceProcess.ServiceControllerStatus.Running:
					EnableStopRestart();
					break;
				case System.ServiceProcess.ServiceControllerStatus.Stopped:
				case System.ServiceProcess.ServiceControllerStatus.StopPending:
					EnableStart();
					break;
			}
		}

		private void EnableStart()
		{
			buttonStartService.Enabled = true;
			buttonStopService.Enabled = false;
			buttonRestartService.Enabled = false;
		}

		private void EnableStopRestart()
		{
			buttonStartService.Enabled = false;
			buttonStopService.Enabled = true;
			buttonRestartService.Enabled = true;
		}

		private void DisableAllControlButtons()
		{
			buttonStartService.Enabled = false;
			buttonStopService.Enabled = false;
			buttonRestartService.Enabled = false;
		}

		public event EventHandler StartServiceClick;

		protected virtual void OnStartServiceClick(EventArgs e)
		{
			if (null != StartServiceClick)
				StartServiceClick(this, e);
		}

		public event EventHandler RestartServiceClick;

		protected virtual void OnRestartServiceClick(EventArgs e)
		{
			if (null != RestartServiceClick)
				RestartServiceClick(this, e);
		}

		public event EventHandler StopServiceClick;

		protected virtual void OnStopServiceClick(EventArgs e)
		{
			if (null != StopServiceClick)
				StopServiceClick(this, e);
		}

		private void buttonStartService_Click(object sender, EventArgs e)
		{
			// The event is raised before Start is attempted, so subscribers run even when Start
			// then fails.
			OnStartServiceClick(new System.EventArgs());

			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				serviceController.Start();
			}
			catch(Exception exp)
			{
				XtraMessageBox.Show(exp.Message);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		private void buttonStopService_Click(object sender, EventArgs e)
		{
			OnStopServiceClick(new System.EventArgs());

			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				serviceController.Stop();
			}
			catch (Exception exp)
			{
				XtraMessageBox.Show(exp.Message);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		private void buttonRestartService_Click(object sender, EventArgs e)
		{
			OnRestartServiceClick(new System.EventArgs());

			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				serviceController.Stop();
				// Waits at most 20 seconds. If Stopped is not reached, WaitForStatus throws, Start
				// is skipped and the message is shown.
				serviceController.WaitForStatus(ServiceControllerStatus.Stopped, new System.TimeSpan(0,0,20));
				serviceController.Start();
			}
			catch(Exception exp)
			{
				XtraMessageBox.Show(exp.Message);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		private static string GetServiceControllerStatusText(ServiceControllerStatus status)
		{
			switch (status)
			{
				case ServiceControllerStatus.ContinuePending: return "Waiting to continue";
				case ServiceControllerStatus.PausePending: return "Waiting to pause";
				case ServiceControllerStatus.StartPending: return "Waiting to start";
				case ServiceControllerStatus.StopPending: return "Waiting to stop";
				// Running, Stopped and Paused use their enum names, which the caller lowercases.
				default: return status.ToString(); 
			}
		}

		private void checkButtonStartupControl_CheckedChanged(object sender, EventArgs e)
		{
			UpdateStartupModeCheckButtonText();

			// Turning on sets the startup type to Automatic only if it is not already "Auto", then
			// updates the display so the buttons come back.
			if (checkButtonStartupControl.Checked)
			{
				if (!IsServiceEnabled())
				{
					SetServiceStartupModeToAutomatic();
					UpdateServiceStatus();
				}
				return;
			}

			// Turning off disables the service only if it is currently "Auto", so a toggle that
			// came from UpdateServiceStatus writes nothing.
			if (IsServiceEnabled())
			{
				SetServiceStartupModeToDisabled();
				DisableAllControlButtons();
			}
		}

		private void UpdateStartupModeCheckButtonText()
		{
			checkButtonStartupControl.Text = checkButtonStartupControl.Checked ? "Turn Off" : "Turn On";
		}

		public bool DoesServiceExist()
		{
			try
			{
				// Reading ServiceHandle throws when the service cannot be opened, and the catch
				// turns that into false.
				return serviceController.ServiceHandle != null;
			}
			catch
			{
				return false;
			}
		}

		private bool IsServiceEnabled()
		{
			return serviceController.StartupType == "Auto";
		}

		private void SetServiceStartupModeToAutomatic()
		{
			serviceController.SetStartupType("Automatic");
		}

		private void SetServiceStartupModeToDisabled()
		{
			// Goes through the Stop button's click handler, so StopServiceClick is raised and the
			// stop is attempted before the startup type becomes Disabled.
			buttonStopService.PerformClick();
			serviceController.SetStartupType("Disabled");
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				// The timer and controller are created directly in InitializeComponent and never
				// added to components, which stays null, so they have to be disposed here.
				timerServiceStatus.Dispose();
				serviceController.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			labelServiceStatus = new DevExpress.XtraEditors.LabelControl();
			timerServiceStatus = new System.Windows.Forms.Timer();
			checkButtonStartupControl = new DevExpress.XtraEditors.CheckButton();
			labelControlServiceDescription = new DevExpress.XtraEditors.LabelControl();
			buttonRestartService = new DevExpress.XtraEditors.SimpleButton();
			buttonStopService = new DevExpress.XtraEditors.SimpleButton();
			buttonStartService = new DevExpress.XtraEditors.SimpleButton();
			serviceController = new ZalnoRo.ControlPanel.ServiceControllerEx();
			SuspendLayout();
			// 
			// labelServiceStatus
			// 
			labelServiceStatus.AllowHtmlString = true;
			labelServiceStatus.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			labelServiceStatus.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			labelServiceStatus.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			labelServiceStatus.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			labelServiceStatus.Location = new System.Drawing.Point(3, 7);
			labelServiceStatus.Name = "labelServiceStatus";
			labelServiceStatus.Size = new System.Drawing.Size(411, 38);
			labelServiceStatus.TabIndex = 14;
			labelServiceStatus.Text = "Checking service status...";
			// 
			// timerServiceStatus
			// 
			timerServiceStatus.Interval = 1000;
			timerServiceStatus.Tick += new System.EventHandler(timerServiceStatus_Tick);
			// 
			// checkButtonStartupControl
			// 
			checkButtonStartupControl.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			checkButtonStartupControl.Appearance.Options.UseFont = true;
			checkButtonStartupControl.Location = new System.Drawing.Point(246, 51);
			checkButtonStartupControl.Name = "checkButtonStartupControl";
			checkButtonStartupControl.Size = new System.Drawing.Size(75, 23);
			checkButtonStartupControl.TabIndex = 16;
			checkButtonStartupControl.Text = "Turn On";
			checkButtonStartupControl.CheckedChanged += new System.EventHandler(checkButtonStartupControl_CheckedChanged);
			// 
			// labelControlServiceDescription
			// 
			labelControlServiceDescription.AllowHtmlString = true;
			labelControlServiceDescription.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			labelControlServiceDescription.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			labelControlServiceDescription.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			labelControlServiceDescription.Location = new System.Drawing.Point(3, 89);
			labelControlServiceDescription.Name = "labelControlServiceDescription";
			labelControlServiceDescription.Size = new System.Drawing.Size(411, 13);
			labelControlServiceDescription.TabIndex = 17;
			labelControlServiceDescription.Text = "ServiceDescription";
			// 
			// buttonRestartService
			// 
			buttonRestartService.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			buttonRestartService.Appearance.Options.UseFont = true;
			buttonRestartService.Image = global::ZalnoRo.ControlPanel.Properties.Resources.RestartService;
			buttonRestartService.Location = new System.Drawing.Point(165, 51);
			buttonRestartService.Name = "buttonRestartService";
			buttonRestartService.Size = new System.Drawing.Size(75, 23);
			buttonRestartService.TabIndex = 13;
			buttonRestartService.Text = "Restart";
			buttonRestartService.Click += new System.EventHandler(buttonRestartService_Click);
			// 
			// buttonStopService
			// 
			buttonStopService.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			buttonStopService.Appearance.Options.UseFont = true;
			buttonStopService.Image = global::ZalnoRo.ControlPanel.Properties.Resources.StopService;
			buttonStopService.Location = new System.Drawing.Point(84, 51);
			buttonStopService.Name = "buttonStopService";
			buttonStopService.Size = new System.Drawing.Size(75, 23);
			buttonStopService.TabIndex = 12;
			buttonStopService.Text = "Stop";
			buttonStopService.Click += new System.EventHandler(buttonStopService_Click);
			// 
			// buttonStartService
			// 
			buttonStartService.Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			buttonStartService.Appearance.Options.UseFont = true;
			buttonStartService.Image = global::ZalnoRo.ControlPanel.Properties.Resources.StartService;
			buttonStartService.Location = new System.Drawing.Point(3, 51);
			buttonStartService.Name = "buttonStartService";
			buttonStartService.Size = new System.Drawing.Size(75, 23);
			buttonStartService.TabIndex = 11;
			buttonStartService.Text = "Start";
			buttonStartService.Click += new System.EventHandler(buttonStartService_Click);
			// 
			// ServiceControlUserControl
			// 
			Appearance.Font = new System.Drawing.Font("Segoe UI", 8.25F);
			Appearance.Options.UseFont = true;
			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			Controls.Add(labelControlServiceDescription);
			Controls.Add(checkButtonStartupControl);
			Controls.Add(labelServiceStatus);
			Controls.Add(buttonRestartService);
			Controls.Add(buttonStopService);
			Controls.Add(buttonStartService);
			Name = "ServiceControlUserControl";
			Size = new System.Drawing.Size(417, 160);
			ResumeLayout(false);

		}
		#endregion
	}
}
