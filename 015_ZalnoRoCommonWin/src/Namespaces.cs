// Namespaces of this assembly that other parts import without using any of their types.
namespace ZalnoRo.Common.Win.Utils { }
namespace ZalnoRo.Common.Win.Eloqua { }
namespace ZalnoRo.Common.Win.Forms.Printing { }
