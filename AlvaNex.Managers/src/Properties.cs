using System.Runtime.CompilerServices;

// The app's view models use the internal Dismessa device extensions.
[assembly: InternalsVisibleTo("AlvaNex")]
