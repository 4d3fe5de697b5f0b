// Stand-in for Mono.Android (Xamarin.Android): Android.Graphics.Bitmap and BitmapFactory (sizes only, no pixels)
using System;
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
    public class Bitmap : Java.Lang.Object
    {
        public class Config : Java.Lang.Object
        {
            Config(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
            public static Config Argb8888 { get; } = new Config("ARGB_8888");
            public static Config Rgb565 { get; } = new Config("RGB_565");
            public static Config Alpha8 { get; } = new Config("ALPHA_8");

            public override string ToString()
            {
                return Name;
            }
        }

        public class CompressFormat : Java.Lang.Object
        {
            CompressFormat(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
            public static CompressFormat Png { get; } = new CompressFormat("PNG");
            public static CompressFormat Jpeg { get; } = new CompressFormat("JPEG");
            public static CompressFormat Webp { get; } = new CompressFormat("WEBP");

            public override string ToString()
            {
                return Name;
            }
        }

        internal Bitmap(int width, int height, byte[] data)
        {
            Width = width;
            Height = height;
            Data = data;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public bool IsRecycled { get; private set; }
        public int ByteCount { get { return Width * Height * 4; } }
        internal byte[] Data { get; private set; }

        public void Recycle()
        {
            IsRecycled = true;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (Data == null)
                return false;
            stream.Write(Data, 0, Data.Length);
            return true;
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height, null);
        }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height)
        {
            return new Bitmap(width, height, null);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(dstWidth, dstHeight, src.Data);
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public int InSampleSize { get; set; }
            public bool InJustDecodeBounds { get; set; }
            public bool InPurgeable { get; set; }
            public bool InDither { get; set; }
            public Bitmap.Config InPreferredConfig { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
            public string OutMimeType { get; set; }
        }

        public static Bitmap DecodeStream(Stream stream)
        {
            return DecodeStream(stream, null, null);
        }

        public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
        {
            if (stream == null)
                return null;
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            var data = ms.ToArray();
            return DecodeByteArray(data, 0, data.Length, opts);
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

        public static Bitmap DecodeResource(Resources res, int id)
        {
            return DecodeResource(res, id, null);
        }

        public static Bitmap DecodeResource(Resources res, int id, Options opts)
        {
            string path = ResourceTable.DrawablePath(id);
            return path == null ? null : DecodeFile(path, opts);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            return DecodeByteArray(data, offset, length, null);
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            int w, h;
            string mime;
            if (!ReadSize(bytes, out w, out h, out mime) && bytes.Length == 0)
                return null;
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
