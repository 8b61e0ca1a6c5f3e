/*
 * Describes a piece of piercing jewelry by its lookups: gauge, length/diameter, jewelry type, gem
 * setting and gem color. It is tied one-to-one to an InventoryItem, and the InventoryItem setter
 * keeps the back reference on that item in step by hand. DisplaySummary joins the names of the
 * chosen lookups into one line. That line is the object's caption and, on save, becomes the name
 * of a linked inventory item that has none.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Validation;
using System;
using System.ComponentModel;

namespace ZalnoRo.ExpressApp.Module.Entities {
    [CreatableItem(false)]
    [DefaultProperty("DisplaySummary")]
    [ImageName("BO_JewelryType")]
    [ModelDefault("Caption", "Jewelry")]
    [NavigationItem(false)]

    public class PiercingInventoryItem : BaseObject {

        public PiercingInventoryItem(Session session) : base(session) {
        }

        /// <summary>
        /// Hidden from every view, so the link is set only in code.
        /// </summary>
        private InventoryItem fInventoryItem;
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        public InventoryItem InventoryItem {
            get { return fInventoryItem; }
            set {
                // Returning on an unchanged value avoids clearing the back reference and setting
                // it again.
                if (fInventoryItem == value) {
                    return;
                }

                InventoryItem oldPiercingItem = fInventoryItem;
                fInventoryItem = value;

                // During loading only the field is set, with no back-reference update and no
                // change notification.
                if (IsLoading) {
                    return;
                }

                // The previous item is detached only if it still points at this object, so a
                // reference it has since given to another jewelry object is left alone.
                if (oldPiercingItem != null && oldPiercingItem.PiercingInventoryItem == this) {
                    oldPiercingItem.PiercingInventoryItem = null;
                }

                // Points the new item back at this object, making the link two-sided.
                if (fInventoryItem != null) {
                    fInventoryItem.PiercingInventoryItem = this;
                }

                // OnChanged is raised by hand because the field was assigned directly rather than
                // through SetPropertyValue.
                OnChanged(nameof(InventoryItem));
            }
        }

        private Gauge fGauge;
        [ModelDefault("LookupProperty", "DisplayName")]
        public Gauge Gauge {
            get { return fGauge; }
            set { SetPropertyValue(nameof(Gauge), ref fGauge, value); }
        }

        private LengthDiameter fLengthDiameter;
        [ModelDefault("Caption", "Length/Diameter")]
        [ModelDefault("LookupProperty", "DisplayName")]
        public LengthDiameter LengthDiameter {
            get { return fLengthDiameter; }
            set { SetPropertyValue(nameof(LengthDiameter), ref fLengthDiameter, value); }
        }

        private JewelryType fJewelryType;
        public JewelryType JewelryType {
            get { return fJewelryType; }
            set { SetPropertyValue(nameof(JewelryType), ref fJewelryType, value); }
        }

        private JewelryGemConfiguration fJewelryGemConfiguration;
        [ModelDefault("Caption", "Gem Setting")]
        public JewelryGemConfiguration JewelryGemConfiguration {
            get { return fJewelryGemConfiguration; }
            set { SetPropertyValue(nameof(JewelryGemConfiguration), ref fJewelryGemConfiguration, value); }
        }

        private Color fGemColor;
        public Color GemColor {
            get { return fGemColor; }
            set { SetPropertyValue(nameof(GemColor), ref fGemColor, value); }
        }

        /// <summary>
        /// Inserts a space between parts but not before the first, so empty plus A gives A, and A
        /// plus B gives A B.
        /// </summary>
        private string AddToDisplaySummary(string currentDisplaySummary, string addition) {
            if (!String.IsNullOrEmpty(currentDisplaySummary)) {
                currentDisplaySummary += " ";
            }
            return currentDisplaySummary += addition;
        }

        /// <summary>
        /// Joins the gauge, length/diameter, the inventory item's material name and the jewelry
        /// type in that order, skipping any that are null. A gem setting is appended after a comma,
        /// preceded by the gem color name when present: gauge G, type T, color C and setting S give
        /// G T, C S. With only a gem setting chosen, the result starts with the comma.
        /// </summary>
        public string DisplaySummary {
            get {
                String displaySummary = String.Empty;

                if (fGauge != null) {
                    displaySummary = AddToDisplaySummary(displaySummary, fGauge.DisplayName);
                }

                if (fLengthDiameter != null) {
                    displaySummary = AddToDisplaySummary(displaySummary, fLengthDiameter.DisplayName);
                }

                if (fInventoryItem != null && fInventoryItem.Material != null) {
                    displaySummary = AddToDisplaySummary(displaySummary, fInventoryItem.Material.Name);
                }

                if (fJewelryType != null) {
                    displaySummary = AddToDisplaySummary(displaySummary, fJewelryType.Name);
                }

                if (fJewelryGemConfiguration != null) {
                    displaySummary += ",";
                    if (fGemColor != null) {
                        displaySummary = $"{displaySummary} {fGemColor.Name}";
                    }
                    displaySummary = $"{displaySummary} {fJewelryGemConfiguration.Name}";
                }

                return displaySummary;
            }
        }

        protected override void OnSaving() {
            base.OnSaving();

            // Only an inventory item with an empty name receives the summary, so a name entered by
            // hand is kept on later saves. The summary reflects the values at the time of this
            // save.
            if (fInventoryItem != null && String.IsNullOrEmpty(fInventoryItem.Name)) {
                fInventoryItem.Name = DisplaySummary;
            }
        }

        /// <summary>
        /// Falls back to the full type name if building the summary throws.
        /// </summary>
        public override string ToString() {
            try {
                return DisplaySummary;
            } catch {
                return GetType().FullName;
            }
        }
    }
}
