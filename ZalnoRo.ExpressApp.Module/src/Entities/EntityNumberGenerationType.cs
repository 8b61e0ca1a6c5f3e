/*
 * How an entity's number is produced: not at all, incrementally, or by a custom rule.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum EntityNumberGenerationType {
    None,
    Incremental,
    Custom
}
