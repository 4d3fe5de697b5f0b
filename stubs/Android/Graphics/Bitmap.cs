// Stand-in for Mono.Android (Xamarin.Android): Android.Graphics.Bitmap and BitmapFactory (sizes only, no pixels)
using System;
using System.IO;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, byte[] data)
        {
            Width = width;
            Height = height;
            Data = data;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsRecycled { get; private set; }
        internal byte[] Data { get; private set; }
        // The file it was decoded from, which the device shows for the image.
        internal string Name { get; set; }

        public void Recycle()
        {
            IsRecycled = true;
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public int InSampleSize { get; set; }
            public bool InJustDecodeBounds { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
            public string OutMimeType { get; set; }
        }

        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            if (stream == null)
                return null;
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            var data = ms.ToArray();
            var bitmap = DecodeByteArray(data, 0, data.Length, opts);
            if (bitmap != null && stream is FileStream file)
                bitmap.Name = Path.GetFileName(file.Name);
            return bitmap;
        }

        public static Bitmap DecodeFile(string pathName)
        {
            return DecodeFile(pathName, null);
        }

        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (!File.Exists(pathName))
                return null;
            var data = File.ReadAllBytes(pathName);
            return DecodeByteArray(data, 0, data.Length, opts);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            int w, h;
            string mime;
            // Bytes of no known format still give a 1x1 bitmap here unless they are empty, while
            // Android's decoder returns null for data it cannot decode.
            if (!ReadSize(bytes, out w, out h, out mime) && bytes.Length == 0)
                return null;
            // The size is divided by InSampleSize exactly as given, while Android rounds the
            // sample size down to a power of two. A 300 px wide image with a sample size of 3
            // becomes 100 px here but 150 px on Android.
            int sample = opts != null && opts.InSampleSize > 1 ? opts.InSampleSize : 1;
            w = Math.Max(1, w / sample);
            h = Math.Max(1, h / sample);
            if (opts != null)
            {
                opts.OutWidth = w;
                opts.OutHeight = h;
                opts.OutMimeType = mime;
                if (opts.InJustDecodeBounds)
                    return null;
            }
            return new Bitmap(w, h, bytes);
        }

        internal static bool ReadSize(byte[] b, out int w, out int h, out string mime)
        {
            w = h = 1;
            mime = null;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                mime = "image/png";
                return true;
            }
            if (b.Length >= 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
            {
                w = b[6] | (b[7] << 8);
                h = b[8] | (b[9] << 8);
                mime = "image/gif";
                return true;
            }
            if (b.Length >= 4 && b[0] == 0xff && b[1] == 0xd8)
            {
                mime = "image/jpeg";
                int i = 2;
                while (i + 9 < b.Length && b[i] == 0xff)
                {
                    int marker = b[i + 1];
                    int len = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xc0 && marker <= 0xcf && marker != 0xc4 && marker != 0xc8 && marker != 0xcc)
                    {
                        h = (b[i + 5] << 8) | b[i + 6];
                        w = (b[i + 7] << 8) | b[i + 8];
                        break;
                    }
                    i += 2 + len;
                }
                return true;
            }
            return false;
        }
    }
}
