using System.Runtime.CompilerServices;

// The tests start the program through MainModule.Start as Main does.
[assembly: InternalsVisibleTo("QuaneVel.Tests")]
