/*
 * Default editor for bool and bool? members. When the application option EnableTouchMode is on, it
 * replaces the check box with a Yes/No toggle switch and always shows the caption. The option is
 * read once, in the constructor. When it is off, every behaviour comes from BooleanPropertyEditor.
 * Any other member type makes the constructor throw.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using ZalnoRo.ExpressApp.Module.Win.Model;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(bool), true)]
    public class ZalnoRoBooleanPropertyEditor : BooleanPropertyEditor {
        readonly bool EnableTouchMode;
        public ZalnoRoBooleanPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) {
            Type type = model.ModelMember.Type;
            if(!new List<Type>() { typeof(bool), typeof(bool?) }.Contains(type)) {
                throw new Exception("Can't use ZalnoRoBooleanPropertyEditor with property type " + type.FullName);
            }
            // The cast requires the application's options node to implement
            // IModelOptionsZalnoRoWinModule.
            if(((IModelOptionsZalnoRoWinModule)model.Application.Options).ZalnoRoWinModule.EnableTouchMode) {
                EnableTouchMode = true;
            }
        }
        public override bool IsCaptionVisible {
            get {
                if(EnableTouchMode) {
                    // In touch mode the caption is shown even where the base editor would hide it.
                    return true;
                }
                else {
                    return base.IsCaptionVisible;
                }
            }
        }
        protected override object CreateControlCore() {
            if(EnableTouchMode) {
                ToggleSwitch control = new ToggleSwitch() { Properties = { OnText = "Yes", OffText = "No" } };
                // The switch is set so that it does not take focus.
                control.Properties.AllowFocused = false;
                // This is set before the control is returned, so the binding uses the switch's
                // IsOn property instead of the check box's value.
                ControlBindingProperty = "IsOn";
                return control;
            }
            else {
                return base.CreateControlCore();
            }
        }
    }
}
