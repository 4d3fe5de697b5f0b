// Stand-in for Xamarin.Plugin.FilePicker: the user picks a file of the machine in another app, which the device answers (result file PATH | result cancel).
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        static readonly IFilePicker current = new FilePickerImplementation();

        public static IFilePicker Current
        {
            get { return current; }
        }
    }

    public class FilePickerImplementation : IFilePicker
    {
        // Answers the picked file, or null when the user cancels.
        public Task<FileData> PickFile(string[] allowedTypes = null)
        {
            FilePickerActivity.picking = new TaskCompletionSource<FileData>();
            Application.Context.StartActivity(new Intent(Application.Context, typeof(FilePickerActivity)).AddFlags(ActivityFlags.NewTask));
            return FilePickerActivity.picking.Task;
        }
    }

    // Asks another app for a file and hands its answer to the waiting PickFile.
    public class FilePickerActivity : Activity
    {
        internal static TaskCompletionSource<FileData> picking;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivityForResult(new Intent(Intent.ActionGetContent).SetType("*/*"), 0);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            string path = resultCode == Result.Ok && data != null && data.Data != null ? data.Data.Path : null;
            picking.SetResult(path == null ? null : new FileData(path, Path.GetFileName(path)));
            Finish();
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public interface IFilePicker
    {
        Task<FileData> PickFile(string[] allowedTypes = null);
    }

    public class FileData
    {
        public FileData(string filePath, string fileName)
        {
            FilePath = filePath;
            FileName = fileName;
        }

        public string FilePath { get; private set; }
        public string FileName { get; private set; }

        public byte[] DataArray
        {
            get { return File.ReadAllBytes(FilePath); }
        }
    }
}
