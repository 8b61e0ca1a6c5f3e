/*
 * Edits a string member as a folder path. The control is a ButtonEdit, and its button opens the
 * system folder browser and writes the chosen path into the text. The constructor rejects every
 * member type except String.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.ExpressApp.Win.Editors;
using ZalnoRo.ExpressApp.Module.Validation;
using System.Windows.Forms;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(System.String), false)]
    public class FolderBrowserButtonEditor : DXPropertyEditor {
        public FolderBrowserButtonEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) {
            Type type = model.ModelMember.Type;
            if(!new List<Type>() { typeof(System.String) }.Contains(type)) {
                throw new Exception("Can't use FolderBrowserButtonEditor with property type " + type.FullName);
            }
        }
        protected override object CreateControlCore() {
            ButtonEdit control = new ButtonEdit();
            control.ButtonClick += new ButtonPressedEventHandler(control_ButtonClick);
            // Only the first, default button is restyled. It shows the Close glyph, but a click on
            // it still opens the folder dialog through the handler above.
            control.Properties.Buttons[0].Kind = ButtonPredefines.Close;
            return control;
        }
        void control_ButtonClick(object sender, ButtonPressedEventArgs e) {
            // The using block disposes the dialog after each click, so every click creates a new
            // dialog.
            using (var dialog = new FolderBrowserDialog()) {
                dialog.Description = "Select a folder";
                // On any result other than OK, such as Cancel, the text stays as it was.
                if(dialog.ShowDialog() == DialogResult.OK) {
                    ((ButtonEdit)sender).Text = dialog.SelectedPath;
                }
            }
        }
    }
}
