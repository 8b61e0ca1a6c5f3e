/*
 * Whether to ask before printing, print directly, or skip printing.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum PrinterPromptMode {
        Prompt,
        Print,
        Skip
    }
}
