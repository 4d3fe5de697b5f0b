// Replacement for Vici.CoolStorage (the members the app uses) over Microsoft.Data.Sqlite; filters are SQL WHERE fragments passed as written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace Vici.CoolStorage
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
	public class MapToAttribute : Attribute
	{
		public string Name;
		public MapToAttribute(string name) { Name = name; }
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute
	{
	}

	// A primary key the database assigns on insert (INTEGER PRIMARY KEY).
	[AttributeUsage(AttributeTargets.Property)]
	public class IdentityAttribute : Attribute
	{
	}

	public static class CSConfig
	{
		internal static string ConnectionString;

		public static void SetDB(string dbName)
		{
			ConnectionString = new SqliteConnectionStringBuilder { DataSource = dbName, Pooling = false }.ToString();
		}
	}

	public class CSTransaction : IDisposable
	{
		[ThreadStatic] internal static CSTransaction Current;
		internal SqliteConnection Connection;
		internal SqliteTransaction Transaction;

		public CSTransaction(IsolationLevel isolationLevel)
		{
			Connection = CSDatabase.Open();
			Transaction = Connection.BeginTransaction(isolationLevel);
			Current = this;
		}

		public void Commit()
		{
			Transaction.Commit();
			Close();
		}

		public void Dispose()
		{
			if (Connection != null)
			{
				Transaction.Rollback();
				Close();
			}
		}

		void Close()
		{
			Transaction.Dispose();
			Connection.Dispose();
			Connection = null;
			if (Current == this)
				Current = null;
		}
	}

	public static class CSDatabase
	{
		internal static SqliteConnection Open()
		{
			if (CSConfig.ConnectionString == null)
				throw new InvalidOperationException("CSConfig.SetDB was not called");
			var c = new SqliteConnection(CSConfig.ConnectionString);
			c.Open();
			return c;
		}

		// Runs f with a command on the current transaction's connection, or on a connection of its own.
		internal static R Run<R>(string sql, IDictionary<string, object> parameters, Func<SqliteCommand, R> f)
		{
			var t = CSTransaction.Current;
			var conn = t != null ? t.Connection : Open();
			try
			{
				using (var cmd = conn.CreateCommand())
				{
					cmd.CommandText = sql;
					if (t != null)
						cmd.Transaction = t.Transaction;
					if (parameters != null)
						foreach (var p in parameters)
							cmd.Parameters.AddWithValue(p.Key, ToDb(p.Value));
					return f(cmd);
				}
			}
			finally
			{
				if (t == null)
					conn.Dispose();
			}
		}

		internal static object ToDb(object v)
		{
			if (v == null)
				return DBNull.Value;
			if (v is decimal d)
				return (double)d;
			if (v.GetType().IsEnum)
				return Convert.ToInt64(v);
			return v;
		}

		internal static object FromDb(object v, Type t)
		{
			Type u = Nullable.GetUnderlyingType(t);
			if (v == null || v is DBNull)
				return t.IsValueType && u == null ? Activator.CreateInstance(t) : null;
			u = u ?? t;
			if (u.IsInstanceOfType(v))
				return v;
			if (u == typeof(DateTime))
				return v is string s ? DateTime.Parse(s, CultureInfo.InvariantCulture) : new DateTime(Convert.ToInt64(v));
			if (u == typeof(bool) && v is string b)
				return b == "1" || b.Equals("true", StringComparison.OrdinalIgnoreCase);
			if (u.IsEnum)
				return Enum.ToObject(u, Convert.ToInt64(v));
			return Convert.ChangeType(v, u, CultureInfo.InvariantCulture);
		}

		public static T GetScalar<T>(string sql)
		{
			return (T)FromDb(Run(sql, null, c => c.ExecuteScalar()), typeof(T));
		}

		public static int ExecuteNonQuery(string sql)
		{
			return Run(sql, null, c => c.ExecuteNonQuery());
		}

		// Each row becomes a new T; each column goes to the property, else field, of that name (any case).
		public static T[] RunQuery<T>(string sql) where T : new()
		{
			return Run(sql, null, c =>
			{
				var rows = new List<T>();
				using (var r = c.ExecuteReader())
				{
					var setters = new Action<object, object>[r.FieldCount];
					for (int i = 0; i < r.FieldCount; i++)
					{
						string name = r.GetName(i);
						const BindingFlags bf = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
						PropertyInfo p = typeof(T).GetProperty(name, bf);
						if (p != null && p.CanWrite)
							setters[i] = (o, v) => p.SetValue(o, FromDb(v, p.PropertyType));
						else
						{
							FieldInfo f = typeof(T).GetField(name, bf);
							if (f != null)
								setters[i] = (o, v) => f.SetValue(o, FromDb(v, f.FieldType));
						}
					}
					while (r.Read())
					{
						object row = new T();
						for (int i = 0; i < setters.Length; i++)
							if (setters[i] != null)
								setters[i](row, r.GetValue(i));
						rows.Add((T)row);
					}
				}
				return rows.ToArray();
			});
		}
	}

	// Table mapping of an entity class: public read/write properties of simple types are columns.
	internal class CSMap
	{
		internal string Table;
		internal PropertyInfo[] Columns;
		internal string[] ColumnNames;
		internal PropertyInfo Key;
		internal string KeyName;
		internal bool Identity;

		static readonly Dictionary<Type, CSMap> maps = new Dictionary<Type, CSMap>();

		internal static CSMap Get(Type t)
		{
			lock (maps)
			{
				if (maps.TryGetValue(t, out CSMap m))
					return m;
				m = new CSMap();
				m.Table = t.GetCustomAttribute<MapToAttribute>()?.Name ?? t.Name;
				// Only simple-typed properties become columns, so relation properties such as
				// lists of other entities or references to them are neither loaded nor saved;
				// Vici.CoolStorage maps those through its relation attributes.
				var cols = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
					.Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType)).ToArray();
				m.Columns = cols;
				m.ColumnNames = cols.Select(p => p.GetCustomAttribute<MapToAttribute>()?.Name ?? p.Name).ToArray();
				for (int i = 0; i < cols.Length; i++)
				{
					bool identity = cols[i].IsDefined(typeof(IdentityAttribute));
					if (identity || cols[i].IsDefined(typeof(PrimaryKeyAttribute)))
					{
						m.Key = cols[i];
						m.KeyName = m.ColumnNames[i];
						m.Identity = identity;
					}
				}
				maps[t] = m;
				return m;
			}
		}

		static bool IsSimple(Type t)
		{
			t = Nullable.GetUnderlyingType(t) ?? t;
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
		}

		internal static string Quote(string name)
		{
			return "\"" + name + "\"";
		}
	}

	public abstract class CSObject
	{
		internal object[] loaded;

		internal CSMap Map
		{
			get { return CSMap.Get(GetType()); }
		}

		internal void Load(SqliteDataReader r)
		{
			CSMap m = Map;
			for (int i = 0; i < r.FieldCount; i++)
			{
				int c = Array.FindIndex(m.ColumnNames, n => string.Equals(n, r.GetName(i), StringComparison.OrdinalIgnoreCase));
				if (c >= 0)
					m.Columns[c].SetValue(this, CSDatabase.FromDb(r.GetValue(i), m.Columns[c].PropertyType));
			}
			loaded = Snapshot();
		}

		object[] Snapshot()
		{
			return Map.Columns.Select(p => p.GetValue(this)).ToArray();
		}

		// INSERT when new, else UPDATE of the columns changed since it was read.
		public bool Save()
		{
			CSMap m = Map;
			object[] now = Snapshot();
			var pars = new Dictionary<string, object>();
			string sql;
			if (loaded == null)
			{
				var names = new List<string>();
				for (int i = 0; i < now.Length; i++)
				{
					if (m.Columns[i] == m.Key && m.Identity && Convert.ToInt64(now[i]) == 0)
						continue;
					names.Add(m.ColumnNames[i]);
					pars["@p" + i] = now[i];
				}
				sql = "INSERT INTO " + CSMap.Quote(m.Table) + " (" + string.Join(",", names.Select(CSMap.Quote)) + ") VALUES (" + string.Join(",", pars.Keys) + ")";
				if (names.Count == 0)
					sql = "INSERT INTO " + CSMap.Quote(m.Table) + " DEFAULT VALUES";
				sql += "; SELECT last_insert_rowid()";
				long id = CSDatabase.Run(sql, pars, c => (long)c.ExecuteScalar());
				if (m.Key != null && m.Identity)
					m.Key.SetValue(this, CSDatabase.FromDb(id, m.Key.PropertyType));
			}
			else
			{
				if (m.Key == null)
					throw new InvalidOperationException(m.Table + " has no primary key");
				var sets = new List<string>();
				for (int i = 0; i < now.Length; i++)
				{
					if (Equals(now[i], loaded[i]))
						continue;
					sets.Add(CSMap.Quote(m.ColumnNames[i]) + "=@p" + i);
					pars["@p" + i] = now[i];
				}
				if (sets.Count == 0)
					return true;
				pars["@key"] = loaded[Array.IndexOf(m.Columns, m.Key)];
				sql = "UPDATE " + CSMap.Quote(m.Table) + " SET " + string.Join(",", sets) + " WHERE " + CSMap.Quote(m.KeyName) + "=@key";
				CSDatabase.Run(sql, pars, c => c.ExecuteNonQuery());
			}
			loaded = Snapshot();
			return true;
		}

		object KeyValue
		{
			get { return Map.Key?.GetValue(this); }
		}

		// Two read objects are equal when they are the same row.
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;
			var o = obj as CSObject;
			return o != null && o.GetType() == GetType() && loaded != null && o.loaded != null && KeyValue != null && KeyValue.Equals(o.KeyValue);
		}

		public override int GetHashCode()
		{
			return KeyValue?.GetHashCode() ?? 0;
		}

		public static bool operator ==(CSObject x, CSObject y)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
				return false;
			return x.Equals(y);
		}

		public static bool operator !=(CSObject x, CSObject y)
		{
			return !(x == y);
		}
	}

	public abstract class CSObject<T> : CSObject where T : CSObject<T>, new()
	{
		public static CSList<T> All()
		{
			return new CSList<T>();
		}

		public static CSList<T> List(string filter, string paramName, object paramValue)
		{
			return new CSList<T>().Where(filter, paramName, paramValue);
		}

		public static T ReadFirst(string filter)
		{
			var l = new CSList<T>();
			if (!string.IsNullOrEmpty(filter))
				l = l.Where(filter);
			return l.Load(1).FirstOrDefault();
		}

		public static T ReadSafe(object key)
		{
			CSMap m = CSMap.Get(typeof(T));
			return new CSList<T>().Where(CSMap.Quote(m.KeyName) + " = @key", "@key", key).Load(1).FirstOrDefault();
		}

		/// <summary>
		/// Plain construction through the new() constraint, so entity classes here must be
		/// concrete; Vici.CoolStorage instead creates a subclass generated at run time, which lets
		/// its entity classes be abstract.
		/// </summary>
		public static T New()
		{
			return new T();
		}
	}

	public abstract class CSObject<T, TKey> : CSObject<T> where T : CSObject<T, TKey>, new()
	{
		public static T ReadSafe(TKey key)
		{
			return CSObject<T>.ReadSafe((object)key);
		}
	}

	public abstract class CSList
	{
	}

	// A lazy query over T's table: filter and order are SQL; rows are read when first used.
	public class CSList<T> : CSList, IEnumerable<T> where T : CSObject<T>, new()
	{
		string filter;
		string order;
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		List<Predicate<T>> predicates = new List<Predicate<T>>();
		List<T> items;

		CSList<T> Copy()
		{
			var l = new CSList<T>();
			l.filter = filter;
			l.order = order;
			l.parameters = new Dictionary<string, object>(parameters);
			l.predicates = new List<Predicate<T>>(predicates);
			return l;
		}

		public CSList<T> Where(string filter)
		{
			var l = Copy();
			if (!string.IsNullOrWhiteSpace(filter))
				l.filter = this.filter == null ? "(" + filter + ")" : this.filter + " AND (" + filter + ")";
			return l;
		}

		public CSList<T> Where(string filter, string paramName, object paramValue)
		{
			var l = Where(filter);
			l.parameters[paramName] = paramValue;
			return l;
		}

		public CSList<T> Where(Predicate<T> predicate)
		{
			var l = Copy();
			l.predicates.Add(predicate);
			return l;
		}

		// "Title", "Date-" (descending), "Date+"; comma-separated for several.
		public CSList<T> OrderedBy(string orderBy)
		{
			var l = Copy();
			l.order = string.Join(",", orderBy.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).Select(s =>
				s.EndsWith("-") ? CSMap.Quote(s.TrimEnd('-').Trim()) + " DESC" : CSMap.Quote(s.TrimEnd('+').Trim())));
			return l;
		}

		string Sql(string what)
		{
			string sql = "SELECT " + what + " FROM " + CSMap.Quote(CSMap.Get(typeof(T)).Table);
			if (filter != null)
				sql += " WHERE " + filter;
			return sql;
		}

		internal List<T> Load(int max)
		{
			string sql = Sql("*");
			if (!string.IsNullOrEmpty(order))
				sql += " ORDER BY " + order;
			if (max > 0 && predicates.Count == 0)
				sql += " LIMIT " + max;
			var rows = CSDatabase.Run(sql, parameters, c =>
			{
				var list = new List<T>();
				using (var r = c.ExecuteReader())
				{
					while (r.Read())
					{
						var o = new T();
						o.Load(r);
						list.Add(o);
					}
				}
				return list;
			});
			foreach (var p in predicates)
				rows = rows.FindAll(p);
			return rows;
		}

		List<T> Items
		{
			get
			{
				if (items == null)
					items = Load(0);
				return items;
			}
		}

		public int Count
		{
			get { return Items.Count; }
		}

		// Counts in the database unless the rows are already read or a predicate needs them.
		public int CountFast
		{
			get
			{
				if (items != null || predicates.Count > 0)
					return Items.Count;
				return CSDatabase.Run(Sql("COUNT(*)"), parameters, c => Convert.ToInt32(c.ExecuteScalar()));
			}
		}

		public T FirstItem
		{
			get { return Items.Count > 0 ? Items[0] : null; }
		}

		public T this[int i]
		{
			get { return Items[i]; }
		}

		public List<T> ToList()
		{
			return new List<T>(Items);
		}

		public T[] ToArray()
		{
			return Items.ToArray();
		}

		public IEnumerator<T> GetEnumerator()
		{
			return Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
