/*
 * Makes sure that every active, non-built-in user has a stored model difference, with one aspect
 * record for each aspect of the application model. Missing differences and aspects are created
 * with empty XAFML, and existing ones are left unchanged. All changes are made in one object space
 * and committed together after the loop.
 */
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.SystemModule;

namespace ZalnoRo.ExpressApp.Module.ViewControllers {
    public class ZalnoRoModelDifferenceViewController: ModelDifferenceViewController {
        protected override void CreateModelDifferences() {
            using(IObjectSpace objectSpace = ((XafApplication) Application).CreateObjectSpace(ModelDifferenceType)) {
                foreach(object user in objectSpace.GetObjects(ModelDifferenceDbStore.UserTypeInfo.Type, CriteriaOperator.Parse("IsBuiltInAccount = False And IsActive = True"))) {
                    // The user's key is converted to an invariant string, and that string serves
                    // as both the lookup value and the stored UserId.
                    string userId = ModelDifferenceDbStore.UserIdTypeConverter.ConvertToInvariantString(objectSpace.GetKeyValue(user));
                    CriteriaOperator criteria = new BinaryOperator("UserId", userId);
                    IModelDifference difference = (IModelDifference) objectSpace.FindObject(ModelDifferenceType, criteria);
                    if(difference == null) {
                        difference = (IModelDifference) objectSpace.CreateObject(ModelDifferenceType);
                        difference.UserId = userId;
                    }
                    // The aspect count is read from the application model, so a model with two
                    // aspects adds up to two aspect records per user.
                    for(int aspectIndex = 0; aspectIndex < ((ModelApplicationBase) Application.Model).AspectCount; aspectIndex++) {
                        string aspectName = ((ModelApplicationBase) Application.Model).GetAspect(aspectIndex);
                        // An empty aspect name stands for the default aspect, which may be stored
                        // with a null or an empty Name, so both count as a match.
                        if(difference.Aspects.FirstOrDefault(a => string.IsNullOrEmpty(aspectName) ? a.Name == null || a.Name == "" : a.Name == aspectName) == null) {
                            IModelDifferenceAspect aspect = (IModelDifferenceAspect) objectSpace.CreateObject(ModelDifferenceDbStore.GetModelDifferenceAspectType(Application.TypesInfo, ModelDifferenceType));
                            aspect.Name = aspectName;
                            aspect.Xml = ModelDifferenceDbStore.EmptyXafml;
                            aspect.Owner = difference;
                        }
                    }
                }
                // Called only once, after all users are processed, so an exception partway through
                // leaves nothing saved when the object space is disposed.
                objectSpace.CommitChanges();
            }
        }
    }
}
