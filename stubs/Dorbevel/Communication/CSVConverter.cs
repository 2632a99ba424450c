// Stand-in for the maker's library (Dorbevel.Logger.Communication): reads and writes measurement tables as .csv files.
namespace Dorbevel.Logger.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Converts between a .csv file and a measurement table (columns: 0 Index int, 1 Date DateTime,
    /// 2 Time "HH:mm:ss", 3 Serie, 4 Timestamp DateTime, 5.. one double per channel).
    /// File format: ';' separated, first line the column names, invariant culture, dates "yyyy-MM-dd"
    /// (no time of day) or "yyyy-MM-ddTHH:mm:ss.fffffff", numbers round-trip ("R"); what it writes it reads back exactly.
    /// </summary>
    public class CSVConverter
    {
        private const char Separator = ';';
        private const string DateFormat = "yyyy-MM-dd";
        private const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.fffffff";
        private static readonly string[] ReadFormats = { DateTimeFormat, DateFormat, "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss" };

        private readonly string _fileName;

        /// <summary>
        /// A converter for a file.
        /// </summary>
        public CSVConverter(string fileName)
        {
            _fileName = Dorbevel.Logger.Objects.LoggerXmlManager<BasicLogger>.LocalPath(fileName);
        }

        /// <summary>First timestamp read by <see cref="ToDataTable"/>.</summary>
        public DateTime From { get; private set; }

        /// <summary>Last timestamp read by <see cref="ToDataTable"/>.</summary>
        public DateTime To { get; private set; }

        /// <summary>
        /// An empty measurement table with a double column per channel.
        /// </summary>
        public static DataTable CreateTable(string[] channels)
        {
            DataTable table = new DataTable("Measurements");
            table.Locale = CultureInfo.InvariantCulture;
            table.Columns.Add("Index", typeof(int));
            table.Columns.Add("Date", typeof(DateTime));
            table.Columns.Add("Time", typeof(string));
            table.Columns.Add("Serie", typeof(string));
            table.Columns.Add("Timestamp", typeof(DateTime));
            foreach (string channel in channels)
            {
                table.Columns.Add(channel, typeof(double));
            }
            return table;
        }

        /// <summary>
        /// Reads the file into a measurement table and sets From/To.
        /// </summary>
        /// <exception cref="ArgumentException">the file is not a measurement .csv file</exception>
        public DataTable ToDataTable()
        {
            string[] lines = File.ReadAllLines(_fileName, Encoding.UTF8);
            if (lines.Length == 0)
            {
                throw new ArgumentException("Empty file: " + _fileName);
            }
            List<string> header = Split(lines[0]);
            if (header.Count < 5)
            {
                throw new ArgumentException("Not a measurement file (too few columns): " + _fileName);
            }
            List<List<string>> rows = new List<List<string>>();
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                {
                    continue;
                }
                List<string> cells = Split(lines[i]);
                if (cells.Count != header.Count)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Line {0} has {1} cells, not {2}: {3}", i + 1, cells.Count, header.Count, _fileName));
                }
                rows.Add(cells);
            }

            bool intIndex = true;
            int dummy;
            foreach (List<string> r in rows)
            {
                intIndex &= int.TryParse(r[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out dummy);
            }

            DataTable table = new DataTable("Measurements");
            table.Locale = CultureInfo.InvariantCulture;
            table.Columns.Add(header[0], intIndex ? typeof(int) : typeof(string));
            table.Columns.Add(header[1], typeof(DateTime));
            table.Columns.Add(header[2], typeof(string));
            table.Columns.Add(header[3], typeof(string));
            table.Columns.Add(header[4], typeof(DateTime));
            for (int c = 5; c < header.Count; c++)
            {
                table.Columns.Add(header[c], typeof(double));
            }

            try
            {
                foreach (List<string> r in rows)
                {
                    object[] values = new object[header.Count];
                    values[0] = intIndex ? (object)int.Parse(r[0], CultureInfo.InvariantCulture) : r[0];
                    values[1] = ParseDate(r[1]);
                    values[2] = r[2];
                    values[3] = r[3];
                    values[4] = ParseDate(r[4]);
                    for (int c = 5; c < header.Count; c++)
                    {
                        values[c] = r[c].Length == 0 ? (object)DBNull.Value : ParseDouble(r[c]);
                    }
                    table.Rows.Add(values);
                }
            }
            catch (FormatException ex)
            {
                throw new ArgumentException("Not a measurement file: " + _fileName + ": " + ex.Message, ex);
            }

            if (table.Rows.Count > 0)
            {
                From = (DateTime)table.Rows[0][4];
                To = (DateTime)table.Rows[table.Rows.Count - 1][4];
            }
            else
            {
                From = DateTime.MinValue;
                To = DateTime.MinValue;
            }
            return table;
        }

        /// <summary>
        /// Writes a table to the file.
        /// </summary>
        public void ToCSVFile(DataTable table)
        {
            Write(table.Columns, table.Rows.Count, delegate(int i) { return table.Rows[i].ItemArray; });
        }

        /// <summary>
        /// Writes the rows of a view (in the view's order) to the file.
        /// </summary>
        public void ToCSVFile(DataView view)
        {
            Write(view.Table.Columns, view.Count, delegate(int i) { return view[i].Row.ItemArray; });
        }

        private delegate object[] RowAt(int index);

        private void Write(DataColumnCollection columns, int count, RowAt rowAt)
        {
            StringBuilder sb = new StringBuilder();
            List<string> cells = new List<string>();
            foreach (DataColumn column in columns)
            {
                cells.Add(Quote(column.ColumnName));
            }
            sb.Append(string.Join(Separator.ToString(), cells.ToArray())).Append("\r\n");
            for (int i = 0; i < count; i++)
            {
                cells.Clear();
                foreach (object value in rowAt(i))
                {
                    cells.Add(Quote(Format(value)));
                }
                sb.Append(string.Join(Separator.ToString(), cells.ToArray())).Append("\r\n");
            }
            File.WriteAllText(_fileName, sb.ToString(), new UTF8Encoding(false));
        }

        private static string Format(object value)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }
            if (value is DateTime)
            {
                DateTime dt = (DateTime)value;
                return dt.TimeOfDay == TimeSpan.Zero ? dt.ToString(DateFormat, CultureInfo.InvariantCulture) : dt.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            }
            if (value is double)
            {
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            }
            if (value is float)
            {
                return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static string Quote(string text)
        {
            if (text.IndexOf(Separator) >= 0 || text.IndexOf('"') >= 0 || text.IndexOf('\n') >= 0 || text.IndexOf('\r') >= 0)
            {
                return "\"" + text.Replace("\"", "\"\"") + "\"";
            }
            return text;
        }

        private static List<string> Split(string line)
        {
            List<string> cells = new List<string>();
            StringBuilder cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (quoted)
                {
                    if (ch == '"')
                    {
                        if (i + 1 < line.Length && line[i + 1] == '"')
                        {
                            cell.Append('"');
                            i++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        cell.Append(ch);
                    }
                }
                else if (ch == '"')
                {
                    quoted = true;
                }
                else if (ch == Separator)
                {
                    cells.Add(cell.ToString());
                    cell.Length = 0;
                }
                else
                {
                    cell.Append(ch);
                }
            }
            cells.Add(cell.ToString());
            return cells;
        }

        private static DateTime ParseDate(string text)
        {
            DateTime dt;
            if (DateTime.TryParseExact(text, ReadFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ||
                DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
            {
                return dt;
            }
            throw new FormatException("Not a date: " + text);
        }

        private static double ParseDouble(string text)
        {
            double d;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ||
                double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
            {
                return d;
            }
            throw new FormatException("Not a number: " + text);
        }
    }
}
