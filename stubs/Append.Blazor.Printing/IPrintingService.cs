/*
 * Stand-in for the Append.Blazor.Printing package, which the package registry here does not serve.
 * The portal only injects the printing service into its report page and calls none of its members,
 * so the stand-in is the service type and a registration that lets that page open.
 */
namespace Append.Blazor.Printing;

public interface IPrintingService
{
}

public class PrintingService : IPrintingService
{
}
