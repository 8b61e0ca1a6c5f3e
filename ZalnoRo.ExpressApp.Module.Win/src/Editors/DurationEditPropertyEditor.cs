/*
 * Edits TimeSpan members with a scheduler duration drop-down whose only listed choices are 5 days
 * and 6 days.
 */
using System;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraEditors.Controls;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
namespace ZalnoRo.ExpressApp.Module.Win.Editors {
    [PropertyEditor(typeof(System.TimeSpan), true)]
    public class DurationEditPropertyEditor : DXPropertyEditor {
        public DurationEditPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore() {
            DurationEdit durationEdit = new DurationEdit();
            // Because the text editor is hidden, the value can only be picked from the list and
            // cannot be typed.
            durationEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            durationEdit.Properties.Items.Add(TimeSpan.Parse("5.00:00:00"));
            durationEdit.Properties.Items.Add(TimeSpan.Parse("6.00:00:00"));
            // Keeps the list in ascending order, so 5 days comes before 6 days whatever order the
            // items were added in.
            durationEdit.Properties.Sorted = true;
            return durationEdit;
        }
    }
}
