/*
 * Implemented by objects that belong to a Location that can be set.
 */
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Interfaces;

public interface ISupportLocation {
    Location Location { get; set; }
}
