using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers {
	public class ServiceFileAttachmentActionsViewController : ViewController {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ServiceFileAttachmentActionsViewController()
			: base() {
			InitializeComponent();
			RegisterActions(components);
		}

		private void simpleActionSaveAllConsentForms_Execute(object sender, SimpleActionExecuteEventArgs e)
		{
			string folder_path = null;
			using (var fbd = new System.Windows.Forms.FolderBrowserDialog() {
				Description = "Select a folder to save release forms"
			}) {
				if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					folder_path = fbd.SelectedPath;
				}
			}

			if (!String.IsNullOrEmpty(folder_path)) {
				var worker = new System.ComponentModel.BackgroundWorker() {
					WorkerReportsProgress = true,
					WorkerSupportsCancellation = false
				};
				worker.ProgressChanged += saveWorker_ProgressChanged;
				worker.RunWorkerCompleted += saveWorker_RunWorkerCompleted;
				worker.DoWork += saveWorker_DoWork;

				DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(((System.Windows.Forms.Control)View.Control).FindForm(), typeof(Common.Win.Forms.ZalnoRoWaitForm), true, true, DevExpress.XtraSplashScreen.ParentFormState.Locked);
				DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("Exporting Consent Forms");
				DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Please Wait");

				worker.RunWorkerAsync(new object[] { folder_path, View.SelectedObjects });

			}
		}

		private void saveWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
			var argument = e.Argument as object[];
			var folder_path = argument[0] as System.String;

			if (!System.IO.Directory.Exists(folder_path)) {
				try {
					System.IO.Directory.CreateDirectory(folder_path);
				}
				catch (Exception ex) {
					e.Result = new object[] { false, ex.Message };
				}
			}

			var i = 0;
			var len = View.SelectedObjects.Count;
			foreach (ServiceFileAttachment ra in View.SelectedObjects) {
				using (var file = new System.IO.FileStream(System.IO.Path.Combine(GetPath(folder_path, ra.Service), ra.Service.Oid.ToString() + ".pdf"), System.IO.FileMode.OpenOrCreate)) {
					ra.FileData.SaveToStream(file);
					file.Close();
				}

				i++;
				var progressPercentage = (int)(((double)i / (double)len) * 100);
				((System.ComponentModel.BackgroundWorker)sender).ReportProgress(progressPercentage, $"Saved {i} of {len}. Please wait...");
			}
		}

		private string GetPath(string path, Service service) {
			var folder_path = System.IO.Path.Combine(path, service.ServiceType.Name, $"{service.StartOn:yyyy-MM-dd}");
			if (!System.IO.Directory.Exists(folder_path)) {
				System.IO.Directory.CreateDirectory(folder_path);
			}

			return folder_path;
		}

		private void saveWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
			// Ends like the export worker: the wait form closes and an error is shown.
			worker_RunWorkerCompleted(sender, e);
		}

		private void saveWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription($"{e.ProgressPercentage}%");
		}

		private void popupWindowShowActionSaveAllConsentForms_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
			var os = Application.CreateObjectSpace(typeof(Location));
			var location = os.GetObjectByKey<Location>(Security.ZalnoRoSecuritySystem.CurrentLocationId);
			var exporter = new HelperEntities.ConsentFormExporter() {
				CreateDateTimeFolder = location.ConsentFormAutoExportCreateDateTimeFolder,
				CreateServiceTypeFolder = location.ConsentFormAutoExportCreateServiceTypeFolder,
				ExportPath = !string.IsNullOrEmpty(ZalnoRo.ExpressApp.Module.Win.Properties.Settings.Default.ConsentFormAutoExportPath) ? Win.Properties.Settings.Default.ConsentFormAutoExportPath : location.ConsentFormAutoExportPath,
				FolderDateTimeFormat = location.ConsentFormAutoExportPathDateTimeFormat,
				ConsentFormFileNameGenerationMode = location.ConsentFormFileNameGenerationMode,
				FileNameDateTimeFormat = location.ConsentFormFileNameDateTimeFormat
			};
			e.View = Application.CreateDetailView(os, exporter);

		}

		private void popupWindowShowActionSaveSelectedConsentForms_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
			var os = Application.CreateObjectSpace(typeof(ServiceFileAttachment));
			var exporter = (HelperEntities.ConsentFormExporter)e.PopupWindow.View.CurrentObject;

			ExportConsentForms(e.SelectedObjects, exporter);

		}

		private void ExportConsentForms(System.Collections.IList consentForms, HelperEntities.ConsentFormExporter exporter) {
			var worker = new System.ComponentModel.BackgroundWorker() {
				WorkerSupportsCancellation = false,
				WorkerReportsProgress = true
			};
			worker.DoWork += worker_DoWork;
			worker.ProgressChanged += worker_ProgressChanged;
			worker.RunWorkerCompleted += worker_RunWorkerCompleted;
			worker.RunWorkerAsync(new object[] { consentForms, exporter });

			DevExpress.XtraSplashScreen.SplashScreenManager.ShowForm(((System.Windows.Forms.Control)View.Control).FindForm(), typeof(Common.Win.Forms.ZalnoRoWaitForm), true, true, DevExpress.XtraSplashScreen.ParentFormState.Locked);
			DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormCaption("Exporting consent forms");
			DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription("Please wait...");
		}

		private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
			DevExpress.XtraSplashScreen.SplashScreenManager.CloseForm(false);

			if (e.Error != null) {
				DevExpress.XtraEditors.XtraMessageBox.Show(e.Error.Message + Environment.NewLine + e.Error.StackTrace, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		private void worker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			DevExpress.XtraSplashScreen.SplashScreenManager.Default.SetWaitFormDescription(string.Format("{0}% complete", e.ProgressPercentage));
		}

		void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
			var argument = e.Argument as object[];
			var consentForms = argument[0] as System.Collections.IList;
			var exporter = argument[1] as HelperEntities.ConsentFormExporter;

			int i = 0;
			int len = consentForms.Count;

			var os = Application.CreateObjectSpace(typeof(ServiceFileAttachment));
			Exception error = null;

			foreach (var item in consentForms) {
				i += 1;

				var key = os.GetKeyValue(item);
				if (key != null) {
					var consentForm = os.GetObjectByKey<ServiceFileAttachment>(key);
					if (consentForm != null) {
						try {
							Common.Win.Managers.ServiceFormsManager.ExportConsentForm(consentForm, exporter.ConsentFormFileNameGenerationMode, exporter.FileNameDateTimeFormat, exporter.ExportPath, exporter.CreateServiceTypeFolder, exporter.CreateDateTimeFolder, exporter.FolderDateTimeFormat);
							((System.ComponentModel.BackgroundWorker)sender).ReportProgress((int)((double)i / (double)len * 100));
						}
						catch (Exception ex) {
							// The other forms are still exported; the first error is reported once all are done.
							error = error ?? ex;
						}
						finally {
							consentForm.Dispose();
						}
					}
				}
			}

			if (error != null) {
				throw error;
			}
			e.Result = true;
		}

		private void popupWindowShowActionSaveAllConsentForms_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
			var os = Application.CreateObjectSpace(typeof(ServiceFileAttachment));
			var exporter = (HelperEntities.ConsentFormExporter)e.PopupWindow.View.CurrentObject;
			var consentForms = os.GetObjects<ServiceFileAttachment>(new DevExpress.Data.Filtering.BinaryOperator(nameof(ServiceFileAttachment.ServiceFileAttachmentType), "ConsentForm"));

			ExportConsentForms(consentForms.OfType<ServiceFileAttachment>().ToList(), exporter);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.popupWindowShowActionSaveSelectedConsentForms = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
			this.popupWindowShowActionSaveAllConsentForms = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
			// 
			// popupWindowShowActionSaveSelectedConsentForms
			// 
			this.popupWindowShowActionSaveSelectedConsentForms.AcceptButtonCaption = null;
			this.popupWindowShowActionSaveSelectedConsentForms.CancelButtonCaption = null;
			this.popupWindowShowActionSaveSelectedConsentForms.Caption = "Save Selected to PDF";
			this.popupWindowShowActionSaveSelectedConsentForms.Category = "Save";
			this.popupWindowShowActionSaveSelectedConsentForms.ConfirmationMessage = null;
			this.popupWindowShowActionSaveSelectedConsentForms.Id = "SaveSelectedConsentForms";
			this.popupWindowShowActionSaveSelectedConsentForms.ImageName = "Action_Save_SaveSelected";
			this.popupWindowShowActionSaveSelectedConsentForms.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
			this.popupWindowShowActionSaveSelectedConsentForms.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.ServiceFileAttachment);
			this.popupWindowShowActionSaveSelectedConsentForms.TargetViewId = "ServiceFileAttachment_ListView_ConsentForms";
			this.popupWindowShowActionSaveSelectedConsentForms.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
			this.popupWindowShowActionSaveSelectedConsentForms.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
			this.popupWindowShowActionSaveSelectedConsentForms.ToolTip = null;
			this.popupWindowShowActionSaveSelectedConsentForms.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
			this.popupWindowShowActionSaveSelectedConsentForms.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionSaveAllConsentForms_CustomizePopupWindowParams);
			this.popupWindowShowActionSaveSelectedConsentForms.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionSaveSelectedConsentForms_Execute);
			// 
			// popupWindowShowActionSaveAllConsentForms
			// 
			this.popupWindowShowActionSaveAllConsentForms.AcceptButtonCaption = null;
			this.popupWindowShowActionSaveAllConsentForms.CancelButtonCaption = null;
			this.popupWindowShowActionSaveAllConsentForms.Caption = "Save All to PDF";
			this.popupWindowShowActionSaveAllConsentForms.Category = "Save";
			this.popupWindowShowActionSaveAllConsentForms.ConfirmationMessage = null;
			this.popupWindowShowActionSaveAllConsentForms.Id = "SaveAllConsentForms";
			this.popupWindowShowActionSaveAllConsentForms.ImageName = "Action_Save_SaveAll";
			this.popupWindowShowActionSaveAllConsentForms.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.ServiceFileAttachment);
			this.popupWindowShowActionSaveAllConsentForms.TargetViewId = "ServiceFileAttachment_ListView_ConsentForms";
			this.popupWindowShowActionSaveAllConsentForms.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
			this.popupWindowShowActionSaveAllConsentForms.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
			this.popupWindowShowActionSaveAllConsentForms.ToolTip = null;
			this.popupWindowShowActionSaveAllConsentForms.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
			this.popupWindowShowActionSaveAllConsentForms.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.popupWindowShowActionSaveAllConsentForms_CustomizePopupWindowParams);
			this.popupWindowShowActionSaveAllConsentForms.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.popupWindowShowActionSaveAllConsentForms_Execute);
			// 
			// ServiceFileAttachmentActionsViewController
			// 
			this.Actions.Add(this.popupWindowShowActionSaveSelectedConsentForms);
			this.Actions.Add(this.popupWindowShowActionSaveAllConsentForms);
			this.TargetObjectType = typeof(ZalnoRo.ExpressApp.Module.Entities.ServiceFileAttachment);

		}
		private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionSaveSelectedConsentForms;
		private DevExpress.ExpressApp.Actions.PopupWindowShowAction popupWindowShowActionSaveAllConsentForms;
		#endregion
	}
}
