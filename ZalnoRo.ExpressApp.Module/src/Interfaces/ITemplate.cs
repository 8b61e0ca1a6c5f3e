/*
 * Template metadata plus its stored bytes; only SnxBytes is writable.
 */
namespace ZalnoRo.ExpressApp.Module.Interfaces
{
    public interface ITemplate
    {
        string Name { get; }
        byte[] SnxBytes { get; set; }
        bool IsBuiltInTemplate { get; }
        string ObjectTypeName { get; }
    }
}
