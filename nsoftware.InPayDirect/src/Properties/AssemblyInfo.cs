using System.Runtime.CompilerServices;

// The tests start behind the components' licence check, at the engine classes.
[assembly: InternalsVisibleTo("ZalnoRo.Tests")]
