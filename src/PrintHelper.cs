using System.Data;
using System.IO;
using System.Text;
using ADODB;

namespace Brivato.Erp.PrintClient
{
    /// <summary>
    /// Turns a job's bytes into what the report engines load: the data is a DataSet's XML (with or
    /// without its schema) and the FastReport template its XML text, both UTF-8.
    /// </summary>
    public static class PrintHelper
    {
        public static DataSet ToPrnData(byte[] data)
        {
            DataSet ds = new DataSet();
            ds.ReadXml(new MemoryStream(data));
            return ds;
        }

        public static string ToFastReport(byte[] stream)
        {
            return new StreamReader(new MemoryStream(stream), Encoding.UTF8).ReadToEnd();
        }

        /// <summary>
        /// Copies a table into a disconnected recordset, every column as text.
        /// </summary>
        public static Recordset TransToRecordSet(DataTable table)
        {
            Recordset rs = new Recordset();
            foreach (DataColumn column in table.Columns)
            {
                rs.Fields.Append(column.ColumnName, DataTypeEnum.adVarWChar, 4000, FieldAttributeEnum.adFldIsNullable);
            }
            rs.Open();
            foreach (DataRow row in table.Rows)
            {
                rs.AddNew();
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    rs.Fields[i].Value = row[i];
                }
                rs.Update();
            }
            if (table.Rows.Count > 0) rs.MoveFirst();
            return rs;
        }
    }
}
