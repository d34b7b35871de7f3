// Stand-in for the ACE OLE DB provider (Microsoft.ACE.OLEDB.12.0, Windows only) that DBFun.ExcelToDataTable opens:
// Mono's System.Data.OleDb is not implemented. Both classes are in the global namespace, so DBFun binds to them
// before its "using System.Data.OleDb;". The adapter reads the workbook named by "Data Source=" and the sheet named
// in "[Sheet$]" with ExcelDataReader, the first row giving the column names.
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using ExcelDataReader;

public class OleDbConnection : IDisposable
{
    public OleDbConnection(string connectionString) { }
    public void Open() { }
    public void Close() { }
    public void Dispose() { }
}

public class OleDbDataAdapter
{
    readonly string sheet, file;

    public OleDbDataAdapter(string selectCommandText, string selectConnectionString)
    {
        sheet = Regex.Match(selectCommandText, @"\[(.*)\$\]").Groups[1].Value;
        file = Regex.Match(selectConnectionString, "Data Source=([^;]*)").Groups[1].Value;
    }

    public int Fill(DataSet dataSet, string srcTable)
    {
        DataTable table = dataSet.Tables.Add(srcTable);
        using (FileStream stream = File.OpenRead(file))
        using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
        {
            while (reader.Name != sheet)
                if (!reader.NextResult())
                    throw new ArgumentException("找不到工作表 " + sheet);
            if (reader.Read())
                for (int c = 0; c < reader.FieldCount; c++)
                    table.Columns.Add(Convert.ToString(reader.GetValue(c)));
            while (reader.Read())
            {
                DataRow row = table.NewRow();
                for (int c = 0; c < table.Columns.Count; c++)
                    row[c] = reader.GetValue(c) ?? DBNull.Value;
                table.Rows.Add(row);
            }
        }
        return table.Rows.Count;
    }
}
