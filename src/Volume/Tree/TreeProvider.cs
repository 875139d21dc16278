/*
 * Reads and writes the tree table through the Helper property, which must be set before any call.
 * A tree is identified by its name together with its type ID, and InsertTree adds one only when
 * Exists finds no such pair.
 */
using System;
using System.Data;
using Informant.vda;

namespace Informant.Viewer.Volume.Tree
{
    public class TreeProvider
    {
        #region ==========属性==========
        private Helper m_DB = null;

        internal Helper Helper
        {
            get { return m_DB; }
            set { m_DB = value; }
        }
        #endregion

        #region ==========全局资料树操作==========
        public void InsertTreeData(DataTable dt)
        {
            // The select never matches, so it gives only the column layout that Helper.Update uses
            // to write the caller's rows.
            string sql = "select * from tree where (1=0)";
            Helper.Update(dt, sql);
        }

        /// <summary>
        /// 判断资料树是否存在(带大小写)
        /// </summary>
        /// <param name="treeName">树名称</param>
        /// <param name="treeTypeID">树类型</param>
        /// <returns></returns>
        public bool Exists(string treeName, int treeTypeID)
        {
            // Case is ignored: the name passes through Parser.SBC2DBC and ToUpper and is bound as
            // a parameter against upper(name).
            string sql = string.Format("select count(id) from tree where upper(name)=? and typeid={0}", treeTypeID);
            int count = Convert.ToInt32(Helper.ExecuteScalar(sql, null, Parser.SBC2DBC(treeName).ToUpper()));
            return count > 0;
        }
        /// <summary>
        /// 插入资料树数据
        /// </summary>
        /// <param name="treeName">树名称</param>
        /// <param name="treeTypeID">树类型ID</param>
        public void InsertTree(string treeName, int treeTypeID)
        {
            if (!Exists(treeName, treeTypeID))
            {
                // The name is stored after Parser.SBC2DBC, the same form Exists compares against.
                string sql = string.Format("insert into tree(name,typeid) values(?,{0})", treeTypeID);
                Helper.ExecuteSql(sql, Parser.SBC2DBC(treeName));
            }
        }

        /// <summary>
        /// 获得资料树列表
        /// </summary>
        /// <param name="treetypeid">资料树类型</param>
        /// <returns></returns>
        public DataTable GetTreeList(int treetypeid)
        {
            return Helper.DataTable("select id,name from tree where typeid=" + treetypeid);
        }
        #endregion
    }
}
