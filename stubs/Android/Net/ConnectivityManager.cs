// Stand-in for Mono.Android (Xamarin.Android): Android.Net.ConnectivityManager and NetworkInfo, driven by DeviceHost.Connected.
namespace Android.Net
{
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1
    }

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

        public bool IsConnected { get { return true; } }
        public bool IsConnectedOrConnecting { get { return true; } }
        public bool IsAvailable { get { return true; } }
        public ConnectivityType Type { get { return ConnectivityType.Wifi; } }
        public string TypeName { get { return "WIFI"; } }
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        internal WifiManager()
        {
        }

        public bool IsWifiEnabled
        {
            get { return Android.App.DeviceHost.Connected; }
        }
    }
}
