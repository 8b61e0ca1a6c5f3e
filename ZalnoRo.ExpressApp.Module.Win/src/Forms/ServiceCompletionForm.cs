/*
 * Records the completion of a service: an end time, two star ratings and the inventory used at the
 * service's location. On load the end time is filled in and the tree gets two groups. The first
 * holds the items set up for this service type at this location, each with its default quantity.
 * The second, "Other items", holds every remaining location item at zero. On confirm, a tree walk
 * gathers the rows with a positive quantity, subtracts each from its item's OnHand, tags the
 * resulting history as a service change and optionally creates a reorder task. Callers then read
 * EndOn and the ratings; nothing is committed by this form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Win.Forms {
    public partial class ServiceCompletionForm : XtraForm {
        /// <summary>
        /// Re-fetched through objectSpace in the constructor, so the service and the location items
        /// loaded from it share one object space.
        /// </summary>
        private readonly Service service;
        private readonly IObjectSpace objectSpace;

        /// <summary>
        /// Walks the tree looking for the row whose Tag matches the given Oid string; Node stays
        /// null if no row matches.
        /// </summary>
        internal class TreeListOperationFindNodeByInventoryItemTag : TreeListOperation {
            private readonly string oid;

            public TreeListOperationFindNodeByInventoryItemTag(string oid) {
                this.Node = null;
                this.oid = oid;
            }

            protected TreeListOperationFindNodeByInventoryItemTag() {
            }

            public TreeListNode Node { get; private set; }
            
            public override void Execute(TreeListNode node) {
                // Only item rows get a Tag when appended; group header nodes have a null Tag and
                // never match.
                if (node.Tag != null && node.Tag.ToString() == oid) {
                    Node = node;
                }
            }
            
            public override bool NeedsVisitChildren(TreeListNode node) {
                // Once a match is found, the walk stops descending into children.
                return Node == null;
            }
        }

        /// <summary>
        /// Walks every node and keeps each row whose quantity cell parses to a number above zero.
        /// </summary>
        internal class TreeListOperationGetInventoryCounts : TreeListOperation {
            public List<TreeListInventoryItem> Counts = new List<TreeListInventoryItem>();
            private readonly TreeListColumn quantityColumn;
            private readonly TreeListColumn reorderColumn;

            public TreeListOperationGetInventoryCounts(TreeListColumn quantityColumn, TreeListColumn reorderColumn) {
                this.quantityColumn = quantityColumn;
                this.reorderColumn = reorderColumn;
            }

            protected TreeListOperationGetInventoryCounts() {
            }

            public override void Execute(TreeListNode node) {
                // Group headers were appended with a single value, so their quantity cell is null
                // and they are skipped here.
                if (node[quantityColumn] == null) return;
                string s = node[quantityColumn].ToString();
                double quantity;
                // With current culture parsing, "2.5" gives 2.5 and is kept, while "0" or text
                // that won't parse is dropped.
                if (!string.IsNullOrEmpty(s) && double.TryParse(s, out quantity)) {
                    if(quantity > 0  && !string.IsNullOrEmpty(node.Tag.ToString())) {
                        // The reorder flag is true only when the cell holds a boolean true; an
                        // empty cell counts as false.
                        Counts.Add(new TreeListInventoryItem() { Id = node.Tag.ToString(), Quantity = quantity, CreateReorderTask = node[reorderColumn] is bool && (bool)node[reorderColumn]});
                    }
                }
            }
        }
        
        public ServiceCompletionForm(Service service, IObjectSpace objectSpace) {
            InitializeComponent();
            this.objectSpace = objectSpace;
            this.service = objectSpace.GetObject(service);
        }

        /// <summary>
        /// The appointment's end, or now, is only a default; a stored service EndOn (anything but
        /// MinValue) wins.
        /// </summary>
        private void ServiceInventoryItemsConfirmationForm_Load(object sender, EventArgs e) {
            if (service.Appointment != null) {
                dateEditEndOn.DateTime = service.Appointment.EndOn;
            }
            else {
                dateEditEndOn.DateTime = DateTime.Now;
            }
            
            if(service.EndOn != DateTime.MinValue) {
                dateEditEndOn.DateTime = service.EndOn;
            }
            BuildLocationTreeList();
        }

        private void BuildLocationTreeList() {
            // Only items set up for this service type and location and not invoiced to the
            // customer count as consumed by the service.
            IList inventoryItemsForServiceType = objectSpace.CreateCollection(typeof(LocationServiceTypeInventoryItem), CriteriaOperator.Parse("LocationServiceType.ServiceType = ? AND LocationServiceType.Location = ? AND InvoiceToCustomer = False", service.ServiceType, service.Location));

            // The service type header is added only when there are such items, so no empty group
            // appears.
            TreeListNode locationParentNode = inventoryItemsForServiceType.Count > 0 ? treeListLocationInventoryItems.AppendNode(new object[] { service.ServiceType }, null) : null;
            
            foreach (LocationServiceTypeInventoryItem lsi in inventoryItemsForServiceType) {   
                // The quantity defaults to the service's own Quantity when UseServiceQuantity is
                // set. The Tag holds the location item's Oid, which the find and count operations
                // rely on.
                treeListLocationInventoryItems.AppendNode(new object[] { lsi.LocationInventoryItem.InventoryItem.Name, lsi.UseServiceQuantity ? service.Quantity : lsi.QuantityUsedInService }, locationParentNode, lsi.LocationInventoryItem.Oid.ToString());
            }
            locationParentNode?.ExpandAll();
            
            IList locationInventoryItems = objectSpace.CreateCollection(typeof(LocationInventoryItem), CriteriaOperator.Parse("Location = ?", service.Location));
            TreeListNode otherItemsNode = treeListLocationInventoryItems.AppendNode(new object[] { "Other items" }, null);

            // Each location item not already listed in the first group goes under "Other items" at
            // zero, found by a full tree walk per item.
            foreach (LocationInventoryItem locationInventoryItem in locationInventoryItems) {
                TreeListOperationFindNodeByInventoryItemTag op = new TreeListOperationFindNodeByInventoryItemTag(locationInventoryItem.Oid.ToString());
                treeListLocationInventoryItems.NodesIterator.DoOperation(op);

                if (op.Node == null) {
                    treeListLocationInventoryItems.AppendNode(new object[] { locationInventoryItem.InventoryItem.Name, 0 }, otherItemsNode, locationInventoryItem.Oid.ToString());
                }
            }
        }
        
        private void treeList_ShowingEditor(object sender, CancelEventArgs e) {
            // Level 0 nodes are the group headers, which hold no quantities, so editing is blocked
            // there.
            if(((TreeList)sender).FocusedNode.Level == 0)
                e.Cancel = true;
        }

        public DateTime EndOn {
            get { return dateEditEndOn.DateTime; }
        }

        public int SatisfactionRating {
            // Rating is a decimal and the cast drops any fraction, so 3.5 stars becomes 3.
            get { return (int)starRatingControlSatisfaction.Rating; }
        }

        public int CustomerRating {
            get { return (int) starRatingControlCustomer.Rating;}
        }

        private void buttonConfirm_Click(object sender, EventArgs e) {
            // If validation is cancelled, for example by dateEditEndOn_Validating, the dialog
            // stays open and no stock is changed.
            if (!Validate()) return;

            TreeListOperationGetInventoryCounts op = new TreeListOperationGetInventoryCounts(treeListColumnQuantityUsedLocation, treeListColumnCreateOrderTaskLocation);
            /*
             We need to find all the decendants of the root node.
             The cleanest way is to subclass TreeListOperation and enumerate all the nodes.                                    
            */
            op = new TreeListOperationGetInventoryCounts(treeListColumnQuantityUsedLocation, treeListColumnCreateOrderTaskLocation);
            // A fresh operation collects the counts from every node in the tree.
            treeListLocationInventoryItems.NodesIterator.DoOperation(op);
            if (op.Counts.Count > 0) {
                op.Counts.ForEach((treeListItem) => {
                    // Id is the Oid string set as the row Tag, turned back into a Guid key in the
                    // service's session.
                    LocationInventoryItem locationInventoryItem = ((Service)service).Session.GetObjectByKey<LocationInventoryItem>(new System.Guid(treeListItem.Id));
                    if (locationInventoryItem != null) {
                        // The handler is attached only around the OnHand change, so history items
                        // raised then are tagged with this service and later changes are not.
                        locationInventoryItem.HistoryItemAdded += item_HistoryItemAdded_Location;
                        // For example, OnHand 10 and a used quantity of 2.5 leave 7.5.
                        locationInventoryItem.OnHand -= treeListItem.Quantity;
                        locationInventoryItem.HistoryItemAdded -= item_HistoryItemAdded_Location;

                        if (treeListItem.CreateReorderTask) {
                            locationInventoryItem.CreateReorderTask();
                        }
                    }
                });
            }
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void item_HistoryItemAdded_Location(object sender, LocationInventoryItemHistoryItemEventArgs e) {
            e.LocationInventoryItemHistory.ChangeType = InventoryItemHistoryChangeType.Service;
            e.LocationInventoryItemHistory.Service = service;
        }

        private void dateEditEndOn_Validating(object sender, CancelEventArgs e) {
            // An empty value, or a time before the service's StartOn, keeps focus here and shows
            // the error. For example, a StartOn of 9:00 with 8:30 entered is rejected.
            if (dateEditEndOn.EditValue == null || dateEditEndOn.DateTime < service.StartOn) {
                e.Cancel = true;
                dxErrorProvider.SetError(dateEditEndOn, string.Format("End time is invalid. The value must be later than {0}", service.StartOn));
            }
            else {
                e.Cancel = false;
                // Clears any earlier error once the value is valid.
                dxErrorProvider.SetError(dateEditEndOn, "");
            }
        }

        
    }
}
