// The app's base activity: Caption is the screen's title (the activity's label when empty), SetDB() points CoolStorage at <Personal>/pol.db3.
using System.IO;
using Android.App;
using Vici.CoolStorage;

namespace belreria
{
    public class ActivityA : Activity
    {
        string caption;

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
                if (!string.IsNullOrEmpty(value))
                    Title = value;
            }
        }

        public void SetDB()
        {
            var path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "pol.db3");
            if (File.Exists(path))
                CSConfig.SetDB(path);
        }
    }
}
