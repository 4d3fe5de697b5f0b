// Stand-in for Xamarin.Plugin.FilePicker: the user picks a file of the machine through the Pick hook the device fills.
using System;
using System.IO;
using System.Threading.Tasks;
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
        // Called with the allowed types; answers the picked file, or null when the user cancels.
        public static Func<string[], Task<FileData>> Pick = types => Task.FromResult<FileData>(null);

        public Task<FileData> PickFile(string[] allowedTypes = null)
        {
            return Pick(allowedTypes);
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
