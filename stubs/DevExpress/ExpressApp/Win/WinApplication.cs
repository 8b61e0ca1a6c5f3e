// Stand-in for DevExpress XAF for Windows Forms (DevExpress.ExpressApp.Win), not served by any
// registry: the Windows application. Start shows the logon window (a plain
// WinForms form with one editor per logon parameter) until the security strategy logs a user on,
// then the main window: the ribbon template form (CustomizeTemplate raised) with the active
// navigation items in a tree, the main window's actions as buttons and a content area that shows
// the chosen view (at start the startup navigation item's). Other views open in plain forms: a
// grid for a list view, one editor per property for a detail view, and the view's actions as
// buttons; a popup action's window opens modally with OK and Cancel. Messages are recorded; while
// the main window is open errors and warnings show in a message box, others in its status line.
// No DevExpress look is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp
{
	public enum FrameworkSettingsCompatibilityMode { Latest, v20_2, v21_1, v21_2, v22_1 }
	public static class FrameworkSettings
	{
		public static FrameworkSettingsCompatibilityMode DefaultSettingsCompatibilityMode { get; set; }
	}

	public class CustomGetUserModelDifferencesPathEventArgs : EventArgs
	{
		public CustomGetUserModelDifferencesPathEventArgs(string path) { Path = path; }
		public string Path { get; set; }
	}

	public abstract partial class XafApplication
	{
		/// <summary>The object space of the logon window, as the handlers of CreateCustomLogonWindowObjectSpace give it.</summary>
		protected IObjectSpace CreateLogonWindowObjectSpace(object logonParameters)
		{
			var args = new CreateCustomLogonWindowObjectSpaceEventArgs(logonParameters?.GetType()) { LogonParameters = logonParameters };
			CreateCustomLogonWindowObjectSpace?.Invoke(this, args);
			return args.ObjectSpace ?? CreateObjectSpace(logonParameters?.GetType());
		}
	}
}

namespace DevExpress.ExpressApp
{
	public static class ModelCacheManager
	{
		public static bool UseMultithreadedLoading { get; set; }
		public static bool SkipEmptyNodes { get; set; }
	}
}

namespace DevExpress.ExpressApp.Win.Utils
{
	public interface ISplash
	{
		bool IsStarted { get; }
		void Start();
		void Stop();
	}
	/// <summary>Shows a form of the given type, without a border, while the application loads.</summary>
	public class DXSplashScreen : ISplash
	{
		readonly Type formType;
		Form form;
		public DXSplashScreen(Type splashFormType) { formType = splashFormType; }
		public bool IsStarted { get { return form != null; } }
		public void Start()
		{
			if(form != null) return;
			form = (Form)Activator.CreateInstance(formType);
			form.StartPosition = FormStartPosition.CenterScreen;
			form.ShowInTaskbar = false;
			form.Show();
			form.Refresh();
			Application.DoEvents();
		}
		public void Stop()
		{
			if(form == null) return;
			form.Close();
			form.Dispose();
			form = null;
		}
	}
}

namespace DevExpress.ExpressApp.Win
{
	/// <summary>Shows each view in its own plain form (see WinApplication).</summary>
	public class ShowInMultipleWindowsStrategy : ShowViewStrategyBase
	{
		public ShowInMultipleWindowsStrategy(XafApplication application) : base(application) { }
		public override void ShowView(ShowViewParameters parameters, ShowViewSource showViewSource)
		{
			View view = parameters.CreatedView;
			if(view == null) return;
			if(parameters.TargetWindow == TargetWindow.Current && showViewSource?.SourceFrame != null)
			{
				showViewSource.SourceFrame.SetView(view);
				// The main window fills its content area itself when its view changes.
				if(showViewSource.SourceFrame is WinWindow current && current.Form != null && !current.IsMain) ViewForms.Fill(current, current.Form);
				return;
			}
			IEnumerable<Controller> list = parameters.CreateAllControllers ? Application.CreateControllers(false) : Enumerable.Empty<Controller>();
			var window = new WinWindow(Application, parameters.Context, null, false, true);
			window.Form = new Form { Text = view.Caption, Size = new Size(800, 560), StartPosition = FormStartPosition.CenterScreen };
			window.RegisterControllers(list.Concat(parameters.Controllers));
			window.SetView(view);
			ViewForms.Fill(window, window.Form);
			// Closing the form closes the window, and closing the window closes its form.
			bool formClosed = false;
			window.Closed += (s, e) => { Windows.Remove(window); if(!formClosed) window.Form.Close(); };
			window.Form.FormClosed += (s, e) => { formClosed = true; window.Close(); };
			Windows.Add(window);
			ShowWindow(window);
		}
		/// <summary>Shows the window's form: modal when a modal window was asked for or no main window is open.</summary>
		protected virtual void ShowWindow(WinWindow window)
		{
			if(System.Windows.Forms.Application.OpenForms.Count > 1 || Application.MainWindow != null)
				window.Form.Show();
			else
				window.Form.ShowDialog();
		}
		/// <summary>Records the message; while the main window is open, an error or warning shows in a message box, other messages in its status line.</summary>
		public override void ShowMessage(MessageOptions options)
		{
			base.ShowMessage(options);
			Form main = ((WinApplication)Application).MainForm;
			if(main == null) return;
			if(options.Type == InformationType.Error || options.Type == InformationType.Warning)
				MessageBox.Show(main, options.Message, options.Win.Caption ?? Application.Title, MessageBoxButtons.OK, options.Type == InformationType.Error ? MessageBoxIcon.Error : MessageBoxIcon.Warning);
			else if(main.Controls["Status"] is Label status)
				status.Text = (options.Win.Caption != null ? options.Win.Caption + ": " : "") + options.Message;
		}
	}

	/// <summary>Builds a window's form (or the main window's content area): editors of a detail view, a grid of a list view, and the actions as buttons.</summary>
	static class ViewForms
	{
		public static void Fill(Frame window, Control host)
		{
			host.SuspendLayout();
			// The previous view's controls go, and with them its buttons' hold on its actions (a dashboard's too).
			foreach(Control previous in host.Controls.Cast<Control>().ToList()) previous.Dispose();
			host.Controls.Clear();
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
			// The main window's own actions stand above its content; the content area (and a dashboard item) has the view's.
			foreach(ActionBase action in ActiveActions(window).Where(a => window is Window w && !w.IsMain || a.Controller is ViewController)) buttons.Controls.Add(ActionButton(window, action));
			Control body = window.View is ListView lv ? ListGrid(window, lv) : window.View is DetailView dv ? Editors(dv) : window.View is DashboardView db ? Dashboard(db) : new Panel();
			body.Dock = DockStyle.Fill;
			if(window.View != null) window.View.Control = body;
			host.Controls.Add(body);
			host.Controls.Add(buttons);
			if(window is Window) host.FindForm().Text = window.View?.Caption ?? host.FindForm().Text;
			host.ResumeLayout();
		}

		/// <summary>A dashboard's items one under another, each its nested frame's view with that frame's actions.</summary>
		static Control Dashboard(DashboardView view)
		{
			var items = view.Items.OfType<DashboardViewItem>().Where(i => i.Frame?.View != null).ToList();
			var table = new TableLayoutPanel { ColumnCount = 1, RowCount = items.Count };
			foreach(DashboardViewItem item in items)
			{
				var box = new GroupBox { Text = item.Frame.View.Caption, Dock = DockStyle.Fill, Name = item.Id };
				Fill(item.Frame, box);
				table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / items.Count));
				table.Controls.Add(box);
			}
			return table;
		}

		public static IEnumerable<ActionBase> ActiveActions(Frame frame)
		{
			return frame.Controllers.Where(c => c.Active).SelectMany(c => c.Actions).Where(a => a.Active && !(a.Controller is ShowNavigationItemController));
		}

		public static Control ActionButton(Frame frame, ActionBase action)
		{
			var button = new Button { Text = action.Caption ?? action.Id, AutoSize = true, Enabled = action.Enabled, Tag = action, Name = action.Id };
			// The button follows its action's state (selection, object changes, commits) while it is shown.
			EventHandler<EventArgs> follow = (s, e) => button.Enabled = action.Enabled;
			action.Enabled.ResultValueChanged += follow;
			button.Disposed += (s, e) => action.Enabled.ResultValueChanged -= follow;
			button.Click += (s, e) => Run(frame, () =>
			{
				switch(action)
				{
					case SimpleAction sa: sa.DoExecute(); break;
					case SingleChoiceAction sca:
						var menu = new ContextMenu();
						foreach(ChoiceActionItem item in sca.Items)
						{
							ChoiceActionItem chosen = item;
							menu.MenuItems.Add(item.Caption ?? item.Id, (s2, e2) => Run(frame, () => sca.DoExecute(chosen)));
						}
						menu.Show(button, new Point(0, button.Height));
						break;
					case PopupWindowShowAction pa: ShowPopup(frame, pa); break;
					case ParametrizedAction pra:
						string value = Prompt(pra.Caption ?? pra.Id);
						if(value != null) pra.DoExecute(value);
						break;
				}
			});
			return button;
		}

		static void Run(Frame frame, Action run)
		{
			try { run(); }
			catch(Exception ex)
			{
				if(!(frame.Application?.HandleException(ex) ?? false))
					MessageBox.Show(ex.Message, frame.Application?.Title ?? "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>Opens the popup action's window modally with OK and Cancel: OK accepts it (the action runs; the window stays open while it refuses), Cancel or closing cancels it.</summary>
		static void ShowPopup(Frame frame, PopupWindowShowAction action)
		{
			Window popup = action.ShowPopupWindow();
			if(popup == null) return;
			using(var form = new Form { Text = popup.View?.Caption ?? action.Caption, Size = new Size(640, 480), StartPosition = FormStartPosition.CenterScreen })
			{
				Fill(popup, form);
				var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
				var cancel = new Button { Text = action.CancelButtonCaption ?? "Cancel", DialogResult = DialogResult.Cancel };
				var ok = new Button { Text = action.AcceptButtonCaption ?? "OK" };
				ok.Click += (s, e) =>
				{
					form.ValidateChildren();
					Run(frame, () => action.DoExecute(popup));
					if(popup.IsClosed) form.DialogResult = DialogResult.OK;
				};
				bar.Controls.Add(cancel); bar.Controls.Add(ok);
				form.Controls.Add(bar);
				form.AcceptButton = ok; form.CancelButton = cancel;
				form.ShowDialog();
				if(!popup.IsClosed) Run(frame, () => action.DoCancel(popup));
			}
		}

		static string Prompt(string caption)
		{
			using(var f = new Form { Text = caption, Size = new Size(320, 120), StartPosition = FormStartPosition.CenterScreen })
			{
				var box = new TextBox { Dock = DockStyle.Top };
				var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				f.Controls.Add(box); f.Controls.Add(ok); f.AcceptButton = ok;
				return f.ShowDialog() == DialogResult.OK ? box.Text : null;
			}
		}

		static Control ListGrid(Frame window, ListView view)
		{
			var grid = new DataGridView { ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoGenerateColumns = false };
			var members = view.ObjectTypeInfo?.Members.Where(m => m.IsVisible && !m.IsList).ToList() ?? new List<IMemberInfo>();
			foreach(IMemberInfo m in members)
				grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = DevExpress.ExpressApp.Utils.CaptionHelper.ConvertCompoundName(m.Name), Name = m.Name });
			bool filling = false;
			// The rows are the collection source's objects with their current values, drawn again whenever it changes (the sender); the selected objects still listed stay selected, and a redraw drops the others from the view's selection.
			EventHandler fill = (s, e) =>
			{
				filling = true;
				var selected = view.SelectedObjects.Cast<object>().ToList();
				grid.Rows.Clear();
				foreach(object o in view.CollectionSource.List)
					grid.Rows[grid.Rows.Add(members.Select(m => (object)DisplayText(Safe(m, o))).ToArray())].Tag = o;
				grid.ClearSelection();
				foreach(DataGridViewRow row in grid.Rows) row.Selected = selected.Contains(row.Tag);
				filling = false;
				var kept = selected.Where(view.CollectionSource.List.Contains).ToArray();
				if(s != null && kept.Length != selected.Count) view.Select(kept);
			};
			fill(null, EventArgs.Empty);
			view.CollectionSource.CollectionChanged += fill;
			grid.Disposed += (s, e) => view.CollectionSource.CollectionChanged -= fill;
			grid.SelectionChanged += (s, e) => { if(!filling) view.Select(grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Tag).Where(t => t != null).ToArray()); };
			grid.CellDoubleClick += (s, e) =>
			{
				if(e.RowIndex < 0 || grid.Rows[e.RowIndex].Tag == null) return;
				Run(window, () =>
				{
					object obj = grid.Rows[e.RowIndex].Tag;
					IObjectSpace os = window.Application.CreateObjectSpace(obj.GetType());
					var svp = new ShowViewParameters(window.Application.CreateDetailView(os, os.GetObject(obj)));
					window.Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(window, null));
				});
			};
			return grid;
		}

		static object Safe(IMemberInfo m, object o)
		{
			try { return m.GetValue(o); } catch(Exception) { return null; }
		}

		/// <summary>
		/// The text of a cell or lookup item. A persistent object shows its default member, as XAF
		/// finds it: the class's [DefaultProperty], else the first property whose name is or contains
		/// Name, Title, Subject, Caption or Description, else its key.
		/// </summary>
		static string DisplayText(object value)
		{
			ITypeInfo info = value == null ? null : XafTypesInfo.Instance.FindTypeInfo(value.GetType());
			if(info == null || !info.IsPersistent) return Convert.ToString(value);
			string declared = info.FindAttribute<DefaultPropertyAttribute>()?.Name;
			IMemberInfo member = declared == null ? null : info.FindMember(declared);
			foreach(string name in new[] { "Name", "Title", "Subject", "Caption", "Description" })
				member = member ?? info.FindMember(name) ?? info.Members.FirstOrDefault(m => m.IsVisible && m.Name.Contains(name));
			member = member ?? info.KeyMember;
			return member == null ? Convert.ToString(value) : DisplayText(Safe(member, value));
		}

		/// <summary>One labelled editor per visible, non-list property of the current object, one row each.</summary>
		public static Control Editors(DetailView view)
		{
			var panel = new Panel { AutoScroll = true, Padding = new Padding(8) };
			object obj = view.CurrentObject;
			if(obj == null) return panel;
			foreach(PropertyEditor editor in view.Items.OfType<PropertyEditor>().Where(p => !(p is ListPropertyEditor)))
			{
				Control control = Editor(view, editor);
				if(control == null) continue;
				control.Name = editor.PropertyName;
				control.Dock = DockStyle.Fill;
				var row = new Panel { Dock = DockStyle.Top, Height = 28, Padding = new Padding(0, 2, 0, 2) };
				row.Controls.Add(control);
				row.Controls.Add(new Label { Text = editor.Caption, Dock = DockStyle.Left, Width = 160, TextAlign = ContentAlignment.MiddleLeft });
				panel.Controls.Add(row);
				row.BringToFront();
			}
			return panel;
		}

		static Control Editor(DetailView view, PropertyEditor editor)
		{
			IMemberInfo m = editor.MemberInfo;
			object obj = view.CurrentObject;
			Type type = Nullable.GetUnderlyingType(m.MemberType) ?? m.MemberType;
			bool readOnly = m.IsReadOnly;
			if(type == typeof(bool))
			{
				var check = new CheckBox { Checked = (bool)(Safe(m, obj) ?? false), Enabled = !readOnly };
				check.CheckedChanged += (s, e) => m.SetValue(obj, check.Checked);
				return Follow(editor, check, () => check.Checked = (bool)(Safe(m, obj) ?? false));
			}
			if(type.IsClass && type != typeof(string) && !type.IsArray)
			{
				IEnumerable source = DataSource(view, m, obj, type);
				if(source == null) return null;
				var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Enabled = !readOnly, FormattingEnabled = true };
				combo.Format += (s, e) => e.Value = DisplayText(e.ListItem);
				Action<IEnumerable> load = items =>
				{
					object current = Safe(m, obj);
					combo.Items.Clear();
					foreach(object item in items) { combo.Items.Add(item); if(SameObject(view, item, current)) combo.SelectedItem = item; }
				};
				load(source);
				combo.DropDown += (s, e) => load(DataSource(view, m, obj, type));
				combo.SelectionChangeCommitted += (s, e) => m.SetValue(obj, combo.SelectedItem);
				return Follow(editor, combo, () => { if(!SameObject(view, combo.SelectedItem, Safe(m, obj))) load(DataSource(view, m, obj, type)); });
			}
			if(type.IsArray) return null;
			var text = new TextBox { Text = Convert.ToString(Safe(m, obj)), ReadOnly = readOnly };
			if(m.FindAttribute<PasswordPropertyTextAttribute>()?.Password == true) text.UseSystemPasswordChar = true;
			text.Validated += (s, e) =>
			{
				try { m.SetValue(obj, type == typeof(string) ? text.Text : TypeDescriptor.GetConverter(type).ConvertFromString(text.Text)); }
				catch(Exception) { text.Text = Convert.ToString(Safe(m, obj)); }
			};
			return Follow(editor, text, () => text.Text = Convert.ToString(Safe(m, obj)));
		}

		/// <summary>The control shows its member's value again each time the view has its editor read the value the object changed, as a bound control does.</summary>
		static Control Follow(PropertyEditor editor, Control control, Action show)
		{
			EventHandler read = (s, e) => show();
			editor.ValueRead += read;
			control.Disposed += (s, e) => editor.ValueRead -= read;
			return control;
		}

		/// <summary>The same object, though each may come from another object space: the same type and key.</summary>
		static bool SameObject(DetailView view, object item, object current)
		{
			if(item == null || current == null || item == current) return item == current;
			return item.GetType() == current.GetType() && view.ObjectSpace != null && Equals(view.ObjectSpace.GetKeyValue(item), view.ObjectSpace.GetKeyValue(current));
		}

		/// <summary>The objects a reference property may take: its DataSourceProperty list, or the objects of its type that fit its DataSourceCriteria.</summary>
		static IEnumerable DataSource(DetailView view, IMemberInfo m, object obj, Type type)
		{
			var dsp = m.FindAttribute<DataSourcePropertyAttribute>();
			if(dsp != null) return obj.GetType().GetProperty(dsp.DataSourceProperty)?.GetValue(obj, null) as IEnumerable ?? new object[0];
			if(view.ObjectSpace == null || view.ObjectSpace.TypesInfo.FindTypeInfo(type)?.IsPersistent != true) return null;
			var dsc = m.FindAttribute<DataSourceCriteriaAttribute>();
			return view.ObjectSpace.GetObjects(type, dsc == null ? null : DevExpress.Data.Filtering.CriteriaOperator.Parse(dsc.DataSourceCriteria));
		}
	}

	/// <summary>The Windows Forms application (see the top of this file).</summary>
	public class WinApplication : XafApplication, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
		public bool UseLightStyle { get; set; }
		public bool UseOldTemplates { get; set; }
		public bool LinkNewObjectToParentImmediately { get; set; }
		public bool OptimizedControllersCreation { get; set; }
		public bool EnableModelCache { get; set; }
		public IDbConnection Connection { get; set; }
		public Utils.ISplash SplashScreen { get; set; }
		/// <summary>The form of the main window while it is open.</summary>
		public Form MainForm { get; private set; }
		/// <summary>The form of the logon window while it is open.</summary>
		public Form LogonForm { get; private set; }
		public SettingsStorage LogonParametersStorage { get; } = new SettingsStorageOnDictionary();

		protected override ShowViewStrategyBase CreateShowViewStrategy() { return new ShowInMultipleWindowsStrategy(this); }

		/// <summary>Object spaces are secured: a commit that creates, changes or deletes an object the security strategy does not grant that for is refused.</summary>
		protected override void OnObjectSpaceCreated(IObjectSpace objectSpace)
		{
			objectSpace.Committing += (s, e) => DemandModifications(objectSpace);
			base.OnObjectSpaceCreated(objectSpace);
		}
		void DemandModifications(IObjectSpace objectSpace)
		{
			if(this.Security == null) return;
			foreach(object obj in objectSpace.ModifiedObjects.Cast<object>().ToList())
			{
				string operation = objectSpace.IsDeletedObject(obj) ? DevExpress.ExpressApp.Security.SecurityOperations.Delete : objectSpace.IsNewObject(obj) ? DevExpress.ExpressApp.Security.SecurityOperations.Create : DevExpress.ExpressApp.Security.SecurityOperations.Write;
				if(!this.Security.IsGranted(new PermissionRequest(objectSpace, obj.GetType(), operation, obj)))
					throw new UserFriendlySecurityException(string.Format("{0} of the '{1}' object is prohibited by security rules.", operation, CaptionHelper.GetClassCaption(obj.GetType().FullName)));
			}
		}

		public void StartSplash() { SplashScreen?.Start(); }
		/// <summary>Shows the splash screen, then sets the application up (see XafApplication.Setup); the splash stays until the logon window or the caller stops it.</summary>
		public new void Setup()
		{
			StartSplash();
			base.Setup();
		}
		public void StopSplash() { SplashScreen?.Stop(); }

		protected virtual List<Controller> CreateLogonWindowControllers() { return new List<Controller>(); }
		protected virtual void OnCustomGetUserModelDifferencesPath(CustomGetUserModelDifferencesPathEventArgs args) { }
		public string UserModelDifferenceFilePath
		{
			get
			{
				var args = new CustomGetUserModelDifferencesPathEventArgs(System.Windows.Forms.Application.LocalUserAppDataPath);
				OnCustomGetUserModelDifferencesPath(args);
				return args.Path;
			}
		}
		protected virtual Form CreateModelEditorForm() { return new Form { Text = "Model Editor" }; }

		/// <summary>Shows the logon window until a user logs on, then the main window until it closes (the database is checked when the first object space is made).</summary>
		public void Start()
		{
			Setup();
			StartSplash();
			while(true)
			{
				if(!SecuritySystem.IsAuthenticated)
				{
					StopSplash();
					if(!ShowLogonWindow()) return;
					if(!SecuritySystem.IsAuthenticated) continue;
				}
				StopSplash();
				ShowMainWindowForm();
				if(SecuritySystem.IsAuthenticated) return;
			}
		}

		/// <summary>The logon window: the logon parameters' editors, Log In and Cancel. False when cancelled.</summary>
		public bool ShowLogonWindow()
		{
			var strategy = (SecurityStrategyBase)Security;
			object parameters = strategy.Authentication.LogonParameters;
			IObjectSpace os = CreateLogonWindowObjectSpace(parameters);
			(parameters as ICustomObjectSerialize)?.ReadPropertyValues(LogonParametersStorage);
			var view = new DetailView(parameters.GetType().Name + "_DetailView", os, parameters, true) { Application = this, Caption = "Log In" };
			var window = new WinWindow(this, TemplateContext.LogonWindow, null, false, true);
			using(LogonForm = new Form { Text = Title ?? ApplicationName ?? "Log In", Size = new Size(420, 240), StartPosition = FormStartPosition.CenterScreen, FormBorderStyle = FormBorderStyle.FixedDialog })
			{
				window.Form = LogonForm;
				window.RegisterControllers(CreateLogonWindowControllers());
				Control editors = ViewForms.Editors(view);
				editors.Dock = DockStyle.Fill;
				var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
				var cancel = new Button { Text = "Cancel", Name = "Cancel", DialogResult = DialogResult.Cancel };
				var logon = new Button { Text = "Log In", Name = "LogIn" };
				buttons.Controls.Add(cancel); buttons.Controls.Add(logon);
				LogonForm.Controls.Add(editors); LogonForm.Controls.Add(buttons);
				LogonForm.AcceptButton = logon; LogonForm.CancelButton = cancel;
				window.SetView(view);
				logon.Click += (s, e) =>
				{
					LogonForm.ValidateChildren();
					try
					{
						Logon(parameters);
						(parameters as ICustomObjectSerialize)?.WritePropertyValues(LogonParametersStorage);
						LogonForm.DialogResult = DialogResult.OK;
					}
					catch(Exception ex)
					{
						if(!HandleException(ex)) MessageBox.Show(ex.Message, LogonForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				};
				bool ok = LogonForm.ShowDialog() == DialogResult.OK;
				window.Close();
				LogonForm = null;
				strategy.Authentication.ClearSecuredLogonParameters();
				return ok;
			}
		}

		/// <summary>The main window: the ribbon template form with the active navigation items (double-click opens one in the content area), the main window's actions as buttons, and the startup item's view.</summary>
		void ShowMainWindowForm()
		{
			// One main window at a time: one still open (a plain one) closes.
			MainWindow?.Close();
			var window = new WinWindow(this, TemplateContext.ApplicationWindow, null, true, true);
			MainWindow = window;
			var template = new Templates.Bars.MainFormV2 { Text = Title ?? ApplicationName, Size = new Size(900, 620), StartPosition = FormStartPosition.CenterScreen };
			using(MainForm = template)
			{
				window.Form = MainForm;
				window.Template = template;
				window.RegisterControllers(CreateControllers(true));
				var content = new Panel { Dock = DockStyle.Fill, Name = "Content" };
				window.ViewChanged += (s, e) => ViewForms.Fill(window, content);
				var tree = new TreeView { Dock = DockStyle.Left, Width = 260, Name = "Navigation" };
				var navigation = window.GetController<ShowNavigationItemController>();
				if(navigation != null)
					foreach(ChoiceActionItem group in navigation.ShowNavigationItemAction.Items.Where(i => i.Active))
					{
						var items = group.Items.Where(i => i.Active).ToList();
						if(group.Items.Count > 0 && items.Count == 0) continue;
						TreeNode node = tree.Nodes.Add(group.Caption ?? group.Id);
						node.Tag = group.Items.Count == 0 ? group : null;
						foreach(ChoiceActionItem item in items) node.Nodes.Add(new TreeNode(item.Caption ?? item.Id) { Tag = item });
						node.Expand();
					}
				Action<ChoiceActionItem> show = item =>
				{
					try { navigation.ShowNavigationItemAction.DoExecute(item); }
					catch(Exception ex) { if(!HandleException(ex)) MessageBox.Show(ex.Message, MainForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
				};
				tree.NodeMouseDoubleClick += (s, e) => { if(e.Node.Tag is ChoiceActionItem item) show(item); };
				var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
				foreach(ActionBase action in ViewForms.ActiveActions(window).Where(a => a.Controller is WindowController)) buttons.Controls.Add(ViewForms.ActionButton(window, action));
				var logoff = new Button { Text = "Log Off", Name = "LogOff", AutoSize = true };
				logoff.Click += (s, e) => { Logoff(); MainForm.Close(); };
				buttons.Controls.Add(logoff);
				MainForm.Controls.Add(content); MainForm.Controls.Add(tree); MainForm.Controls.Add(buttons); template.Ribbon.SendToBack();
				MainForm.Controls.Add(new Label { Dock = DockStyle.Bottom, Name = "Status", Text = SecuritySystem.CurrentUserName, AutoSize = true });
				MainForm.FormClosed += (s, e) => window.Close();
				OnCustomizeTemplate(template, TemplateContext.ApplicationWindow);
				// The startup item: the first active, enabled item of the first active group (or that group when it is an item itself).
				ChoiceActionItem first = tree.Nodes.Count > 0 ? (ChoiceActionItem)(tree.Nodes[0].Tag ?? tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Tag).OfType<ChoiceActionItem>().FirstOrDefault(i => i.Enabled)) : null;
				if(first != null) show(first);
				System.Windows.Forms.Application.Run(MainForm);
				CloseWindows();
			}
			MainForm = null;
			MainWindow = null;
		}

		/// <summary>Closes the windows shown beside the main window, with their forms.</summary>
		void CloseWindows()
		{
			foreach(Window w in ShowViewStrategy.Windows.ToList()) { (w as WinWindow)?.Form?.Close(); w.Close(); }
		}

		/// <summary>Closing the application closes the windows it still shows.</summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing) CloseWindows();
			base.Dispose(disposing);
		}

		/// <summary>Logs the user off; an open main window closes and the logon window comes back.</summary>
		public void LogOff()
		{
			Logoff();
			MainForm?.Close();
		}
	}
}

namespace DevExpress.ExpressApp.Security
{
	public sealed class SecurityModule : ModuleBase { }
	public static class SecurityAdapterHelper
	{
		public static bool IsEnabled { get; private set; }
		public static void Enable(Adapters.ReloadPermissionStrategy reloadPermissionStrategy, object securityAdapterProvider) { IsEnabled = true; }
	}
	public static class EditModelPermission
	{
		public static bool AlwaysGranted { get; set; }
	}
}

namespace DevExpress.ExpressApp.Security.Adapters
{
	public enum ReloadPermissionStrategy { NoCache, CacheOnFirstAccess, Always }
}

namespace DevExpress.ExpressApp.Security.ClientServer
{
	/// <summary>The client of a middle-tier application server. There is no such server here: logon and every request fail.</summary>
	public class ServerSecurityClient : ISecurityStrategyBase
	{
		public ServerSecurityClient(object dataServer, ClientInfoFactory clientInfoFactory, object unused) { }
		public bool IsSupportChangePassword { get; set; }
		public bool IsAuthenticated { get { return false; } }
		public bool IsGranted(IPermissionRequest permissionRequest) { return false; }
	}
	public class ClientInfoFactory { }
	public class DataServerObjectSpaceProvider : IObjectSpaceProvider
	{
		public DataServerObjectSpaceProvider(object dataServer, ServerSecurityClient security) { }
		public ITypesInfo TypesInfo { get { return XafTypesInfo.Instance; } }
		public bool Handles(Type objectType) { return true; }
		public IObjectSpace CreateObjectSpace() { throw new NotSupportedException("No middle-tier application server is available."); }
		public IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema) { return CreateObjectSpace(); }
		public void UpdateSchema() { }
		public string ConnectionString { get; set; }
	}
}

namespace DevExpress.ExpressApp.Security.ClientServer.Wcf
{
	public static class WcfDataServerHelper
	{
		public static List<Type> KnownTypes { get; } = new List<Type>();
		public static void AddKnownType(Type type) { KnownTypes.Add(type); }
		public static object CreateDefaultBinding() { return "BasicHttpBinding"; }
	}
	public class WcfSecuredDataServerClient
	{
		public WcfSecuredDataServerClient(object binding, object address) { Address = address; }
		public object Address { get; }
	}
}

namespace DevExpress.ExpressApp.TreeListEditors
{
	public sealed class TreeListEditorsModuleBase : ModuleBase { }
}
namespace DevExpress.ExpressApp.PivotGrid
{
	public sealed class PivotGridModule : ModuleBase { }
}
namespace DevExpress.ExpressApp.PivotChart
{
	public sealed class PivotChartModuleBase : ModuleBase
	{
		public CollectionSourceDataAccessMode DataAccessMode { get; set; }
		public bool ShowAdditionalNavigation { get; set; }
	}
}

namespace DevExpress.ExpressApp.Win.Layout { internal static class NamespaceAnchor { } }
namespace DevExpress.ExpressApp.Update { internal static class NamespaceAnchor { } }

namespace DevExpress.ExpressApp
{
	/// <summary>An error whose message is meant for the user as it stands.</summary>
	public class UserFriendlyException : Exception
	{
		public UserFriendlyException(string message) : base(message) { }
		public UserFriendlyException(Exception innerException) : base(innerException.Message, innerException) { }
	}
	/// <summary>Another user saved the same object first.</summary>
	public class SimultaneousDataModificationException : Exception
	{
		public SimultaneousDataModificationException(string message) : base(message) { }
	}
	public enum ObjectAccessCompareMode { Default, CompareWithOwner }
	/// <summary>Decides whether an object's access is granted for display; the program sets the comparer once.</summary>
	public abstract class ObjectAccessComparerBase
	{
		public static ObjectAccessComparerBase CurrentComparer { get; private set; }
		public static void SetCurrentComparer(ObjectAccessComparerBase comparer) { CurrentComparer = comparer; }
	}
	public class ObjectAccessComparer : ObjectAccessComparerBase
	{
		public ObjectAccessComparer(ObjectAccessCompareMode mode) { Mode = mode; }
		public ObjectAccessCompareMode Mode { get; }
	}
}

namespace DevExpress.ExpressApp.Actions
{
	public class ActionExecutionException : Exception
	{
		public ActionExecutionException(ActionBase action, Exception innerException) : base(innerException.Message, innerException) { Action = action; }
		public ActionBase Action { get; }
	}
}

namespace DevExpress.ExpressApp.Security
{
	public class UserFriendlySecurityException : UserFriendlyException
	{
		public UserFriendlySecurityException(string message) : base(message) { }
	}
}

// The framework keeps Tracing in DevExpress.Persistent.Base, where a namespace of that name is
// imported too (see NamespaceAnchors.cs); the class stands here, in a namespace the callers import.
namespace DevExpress.ExpressApp
{
	public enum FileLocation { None, ApplicationFolder, CurrentUserApplicationDataFolder }
	/// <summary>The application's log: a text file named after LogName in the chosen folder.</summary>
	public static class Tracing
	{
		public static string LogName { get; set; } = "eXpressAppFramework";
		public static string LocalUserAppDataPath { get; set; }
		public static string LogFilePath { get; private set; }
		public static FileLocation GetFileLocationFromSettings()
		{
			return Enum.TryParse(System.Configuration.ConfigurationManager.AppSettings["eXpressAppFrameworkTraceLevel.Location"], out FileLocation location) ? location : FileLocation.CurrentUserApplicationDataFolder;
		}
		public static void Initialize()
		{
			string folder = GetFileLocationFromSettings() == FileLocation.CurrentUserApplicationDataFolder && LocalUserAppDataPath != null ? LocalUserAppDataPath : AppDomain.CurrentDomain.BaseDirectory;
			LogFilePath = System.IO.Path.Combine(folder, LogName + ".log");
		}
		public static void LogText(string text)
		{
			if(LogFilePath == null) return;
			try { System.IO.File.AppendAllText(LogFilePath, DateTime.Now.ToString("s") + " " + text + Environment.NewLine); } catch(System.IO.IOException) { }
		}
	}
}

namespace DevExpress.ExpressApp.Utils
{
	public partial class ImageLoader
	{
		public bool UseSvgImages { get; set; }
	}
}

namespace DevExpress.ExpressApp.ReportsV2.Win
{
	public partial class WinReportServiceController
	{
		public static bool UseNewWizard { get; set; }
	}
}

namespace DevExpress.ExpressApp.ReportsV2
{
	public sealed partial class ReportsModuleV2
	{
		public bool EnableInplaceReports { get; set; }
	}
}

namespace DevExpress.ExpressApp.Reports
{
	public sealed partial class ReportsModule
	{
		public bool EnableInplaceReports { get; set; }
		public Type ReportDataType { get; set; }
		public bool ShowAdditionalNavigation { get; set; }
	}
}

namespace DevExpress.ExpressApp.Validation
{
	public sealed partial class ValidationModule
	{
		/// <summary>The Validate action's controller stands in a namespace of its own, so it is named here.</summary>
		public ValidationModule() { AdditionalControllerTypes.Add(typeof(AllContextsView.ShowAllContextsController)); }
		public bool AllowValidationDetailsAccess { get; set; } = true;
		public bool IgnoreWarningAndInformationRules { get; set; }
	}
}

namespace DevExpress.ExpressApp.AuditTrail
{
	public sealed partial class AuditTrailModule
	{
		public Type AuditDataItemPersistentType { get; set; }
	}
}

namespace DevExpress.ExpressApp.Dashboards.Win
{
	public sealed partial class DashboardsWindowsFormsModule
	{
		public object DesignerFormStyle { get; set; }
	}
}

namespace DevExpress.ExpressApp.Workflow
{
	public sealed partial class WorkflowModule
	{
		public Type WorkflowControlCommandRequestType { get; set; }
		public Type WorkflowInstanceKeyType { get; set; }
		public Type WorkflowInstanceType { get; set; }
	}
}

namespace DevExpress.ExpressApp.Workflow.Xpo
{
	public class XpoWorkflowInstanceControlCommandRequest { }
}

namespace DevExpress.Workflow.Xpo
{
	public class XpoInstanceKey { }
	public class XpoWorkflowInstance { }
}

namespace DevExpress.ExpressApp.Workflow.Win
{
	/// <summary>An activity the workflow designer offers in its toolbox.</summary>
	public class ActivityInformation
	{
		public ActivityInformation(Type activityType, string category, string displayName, Image image)
		{
			ActivityType = activityType; Category = category; DisplayName = displayName; Image = image;
		}
		public Type ActivityType { get; }
		public string Category { get; }
		public string DisplayName { get; }
		public Image Image { get; }
	}
	public class QueryAvailableActivitiesEventArgs : EventArgs
	{
		public List<ActivityInformation> ActivitiesInformation { get; } = new List<ActivityInformation>();
	}
	public sealed partial class WorkflowWindowsFormsModule
	{
		/// <summary>Raised when the designer's toolbox is filled.</summary>
		public event EventHandler<QueryAvailableActivitiesEventArgs> QueryAvailableActivities;
		public List<ActivityInformation> GetAvailableActivities()
		{
			var args = new QueryAvailableActivitiesEventArgs();
			QueryAvailableActivities?.Invoke(this, args);
			return args.ActivitiesInformation;
		}
	}
}

namespace DevExpress.XtraEditors
{
	public partial class PictureEdit
	{
		public DevExpress.Utils.DefaultBoolean UseDirectXPaint { get; set; }
	}
}

namespace DevExpress.XtraReports.UI
{
	public static class XtraReportPreviewExtensions
	{
		public static void ShowRibbonPreviewDialog(this XtraReport report) { report.ShowPreviewDialog(); }
	}
}

namespace DevExpress.ExpressApp.ReportsV2
{
	public static class ReportsDataSourceHelperExtensions
	{
		/// <summary>Applies the criteria and the sorting (where allowed) to the report's data source, then fills it.</summary>
		public static void SetupBeforePrint(this ReportsDataSourceHelper helper, DevExpress.XtraReports.UI.XtraReport report, object parametersObject, DevExpress.Data.Filtering.CriteriaOperator criteria, bool canApplyCriteria, DevExpress.Xpo.SortProperty[] sortProperties, bool canApplySortProperties)
		{
			if(report.DataSource is DevExpress.Persistent.Base.ReportsV2.DataSourceBase dataSource)
			{
				if(canApplyCriteria && !ReferenceEquals(criteria, null)) dataSource.CriteriaString = criteria.ToString();
				if(canApplySortProperties && sortProperties != null) { dataSource.Sorting.Clear(); foreach(var sort in sortProperties) dataSource.Sorting.Add(sort); }
			}
			helper.SetupBeforePrint(report);
		}
	}
}
