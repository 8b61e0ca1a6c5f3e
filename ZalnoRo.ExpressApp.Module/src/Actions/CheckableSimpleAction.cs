/*
 * A simple action with a Checked flag: each change of the flag raises CheckedStateChanged and,
 * when the action is both enabled and active, executes the action, so toggling the flag also runs
 * it.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using System;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Actions
{
    public class CheckableSimpleAction : SimpleAction
    {
        private bool _Checked;

        public CheckableSimpleAction(IContainer container) : base(container)
        {
        }

        public CheckableSimpleAction(Controller owner, string id, PredefinedCategory category) : base(owner, id, category)
        {
        }

        public bool Checked
        {
            get
            {
                return _Checked;
            }
            set
            {
                if (this._Checked != value)
                {
                    this._Checked = value;
                    // Handlers run before DoExecute, so they already see the new state; assigning
                    // the current value again does neither.
                    DoCheckedStateChanged();
                    if (Enabled.ResultValue && Active.ResultValue)
                        DoExecute();
                }
            }
        }

        private void DoCheckedStateChanged()
        {
            if (this.CheckedStateChanged != null)
            {
                this.CheckedStateChanged(this, new EventArgs());
            }
        }

        public event EventHandler CheckedStateChanged;
    }
}
