/*
 * Stand-in for the GenericParsing library's adapter: reads a CSV file into a DataTable of string
 * columns, named from the header row when the file has one. The parsing is handed on to the
 * framework's TextFieldParser.
 */
using System.Data;
using Microsoft.VisualBasic.FileIO;

namespace GenericParsing
{
    public class GenericParserAdapter
    {
        private readonly string FileName;

        public bool FirstRowHasHeader { get; set; }

        public GenericParserAdapter(string fileName)
        {
            FileName = fileName;
        }

        public DataTable GetDataTable()
        {
            var table = new DataTable();
            using (var parser = new TextFieldParser(FileName))
            {
                parser.SetDelimiters(",");
                parser.HasFieldsEnclosedInQuotes = true;
                bool header = FirstRowHasHeader;
                while (!parser.EndOfData)
                {
                    string[] fields = parser.ReadFields();
                    while (table.Columns.Count < fields.Length)
                        table.Columns.Add(header ? fields[table.Columns.Count] : "Column" + (table.Columns.Count + 1), typeof(string));
                    if (header)
                        header = false;
                    else
                        table.Rows.Add(fields);
                }
            }
            return table;
        }
    }
}
