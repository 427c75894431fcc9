// Stand-in for Xam.Plugin.Connectivity: the device's connection state (connected unless a test says otherwise).
namespace Plugin.Connectivity
{
    public class ConnectivityImplementation
    {
        public bool IsConnected { get; set; } = true;
    }

    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }
}
