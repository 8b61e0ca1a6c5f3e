/*
 * Edits the time part of a non-nullable DateTime member with a TimeEdit that uses the short time
 * mask, in touch style when EnableTouchMode is on. A Format handler on the control's first binding
 * turns the default DateTime into null, so an unset value shows as an empty box instead of
 * midnight. ReadValueCore attaches that handler again around the base read and then pushes the
 * value through the binding once more.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using ZalnoRo.ExpressApp.Module.Win.Model;
using DevExpress.XtraEditors.Repository;
using DevExpress.ExpressApp.Editors;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(DateTime), false)]
    public class ZalnoRoTimePropertyEditor : DXPropertyEditor {
        readonly bool EnableTouchMode;
        public ZalnoRoTimePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) {
            Type type = model.ModelMember.Type;
            // Unlike the date editor, this editor does not accept DateTime?.
            if(!new List<Type>() { typeof(DateTime) }.Contains(type)) {
                throw new Exception("Can't use ZalnoRoTimePropertyEditor with property type " + type.FullName);
            }
            EnableTouchMode = ((IModelOptionsZalnoRoWinModule)model.Application.Options).ZalnoRoWinModule.EnableTouchMode;
        }
        void binding_Format(object sender, ConvertEventArgs e) {
            if(e.Value != null && e.Value.GetType() == typeof(DateTime)) {
                // new DateTime() is 1/1/0001 00:00. Only that exact value is blanked, so 1/1/0001
                // 00:01 still shows as 00:01.
                if((DateTime)e.Value == new DateTime()) {
                    e.Value = null;
                }
            }
        }
        protected override void ReadValueCore() {
            // Removing the handler before adding it keeps exactly one subscription, however often
            // values are read.
            if(Control.DataBindings.Count > 0) {
                Control.DataBindings[0].Format -= new ConvertEventHandler(binding_Format);
            }
            base.ReadValueCore();
            if(Control.DataBindings.Count > 0) {
                Control.DataBindings[0].Format += new ConvertEventHandler(binding_Format);
                // Reads through the binding again, so the Format handler applies to the value that
                // was just read.
                Control.DataBindings[0].ReadValue();
            }
        }
        protected override object CreateControlCore() {
            TimeEdit control = new TimeEdit();
            // "t" is the culture's short time pattern, for example 14:30 or 2:30 PM.
            control.Properties.EditMask = "t";
            if(EnableTouchMode) {
                control.Properties.TimeEditStyle = TimeEditStyle.TouchUI;
            }
            return control;
        }
    }
}
