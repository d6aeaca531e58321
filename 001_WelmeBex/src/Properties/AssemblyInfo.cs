using System.Runtime.CompilerServices;

// The tests reach the app's internal classes (the string tables, the preferences).
[assembly: InternalsVisibleTo("WelmeBex.Tests")]
