// Stand-in for Mono.Android (Xamarin.Android): Android.Telephony.TelephonyManager (a GSM phone).
namespace Android.Telephony
{
    public enum PhoneType
    {
        None = 0,
        Gsm = 1,
        Cdma = 2,
        Sip = 3
    }

    public class TelephonyManager : Java.Lang.Object
    {
        internal TelephonyManager()
        {
        }

        public PhoneType PhoneType
        {
            get { return PhoneType.Gsm; }
        }

        public string DeviceId
        {
            get
            {
                ulong id = System.Convert.ToUInt64(Android.App.DeviceHost.AndroidId, 16);
                return "35" + (id % 10000000000000UL).ToString("D13");
            }
        }

        public string NetworkOperatorName
        {
            get { return "Text Network"; }
        }
    }
}
