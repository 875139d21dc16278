/*
 * Reads and writes rows of the object table through a Helper that must be assigned before any
 * method runs, building each SQL statement with string.Format. Single rows come back as an
 * ObjectDataInfo made by Parser.ParseFromDataRow, lists as a DataTable. Inserting runs inside the
 * caller's SqliteTransaction: it takes the highest rowid, adds a row to an empty schema table,
 * writes it, then reads the highest rowid again to find and return the new record. Several queries
 * join treenode and keep only nodes of tree 1 with a null path.
 */
using System;
using System.Data;
using Informant.vda;
using Mono.Data.Sqlite;

namespace Informant.Viewer.Volume
{
    public class ObjectDataProvider
    {
        /// <summary>
        /// Null until the Helper property is set; every query goes through it.
        /// </summary>
        private Helper m_DB;

        internal ObjectDataProvider()
        { }

        internal Helper Helper
        {
            get { return m_DB; }
            set { m_DB = value; }
        }

        /// <summary>
        /// Only the first matching row is parsed; no row gives null.
        /// </summary>
        public ObjectDataInfo GetObjectDataInfoByID(int id)
        {
            string sql = string.Format("select * from object where id={0}", id);
            DataTable dt = Helper.DataTable(sql);
            if (dt.Rows.Count > 0)
            {
                return Parser.ParseFromDataRow<ObjectDataInfo>(dt.Rows[0]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same lookup run with trans, which InsertObject uses to read back the row it has just
        /// written.
        /// </summary>
        public ObjectDataInfo GetObjectDataInfoByID(int id, SqliteTransaction trans)
        {
            string sql = string.Format("select * from object where id={0}", id);
            DataTable dt = Helper.DataTable(sql, trans);
            if (dt.Rows.Count > 0)
            {
                return Parser.ParseFromDataRow<ObjectDataInfo>(dt.Rows[0]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// max(rowid) is NULL on an empty table, which comes back as DBNull and becomes 0.
        /// </summary>
        private int GetMaxID(SqliteTransaction trans)
        {
            string sql = "select max(rowid) from object";
            object id = Helper.ExecuteScalar(sql, trans);
            if (id == null || id is DBNull)
            {
                return 0;
            }
            else
            {
                return Convert.ToInt32(id);
            }
        }

        /// <summary>
        /// Returns true or throws: the exception comes when the id matches no row or more than one,
        /// so false is never returned.
        /// </summary>
        public bool SaveObjectData(int objID, byte[] data)
        {
            string sql = string.Format("select * from object where id={0}", objID);
            DataTable dt = Helper.DataTable(sql);
            if (dt.Rows.Count == 1)
            {
                DataRow row = dt.Rows[0];
                row["Data"] = data;
                row["LastModifyDate"] = DateTime.Now;
                Helper.Update(dt, sql);
                return true;
            }
            else
            {
                throw new Exception("文档不存在！");
            }
        }

        public ObjectDataInfo InsertObject(ObjectDataInfo objData, int userID, SqliteTransaction trans)
        {
            int maxid = GetMaxID(trans);
            // 1=0 matches nothing, so the table comes back empty but with the object columns that
            // NewRow needs.
            string sql = "select * from object where (1=0)";
            DataTable dt = Helper.DataTable(sql, trans);
            DateTime now = DateTime.Now;
            // ID and SeqNO are not set; the dates and user come from now and userID rather than
            // from objData.
            DataRow row = dt.NewRow();
            row["Name"] = objData.Name;
            row["Serial"] = objData.Serial;
            row["ObjectTypeID"] = objData.ObjectTypeID;
            row["FileTypeID"] = objData.FileTypeID;
            row["CategoryID"] = objData.CategoryID;
            row["Cat1ID"] = objData.Cat1ID;
            row["Cat2ID"] = objData.Cat2ID;
            row["Cat3ID"] = objData.Cat3ID;
            row["LastModifyDate"] = now;
            row["CreateDate"] = now;
            row["UserID"] = userID;
            row["ObjectStatusID"] = objData.ObjectStatusID;
            row["Data"] = objData.Data;
            row["Inc"] = objData.Inc;
            dt.Rows.Add(row);
            Helper.Update(dt, sql, trans);
            // Example: with rowids up to 41, maxid is 41; after the insert the highest is 42,
            // which is then looked up by id, so the new row is only found when its id equals its
            // rowid. If the highest rowid did not grow, null is returned.
            int newid = GetMaxID(trans);
            if (newid > maxid)
            {
                return this.GetObjectDataInfoByID(newid, trans);
            }
            return null;
        }

        /// <summary>
        /// 得到一个工程类别下的所有模型的信息。
        /// </summary>
        public DataTable GetObjectsByCategoryID(int categoryid)
        {
            string sql = string.Format("select * from object where categoryid={0}", categoryid);
            return Helper.DataTable(sql);
        }

        #region 返回cat3,cat2,cat1的所有唯一的ID
        /// <summary>
        /// 返回一个工程类别下的所有Cat3ID的唯一ID
        /// </summary>
        public DataTable GetAllCat3ID(int categoryid)
        {
            // DISTINCT keeps NULL as one value, so objects without a category value add a single
            // DBNull row; the Cat2 and Cat1 versions behave the same way.
            string sql = string.Format("select distinct cat3id from object where categoryid={0}", categoryid);
            return Helper.DataTable(sql);
        }

        /// <summary>
        /// 返回一个工程类别下的所有Cat2ID的唯一ID
        /// </summary>
        public DataTable GetAllCat2ID(int categoryid)
        {
            string sql = string.Format("select distinct cat2id from object where categoryid={0}", categoryid);
            return Helper.DataTable(sql);
        }

        /// <summary>
        /// 返回一个工程类别下的所有Cat1ID的唯一ID
        /// </summary>
        public DataTable GetAllCat1ID(int categoryid)
        {
            string sql = string.Format("select distinct cat1id from object where categoryid={0}", categoryid);
            return Helper.DataTable(sql);
        }
        #endregion 返回cat3,cat2,cat1的所有唯一的ID

        /// <summary>
        /// 得到一个工程类别下的所有模型的Cat3的Name和ID的唯一的列表。
        /// </summary>
        public DataTable GetCat3Items(string templateuniqueid, int templateid, int categoryid)
        {
            // Objects of the category linked from type-3 nodes of tree 1 with a null path and the
            // given template, whose cat3id is above 0; ifnull turns a null cat3id into 0 so it is
            // left out. templateuniqueid sits inside quotes, hence PrepareParamater.
            string sql = string.Format("select * from object where categoryid={0} and id in (select objectid from treenode where treeid=1 and path isnull and templateuniqueid='{1}' and templateid={2} and treenodetypeid=3) and ifnull(cat3id,0)>0", categoryid, Parser.PrepareParamater(templateuniqueid), templateid);
            return Helper.DataTable(sql);
        }
        public DataTable GetCat3Items(int categoryid, int cat3id)
        {
            // A plain join, so an object linked from several matching tree nodes appears once per
            // node; the Cat2 and Cat1 versions differ only in the column compared.
            string sql = string.Format("select a.* from object a,treenode b where a.id=b.objectid and a.categoryid={0} and a.cat3id={1} and b.treeid=1 and b.path isnull",
                categoryid, cat3id);
            return Helper.DataTable(sql);
        }
        public DataTable GetCat2Items(int categoryid, int cat2id)
        {
            string sql = string.Format("select a.* from object a,treenode b where a.id=b.objectid and a.categoryid={0} and a.cat2id={1} and b.treeid=1 and b.path isnull",
                categoryid, cat2id);
            return Helper.DataTable(sql);
        }
        public DataTable GetCat1Items(int categoryid, int cat1id)
        {
            string sql = string.Format("select a.* from object a,treenode b where a.id=b.objectid and a.categoryid={0} and a.cat1id={1} and b.treeid=1 and b.path isnull",
                categoryid, cat1id);
            return Helper.DataTable(sql);
        }

        public DataTable GetAllSummaryCells()
        {
            // Objects linked from type-5 nodes of tree 1 with a null path, across all categories.
            string sql = "select a.* from object a,treenode b where a.id=b.objectid and b.treenodetypeid=5 and b.treeid=1 and b.path isnull";
            return Helper.DataTable(sql);
        }
    }
}
