// Reached only by agencies 3064, 3095, 3101, 3110, 3022, 3263, 3144, 3148, 3090, 3062, 3091, 3092 and unsent Vacancies.bSend changes (MainActivity.cs).
using Android.App;

namespace belreria
{
    [Activity]
    public class availability : Activity
    {
    }
}
