// Stand-in of Plugin.Connectivity.CrossConnectivity and IConnectivity (Xam.Plugin.Connectivity): connected when a
// network interface of this machine other than loopback is up.
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Abstractions.IConnectivity Current { get; } = new Lacznosc();

        class Lacznosc : Abstractions.IConnectivity
        {
            public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
