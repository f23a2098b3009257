[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BusinessRules.Tests")]
