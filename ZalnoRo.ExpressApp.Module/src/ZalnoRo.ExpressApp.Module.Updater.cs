/*
 * Seeds lookup data for the module's database: gem configurations, materials, wire gauges,
 * inventory departments, jewelry types, a tree of inventory categories and, through a helper,
 * service types with per-location settings. Each list method reports progress through UpdateStatus
 * and then calls a per-item helper. That helper looks a row up through ObjectSpace by its key
 * fields and creates one only when nothing is found, so an existing row is never overwritten. Four
 * list methods first return if their table already holds any row; the gauge and jewelry-type lists
 * skip that check and test every item. Category helpers split a backslash path and walk it level
 * by level, and each node found or created becomes the parent of the next. Nothing here commits;
 * created objects stay in the shared ObjectSpace.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Updating;
using System;
using System.Linq;
using System.Reflection;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module
{
    public partial class Updater : ModuleUpdater
    {
        /// <summary>
        /// Seeds the fixed list of ten gem configuration names. The empty-table check runs unless
        /// ignorePrecheck is true. With true, each name is checked on its own and only missing ones
        /// are added; for example, if only "Oval" exists, the other nine are created.
        /// </summary>
        private void UpdateGemConfigurations(bool ignorePrecheck = false)
        {
            // A count above zero skips the whole list, even when only one of the ten names is
            // present.
            if (!ignorePrecheck && ObjectSpace.GetObjectsCount(typeof(JewelryGemConfiguration), null) > 0)
            {
                return;
            }

            // The second argument is the calling method's name read by reflection, so the status
            // is tagged "UpdateGemConfigurations".
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default gem configurations...");

            // Each call adds its name only when a lookup by Name finds nothing.
            UpdateGemConfigurationByName("Ball");
            UpdateGemConfigurationByName("Bezel");
            UpdateGemConfigurationByName("Emerald");
            UpdateGemConfigurationByName("Flat");
            UpdateGemConfigurationByName("Heart");
            UpdateGemConfigurationByName("Marquise");
            UpdateGemConfigurationByName("Oval");
            UpdateGemConfigurationByName("Pear");
            UpdateGemConfigurationByName("Princess");
            UpdateGemConfigurationByName("Prong");
        }

        /// <summary>
        /// Looks up a configuration whose Name equals the argument and creates one with that name
        /// if the lookup returns null. An existing row is left unchanged and nothing is returned.
        /// </summary>
        private void UpdateGemConfigurationByName(string name)
        {
            if (ObjectSpace.FindObject<JewelryGemConfiguration>(new BinaryOperator(nameof(JewelryGemConfiguration.Name), name)) == null)
            {
                ObjectSpace.CreateObject<JewelryGemConfiguration>().Name = name;
            }
        }

        /// <summary>
        /// Same find-or-create pattern as the gem helper, applied to Material by Name.
        /// </summary>
        private void UpdateMaterialByName(string name)
        {
            if (ObjectSpace.FindObject<Material>(new BinaryOperator(nameof(Material.Name), name)) == null)
            {
                ObjectSpace.CreateObject<Material>().Name = name;
            }
        }

        /// <summary>
        /// Seeds material names only into an empty Material table. If any material exists, the
        /// method returns before reporting status. Names later added to this list therefore do not
        /// reach a database that already holds materials.
        /// </summary>
        private void UpdateMaterials()
        {
            if (ObjectSpace.GetObjectsCount(typeof(Material), null) > 0)
            {
                return;
            }

            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default materials...");

            UpdateMaterialByName("Surgical Steel");
            UpdateMaterialByName("Latex");
            UpdateMaterialByName("Nitrile");
            UpdateMaterialByName("Rubber");
            UpdateMaterialByName("Plastic");
            UpdateMaterialByName("Stainless Steel");
            UpdateMaterialByName("Titanium");
            UpdateMaterialByName("Titanium (Commercially Pure)");
            UpdateMaterialByName("Acrylic");
            UpdateMaterialByName("Polytetrafluoroethylene (PTFE)");
            UpdateMaterialByName("Bioplast");
            UpdateMaterialByName("Organic");
            UpdateMaterialByName("Silicone");
            UpdateMaterialByName("Gold");
            UpdateMaterialByName("Gold 14K (Yellow)");
            UpdateMaterialByName("Gold 14K (White)");
            UpdateMaterialByName("Gold 18K (Yellow)");
            UpdateMaterialByName("Gold 18K (White)");
            UpdateMaterialByName("Physical Vapor Deposition (PVD)");
            UpdateMaterialByName("Glass");
            UpdateMaterialByName("Wood");
            UpdateMaterialByName("Niobium");
            UpdateMaterialByName("White Gold");
            UpdateMaterialByName("Pyrex");
            UpdateMaterialByName("Bone");
            UpdateMaterialByName("Horn");
            UpdateMaterialByName("Stone");
            UpdateMaterialByName("Amber");
            UpdateMaterialByName("Platinum");
            UpdateMaterialByName("Bronze");
            UpdateMaterialByName("Silver");
            UpdateMaterialByName("Tygon");
        }

        /// <summary>
        /// Adds a gauge row unless one already matches on either the American wire gauge label or
        /// the inch size. Because the two criteria are joined with Or, a match on just one field
        /// stops creation: with a stored row at 0.5 inches, the call (null, 12.71, 0.5) creates
        /// nothing. Millimeters take no part in the lookup.
        /// </summary>
        private void UpdateGaugeByAmericanWireGauge(string americanWireGauge, double millimeters, double inches)
        {
            if (ObjectSpace.FindObject<Entities.Gauge>(new GroupOperator(GroupOperatorType.Or, new CriteriaOperator[]
                {
                    new BinaryOperator(nameof(Entities.Gauge.AmericanWireGauge), americanWireGauge),
                    new BinaryOperator(nameof(Entities.Gauge.Inches), inches),
                })) == null)
            {
                // All three sizes are written only on a new row. An existing row is never updated,
                // so a changed size in the list does not alter stored data.
                Entities.Gauge gauge = ObjectSpace.CreateObject<Entities.Gauge>();
                gauge.AmericanWireGauge = americanWireGauge;
                gauge.Millimeters = millimeters;
                gauge.Inches = inches;
            }
        }

        /// <summary>
        /// Runs on every update with no empty-table check and relies on the per-row lookup instead.
        /// Labels run from "20" down to "000". Larger sizes carry a null label, so for them only
        /// the inch value identifies the row.
        /// </summary>
        private void UpdateGauges()
        {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default gauges...");

            UpdateGaugeByAmericanWireGauge("20", 0.812, 0.032);
            UpdateGaugeByAmericanWireGauge("18", 1.024, 0.04);
            UpdateGaugeByAmericanWireGauge("16", 1.291, 0.05);
            UpdateGaugeByAmericanWireGauge("14", 1.628, 0.064);
            UpdateGaugeByAmericanWireGauge("12", 2.053, 0.081);
            UpdateGaugeByAmericanWireGauge("10", 2.588, 0.102);
            UpdateGaugeByAmericanWireGauge("8", 3.264, 0.128);
            UpdateGaugeByAmericanWireGauge("6", 4.115, 0.162);
            UpdateGaugeByAmericanWireGauge("4", 5.189, 0.204);
            UpdateGaugeByAmericanWireGauge("2", 6.544, 0.258);
            UpdateGaugeByAmericanWireGauge("0", 8.251, 0.325);
            UpdateGaugeByAmericanWireGauge("00", 9.266, 0.365);
            UpdateGaugeByAmericanWireGauge("000", 11.11, 0.41);
            // From here on the label is null, so finding an existing row depends on the inch
            // value.
            UpdateGaugeByAmericanWireGauge(null, 12.71, 0.5);
            UpdateGaugeByAmericanWireGauge(null, 14.287, 0.5625);
            UpdateGaugeByAmericanWireGauge(null, 15.875, 0.625);
            UpdateGaugeByAmericanWireGauge(null, 19.05, 0.75);
            UpdateGaugeByAmericanWireGauge(null, 22.225, 0.875);
            UpdateGaugeByAmericanWireGauge(null, 25.4, 1.0);
        }

        /// <summary>
        /// Finds a department by Name or creates one, and returns it either way.
        /// UpdateInventoryCategoryByPath uses the returned object as a category's default
        /// department.
        /// </summary>
        private InventoryDepartment UpdateInventoryDepartmentByName(string name)
        {
            InventoryDepartment result = ObjectSpace.FindObject<InventoryDepartment>(new BinaryOperator(nameof(InventoryDepartment.Name), name));
            if (result == null)
            {
                result = ObjectSpace.CreateObject<InventoryDepartment>();
                result.Name = name;
            }
            return result;
        }

        /// <summary>
        /// Seeds departments only when the table is empty. The objects the helper returns are not
        /// used here.
        /// </summary>
        private void UpdateInventoryDepartments()
        {
            if (ObjectSpace.GetObjectsCount(typeof(InventoryDepartment), null) > 0)
            {
                return;
            }

            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default inventory departments...");

            UpdateInventoryDepartmentByName("Aftercare");
            UpdateInventoryDepartmentByName("Retail");
            UpdateInventoryDepartmentByName("Jewelry");
            UpdateInventoryDepartmentByName("Piercing Supplies");
            UpdateInventoryDepartmentByName("Tattoo Supplies");
            UpdateInventoryDepartmentByName("General Supplies");
            UpdateInventoryDepartmentByName("Medical Supplies");
        }

        /// <summary>
        /// Find-or-create by Name for JewelryType; an existing row is left unchanged.
        /// </summary>
        private void UpdateJewelryTypeByName(string name)
        {
            if (ObjectSpace.FindObject<JewelryType>(new BinaryOperator(nameof(JewelryType.Name), name)) == null)
            {
                ObjectSpace.CreateObject<JewelryType>().Name = name;
            }
        }

        /// <summary>
        /// Has no empty-table check, so each run looks up all 28 names and adds only those that are
        /// missing.
        /// </summary>
        private void UpdateJewelryTypes()
        {
            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default jewelry types...");

            UpdateJewelryTypeByName("Anchor");
            UpdateJewelryTypeByName("Barbell");
            UpdateJewelryTypeByName("Captive Bead Ring");
            UpdateJewelryTypeByName("Circular Barbell");
            UpdateJewelryTypeByName("Claw");
            UpdateJewelryTypeByName("Continuous Ring");
            UpdateJewelryTypeByName("Crescent");
            UpdateJewelryTypeByName("Curved Barbell");
            UpdateJewelryTypeByName("Eyelet");
            UpdateJewelryTypeByName("Fishtail");
            UpdateJewelryTypeByName("Fixed Bead Ring");
            UpdateJewelryTypeByName("Flat Back");
            UpdateJewelryTypeByName("Horseshoe");
            UpdateJewelryTypeByName("Labret");
            UpdateJewelryTypeByName("Navel Barbell");
            UpdateJewelryTypeByName("Nose Bone");
            UpdateJewelryTypeByName("Nostril Screw");
            UpdateJewelryTypeByName("O-Ring");
            UpdateJewelryTypeByName("Plug");
            UpdateJewelryTypeByName("Segment Ring");
            UpdateJewelryTypeByName("Septum Retainer");
            UpdateJewelryTypeByName("Surface Bar");
            UpdateJewelryTypeByName("Spiral");
            UpdateJewelryTypeByName("Spiral Barbell");
            UpdateJewelryTypeByName("Talon");
            UpdateJewelryTypeByName("Taper");
            UpdateJewelryTypeByName("Tunnel");
            UpdateJewelryTypeByName("Twisted Barbell");
        }

        /// <summary>
        /// Creates any missing nodes along a backslash-separated path. "Body
        /// Jewelry\\Barbells\\Curved" finds or creates the root Body Jewelry, then Barbells under
        /// it, then Curved under Barbells. A null or empty path does nothing. The defaults go only
        /// to nodes this call creates, at every level it creates, and never to nodes that already
        /// exist.
        /// </summary>
        private void UpdateInventoryCategoryByPath(string categoryPath, InventoryItemType defaultInventoryItemType = InventoryItemType.Any, string defaultInventoryGroupName = null)
        {
            if (string.IsNullOrEmpty(categoryPath))
            {
                return;
            }

            // "\\" in C# source is one backslash, so "A\\B" splits into the two names A and B.
            string[] categoryNames = categoryPath.Split("\\".ToCharArray());

            // Both are captured by the lambda and carried across iterations. parentCategory holds
            // the node found or created at the previous level.
            InventoryCategory parentCategory = null;
            InventoryCategory currentCategory = null;
            Array.ForEach(categoryNames, (categoryName) =>
            {
                // Matches on Name within the current parent only, so the same name can exist under
                // different parents. At the first level the parent must be null, which limits the
                // match to root categories.
                currentCategory = ObjectSpace.FindObject<InventoryCategory>(new GroupOperator(
                    GroupOperatorType.And,
                    new BinaryOperator(nameof(Entities.InventoryCategory.Name), categoryName),
                    (parentCategory == null) ?
                        CriteriaOperator.Parse($"{nameof(Entities.InventoryCategory.Parent)} IS NULL") :
                        new BinaryOperator(nameof(Entities.InventoryCategory.Parent), parentCategory)
                ));
                if (currentCategory == null)
                {
                    currentCategory = ObjectSpace.CreateObject<InventoryCategory>();
                    currentCategory.Name = categoryName;
                    // Any is the parameter default and means no item type is given, so the new
                    // category's own default is left in place.
                    if (defaultInventoryItemType != InventoryItemType.Any)
                    {
                        currentCategory.DefaultInventoryItemType = defaultInventoryItemType;
                    }
                    if (!string.IsNullOrEmpty(defaultInventoryGroupName))
                    {
                        // Finds or creates the department by name, so a department named here need
                        // not have been seeded beforehand.
                        currentCategory.DefaultInventoryDepartment = UpdateInventoryDepartmentByName(defaultInventoryGroupName);
                    }
                    if (parentCategory != null)
                    {
                        currentCategory.Parent = parentCategory;
                    }
                }
                // Advances down the path; the next segment is searched beneath this node.
                parentCategory = currentCategory;
            });
        }

        /// <summary>
        /// Seeds the category tree only when no category exists. Defaults are passed only with root
        /// paths, and each root call comes before its children. Roots such as "Body Jewelry"
        /// therefore get Piercing and the Jewelry department. Their children come from later calls
        /// that find the existing root, so they get no defaults.
        /// </summary>
        private void UpdateInventoryCategories()
        {
            if (ObjectSpace.GetObjectsCount(typeof(InventoryCategory), null) > 0)
            {
                return;
            }

            UpdateStatus("DBUpdate", MethodBase.GetCurrentMethod().Name, "Updating default inventory categories...");

            UpdateInventoryCategoryByPath("Aftercare Products", InventoryItemType.Any, "Aftercare");
            UpdateInventoryCategoryByPath("Biohazard Waste & Prevention", InventoryItemType.Any, "Medical Supplies");
            UpdateInventoryCategoryByPath("Body Jewelry", InventoryItemType.Piercing, "Jewelry");
            UpdateInventoryCategoryByPath("Body Jewelry\\Anchors");
            UpdateInventoryCategoryByPath("Body Jewelry\\Barbells");
            UpdateInventoryCategoryByPath("Body Jewelry\\Barbells\\Curved");
            UpdateInventoryCategoryByPath("Body Jewelry\\Barbells\\Navel");
            UpdateInventoryCategoryByPath("Body Jewelry\\Captive Bead Rings");
            UpdateInventoryCategoryByPath("Body Jewelry\\Horseshoes");
            UpdateInventoryCategoryByPath("Body Jewelry\\Segment Rings");
            UpdateInventoryCategoryByPath("Body Jewelry\\Labrets");
            UpdateInventoryCategoryByPath("Body Jewelry\\Nose Bone");
            UpdateInventoryCategoryByPath("Body Jewelry\\Plugs & Tunnels");
            UpdateInventoryCategoryByPath("Exam & Treatment Products", InventoryItemType.Any, "Medical Supplies");
            UpdateInventoryCategoryByPath("Exam & Treatment Products\\Cotton Products");
            UpdateInventoryCategoryByPath("Exam & Treatment Products\\Masks & Gowns");
            UpdateInventoryCategoryByPath("Exam & Treatment Products\\Paper Products");
            UpdateInventoryCategoryByPath("Exam & Treatment Products\\Skin Scribes");
            UpdateInventoryCategoryByPath("Exam & Treatment Products\\Tape");
            UpdateInventoryCategoryByPath("Gloves", InventoryItemType.Any, "Medical Supplies");
            UpdateInventoryCategoryByPath("Medical Products", InventoryItemType.Any, "Medical Supplies");
            UpdateInventoryCategoryByPath("Medical Products\\Ointment");
            UpdateInventoryCategoryByPath("Permanent Makeup Products");
            UpdateInventoryCategoryByPath("Piercing Supplies", InventoryItemType.Piercing, "Piercing Supplies");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Closing Pliers");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Cork & Tongue Blades");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Forceps");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Gauges");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Insertion Tapers");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Opening Pliers");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Oral Mouthwash & Disinfectants");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Piercing Needles");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Receiving Tubes");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Scissors");
            UpdateInventoryCategoryByPath("Piercing Supplies\\Tweezers");
            UpdateInventoryCategoryByPath("Retail", InventoryItemType.Any, "Retail");
            UpdateInventoryCategoryByPath("Sterilization Products", InventoryItemType.Any, "Medical Supplies");
            UpdateInventoryCategoryByPath("Sterilization Products\\Disinfectants");
            UpdateInventoryCategoryByPath("Tattoo Supplies", InventoryItemType.Tattoo, "Tattoo Supplies");
            UpdateInventoryCategoryByPath("Tattoo Supplies\\Disposable Tubes");
            UpdateInventoryCategoryByPath("Tattoo Supplies\\Ink Caps & Holders");
            UpdateInventoryCategoryByPath("Tattoo Supplies\\Needle Bars & Grommets");
            UpdateInventoryCategoryByPath("Tattoo Supplies\\Tattoo Ink");
            UpdateInventoryCategoryByPath("Tattoo Supplies\\Tattoo Needles");
            UpdateInventoryCategoryByPath("Tattoo Supplies\\Thermal Paper");
            UpdateInventoryCategoryByPath("Tattoo Supplies\\Tips & Tubes");
        }

        /// <summary>
        /// Walks a backslash path like UpdateInventoryCategoryByPath but returns the deepest node,
        /// found or created, or null for a null or empty path. Every node this call creates, at any
        /// level, gets its default department from UpdateServiceDepartmentByName with the same
        /// name. Existing nodes are not changed.
        /// </summary>
        private ServiceCategory UpdateServiceCategoryByPath(string categoryPath, string defaultDepartmentName)
        {
            if (string.IsNullOrEmpty(categoryPath))
            {
                return null;
            }

            string[] categoryNames = categoryPath.Split("\\".ToCharArray());

            ServiceCategory parentCategory = null;
            ServiceCategory currentCategory = null;
            Array.ForEach(categoryNames, (categoryName) =>
            {
                currentCategory = ObjectSpace.FindObject<ServiceCategory>(new GroupOperator(
                    GroupOperatorType.And,
                    new BinaryOperator(nameof(ServiceCategory.Name), categoryName),
                    (parentCategory == null) ?
                        CriteriaOperator.Parse($"{nameof(ServiceCategory.Parent)} IS NULL") :
                        new BinaryOperator(nameof(ServiceCategory.Parent), parentCategory)
                ));
                if (currentCategory == null)
                {
                    currentCategory = ObjectSpace.CreateObject<ServiceCategory>();
                    currentCategory.Name = categoryName;
                    currentCategory.DefaultServiceDepartment = UpdateServiceDepartmentByName(defaultDepartmentName);
                    if (parentCategory != null)
                    {
                        currentCategory.Parent = parentCategory;
                    }
                }
                parentCategory = currentCategory;
            });

            // After the loop this holds the node for the last segment, which the caller stores as
            // the service type's category.
            return currentCategory;
        }

        /// <summary>
        /// Creates a service type by name if none exists and gives it a category, a department and
        /// per-location settings; an existing service type is left as it is. requiredAge, the three
        /// templates, the pricing source and the commission type are not stored on the service
        /// type. They are copied onto a LocationServiceType for each location the query selects.
        /// </summary>
        private void UpdateServiceTypeByName(string name, string categoryName, string healingTime, int requiredAge = 18, string description = null, Template aftercareForm = null, Template consentForm = null, Template guardianConsentForm = null, ServicePricingSourceType defaultPricingSource = ServicePricingSourceType.Location, CommissionType commissionType = CommissionType.Remainder, string departmentName = null, ServiceTypeFamily serviceTypeFamily = ServiceTypeFamily.Other, string downsizeTime = null)
        {
            ServiceType serviceType = ObjectSpace.FindObject<ServiceType>(new BinaryOperator(nameof(ServiceType.Name), name));
            if (serviceType == null)
            {
                serviceType = ObjectSpace.CreateObject<ServiceType>();
                serviceType.Name = name;
                // A null or empty description falls back to the name.
                serviceType.Description = string.IsNullOrEmpty(description) ? name : description;
                // The department name also becomes the default department of any category nodes
                // created for this path.
                serviceType.Category = UpdateServiceCategoryByPath(categoryName, departmentName);
                serviceType.Department = UpdateServiceDepartmentByName(departmentName);
                serviceType.HealingTime = healingTime;
                serviceType.DownsizeTime = downsizeTime;
                serviceType.ServiceTypeFamily = serviceTypeFamily;
                // Selects locations whose ServiceTypes collection has no entry whose ServiceType
                // is this object, so a location already linked to it gets no second link. The
                // service type is passed as the query's parameter value.
                foreach (Entities.Location location in ObjectSpace.GetObjects<Entities.Location>(CriteriaOperator.Parse($"Not [{nameof(Entities.Location.ServiceTypes)}][[{nameof(LocationServiceType.ServiceType)}] = ?]", serviceType)))
                {
                    LocationServiceType locationServiceType = ObjectSpace.CreateObject<LocationServiceType>();
                    locationServiceType.Location = location;
                    locationServiceType.ServiceType = serviceType;
                    locationServiceType.RequiredAge = requiredAge;
                    locationServiceType.AftercareForm = aftercareForm;
                    locationServiceType.ConsentForm = consentForm;
                    locationServiceType.GuardianConsentForm = guardianConsentForm;
                    locationServiceType.DefaultPricingSource = defaultPricingSource;
                    locationServiceType.CommissionType = commissionType;
                }
            }
        }
    }
}
