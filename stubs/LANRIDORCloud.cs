// Stand-in for the cloud balance sheets: each sheet of a book is a CSV file shipped in
// stubs/Sheets/<book>/<sheet>.csv and copied beside the program.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

public static class LANRIDORCloud
{
    public static string currentBookId = "Main";

    /// <summary>
    /// The header row names public fields of T; each further row becomes a T with those fields set.
    /// Unknown columns are skipped; a missing book or sheet gives no rows.
    /// </summary>
    public static T[] ReadSheet<T>(string bookId, string sheetName) where T : new()
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Sheets", bookId, sheetName + ".csv");
        if (!File.Exists(file))
        {
            Console.WriteLine("cloud: no sheet " + sheetName + " in book " + bookId);
            return new T[0];
        }
        string[][] rows = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Split(',')).ToArray();
        return rows.Skip(1).Select(cells =>
        {
            T row = new T();
            for (int i = 0; i < rows[0].Length && i < cells.Length; i++)
            {
                FieldInfo field = typeof(T).GetField(rows[0][i].Trim());
                if (field != null)
                    field.SetValue(row, Convert.ChangeType(cells[i].Trim(), field.FieldType, CultureInfo.InvariantCulture));
            }
            return row;
        }).ToArray();
    }
}
