// Stand-in for Prism (Prism.Core): lets the Forms stand-in set navigation-internal parameters.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Prism.Forms")]
