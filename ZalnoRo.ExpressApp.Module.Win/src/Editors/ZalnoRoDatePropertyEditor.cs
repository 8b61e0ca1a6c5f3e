/*
 * Adds two options to the base date edit. A clock for entering the time appears when the model
 * item's ShowClock is true. A touch-style calendar is used when the application's EnableTouchMode
 * option is on. The touch setting is read once in the constructor, while ShowClock is read each
 * time a control is created. Member types other than DateTime and DateTime? make the constructor
 * throw.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using ZalnoRo.ExpressApp.Module.Entities;
using ZalnoRo.ExpressApp.Module.Model;
using ZalnoRo.ExpressApp.Module.Win.Model;
using DevExpress.ExpressApp.Editors;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    /// <summary>
    /// Default DateTime editor; both DateTime and nullable DateTime members are
    /// listed.
    /// </summary>
    [PropertyEditor(typeof(DateTime), true)]
    public class ZalnoRoDatePropertyEditor : DatePropertyEditor {
        readonly bool EnableTouchMode;
        public ZalnoRoDatePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) {
            Type type = model.ModelMember.Type;
            if(!new List<Type>() { typeof(DateTime), typeof(DateTime?) }.Contains(type)) {
                throw new Exception("Can't use ZalnoRoDatePropertyEditor with property type " + type.FullName);
            }
            if(((IModelOptionsZalnoRoWinModule)model.Application.Options).ZalnoRoWinModule.EnableTouchMode) {
                EnableTouchMode = true;
            }
        }
        protected override object CreateControlCore() {
            // The base editor builds the DateEdit with its usual settings, and only the options
            // below are added to it.
            DateEdit control = (DateEdit)base.CreateControlCore();
            bool showClock = false;
            // Model items that do not implement IModelShowClock keep showClock false and get no
            // clock.
            if(Model is IModelShowClock) {
                showClock = ((IModelShowClock)Model).ShowClock;
            }
            if(showClock) {
                // VistaEditTime adds time editing to the drop-down calendar.
                control.Properties.VistaEditTime = DefaultBoolean.True;
            }
            if(EnableTouchMode) {
                control.Properties.CalendarView = DevExpress.XtraEditors.Repository.CalendarView.TouchUI;
            }
            return control;
        }
    }
}
