using System;

namespace RENSATIX.Xrms.Common.Models.Licensing
{
    /// <summary>
    /// A product licence activated on one machine.
    /// </summary>
    public partial class MachineLicenseModel
    {
        public Guid Id { get; set; }
    }
}
