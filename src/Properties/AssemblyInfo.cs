using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WorkspaceCustomer.Tests")]
