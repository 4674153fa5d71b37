// Part of the System.Data.OleDb stand-in: turns the Access/Jet SQL the code sends into SQLite SQL (? parameters in
// order, TOP n, date(), DATEPART(hh, x), / as floating division, a number glued to a keyword, culture-formatted date literals) and converts
// values both ways as Jet did (32-bit integers, decimals for money, DateTime for dates).
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
	internal class JetSql
	{
		/// <summary>
		/// LIMIT n returns exactly n rows, whereas Jet's TOP n also returns rows tied with the last
		/// one under the ORDER BY.
		/// </summary>
		private static readonly Regex Top = new Regex(@"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s+(\d+)\s+", RegexOptions.IgnoreCase);
		private static readonly Regex GluedNumber = new Regex(@"(?<![\w.@$])(\d+(?:\.\d+)?)(?=[A-Za-z_])");
		private static readonly Regex EmptyDate = new Regex(@"\bdate\s*\(\s*\)", RegexOptions.IgnoreCase);
		private static readonly Regex DatePart = new Regex(@"\bDATEPART\s*\(\s*(\w+)\s*,", RegexOptions.IgnoreCase);
		private static readonly Regex DateLiteral = new Regex(@"^\d{1,4}[/-]\d{1,2}[/-]\d{1,4}(\s+\S+){0,2}$");

		public static string Translate(string sql, out int markers)
		{
			markers = 0;
			string limit = null;
			Match top = Top.Match(sql);
			if (top.Success)
			{
				limit = top.Groups[2].Value;
				sql = top.Groups[1].Value + sql.Substring(top.Length);
			}
			StringBuilder output = new StringBuilder();
			StringBuilder plain = new StringBuilder();
			int i = 0;
			while (i < sql.Length)
			{
				char c = sql[i];
				if (c == '\'' || c == '[')
				{
					char close = c == '[' ? ']' : '\'';
					int end = i + 1;
					while (end < sql.Length)
					{
						if (sql[end] == close)
						{
							if (close == '\'' && end + 1 < sql.Length && sql[end + 1] == '\'') { end += 2; continue; }
							break;
						}
						end++;
					}
					output.Append(TranslatePlain(plain.ToString(), ref markers));
					plain.Length = 0;
					string quoted = sql.Substring(i, Math.Min(end + 1, sql.Length) - i);
					output.Append(c == '\'' ? NormalizeDateLiteral(quoted) : quoted);
					i = end + 1;
				}
				else
				{
					plain.Append(c);
					i++;
				}
			}
			output.Append(TranslatePlain(plain.ToString(), ref markers));
			if (limit != null) output.Append(" LIMIT " + limit);
			return output.ToString();
		}

		private static string TranslatePlain(string text, ref int markers)
		{
			if (text.Length == 0) return text;
			text = GluedNumber.Replace(text, "$1 ");
			text = EmptyDate.Replace(text, "date('now','localtime')");
			text = DatePart.Replace(text, "datepart('$1',");
			text = text.Replace("/", "*1.0/");	// Jet's / always divides as floating point (SQLite's truncates integers)
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				if (c == '?') sb.Append("@p" + (markers++));
				else sb.Append(c);
			}
			return sb.ToString();
		}

		// '2024/1/5 13:45:00' (a DateTime formatted by the thread culture) becomes '2024-01-05 13:45:00'.
		private static string NormalizeDateLiteral(string quoted)
		{
			if (quoted.Length < 3 || quoted.Length > 40) return quoted;
			string inner = quoted.Substring(1, quoted.Length - 2).Trim();
			if (!DateLiteral.IsMatch(inner)) return quoted;
			DateTime d;
			if (!DateTime.TryParse(inner, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)
				&& !DateTime.TryParse(inner, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
				return quoted;
			return "'" + FormatDate(d, inner.IndexOf(':') >= 0) + "'";
		}

		public static string FormatDate(DateTime d, bool withTime)
		{
			return d.ToString(withTime ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		public static DateTime ToDate(object value)
		{
			if (value is DateTime) return (DateTime)value;
			string s = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
			DateTime d;
			if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
			return DateTime.Parse(s, CultureInfo.CurrentCulture);
		}

		// A parameter value as SQLite stores it.
		public static object ToSqlite(object value, OleDbType type)
		{
			if (value == null) return DBNull.Value;
			if (value is DateTime) return FormatDate((DateTime)value, true);
			if (value is bool) return (bool)value ? 1 : 0;
			if (value is decimal) return (double)(decimal)value;
			if ((type == OleDbType.Date || type == OleDbType.DBDate || type == OleDbType.DBTimeStamp) && value is string && ((string)value).Trim() != "")
				return FormatDate(DateTime.Parse((string)value, CultureInfo.CurrentCulture), true);
			return value;
		}

		// The .NET type Jet would hand back for a column of this declared SQLite type ("" for an expression).
		public static Type TypeOf(string declared)
		{
			// Every REAL, FLOAT or DOUBLE column comes back as decimal here, whereas Jet gives
			// double for Double and Single columns; INT columns come back as int even where Jet
			// gives short or byte.
			string t = (declared ?? "").ToUpper();
			if (t.IndexOf("INT") >= 0) return typeof(int);
			if (t.IndexOf("REAL") >= 0 || t.IndexOf("DEC") >= 0 || t.IndexOf("NUM") >= 0 || t.IndexOf("MONEY") >= 0
				|| t.IndexOf("FLOA") >= 0 || t.IndexOf("DOUB") >= 0) return typeof(decimal);
			if (t.IndexOf("DATE") >= 0 || t.IndexOf("TIME") >= 0) return typeof(DateTime);
			if (t.IndexOf("CHAR") >= 0 || t.IndexOf("TEXT") >= 0) return typeof(string);
			return null;
		}

		public static object FromSqlite(object value, Type type)
		{
			if (value == null || value is DBNull) return DBNull.Value;
			if (type == typeof(int) && !(value is string)) return Convert.ToInt32(value);
			if (type == typeof(decimal) && !(value is string)) return Convert.ToDecimal(value);
			if (type == typeof(DateTime)) return ToDate(value);
			if (type == typeof(string)) return Convert.ToString(value, CultureInfo.InvariantCulture);
			if (value is long && (long)value <= int.MaxValue && (long)value >= int.MinValue) return (int)(long)value;
			if (value is double || value is float) return Convert.ToDecimal(value);
			return value;
		}
	}
}
