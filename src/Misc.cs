// The app's small static helpers: Candidate (citizenship code of the signed-in candidate), BitmapHelpers, DefaultExpenses.
using Android.Content;
using Android.Graphics;

namespace belreria
{
    public static class Candidate
    {
        public static string strCit = "";
    }

    public static class BitmapHelpers
    {
        // Agency 3246 (layout 12) branch: SelectLang and SocialLogo header image.
        public static Bitmap LoadAndResizeBitmap(Context ctx, string fileName)
        {
            return helper.LayoutImage(ctx, fileName);
        }
    }

    public static class DefaultExpenses
    {
        // Expenses branch (vehicledetails, not reached for agency 3027).
        public static void Save()
        {
        }
    }
}
