// Stand-in for Mono.Android (Xamarin.Android): Android.Content.ContentResolver over the device's media files, and ContentUris.
using System.IO;
using Android.App;
using Android.Database;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver()
        {
        }

        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            // Only content URIs with the authority media are answered; any other URI gives null,
            // where Android would route it to the provider that owns that authority.
            if (uri == null || uri.Scheme != "content" || uri.Authority != "media")
                return null;
            long id;
            if (!long.TryParse(uri.LastPathSegment, out id) && (selection != "_id=?" || selectionArgs == null || !long.TryParse(selectionArgs[0], out id)))
                id = 0;
            string[] columns = projection ?? new[] { "_id", "_data", "_display_name", "_size" };
            var cursor = new MatrixCursor(columns);
            string path = DeviceHost.MediaPath(id);
            if (path != null)
            {
                var row = new object[columns.Length];
                for (int i = 0; i < columns.Length; i++)
                {
                    switch (columns[i])
                    {
                        case "_id": row[i] = id; break;
                        case "_data": row[i] = path; break;
                        case "_display_name": row[i] = Path.GetFileName(path); break;
                        case "_size": row[i] = File.Exists(path) ? new FileInfo(path).Length : 0L; break;
                    }
                }
                cursor.AddRow(row);
            }
            return cursor;
        }
    }

    public class ContentUris : Java.Lang.Object
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id)
        {
            string s = contentUri.ToString();
            return Android.Net.Uri.Parse(s.TrimEnd('/') + "/" + id);
        }
    }
}
