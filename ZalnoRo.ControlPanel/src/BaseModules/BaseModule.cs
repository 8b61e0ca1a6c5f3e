using System;
using System.IO;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace ZalnoRo.ControlPanel.BaseModules
{
    public delegate void RequestModuleChangeEventHandler(object sender, RequestModuleChangeEventArgs e);

    /// <summary>
    /// Asks the tile form to show the module of the given Type.
    /// </summary>
    public class RequestModuleChangeEventArgs : EventArgs
    {
        public RequestModuleChangeEventArgs(Type moduleType)
        {
            ModuleType = moduleType;
        }

        public Type ModuleType { get; private set; }
    }

    /// <summary>
    /// A page of the control panel. The tile form builds it from its tile, calls InitModule once,
    /// then ShowModule each time it is shown (which reads its settings) and SaveSettings and
    /// HideModule when it is left.
    /// </summary>
    public class BaseModule : XtraUserControl
    {
        public event EventHandler ModuleClosed;
        public event RequestModuleChangeEventHandler RequestModuleChange;

        protected BarManager Manager { get; private set; }

        public virtual bool RequiresElevation
        {
            get { return false; }
        }

        public virtual string ModuleName
        {
            get { return GetType().Name; }
        }

        public virtual string ModuleCaption
        {
            get { return ModuleName; }
        }

        public virtual bool AllowReuse
        {
            get { return true; }
        }

        public virtual void InitModule(BarManager manager, object data)
        {
            Manager = manager;
        }

        public virtual void ShowModule(object item)
        {
            ReadSettings();
        }

        public virtual void HideModule()
        {
        }

        public virtual void ReadSettings()
        {
        }

        public virtual void SaveSettings()
        {
        }

        /// <summary>
        /// The folder the services read their settings from: %ProgramData%\RENSATIX Desktop.
        /// </summary>
        public string GetSettingsDirectory()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENSATIX Desktop");
        }

        protected virtual void OnModuleClosed()
        {
            ModuleClosed?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnRequestModuleChange(Type moduleType)
        {
            RequestModuleChange?.Invoke(this, new RequestModuleChangeEventArgs(moduleType));
        }
    }
}
