// Stand-in for Mono.Android (Xamarin.Android): Android.Database.ICursor and MatrixCursor.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Database
{
    public interface ICursor : IJavaObject
    {
        int Count { get; }
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        bool MoveToFirst();
        void Close();
    }

    public class MatrixCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        readonly List<object[]> rows = new List<object[]>();
        int position = -1;

        public MatrixCursor(string[] columnNames)
        {
            columns = columnNames;
        }

        public void AddRow(object[] columnValues)
        {
            // Android's MatrixCursor rejects a row whose length differs from the column count with
            // IllegalArgumentException, while this stub adds any row.
            rows.Add(columnValues);
        }

        public int Count { get { return rows.Count; } }
        public bool IsClosed { get; private set; }

        public int GetColumnIndex(string columnName)
        {
            return Array.IndexOf(columns, columnName);
        }

        public int GetColumnIndexOrThrow(string columnName)
        {
            int i = GetColumnIndex(columnName);
            // Android throws IllegalArgumentException here, while this stub throws a plain
            // Java.Lang.Exception.
            if (i < 0)
                throw new Java.Lang.Exception("column '" + columnName + "' does not exist");
            return i;
        }

        object Value(int columnIndex)
        {
            if (position < 0 || position >= rows.Count)
                throw new Java.Lang.Exception("Index " + position + " requested, with a size of " + rows.Count);
            return rows[position][columnIndex];
        }

        public string GetString(int columnIndex) { return Value(columnIndex)?.ToString(); }

        public bool MoveToPosition(int position)
        {
            this.position = Math.Max(-1, Math.Min(position, rows.Count));
            return this.position >= 0 && this.position < rows.Count;
        }

        public bool MoveToFirst() { return MoveToPosition(0); }

        public void Close()
        {
            IsClosed = true;
        }
    }
}
