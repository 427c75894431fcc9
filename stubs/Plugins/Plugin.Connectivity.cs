// Stand-in for Xam.Plugin.Connectivity: the device's connection state (connected unless CALMEVAN_OFFLINE is 1 or a test says otherwise).
namespace Plugin.Connectivity
{
    public class ConnectivityImplementation
    {
        public bool IsConnected { get; set; } = System.Environment.GetEnvironmentVariable("CALMEVAN_OFFLINE") != "1";
    }

    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }
}
