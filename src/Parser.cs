/*
 * Static helpers: one fills a new object from a DataRow by matching property names to columns, two
 * print dates, one maps full-width characters to ASCII, and one doubles quotes so text can go into
 * the SQL string literals that ObjectDataProvider builds.
 */
using System;
using System.Data;
using System.Reflection;
using System.Text;

namespace Informant.Viewer
{
    /// <summary>
    /// Parser for data.
    /// </summary>
    public static class Parser
    {
        /// <summary>
        /// 由数据库中的一行解析出一个对象
        /// 这要求该对象的属性要和表的列名一致，并且大小写都一样。
        /// </summary>
        public static T ParseFromDataRow<T>(DataRow row)
        {
            // T needs a public parameterless constructor; a property whose column is missing or
            // DBNull keeps the value that constructor gave it.
            T t = Activator.CreateInstance<T>();
            PropertyInfo[] pis = typeof(T).GetProperties();
            foreach (PropertyInfo pi in pis)
            {
                if (row.Table.Columns.Contains(pi.Name) && !row.IsNull(pi.Name))
                {
                    switch (pi.PropertyType.Name)
                    { 
                        // SetValue rejects a value of another type, so int properties go through
                        // Convert.ToInt32; every other property takes the column value unchanged
                        // and must match its type.
                        case "Int32":
                            pi.SetValue(t,Convert.ToInt32(row[pi.Name]),null);break;
                        default:
                            pi.SetValue(t, row[pi.Name], null);break;
                    }
                }
            }
            return t;
        }

        /// <summary>
        /// 按yyyy-MM-dd HH:mm:ss 格式化字符串。
        /// </summary>
        public static string FormatDateTimeString(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 按yyyy-MM-dd HH:mm:ss 格式化字符串。
        /// </summary>
        public static string FormatDateTimeString(string dateTimeText)
        {
            // Parses by the current culture and throws FormatException on text that is not a date.
            return FormatDateTimeString(DateTime.Parse(dateTimeText));
        }
        /// <summary>
        /// 将字符中的全角字符转为半角字符
        /// </summary>
        public static string SBC2DBC(string strSBC)
        {
            StringBuilder result = new StringBuilder(strSBC);
            for (int i = 0; i < result.Length; i++)
            {
                byte[] b = System.Text.Encoding.Unicode.GetBytes(new char[] { result[i] }, 0, 1);
                if (b.Length == 2)
                {
                    // Little-endian UTF-16, so b[0] is the low byte: U+FF01..U+FF5E have high byte
                    // 0xFF, and adding 32 maps e.g. U+FF21 (full-width A) to U+0041 'A'; other
                    // characters stay as they are.
                    if (b[1] == 255 && b[0] >= 0x01 && b[0] <= 0x5E)
                    {
                        b[0] = (byte)(b[0] + 32);
                        b[1] = 0;
                        result[i] = System.Text.Encoding.Unicode.GetChars(b)[0];
                    }
                }
            }
            return result.ToString();
        }
        /// <summary>
        /// 预处理单个参数，普通的 ' 转换为 '';
        /// </summary>
        public static string PrepareParamater(string paraValue)
        {
            StringBuilder result = new StringBuilder(paraValue);
            // e.g. it's becomes it''s.
            return result.Replace("'", "''").ToString();
        }
    }
}
