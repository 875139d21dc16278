/*
 * Holds one tree node record: its place in a tree (tree, parent, order, type, image), its label,
 * the template and object it refers to, a path, a tag and three category ids. The properties are
 * plain get/set with no checks, and ToString gives a key=value dump of most of them.
 */
using System.Text;

namespace Informant.Viewer.Volume.Tree
{
    public class TreeNodeInfo
    {
        private int m_ID;
        private int m_TreeID;
        /// <summary>
        /// ParentID and SeqNO are stored as given; nothing here checks that the parent exists or
        /// that order numbers are unique.
        /// </summary>
        private int m_ParentID;
        private int m_SeqNO;
        /// <summary>
        /// ObjectDataProvider filters on values 3 and 5 of the matching treenode column.
        /// </summary>
        private int m_TreeNodeTypeID;
        private int m_ImageID;

        private string m_NodeName;
        private string m_TemplateUniqueID;
        private int m_TemplateID;
        /// <summary>
        /// Matches object.id in ObjectDataProvider's joins with treenode.
        /// </summary>
        private int m_ObjectID;
        /// <summary>
        /// ObjectDataProvider's queries keep only nodes whose path column is null.
        /// </summary>
        private string m_Path;
        private string m_NodeTag;
        private int m_Cat1ID;
        private int m_Cat2ID;
        private int m_Cat3ID;

        public TreeNodeInfo()
        { }

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public int TreeID
        {
            get { return m_TreeID; }
            set { m_TreeID = value; }
        }

        public int ParentID
        {
            get { return m_ParentID; }
            set { m_ParentID = value; }
        }

        public int SeqNO
        {
            get { return m_SeqNO; }
            set { m_SeqNO = value; }
        }

        public int TreeNodeTypeID
        {
            get { return m_TreeNodeTypeID; }
            set { m_TreeNodeTypeID = value; }
        }

        public int ImageID
        {
            get { return m_ImageID; }
            set { m_ImageID = value; }
        }

        public string NodeName
        {
            get { return m_NodeName; }
            set { m_NodeName = value; }
        }

        public string TemplateUniqueID
        {
            get { return m_TemplateUniqueID; }
            set { m_TemplateUniqueID = value; }
        }

        public int TemplateID
        {
            get { return m_TemplateID; }
            set { m_TemplateID = value; }
        }

        public int ObjectID
        {
            get { return m_ObjectID; }
            set { m_ObjectID = value; }
        }

        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        public string NodeTag
        {
            get { return m_NodeTag; }
            set { m_NodeTag = value; }
        }

        public int Cat1ID
        {
            get { return m_Cat1ID; }
            set { m_Cat1ID = value; }
        }

        public int Cat2ID
        {
            get { return m_Cat2ID; }
            set { m_Cat2ID = value; }
        }

        public int Cat3ID
        {
            get { return m_Cat3ID; }
            set { m_Cat3ID = value; }
        }

        /// <summary>
        /// 重写ToString方法
        /// </summary>
        public override string ToString()
        {
            // Writes Key=Value pairs in a fixed order, each ending in a semicolon, e.g.
            // ID=7;TreeID=1;ParentID=0;...; a null string such as Path adds nothing after its
            // equals sign. NodeTag and the three category ids are not included.
            StringBuilder result = new StringBuilder();
            result.Append("ID=").Append(ID).Append(";");
            result.Append("TreeID=").Append(TreeID).Append(";");
            result.Append("ParentID=").Append(ParentID).Append(";");
            result.Append("SeqNO=").Append(SeqNO).Append(";");
            result.Append("TreeNodeTypeID=").Append(TreeNodeTypeID).Append(";");
            result.Append("ImageID=").Append(ImageID).Append(";");
            result.Append("NodeName=").Append(NodeName).Append(";");
            result.Append("TemplateUniqueID=").Append(TemplateUniqueID).Append(";");
            result.Append("TemplateID=").Append(TemplateID).Append(";");
            result.Append("ObjectID=").Append(ObjectID).Append(";");
            result.Append("Path=").Append(Path).Append(";");

            return result.ToString();
        }
    }
}
