using System.Runtime.CompilerServices;

// The repositories for originals and relations are internal; the tests reach them.
[assembly: InternalsVisibleTo("ImageStore.Tests")]
