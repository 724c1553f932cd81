using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Writes CSV rows to a file, a new one or appended to an existing one. A field holding the
/// delimiter, a quote or a line break is put in quotes, with each quote inside doubled.
/// </summary>
public class CsvFileWriterEx : CsvFileCommon, IDisposable
{
    private StreamWriter m_Writer;

    public CsvFileWriterEx(string path, bool append)
    {
        m_Writer = new StreamWriter(path, append);
    }

    /// <summary>
    /// Writes the columns as one line.
    /// </summary>
    public void WriteRow(List<string> columns)
    {
        string quote = Quote.ToString();

        for (int i = 0; i < columns.Count; i++)
        {
            if (i > 0)
                m_Writer.Write(Delimiter);

            string column = columns[i];
            if (column.IndexOfAny(SpecialChars) >= 0)
                column = quote + column.Replace(quote, quote + quote) + quote;

            m_Writer.Write(column);
        }
        m_Writer.WriteLine();
    }

    public void Dispose()
    {
        m_Writer.Dispose();
    }
}
