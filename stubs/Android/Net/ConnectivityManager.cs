// Stand-in for Mono.Android (Xamarin.Android): Android.Net.ConnectivityManager and NetworkInfo, driven by DeviceHost.Connected,
// and the phone's network, through which the app's HTTP calls go.
namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager()
        {
        }

        public NetworkInfo ActiveNetworkInfo
        {
            get { return Android.App.DeviceHost.Connected ? new NetworkInfo() : null; }
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo()
        {
        }

        public bool IsConnected { get { return Android.App.DeviceHost.Connected; } }
    }

    // The app's HTTP calls go out through the proxy settings of its environment while the network is on,
    // and fail to connect while it is off, as on a phone without a connection.
    sealed class Network : System.Net.IWebProxy
    {
        readonly System.Net.IWebProxy system;
        readonly System.Uri nowhere;

        Network(System.Net.IWebProxy system)
        {
            this.system = system;
            var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            closed.Start();
            nowhere = new System.Uri("http://127.0.0.1:" + ((System.Net.IPEndPoint)closed.LocalEndpoint).Port);
            closed.Stop();
        }

        internal static void Install()
        {
            if (!(System.Net.Http.HttpClient.DefaultProxy is Network))
                System.Net.Http.HttpClient.DefaultProxy = new Network(System.Net.Http.HttpClient.DefaultProxy);
        }

        public System.Net.ICredentials Credentials { get; set; }

        public System.Uri GetProxy(System.Uri destination)
        {
            return Android.App.DeviceHost.Connected ? system.GetProxy(destination) : nowhere;
        }

        public bool IsBypassed(System.Uri host)
        {
            return Android.App.DeviceHost.Connected && system.IsBypassed(host);
        }
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        internal WifiManager()
        {
        }
    }
}
