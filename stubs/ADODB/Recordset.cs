// Stand-in for ADODB, the Windows COM interop of ADO (no COM here): an in-memory recordset with
// only the members that PrintHelper.TransToRecordSet and the RMReport stand-in call.
using System.Collections.Generic;

namespace ADODB
{
    public enum DataTypeEnum { adVarWChar = 202 }

    public enum FieldAttributeEnum { adFldIsNullable = 32 }

    public class Field
    {
        public object Value { get; set; }
    }

    public class Fields
    {
        internal Recordset owner;

        public int Count { get; private set; }

        public void Append(string name, DataTypeEnum type, int definedSize, FieldAttributeEnum attrib)
        {
            Count++;
        }

        public Field this[int index]
        {
            get { return (owner.pending ?? owner.rows[owner.position])[index]; }
        }
    }

    public class Recordset
    {
        internal List<Field[]> rows = new List<Field[]>();
        internal int position;
        internal Field[] pending;

        public Recordset()
        {
            Fields = new Fields();
            Fields.owner = this;
        }

        public Fields Fields { get; private set; }

        public bool EOF
        {
            get { return position >= rows.Count; }
        }

        public void Open()
        {
            position = 0;
        }

        /// <summary>
        /// Starts a new row; its fields are set through Fields and Update adds it.
        /// </summary>
        public void AddNew()
        {
            pending = new Field[Fields.Count];
            for (int i = 0; i < pending.Length; i++) pending[i] = new Field();
        }

        public void Update()
        {
            rows.Add(pending);
            position = rows.Count - 1;
            pending = null;
        }

        public void MoveFirst()
        {
            position = 0;
        }

        public void MoveNext()
        {
            position++;
        }
    }
}
