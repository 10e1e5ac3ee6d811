// Stand-in support for the purchasing stand-in: only the test assembly may reach its internal paid switch.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
