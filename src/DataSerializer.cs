/*
 * Turns a DataTable into a JSON array with one object per row, keyed by column name; for example,
 * columns Id and Name with row (1, "A") give [{"Id":1,"Name":"A"}], and a table with no rows gives
 * [].
 */
using System.Web.Script.Serialization;
using System.Data;
using System.Collections.Generic;
using System;

namespace ElraTor
{
    public class DataSerializer
    {
        public static String SerializeData(DataTable dt)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            List<Dictionary<String, object>> rows = new List<Dictionary<String, object>>();
            Dictionary<String, object> row;
            foreach (DataRow dr in dt.Rows)
            {
                row = new Dictionary<String, object>();
                foreach (DataColumn col in dt.Columns)
                {
                    row.Add(col.ColumnName, dr[col]);
                }
                rows.Add(row);
            }
            // Raising MaxJsonLength to int.MaxValue keeps large tables from exceeding the
            // serializer's default length limit.
            serializer.MaxJsonLength = int.MaxValue;
            return serializer.Serialize(rows);
        }
    }
}
