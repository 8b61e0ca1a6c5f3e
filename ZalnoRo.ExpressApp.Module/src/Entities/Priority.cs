/*
 * Three priority levels, ordered by value as Low, Normal, High.
 */
namespace ZalnoRo.ExpressApp.Module.Entities;

public enum Priority {
    Low,
    Normal,
    High
}
