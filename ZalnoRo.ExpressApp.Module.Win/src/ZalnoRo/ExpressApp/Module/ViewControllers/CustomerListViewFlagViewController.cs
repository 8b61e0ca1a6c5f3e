/*
 * Adjusts customer list views shown in a grid editor. Once the controls exist, the column bound to
 * LocationContext.Flag has filtering turned off and sorting allowed. When that column uses an
 * image combo box editor, its images are also centered. Views without that column, or with another
 * editor, are left as they are.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Editors;
namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class CustomerListViewFlagViewController : ViewController<ListView> {
        public CustomerListViewFlagViewController() {
            TargetObjectType = typeof(Entities.Customer);
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            if (View.Editor is GridListEditor gridListEditor) {
                var columnFlag = gridListEditor.GridView.Columns["LocationContext.Flag"];
                // The lookup by field name returns null when the column is not in the view.
                if (columnFlag != null) {
                    columnFlag.OptionsFilter.AllowFilter = false;
                    columnFlag.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                    if (columnFlag.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImageComboBox) {
                        repositoryItemImageComboBox.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
                    }
                }
            }
        }
    }
}
