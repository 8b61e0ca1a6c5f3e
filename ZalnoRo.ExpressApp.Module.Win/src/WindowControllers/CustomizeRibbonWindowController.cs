/*
 * Acts only in the main window. While active it handles template customization, labelling the
 * ribbon's application button "File" on ribbon forms. On activation it also turns off the validate
 * action of the all-contexts validation controller. Deactivation removes the handler.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Templates;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
namespace ZalnoRo.ExpressApp.Module.Win.WindowControllers {
    public class CustomizeRibbonWindowController : WindowController {
        public CustomizeRibbonWindowController() {
            TargetWindowType = DevExpress.ExpressApp.WindowType.Main;
        }
        protected override void OnActivated() {
            base.OnActivated();
            Application.CustomizeTemplate += ApplicationOnCustomizeTemplate;
            // Setting the "Hide" key to false turns the action off; it stays off until that key is
            // set to true.
            Frame.GetController<DevExpress.ExpressApp.Validation.AllContextsView.ShowAllContextsController>().ValidateAction.Active.SetItemValue("Hide", false);
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
            // Unsubscribing stops the application event from calling an inactive controller.
            Application.CustomizeTemplate -= ApplicationOnCustomizeTemplate;
        }
        void ApplicationOnCustomizeTemplate(object sender, CustomizeTemplateEventArgs customizeTemplateEventArgs) {
            ResolveTemplate(customizeTemplateEventArgs.Template);
        }
        private void ResolveTemplate(IFrameTemplate template) {
            // Templates that are not ribbon forms, or have no ribbon, are left unchanged.
            var form = template as RibbonForm;
            if (form != null && form.Ribbon != null) {
                InitRibbonOptions(form.Ribbon);
            }
        }
        private static void InitRibbonOptions(RibbonControl ribbonControl) {
            if (ribbonControl != null) {
                ribbonControl.ApplicationButtonText = "File";
            }
        }
    }
}
