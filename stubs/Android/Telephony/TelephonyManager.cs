// Stand-in for Mono.Android (Xamarin.Android): Android.Telephony.TelephonyManager (a GSM phone).
namespace Android.Telephony
{
    public enum PhoneType
    {
        None = 0,
        Gsm = 1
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
    }
}
