// Stand-in for the BELDENOR incident portal (MyRESTService.svc + AndroidPutApi/handler1.ashx), not the real server.
namespace IncidentPortal;

public static class Program
{
    public static void Main(string[] args) => PortalServer.Create(args).Run();
}
