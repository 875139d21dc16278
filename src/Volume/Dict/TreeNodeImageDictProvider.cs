/*
 * Loads tree node images from treenodeimagedict and finds image ids by token.
 * GetImageIDByExtension maps a file extension to a fixed token and then looks it up through
 * GetTreeNodeImageIDByName.
 */
using System;
using System.Collections.Generic;
using Informant.vda;
using System.IO;
using System.Drawing;

namespace Informant.Viewer.Volume.Dict
{
    public class TreeNodeImageDictProvider
    {
        Helper m_DB;
        internal Helper Helper
        {
            set { m_DB = value; }
            get { return m_DB; }
        }

        internal TreeNodeImageDictProvider()
        {

        }

        public List<Image> GetImages()
        {
            List<Image> list = new List<Image>();
            string sql = "select * from treenodeimagedict";
            System.Data.DataTable data = Helper.DataTable(sql);
            Image image = null;
            MemoryStream ms = null;
            foreach (System.Data.DataRow row in data.Rows)
            {
                // Each row's Image column is read as a byte array. The stream is kept open because
                // Image.FromStream needs it for the image's lifetime.
                ms = new MemoryStream((byte[])row["Image"]);
                image = Image.FromStream(ms);
                list.Add(image);
            }
            return list;
        }

        public int GetTreeNodeImageIDByName(string imageName)
        {
            // A null name becomes an empty string inside the quotes, and Convert.ToInt32 turns a
            // null result into 0.
            string sql = string.Format("select id from treenodeimagedict where token='{0}'", imageName == null ? null : imageName.Replace("'", "''"));
            return Convert.ToInt32(Helper.ExecuteScalar(sql));
        }

        public int GetImageIDByExtension(string extension)
        {
            string name = null;
            // The lookup ignores case and expects no leading dot: "JPEG" and "jpg" map to the same
            // token. Unknown extensions fall back to the default token, and a null extension
            // throws.
            switch (extension.ToLower())
            {
                case "cll":
                case "myc":
                    name = "CELL表格";
                    break;
                case "doc":
                    name = "WORD文档";
                    break;
                case "bmp":
                    name = "BMP文件";
                    break;
                case "jpg":
                case "jpeg":
                    name = "JPG文件";
                    break;
                case "wmf":
                    name = "WMF文件";
                    break;
                case "pdf":
                    name = "PDF文件";
                    break;
                case "htm":
                case "html":
                    name = "HTML文件";
                    break;
                case "txt":
                    name = "文本文件";
                    break;
                default:
                    name = "用户文档";
                    break;
            }
            return GetTreeNodeImageIDByName(name);
        }
    }
}
