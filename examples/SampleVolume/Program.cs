/*
 * Builds a small sample volume in memory as a DataSet and writes it to the file named by the first
 * command-line argument. Schema reads the create-table statements from Volume.sql beside the
 * executable into a TableList table. Write then adds one table per volume table, fills it with
 * sample rows, accepts the changes and hands the whole set to DataBase.CreateVolume. Table is the
 * shared helper that creates each table, with every column typed object, so rows can mix ints,
 * strings, dates, byte arrays and nulls.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Informant.Viewer.Volume;

namespace Informant.Viewer.Examples
{
    /// <summary>
    /// Writes a sample volume file through DataBase.CreateVolume: SampleVolume.exe sample.vol
    /// </summary>
    public static class SampleVolume
    {
        static void Main(string[] args)
        {
            // The path is required: with no argument, args[0] throws IndexOutOfRangeException
            // before anything is written.
            Write(args[0]);
            Console.WriteLine(args[0]);
        }

        /// <summary>
        /// A data set whose TableList holds each statement of Volume.sql and its table's name.
        /// </summary>
        public static DataSet Schema()
        {
            DataSet ds = new DataSet();
            DataTable list = Table(ds, "TableList", "sql", "tbl_name");
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Volume.sql");
            // Splitting on ';' yields one piece per statement, and the semicolon itself is
            // dropped. Pieces without a match, such as whitespace after the last semicolon, are
            // skipped.
            foreach (string sql in File.ReadAllText(file).Split(';'))
            {
                // Regex.Match is case-sensitive here and needs exactly one space, so only
                // statements written as lowercase "create table name" are listed. For "create
                // table tree (ID ...)", group 1 is "tree".
                Match match = Regex.Match(sql, @"create table (\w+)");
                if (match.Success)
                {
                    // Trim strips the line breaks and spaces left around each statement by the
                    // split.
                    list.Rows.Add(sql.Trim(), match.Groups[1].Value);
                }
            }
            return ds;
        }

        /// <summary>
        /// DataTableCollection.Add throws DuplicateNameException if the set already has a table
        /// with this name, so each table name is used once per set.
        /// </summary>
        public static DataTable Table(DataSet ds, string name, params string[] columns)
        {
            DataTable table = ds.Tables.Add(name);
            foreach (string column in columns)
            {
                table.Columns.Add(column, typeof(object));
            }
            return table;
        }

        public static void Write(string path)
        {
            // File.Delete does nothing when the file is missing; deleting first makes CreateVolume
            // start from no file rather than an existing volume.
            File.Delete(path);
            DataSet ds = Schema();
            // One timestamp serves every date column, so each row's CreateDate and LastModifyDate
            // are equal.
            DateTime now = DateTime.Now;
            Table(ds, "project", "ID", "Name", "BDID", "CreateDate", "LastModifyDate").Rows.Add(1, "示例组卷", "SAMPLE-0001", now, now);
            Table(ds, "tree", "ID", "Name", "TypeID").Rows.Add(1, "组卷树", 1);

            DataTable images = Table(ds, "treenodeimagedict", "ID", "Token", "Image");
            // Each token's ID is its index plus one, so "文件夹" is ID 1 and "汇总表" is ID 9. The
            // ImageID values in treenode refer to these IDs.
            string[] tokens = { "文件夹", "文本文件", "WORD文档", "用户文档", "回收站", "CELL表格", "PDF文件", "HTML文件", "汇总表" };
            for (int i = 0; i < tokens.Length; i++)
            {
                images.Rows.Add(i + 1, tokens[i], BlankImage());
            }

            DataTable types = Table(ds, "filetypedict", "ID", "Name", "Extension", "Handler");
            types.Rows.Add(1, "文本文件", "txt", 1);
            types.Rows.Add(2, "WORD文档", "doc", 0);

            DataTable nodeTypes = Table(ds, "treenodetypedict", "ID", "Name");
            string[] typeNames = { "模板目录", "模板", "文档", "回收站", "汇总表" };
            for (int i = 0; i < typeNames.Length; i++)
            {
                nodeTypes.Rows.Add(i + 1, typeNames[i]);
            }

            DataTable nodes = Table(ds, "treenode", "ID", "TreeID", "ParentID", "SeqNO", "TreeNodeTypeID", "ImageID", "NodeName", "TemplateUniqueID", "TemplateID", "ObjectID", "Path", "NodeTag");
            // Values follow the column order ID, TreeID, ParentID, SeqNO, TreeNodeTypeID, ImageID,
            // NodeName, TemplateUniqueID, TemplateID, ObjectID. Path and NodeTag get no value.
            // Rows 1, 7, 8 and 9 have ParentID 0, which matches no row ID; every other ParentID
            // names a row given earlier.
            nodes.Rows.Add(1, 1, 0, 1, 1, 1, "工程资料", "T001", 1, null);
            nodes.Rows.Add(2, 1, 1, 1, 2, 1, "施工记录", "T001", 2, null);
            // Traced: node 3 sits under node 2 as its first child (SeqNO 1). It has node type 3
            // ("文档"), image 2 ("文本文件") and object 1.
            nodes.Rows.Add(3, 1, 2, 1, 3, 2, "开工报告", "T001", 2, 1);
            nodes.Rows.Add(4, 1, 2, 2, 3, 2, "施工日志", "T001", 2, 2);
            nodes.Rows.Add(5, 1, 2, 3, 3, 3, "设计变更", "T001", 2, 3);
            nodes.Rows.Add(6, 1, 1, 2, 2, 1, "质量验收", "T001", 3, 6);
            nodes.Rows.Add(7, 1, 0, 2, 5, 9, "资料汇总", "T001", 1, 4);
            nodes.Rows.Add(8, 1, 0, 3, 1, 1, "竣工资料", "T001", 4, null);
            // Node 9 has node type 4 ("回收站"), image 5 ("回收站"), no template and no object. Its
            // SeqNO is far larger than its top-level siblings' values of 1 to 3.
            nodes.Rows.Add(9, 1, 0, 99999999, 4, 5, "回收站", null, null, null);
            nodes.Rows.Add(10, 1, 9, 1, 3, 2, "旧记录", "T001", 2, 5);

            DataTable objects = Table(ds, "object", "ID", "Name", "Serial", "ObjectTypeID", "FileTypeID", "SeqNO", "CategoryID", "Cat1ID", "Cat2ID", "Cat3ID", "ObjectStatusID", "Data", "Inc", "LastModifyDate", "CreateDate", "UserID");
            // Values follow the column order ID, Name, Serial, ObjectTypeID, FileTypeID, SeqNO,
            // CategoryID, Cat1ID, Cat2ID, Cat3ID, ObjectStatusID, Data, Inc, LastModifyDate,
            // CreateDate, UserID. Data holds the document's UTF-8 bytes.
            objects.Rows.Add(1, "开工报告", "S-001", 1, 1, 1, 1, 1, 0, 7, 1, Text("开工报告\r\n工程于今日开工。"), null, now, now, 1);
            objects.Rows.Add(2, "施工日志", "S-002", 1, 1, 2, 1, 1, 0, 0, 1, Text("施工日志\r\n晴，浇筑基础。"), null, now, now, 1);
            // Object 3 has FileTypeID 2, whose extension is "doc". DocumentOpenAgent therefore
            // shows its cannot-open message for node 5 instead of a text window.
            objects.Rows.Add(3, "设计变更", "S-003", 1, 2, 3, 1, 2, 0, 0, 1, Text("设计变更"), null, now, now, 1);
            objects.Rows.Add(4, "资料汇总", "S-004", 1, 1, 4, 1, 0, 0, 0, 1, Text("资料汇总\r\n共三份文档。"), null, now, now, 1);
            objects.Rows.Add(5, "旧记录", "S-005", 1, 1, 5, 1, 1, 0, 0, 1, Text("已删除的记录"), null, now, now, 1);
            objects.Rows.Add(6, "质量验收", "S-006", 1, 1, 6, 1, 3, 0, 0, 1, Text("质量验收模板"), null, now, now, 1);

            DataTable info = Table(ds, "projectinfodict", "ID", "Name", "Token", "TheValue", "IsUser");
            info.Rows.Add(1, "工程名称", "ProjectName", "示例工程", 0);
            info.Rows.Add(2, "建设单位", "Builder", "示例建设单位", 1);

            DataTable vars = Table(ds, "localvardict", "ID", "Name", "Var", "TheValue");
            vars.Rows.Add(1, "年份", "YEAR", now.Year.ToString());
            vars.Rows.Add(2, "编制人", "AUTHOR", "张三");

            // CreateVolume marks each row Added itself, as for rows read from another volume.
            ds.AcceptChanges();
            // One empty delegate serves as all three of CreateVolume's callbacks, so nothing is
            // reported while the volume is written.
            EventHandler none = delegate { };
            DataBase.CreateInstance(path).CreateVolume(ds, none, none, none);
        }

        static byte[] Text(string text)
        {
            // Encoding.UTF8.GetBytes emits no byte-order mark, only the encoded characters.
            return Encoding.UTF8.GetBytes(text);
        }

        /// <summary>
        /// A blank placeholder icon.
        /// </summary>
        static byte[] BlankImage()
        {
            using (Bitmap bmp = new Bitmap(16, 16))
            using (MemoryStream ms = new MemoryStream())
            {
                // Saving as PNG gives each image row the bytes of a complete image file. ToArray
                // copies the bytes out before the using blocks dispose the stream and bitmap.
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }
    }
}
