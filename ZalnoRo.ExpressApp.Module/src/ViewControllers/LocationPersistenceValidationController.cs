/*
 * Stops persistence validation from descending into the objects aggregated by a Location, once the
 * frame has a PersistenceValidationController.
 */
namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class LocationPersistenceValidationController : DevExpress.ExpressApp.ViewController {
        protected override void OnFrameAssigned(){
            base.OnFrameAssigned();
            var controller = this.Frame.GetController<DevExpress.ExpressApp.Validation.PersistenceValidationController>();
            if (controller != null) {
                controller.CustomGetAggregatedObjectsToValidate += (s, args) => {
                    if (args.OwnerObject is ZalnoRo.ExpressApp.Module.Entities.Location) {
                        // Clearing the list and setting Handled replaces the default aggregated
                        // set with nothing, while other owner types keep the default set.
                        args.AggregatedObjects.Clear();
                        args.Handled = true;
                    }
                };
            }
        }
    }
}
