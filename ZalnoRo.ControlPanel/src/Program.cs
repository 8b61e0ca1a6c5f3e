/*
 * Starts the control panel: loads the DevExpress application settings, turns on visual styles and
 * skinned forms, blocks CodeDom report layouts and report scripts, replaces the error provider's
 * icons with the application's own, then runs the tile form. Any exception that reaches Main is
 * shown in a message box, after which Main returns.
 */
using System;
using System.Windows.Forms;
using DevExpress.Skins;
using DevExpress.XtraReports.Configuration;
using DevExpress.XtraReports.Security;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraEditors.DXErrorProvider;
using ZalnoRo.ControlPanel.Forms;

namespace ZalnoRo.ControlPanel
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{			
			try
			{
				WindowsFormsSettings.LoadApplicationSettings();

				Application.EnableVisualStyles();
				// Must be called before the first window is created, or it throws.
				Application.SetCompatibleTextRenderingDefault(false);

				DevExpress.Skins.SkinManager.EnableFormSkins();

				Settings.Default.AllowCodeDomLayoutDeserialization = false;
				ScriptPermissionManager.GlobalInstance = new ScriptPermissionManager(ExecutionMode.Deny);

				DXErrorProvider.GetErrorIcon += new GetErrorIconEventHandler(DXErrorProvider_GetErrorIcon);

				Application.Run(new TileForm());
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private static void DXErrorProvider_GetErrorIcon(GetErrorIconEventArgs e)
		{
			// Error types other than these three keep whatever icon the event arguments already
			// hold.
			switch (e.ErrorType)
			{
				case DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default:
					e.ErrorIcon = global::ZalnoRo.ControlPanel.Properties.Resources.error;
					break;
				case DevExpress.XtraEditors.DXErrorProvider.ErrorType.Information:
					e.ErrorIcon = global::ZalnoRo.ControlPanel.Properties.Resources.info;
					break;
				case DevExpress.XtraEditors.DXErrorProvider.ErrorType.Warning:
					e.ErrorIcon = global::ZalnoRo.ControlPanel.Properties.Resources.warning;
					break;
			}
		}
	}
}
