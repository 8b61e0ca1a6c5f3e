using System.Runtime.CompilerServices;

// The tests call the licence manager's InitializeLicense as Program.Main does.
[assembly: InternalsVisibleTo("ZalnoRo.Tests")]
