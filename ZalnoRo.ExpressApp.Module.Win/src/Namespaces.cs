// Namespaces of other parts that this part's files import without using any of their types.
namespace ZalnoRo.ExpressApp.Module.HelperObjects { }
namespace ZalnoRo.ExpressApp.Module.Validation { }
namespace ZalnoRo.ExpressApp.Module.Utility { }
namespace ZalnoRo.ExpressApp.Module.Payments { }
namespace ZalnoRo.ExpressApp.Module.Controllers { }
namespace ZalnoRo.Common.Win.Eloqua { }
namespace ZalnoRo.Common.Win.Forms.Printing { }
