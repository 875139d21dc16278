/*
 * Reads and changes the treenode table through the DBHelper property, which must be set before any
 * call, and joins the object table for the Cat1ID, Cat2ID and Cat3ID columns. Nodes form a tree
 * through parentid and are ordered among siblings by seqno. The recycle node sits at seqno
 * 99999999, which the listing, max and min queries leave out. Many operations come in pairs: a
 * public method opens DBHelper.Connection, begins a transaction and calls an overload that takes
 * the SqliteTransaction, then commits, or rolls back and reports failure, and closes the
 * connection in finally. Inserts find the new node by reading max(rowid) before and after the
 * write and loading the node with the larger ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Informant.vda;
using Mono.Data.Sqlite;

namespace Informant.Viewer.Volume.Tree
{
    /// <summary>
    /// 资料树节点数据操作
    /// </summary>
    public class TreeNodeProvider
    {
        #region ==========属性==========
        /// <summary>
        /// Shared by every method: each query and transaction goes through it, so it must be
        /// assigned before any call.
        /// </summary>
        Helper m_DB = null;
        internal Helper DBHelper
        {
            get { return m_DB; }
            set { m_DB = value; }
        }
        #endregion

        #region ==========资料树节点全局操作==========
        /// <summary>
        /// 获取节点列表，确保按照先父后子的顺序排序
        /// </summary>
        /// <param name="iTreeID">资料树标识</param>
        /// <param name="includeRecycleNode">是否包含回收站</param>
        /// <returns></returns>
        public DataTable GetTreeNodeList(int iTreeID, bool includeRecycleNode)
        {
            string sql = null;
            // Ordering by parentid then seqno lists each parent's children together in sibling
            // order. Without the recycle flag, the extra seqno<99999999 condition drops the
            // recycle node. The left join keeps nodes with no matching object, and their Cat
            // columns come back null.
            if (includeRecycleNode)
            {
                sql = string.Format("select a.*,b.Cat1ID,b.Cat2ID,b.Cat3ID from treenode a left join object b on a.objectid=b.id where a.treeid={0} order by a.parentid,a.seqno", iTreeID);
            }
            else
            {
                sql = string.Format("select a.*,b.Cat1ID,b.Cat2ID,b.Cat3ID from treenode a left join object b on a.objectid=b.id where a.treeid={0} and a.seqno<99999999 order by a.parentid,a.seqno", iTreeID);
            }

            DataTable dt = DBHelper.DataTable(sql);

            return dt;
        }

        /// <summary>
        /// The select on treenode has a condition that is never true, so it gives an empty table
        /// with the table's columns. The caller's rows are merged into it, and it is handed to
        /// DBHelper.Update with the same query.
        /// </summary>
        public void InsertTreeNodeData(DataTable dtTreeNode)
        {
            string sql = "select * from treenode where (1=0)";
            DataTable dTable = DBHelper.DataTable(sql);
            dTable.Merge(dtTreeNode);
            DBHelper.Update(dTable, sql);
        }

        public void InsertRecycleNode(int iTreeID, int iImageID)
        {
            // Creates the recycle node at most once per tree: a top-level node (parent 0) named
            // 回收站 is first looked up by exact, case-blind name. It gets seqno 99999999, so it
            // sorts after ordinary siblings and is skipped by the seqno<99999999 filters. Type 4
            // and the caller's image ID are stored with it.
            if (!Exists(iTreeID, 0, "回收站", true))
            {
                int iSeqNO = 99999999;
                int iTreeNodeTypeID = 4;
                int iParentID = 0;

                string sql = "insert into treenode(treeid,parentid,seqno,treenodetypeid,imageid,nodename)values({0},{1},{2},{3},{4},'回收站') ";
                sql = string.Format(sql, iTreeID, iParentID, iSeqNO, iTreeNodeTypeID, iImageID);
                DBHelper.ExecuteSql(sql);
            }
        }

        /// <summary>
        /// 获取下一个节点顺序号
        /// </summary>
        /// <param name="parentID">节点父ID</param>
        /// <returns></returns>
        public int GetNextSeqNo(int parentID)
        {
            // Places the node after the last ordinary child of parentID. With children at seqno 1,
            // 2 and 7 the result is 8; with none, max returns null and the result is 1. The
            // recycle node's 99999999 is left out, so it never sets the next number. Runs without
            // a transaction.
            string sql = string.Format("select max(seqno) from treenode where seqno<99999999 and parentid={0}", parentID);
            object obj = DBHelper.ExecuteScalar(sql);
            if (obj == null || obj is DBNull)
            {
                return 1;
            }

            return Convert.ToInt32(obj) + 1;
        }

        /// <summary>
        /// 获取下一个节点顺序号
        /// </summary>
        /// <param name="parentID">节点父ID</param>
        /// <returns></returns>
        internal int GetNextSeqNo(int parentID, bool forward, SqliteTransaction trans)
        {
            string sql = null;
            // forward gives one past the largest sibling seqno, placing the node last; otherwise
            // it gives one below the smallest, placing the node first. With siblings at 3, 5 and 9
            // the results are 10 and 2. When the smallest is 1 the backward result is 0, and
            // repeated calls keep going down. An empty parent gives 1 either way.
            if (forward)
            {
                sql = string.Format("select max(seqno) from treenode where seqno<99999999 and parentid={0}", parentID);
            }
            else
            {
                sql = string.Format("select min(seqno) from treenode where seqno<99999999 and parentid={0}", parentID);
            }
            object obj = DBHelper.ExecuteScalar(sql, trans);
            if (obj == null || obj is DBNull)
            {
                return 1;
            }

            if (forward)
            {
                return Convert.ToInt32(obj) + 1;
            }
            return Convert.ToInt32(obj) - 1;
        }

        /// <summary>
        /// 根据节点ID获取节点信息
        /// </summary>
        /// <param name="id">节点ID</param>
        /// <returns></returns>
        private TreeNodeInfo GetTreeNodeInfoByID(int id)
        {
            // Loads one node with its object's Cat columns and maps the first row through
            // Parser.ParseFromDataRow. Returns null when no row has this ID.
            string sql = string.Format("select a.*,b.Cat1ID,b.Cat2ID,b.Cat3ID from treenode a left join object b on a.objectid=b.id where a.id={0}", id);
            DataTable dt = DBHelper.DataTable(sql);
            if (dt.Rows.Count > 0)
            {
                return Parser.ParseFromDataRow<TreeNodeInfo>(dt.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 根据节点ID获取节点信息
        /// </summary>
        /// <param name="id">节点ID</param>
        /// <returns></returns>
        private TreeNodeInfo GetTreeNodeInfoByID(int id, SqliteTransaction trans)
        {
            // Same lookup as the overload above, but run on the given transaction, so it sees rows
            // written earlier in that transaction.
            string sql = string.Format("select a.*,b.Cat1ID,b.Cat2ID,b.Cat3ID from treenode a left join object b on a.objectid=b.id where a.id={0}", id);
            DataTable dt = DBHelper.DataTable(sql, trans);
            if (dt.Rows.Count > 0)
            {
                return Parser.ParseFromDataRow<TreeNodeInfo>(dt.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获取最大的节点ID
        /// </summary>
        /// <returns>最大的节点ID</returns>
        private int GetMaxID()
        {
            // Returns the largest rowid in treenode, or 0 when the table is empty.
            string sql = "select max(rowid) from treenode";
            object obj = DBHelper.ExecuteScalar(sql);
            if (obj == null || obj is DBNull)
            {
                return 0;
            }
            
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 获取最大的节点ID
        /// </summary>
        /// <returns>最大的节点ID</returns>
        private int GetMaxID(SqliteTransaction trans)
        {
            // Transaction-bound form of GetMaxID. Insert methods call it before and after a write
            // so that both reads see the uncommitted row.
            string sql = "select max(rowid) from treenode";
            object obj = DBHelper.ExecuteScalar(sql, trans);
            if (obj == null || obj is DBNull)
            {
                return 0;
            }

            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// 获取下一个新建文件夹名称
        /// </summary>
        /// <param name="iTreeID">资料树标识</param>
        /// <param name="iParentID">节点父ID</param>
        /// <returns></returns>
        private string GetNextNewFolderName(int iTreeID, int iParentID)
        {
            // Tries the plain name first, then appends -1, -2 and so on until Exists finds no
            // sibling with that name. If 新建文件夹 and 新建文件夹-1 are both taken, the result is 新建文件夹-2.
            // Names are compared case-blind after Parser.SBC2DBC.
            string nodeName = "新建文件夹";
            int i = 0;
            while (Exists(iTreeID, iParentID, nodeName, true))
            {
                i++;
                nodeName = "新建文件夹-" + i.ToString();
            }
            return nodeName;
        }

        /// <summary>
        /// 判断节点是否存在
        /// </summary>
        /// <param name="iTreeID">资料树标识</param>
        /// <param name="id">节点ID</param>
        /// <param name="nodeName">节点名称</param>
        /// <param name="matchWholeWord">是否匹配整词</param>
        /// <returns>是否存在</returns>
        public bool Exists(int iTreeID, int id, string nodeName, bool matchWholeWord)
        {
            // The id argument is matched against parentid, so the check covers only the children
            // of that node in that tree; 0 checks top-level nodes.
            string sql = null;
            if (matchWholeWord)
            {
                // Whole-word mode compares upper-cased stored names with the argument after
                // Parser.SBC2DBC and ToUpper, so case is ignored. The value is bound as a
                // parameter.
                sql = string.Format("select count(id) from treenode where treeid={0} and parentid={1} and upper(nodename)=?", iTreeID, id);//提高查询精度
                nodeName = Parser.SBC2DBC(nodeName).ToUpper();
            }
            else
            {
                // The pattern is '%' followed by the argument, so it counts names that end with
                // the given text. Any % or _ inside the argument also acts as a LIKE wildcard.
                sql = string.Format("select count(id) from treenode where treeid={0} and parentid={1} and nodename like '%'||?", iTreeID, id);//提高查询精度
                nodeName = Parser.SBC2DBC(nodeName);
            }
            // Passes null as the transaction and the name as the single parameter; any count above
            // zero means a match.
            int count = Convert.ToInt32(DBHelper.ExecuteScalar(sql, null, nodeName));
            return count > 0;
        }

        /// <summary>
        /// 判断节点是否存在
        /// </summary>
        /// <param name="iTreeID">资料树标识</param>
        /// <param name="id">节点ID</param>
        /// <param name="nodeName">节点名称</param>
        /// <param name="matchWholeWord">是否匹配整词</param>
        /// <returns>是否存在</returns>
        internal bool Exists(int iTreeID, int id, string nodeName, SqliteTransaction trans, bool matchWholeWord)
        {
            // Same checks as the public overload, but run on the caller's transaction, so names
            // written earlier in it are counted.
            string sql = null;
            if (matchWholeWord)
            {
                sql = string.Format("select count(id) from treenode where treeid={0} and parentid={1} and upper(nodename)=?", iTreeID, id);
                nodeName = Parser.SBC2DBC(nodeName).ToUpper();
            }
            else
            {
                sql = string.Format("select count(id) from treenode where treeid={0} and parentid={1} and nodename like '%'||?", iTreeID, id);//提高查询精度
                nodeName = Parser.SBC2DBC(nodeName);
            }
            int count = Convert.ToInt32(DBHelper.ExecuteScalar(sql, trans, nodeName));
            return count > 0;
        }

        /// <summary>
        /// 根据标记判断节点是否存在
        /// </summary>
        /// <param name="iTreeID">资料树标识</param>
        /// <param name="nodeTag">节点标识</param>
        /// <returns>是否存在</returns>
        public bool Exists(int iTreeID, string nodeTag)
        {
            // Only nodes with a null path are counted; the tag matches whatever its case.
            string sql = string.Format("select count(id) from treenode where treeid={0} and upper(nodetag)='{1}' and path isnull", iTreeID, Parser.PrepareParamater(nodeTag).ToUpper());
            // The tag goes into the SQL text after Parser.PrepareParamater rather than as a bound
            // parameter.
            int count = Convert.ToInt32(DBHelper.ExecuteScalar(sql));
            return count > 0;
        }

        /// <summary>
        /// 重命名指定节点
        /// </summary>
        /// <param name="id">节点ID</param>
        /// <param name="newName">要重命名字符串</param>
        /// <returns>重命名后的节点信息</returns>
        public TreeNodeInfo Rename(int id, string newName)
        {
            // The new name passes through Parser.SBC2DBC and is bound as a parameter. The node is
            // then reloaded so the caller gets the stored values, or null if no row has this ID.
            string sql = string.Format("update treenode set nodename=? where id={0}", id);
            DBHelper.ExecuteSql(sql, Parser.SBC2DBC(newName));
            return GetTreeNodeInfoByID(id);
        }

        /// <summary>
        /// Renames each key of dataList to its value in one transaction and returns the reloaded
        /// nodes keyed by ID. onUpdating is raised once before each row, and updateSuccess after
        /// commit. Any exception rolls back every rename, raises updateError and returns null. The
        /// three handlers are invoked without null checks, so callers must pass all of them. The
        /// connection is opened here and closed in finally.
        /// </summary>
        public Dictionary<int, TreeNodeInfo> RenameBatch(Dictionary<int, string> dataList, EventHandler onUpdating, EventHandler updateSuccess, EventHandler updateError)
        {
            Dictionary<int, TreeNodeInfo> retDict = new Dictionary<int, TreeNodeInfo>();
            DBHelper.Connection.Open();
            SqliteTransaction trans = DBHelper.Connection.BeginTransaction();

            try
            {
                foreach (int id in dataList.Keys)
                {
                    onUpdating(null, null);
                    string sql = string.Format("update treenode set nodename=? where id={0}", id);
                    DBHelper.ExecuteSqlWithTransaction(sql, trans, Parser.SBC2DBC(dataList[id]));
                    TreeNodeInfo info = GetTreeNodeInfoByID(id, trans);
                    // IDs with no matching row are left out of the result rather than failing the
                    // batch.
                    if (info != null)
                    {
                        retDict.Add(id, info);
                    }
                }
                trans.Commit();
                updateSuccess(null, null);
                return retDict;
            }
            catch (Exception)
            {
                trans.Rollback();
                updateError(null, null);
                return null;
            }
            finally
            {
                DBHelper.Connection.Close();
            }
        }

        /// <summary>
        /// 改变节点父节点
        /// </summary>
        /// <param name="id">节点ID</param>
        /// <param name="iParentID">父节点ID</param>
        public TreeNodeInfo ChangeParent(int id, int iParentID)
        {
            // The new seqno places the node after the last ordinary child of its new parent. It is
            // read and written without a transaction. Only this node's row changes, so its
            // children follow it through their own parentid.
            int iSeqNO = GetNextSeqNo(iParentID);
            string sql = string.Format("update treenode set parentid={0},seqno={1} where id={2}", iParentID, iSeqNO, id);
            DBHelper.ExecuteSql(sql);
            return GetTreeNodeInfoByID(id);
        }

        /// <summary>
        /// Writes each item's Path in one transaction, storing SQL null when Path is null. If any
        /// update fails, all rows are rolled back and false is returned.
        /// </summary>
        public bool SaveResumePath(List<TreeNodeInfo> items)
        {
            DBHelper.Connection.Open();
            SqliteTransaction trans = DBHelper.Connection.BeginTransaction();

            string sql = null;
            try
            {
                foreach (TreeNodeInfo info in items)
                {
                    if (info.Path == null)
                    {
                        sql = string.Format("update treenode set path=null where id={0}", info.ID);
                    }
                    else
                    {
                        sql = string.Format("update treenode set path='{0}' where id={1}", Parser.PrepareParamater(info.Path), info.ID);
                    }
                    DBHelper.ExecuteSqlWithTransaction(sql, trans);
                }
                trans.Commit();
                return true;
            }
            catch (Exception)
            {
                trans.Rollback();
                return false;
            }
            finally
            {
                DBHelper.Connection.Close();
            }
        }

        /// <summary>
        /// 删除树节点(并不删除其子节点)
        /// </summary>
        /// <param name="id">树节点ID</param>
        public void DeleteTreeNodeByID(int id)
        {
            // Deletes only this one row. Rows whose parentid points at it, and any object row it
            // refers to, are left as they are.
            DBHelper.ExecuteSql(string.Format("delete from treenode where id={0}", id));
        }
        /// <summary>
        /// 批量删除树节点，以及节点相应的数据(非文件夹)
        /// </summary>
        /// <param name="treeNodeInfoDelete">树节点ID</param>
        public bool DeleteTreeNodeBatch(List<TreeNodeInfo> treeNodeInfoDelete)
        {
            // Wraps the private overload in its own transaction: either all listed nodes are
            // deleted or none are, and false is returned on failure.
            DBHelper.Connection.Open();
            SqliteTransaction trans = DBHelper.Connection.BeginTransaction();

            try
            {
                DeleteTreeNodeBatch(treeNodeInfoDelete, trans);
                trans.Commit();
                return true;
            }
            catch (Exception)
            {
                trans.Rollback();
                return false;
            }
            finally
            {
                DBHelper.Connection.Close();
            }
        }

        private void DeleteTreeNodeBatch(List<TreeNodeInfo> treeNodeInfoDelete, SqliteTransaction trans)
        {
            // Deletes each node's row, and also its object row when ObjectID is above 0. Children
            // are not looked up here, so the list must hold every node to remove.
            foreach (TreeNodeInfo treeNodeInfo in treeNodeInfoDelete)
            {
                DBHelper.ExecuteSqlWithTransaction(string.Format("delete from treenode where id={0}", treeNodeInfo.ID), trans);
                if (treeNodeInfo.ObjectID > 0)
                {
                    DBHelper.ExecuteSqlWithTransaction(string.Format("delete from object where id={0}", treeNodeInfo.ObjectID), trans);
                }
            }
        }

        /// <summary>
        /// Moves each key node under the node given as its value, in one transaction. Any failure
        /// rolls back all moves and returns false.
        /// </summary>
        public bool ChangeParentBatch(Dictionary<TreeNodeInfo, TreeNodeInfo> parentChangedNodeInfos)
        {
            DBHelper.Connection.Open();
            SqliteTransaction trans = DBHelper.Connection.BeginTransaction();

            try
            {
                ChangeParentBatch(parentChangedNodeInfos, trans);
                trans.Commit();
                return true;
            }
            catch (Exception)
            {
                trans.Rollback();
                return false;
            }
            finally
            {
                DBHelper.Connection.Close();
            }
        }

        private void ChangeParentBatch(Dictionary<TreeNodeInfo, TreeNodeInfo> parentChangedNodeInfos, SqliteTransaction trans)
        {
            foreach (TreeNodeInfo nodeInfo in parentChangedNodeInfos.Keys)
            {
                // Reads the new parent's largest ordinary seqno on the transaction, so nodes moved
                // under the same parent in one batch get consecutive numbers. With a current
                // maximum of 4, two moved nodes get 5 and 6; an empty parent starts at 1.
                int newParentID = parentChangedNodeInfos[nodeInfo].ID;
                object t = DBHelper.ExecuteScalar(string.Format("select max(seqno) from treenode where seqno<99999999 and parentid={0}", newParentID), trans);
                int iSeqNO = 1;
                if (t != null && !(t is DBNull))
                {
                    iSeqNO = Convert.ToInt32(t) + 1;
                }
                string sql = string.Format("update treenode set parentid={0},seqno={1} where id={2}", newParentID, iSeqNO, nodeInfo.ID);
                DBHelper.ExecuteSqlWithTransaction(sql, trans);

                // Keeps the caller's TreeNodeInfo in step with the row just written.
                nodeInfo.ParentID = newParentID;
                nodeInfo.SeqNO = iSeqNO;
            }
        }

        /// <summary>
        /// 合并节点
        /// </summary>
        /// <param name="parentChangedNodeInfos">需要改变父节点的节点</param>
        /// <param name="deletedTreeNodeInfos">需要删除的节点</param>
        /// <returns>是否成功</returns>
        public bool MergeTreeNode(Dictionary<TreeNodeInfo, TreeNodeInfo> parentChangedNodeInfos, List<TreeNodeInfo> deletedTreeNodeInfos)
        {
            // Moves nodes first, then deletes nodes, all in one transaction, so a failure in
            // either step rolls back both. Deleted nodes with ObjectID above 0 lose their object
            // rows too.
            DBHelper.Connection.Open();
            SqliteTransaction trans = DBHelper.Connection.BeginTransaction();

            try
            {
                ChangeParentBatch(parentChangedNodeInfos, trans);
                DeleteTreeNodeBatch(deletedTreeNodeInfos, trans);
                trans.Commit();
                return true;
            }
            catch (Exception)
            {
                trans.Rollback();
                return false;
            }
            finally
            {
                DBHelper.Connection.Close();
            }
        }

        /// <summary>
        /// 交换位置
        /// </summary>
        /// <param name="srcNodeInfo">源节点</param>
        /// <param name="desNodeInfo">目标节点</param>
        /// <returns>是否成功</returns>
        public bool SwapPosition(TreeNodeInfo srcNodeInfo, TreeNodeInfo desNodeInfo)
        {
            // Only siblings can swap; nodes under different parents return false before any
            // database work.
            if (srcNodeInfo.ParentID != desNodeInfo.ParentID)
            {
                return false;
            }

            DBHelper.Connection.Open();
            SqliteTransaction trans = DBHelper.Connection.BeginTransaction();

            try
            {
                // Each node takes the other's seqno as held in the passed objects, so those
                // objects must match the stored values. For example, src at 2 and des at 5 end at
                // 5 and 2.
                string srcSQL = string.Format("update treenode set seqno={0} where id={1}", desNodeInfo.SeqNO, srcNodeInfo.ID);
                string desSQL = string.Format("update treenode set seqno={0} where id={1}", srcNodeInfo.SeqNO, desNodeInfo.ID);
                DBHelper.ExecuteSqlWithTransaction(srcSQL, trans);
                DBHelper.ExecuteSqlWithTransaction(desSQL, trans);
                trans.Commit();

                // The in-memory seqnos are exchanged only after commit, so a rollback leaves them
                // unchanged.
                int seqNO = srcNodeInfo.SeqNO;
                srcNodeInfo.SeqNO = desNodeInfo.SeqNO;
                desNodeInfo.SeqNO = seqNO;
                return true;
            }
            catch (Exception)
            {
                trans.Rollback();
                return false;
            }
            finally
            {
                DBHelper.Connection.Close();
            }
        }

        /// <summary>
        /// Adds a type 3 node for the given object inside the caller's transaction. Returns the new
        /// node, or null if no new rowid appears.
        /// </summary>
        internal TreeNodeInfo InsertDocumentTreeNode(TreeNodeInfo srcNodeInfo, bool isFromTemplate, string nodeName, int objectid, SqliteTransaction trans)
        {
            int oldMaxID = GetMaxID(trans);

            string sql = "select * from treenode where (1=0)";
            DataTable dt = DBHelper.DataTable(sql, trans);

            DataRow dr = dt.NewRow();
            dr["TreeID"] = srcNodeInfo.TreeID;

            int iParentID = srcNodeInfo.ParentID;
            int iImageID = srcNodeInfo.ImageID;
            // From a template, the new node becomes a child of srcNodeInfo with the next image ID
            // (image 6 gives 7). Otherwise it becomes a sibling with the same image. Either way it
            // is placed after its new siblings.
            if (isFromTemplate)
            {
                iParentID = srcNodeInfo.ID;
                iImageID = srcNodeInfo.ImageID + 1;
            }
            dr["SeqNO"] = GetNextSeqNo(iParentID, true, trans);
            dr["ParentID"] = iParentID;
            dr["TreeNodeTypeID"] = 3;
            dr["ImageID"] = iImageID;
            dr["NodeName"] = Parser.SBC2DBC(nodeName);
            dr["TemplateUniqueID"] = srcNodeInfo.TemplateUniqueID;
            dr["TemplateID"] = srcNodeInfo.TemplateID;
            dr["ObjectID"] = objectid;
            dt.Rows.Add(dr);
            // The row is written through an empty-result select on treenode, as in
            // InsertTreeNodeData, and is then found by the rowid comparison below.
            DBHelper.Update(dt, sql, trans);

            int newMaxID = GetMaxID(trans);
            if (newMaxID > oldMaxID)
            {
                return GetTreeNodeInfoByID(newMaxID, trans);
            }
            return null;
        }

        /// <summary>
        /// 插入节点
        /// </summary>
        /// <param name="iTreeID"></param>
        /// <param name="iParentID"></param>
        /// <param name="iSeqNO"></param>
        /// <param name="iTreeNodeTypeID"></param>
        /// <param name="iImageID"></param>
        /// <param name="strNodeName"></param>
        /// <param name="templateUniqueID"></param>
        /// <param name="iTemplateID"></param>
        /// <param name="iObjectID"></param>
        /// <param name="strPath"></param>
        /// <param name="strNodeTag"></param>
        /// <returns>插入的行对应的节点ID</returns>
        public TreeNodeInfo InsertTreeNode(int iTreeID, int iParentID, int iSeqNO, int iTreeNodeTypeID, int iImageID, string strNodeName, string templateUniqueID, int iTemplateID, int iObjectID, string strPath, string strNodeTag)
        {
            // Runs the transaction-bound overload in its own transaction. Any exception leads to a
            // rollback and a null result.
            DBHelper.Connection.Open();
            SqliteTransaction trans = DBHelper.Connection.BeginTransaction();

            try
            {
                TreeNodeInfo info = InsertTreeNode(iTreeID, iParentID, iSeqNO, iTreeNodeTypeID, iImageID, strNodeName, templateUniqueID, iTemplateID, iObjectID, strPath, strNodeTag, trans);
                trans.Commit();
                return info;
            }
            catch (Exception)
            {
                trans.Rollback();
                return null;
            }
            finally
            {
                DBHelper.Connection.Close();
            }
        }

        internal TreeNodeInfo InsertTreeNode(int iTreeID, int iParentID, int iSeqNO, int iTreeNodeTypeID, int iImageID, string strNodeName, string templateUniqueID, int iTemplateID, int iObjectID, string strPath, string strNodeTag, SqliteTransaction trans)
        {
            // Builds one insert with literal values, passing each text value through
            // Parser.PrepareParamater; the caller supplies the seqno. The new node is found by
            // comparing max(rowid) before and after the insert.
            int oldMaxID = GetMaxID(trans);

            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into treenode(");
            strSql.Append("treeid,seqno,parentid,treenodetypeid,imageid,nodename,templateuniqueid,templateid,objectid,path,nodetag) ");
            strSql.Append("values(");
            strSql.Append(iTreeID).Append(",");
            strSql.Append(iSeqNO).Append(",");
            strSql.Append(iParentID).Append(",");
            strSql.Append(iTreeNodeTypeID).Append(",");
            strSql.Append(iImageID).Append(",");
            strSql.Append("'").Append(Parser.PrepareParamater(Parser.SBC2DBC(strNodeName))).Append("',");
            strSql.Append("'").Append(Parser.PrepareParamater(templateUniqueID)).Append("',");
            // A template ID or object ID of 0 or below is stored as SQL null, as are a null path
            // and a null tag.
            if (iTemplateID > 0)
            {
                strSql.Append(iTemplateID).Append(",");
            }
            else
            {
                strSql.Append("null,");
            }
            if (iObjectID > 0)
            {
                strSql.Append(iObjectID).Append(",");
            }
            else
            {
                strSql.Append("null,");
            }
            if (strPath != null)
            {
                strSql.Append("'").Append(Parser.PrepareParamater(strPath)).Append("',");
            }
            else
            {
                strSql.Append("null,");
            }
            if (strNodeTag != null)
            {
                strSql.Append("'").Append(Parser.PrepareParamater(strNodeTag)).Append("')");
            }
            else
            {
                strSql.Append("null)");
            }
            DBHelper.ExecuteSqlWithTransaction(strSql.ToString(), trans);

            int newMaxID = GetMaxID(trans);
            if (newMaxID > oldMaxID)
            {
                return GetTreeNodeInfoByID(newMaxID, trans);
            }
            return null;
        }

        /// <summary>
        /// Copies a subtree of template nodes under iToParentID in one transaction and returns the
        /// rows it added. The max ID is read before the connection opens, and afterwards every
        /// treenode row with a larger ID is returned. If none were added, the transaction rolls
        /// back, an empty table is returned and errorEvent is raised. On an exception it rolls
        /// back, raises errorEvent and rethrows. templateInfos must not be empty, since its first
        /// item gives the starting parent.
        /// </summary>
        public DataTable BatchInsertTreeNodeDragFromTemplate(List<TreeNodeInfo> templateInfos, int iToParentID, EventHandler workingEvent, EventHandler successfulEvent, EventHandler errorEvent)
        {
            int oldMaxID = GetMaxID();

            m_DB.Connection.Open();
            SqliteTransaction trans = m_DB.Connection.BeginTransaction();

            try
            {
                int iFromParentID = 0;
                //拷贝模板信息到临时表（因为表中有自动增量，无法插入指定的值）
                DataTable sourceTable = DBHelper.DataTable("select * from treenode where (1=0)", trans);
                // Places the template nodes in an in-memory table that keeps their own IDs and
                // parent IDs, so the recursive copy can follow their parent links without
                // querying. TemplateID and ObjectID stay unset when 0 or below.
                foreach (TreeNodeInfo templateInfo in templateInfos)
                {
                    DataRow dr = sourceTable.NewRow();
                    dr["ID"] = templateInfo.ID;
                    dr["TreeID"] = templateInfo.TreeID;
                    dr["SeqNO"] = templateInfo.SeqNO;
                    dr["ParentID"] = templateInfo.ParentID;
                    dr["TreeNodeTypeID"] = templateInfo.TreeNodeTypeID;
                    dr["ImageID"] = templateInfo.ImageID;
                    dr["NodeName"] = templateInfo.NodeName;
                    dr["TemplateUniqueID"] = templateInfo.TemplateUniqueID;
                    if (templateInfo.TemplateID > 0)
                    {
                        dr["TemplateID"] = templateInfo.TemplateID;
                    }
                    if (templateInfo.ObjectID > 0)
                    {
                        dr["ObjectID"] = templateInfo.ObjectID;
                    }
                    dr["Path"] = templateInfo.Path;
                    dr["NodeTag"] = templateInfo.NodeTag;
                    sourceTable.Rows.Add(dr);
                }

                //找到源模板节点的父结点ID
                iFromParentID = templateInfos[0].ParentID;

                //将选中的预归类模板节点添加到库中（资料树数据库使用自动增量，插入之前先在临时表中调整数据顺序）
                BatchInsertTreeNodeDragFromTemplate(sourceTable, iFromParentID, iToParentID, workingEvent, trans);

                //管理本次添加节点列表
                DataTable retDT = DBHelper.DataTable("select * from treenode where id>" + oldMaxID.ToString(), trans);
                // Commits only when at least one row was added.
                if (retDT.Rows.Count > 0)
                {
                    trans.Commit();
                    successfulEvent(null, EventArgs.Empty);
                }
                else
                {
                    trans.Rollback();
                    retDT.Clear();
                    errorEvent(null, EventArgs.Empty);
                }
                return retDT;
            }
            catch
            {
                trans.Rollback();
                errorEvent(null, EventArgs.Empty);
                throw;
            }
            finally
            {
                m_DB.Connection.Close();
            }
        }

        /// <summary>
        /// For each row whose ParentID is iParentID, inserts a new node under iToParentID, then
        /// recurses with the template row's ID as the source parent and the new node's ID as the
        /// destination. For example, template A (ID 10, parent 5) and B (ID 11, parent 10) with
        /// iToParentID 20 put A under 20 as a new node, say 101, then put B under 101. Template
        /// rows not reachable from the starting parent are not copied.
        /// </summary>
        private void BatchInsertTreeNodeDragFromTemplate(DataTable dt, int iParentID, int iToParentID, EventHandler workingEvent, SqliteTransaction trans)
        {
            DataRow[] drs = dt.Select("ParentID=" + iParentID.ToString());
            foreach (DataRow dr in drs)
            {
                TreeNodeInfo info = Parser.ParseFromDataRow<TreeNodeInfo>(dr);
                // The sequence number follows the destination parent's children.
                int iNewSeqNO = GetNextSeqNo(iToParentID, true, trans);
                TreeNodeInfo newTreeNodeInfo = InsertTreeNode(info.TreeID, iToParentID, iNewSeqNO, info.TreeNodeTypeID, info.ImageID, info.NodeName, info.TemplateUniqueID, info.TemplateID, info.ObjectID, info.Path, info.NodeTag, trans);
                // A null result from InsertTreeNode stops the whole copy with an exception, which
                // the caller turns into a rollback.
                if (newTreeNodeInfo != null)
                {
                    // Raised once per inserted node, before that node's children are copied.
                    workingEvent(null, EventArgs.Empty);
                    BatchInsertTreeNodeDragFromTemplate(dt, info.ID, newTreeNodeInfo.ID, workingEvent, trans);//递归
                }
                else
                {
                    throw new Exception("从模板库拖拽添加节点时出错！");
                }
            }
        }

        /// <summary>
        /// Adds a type 5 node with image 9 in tree 1 under iParentID, inside the caller's
        /// transaction. forwardSeqNo places it after the last ordinary sibling; otherwise it goes
        /// before the first. Returns the new node, or null if no new rowid appears.
        /// </summary>
        internal TreeNodeInfo InsertSummaryTreeNode(string templateUniqueID, int templateId, int iParentID, string nodeName, int objectid, bool forwardSeqNo, SqliteTransaction trans)
        {
            int oldMaxID = GetMaxID(trans);

            string sql = "select * from treenode where (1=0)";
            DataTable dt = DBHelper.DataTable(sql, trans);

            DataRow dr = dt.NewRow();
            dr["TreeID"] = 1;
            dr["SeqNO"] = GetNextSeqNo(iParentID, forwardSeqNo, trans);
            dr["ParentID"] = iParentID;
            dr["TreeNodeTypeID"] = 5;
            dr["ImageID"] = 9;
            dr["NodeName"] = Parser.SBC2DBC(nodeName);
            dr["TemplateUniqueID"] = templateUniqueID;
            dr["TemplateID"] = templateId;
            dr["ObjectID"] = objectid;
            dt.Rows.Add(dr);
            DBHelper.Update(dt, sql, trans);

            int newMaxID = GetMaxID(trans);
            if (newMaxID > oldMaxID)
            {
                return GetTreeNodeInfoByID(newMaxID, trans);
            }
            return null;
        }
        #endregion
    }
}
