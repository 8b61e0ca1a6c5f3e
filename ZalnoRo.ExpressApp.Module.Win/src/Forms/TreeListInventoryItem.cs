/*
 * Holds one counted tree row: location item Oid, used quantity and reorder choice.
 */
namespace ZalnoRo.ExpressApp.Module.Win.Forms {
    struct TreeListInventoryItem {
        public string Name { get; set; }
        public string Id { get; set; }
        public double Quantity { get; set; }
        public bool CreateReorderTask { get; set; }
    }
}
