/*
 * Finds a tree node type id in treenodetypedict by its exact name, through the Helper that
 * DataBase assigns.
 */
using System;
using Informant.vda;

namespace Informant.Viewer.Volume.Dict
{
    public class TreeNodeTypeDictProvider
    {
        Helper m_DB;
        internal Helper Helper
        {
            set { m_DB = value; }
            get { return m_DB; }
        }

        internal TreeNodeTypeDictProvider()
        {

        }

        public int GetTreeNodeTypeIDByName(string typeName)
        {
            string sql = string.Format("select id from treenodetypedict where name='{0}'", typeName == null ? null : typeName.Replace("'", "''"));
            // Convert.ToInt32 turns a null result into 0.
            return Convert.ToInt32(Helper.ExecuteScalar(sql));
        }
    }
}
