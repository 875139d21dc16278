/*
 * Drives TreeNodeProvider against a fresh sample volume for every test, because xUnit creates a
 * new class instance per test and m_DB is set in a field initialiser. Results are read back
 * through GetTreeNodeList for tree 1 with the recycle bin included, either as a parsed
 * TreeNodeInfo or as sibling names ordered by SeqNO. This way each assertion sees the stored rows
 * rather than the objects passed in. In the sample, node 2 holds nodes 3, 4 and 5 in that order,
 * node 8 starts with no children, and the next new node gets ID 11.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Informant.Viewer.Volume;
using Informant.Viewer.Volume.Tree;
using Xunit;

namespace Informant.Viewer.Tests
{
    public class TreeNodeProviderTests
    {
        DataBase m_DB = TestVolume.Sample();

        TreeNodeProvider Nodes
        {
            get { return m_DB.TreeNodeProvider; }
        }

        TreeNodeInfo Node(int id)
        {
            // The whole tree is re-read on each call; null means the node is gone, which the
            // delete tests rely on.
            DataRow row = Nodes.GetTreeNodeList(1, true).Select("ID=" + id).SingleOrDefault();
            return row == null ? null : Parser.ParseFromDataRow<TreeNodeInfo>(row);
        }

        string[] Children(int parentID)
        {
            // Sorting by SeqNO gives the stored sibling order, whatever order the query returned
            // the rows in.
            return Nodes.GetTreeNodeList(1, true).Select("ParentID=" + parentID, "SeqNO").Select(r => (string)r["NodeName"]).ToArray();
        }

        [Fact]
        public void GetTreeNodeList_OrdersByParentThenSeqAndCanLeaveOutTheRecycleBin()
        {
            DataTable all = Nodes.GetTreeNodeList(1, true);
            // Rows are ordered by parent, then SeqNO, so the roots come first, with the bin last
            // among them.
            Assert.Equal(new[] { "工程资料", "资料汇总", "竣工资料", "回收站" }, all.Rows.Cast<DataRow>().Take(4).Select(r => (string)r["NodeName"]).ToArray());
            // Cat1ID comes back as a long, hence 1L.
            Assert.Equal(1L, all.Select("ID=3")[0]["Cat1ID"]);

            // Leaving out the bin drops only the bin row itself; its child 旧记录 is still listed.
            string[] withoutBin = Nodes.GetTreeNodeList(1, false).Rows.Cast<DataRow>().Select(r => (string)r["NodeName"]).ToArray();
            Assert.DoesNotContain("回收站", withoutBin);
            Assert.Contains("旧记录", withoutBin);
        }

        [Fact]
        public void InsertTreeNode_StoresMissingIdsAndPathAsNull()
        {
            // The quote in the name is stored as given, and the zero template and object IDs and
            // null path come back as 0, 0 and null.
            TreeNodeInfo info = Nodes.InsertTreeNode(1, 8, 1, 3, 2, "新'文档", "T001", 0, 0, null, "Tag");

            Assert.Equal(11, info.ID);
            Assert.Equal(new object[] { "新'文档", 0, 0, null, "Tag" }, new object[] { info.NodeName, info.TemplateID, info.ObjectID, info.Path, info.NodeTag });
            Assert.Equal(new[] { "新'文档" }, Children(8));
        }

        [Fact]
        public void Rename_StoresHalfWidthNames_BatchSkipsMissingIds()
        {
            // Rename stores the full-width quote and letters as half-width, the same result
            // Parser.SBC2DBC gives.
            Assert.Equal("开工报告'AB", Nodes.Rename(3, "开工报告＇ＡＢ").NodeName);

            int updating = 0, success = 0;
            // ID 99 does not exist: it is left out of the returned dictionary but still counted by
            // the first callback.
            Dictionary<int, TreeNodeInfo> renamed = Nodes.RenameBatch(new Dictionary<int, string> { { 4, "日志＇１" }, { 99, "无" } }, delegate { updating++; }, delegate { success++; }, delegate { });

            Assert.Equal("日志'1", Assert.Single(renamed).Value.NodeName);
            // updating fires once per entry, 99 included, so it reaches 2, while success fires
            // once for the batch.
            Assert.Equal(new[] { 2, 1 }, new[] { updating, success });
            Assert.Equal(new[] { "开工报告'AB", "日志'1", "设计变更" }, Children(2));
        }

        [Fact]
        public void ChangeParent_AppendsAfterTheNewParentsChildren()
        {
            // ChangeParent appends after the new parent's children: node 8 has none, so node 5
            // gets SeqNO 1 and node 4 then gets 2.
            Assert.Equal(1, Nodes.ChangeParent(5, 8).SeqNO);
            Assert.Equal(2, Nodes.ChangeParent(4, 8).SeqNO);

            TreeNodeInfo open = Node(3);
            TreeNodeInfo target = Node(8);
            // Each key moves under its value, and the TreeNodeInfo objects passed in are updated
            // too, as open's fields show below.
            Assert.True(Nodes.ChangeParentBatch(new Dictionary<TreeNodeInfo, TreeNodeInfo> { { open, target }, { Node(6), target } }));

            // Node 3 lands third under 8, after nodes 5 and 4, and node 6 then takes SeqNO 4.
            Assert.Equal(new[] { 8, 3 }, new[] { open.ParentID, open.SeqNO });
            Assert.Equal(new[] { "设计变更", "施工日志", "开工报告", "质量验收" }, Children(8));
        }

        [Fact]
        public void MergeTreeNode_MovesChildrenThenDeletesTheMergedNodesWithTheirObjects()
        {
            TreeNodeInfo target = Node(8);
            Dictionary<TreeNodeInfo, TreeNodeInfo> moves = new Dictionary<TreeNodeInfo, TreeNodeInfo> { { Node(3), target }, { Node(4), target } };

            // Nodes 3 and 4 move to 8 before nodes 5 and 2 are deleted, so node 2's removal leaves
            // them in place; object 3 is deleted along with the removed nodes.
            Assert.True(Nodes.MergeTreeNode(moves, new List<TreeNodeInfo> { Node(5), Node(2) }));

            Assert.Equal(new[] { "开工报告", "施工日志" }, Children(8));
            Assert.Null(Node(2));
            Assert.Null(Node(5));
            Assert.Null(m_DB.ObjectProvider.GetObjectDataInfoByID(3));
        }

        [Fact]
        public void SwapPosition_SwapsSiblingsOnly()
        {
            TreeNodeInfo first = Node(3), second = Node(4), other = Node(6);

            // Node 6 sits under another parent, so the swap is refused and nothing changes.
            Assert.False(Nodes.SwapPosition(first, other));
            Assert.True(Nodes.SwapPosition(first, second));

            // Only the two SeqNO values trade, 1 and 2 becoming 2 and 1, both in the passed
            // objects and in the file; node 6 keeps its 2.
            Assert.Equal(new[] { 2, 1 }, new[] { first.SeqNO, second.SeqNO });
            Assert.Equal(new[] { "施工日志", "开工报告", "设计变更" }, Children(2));
            Assert.Equal(2, Node(6).SeqNO);
        }

        [Fact]
        public void Delete_SingleLeavesTheObject_BatchDeletesNodesWithTheirObjects()
        {
            // A single delete removes the node only; object 1 is still there below.
            Nodes.DeleteTreeNodeByID(3);
            Assert.Null(Node(3));
            Assert.NotNull(m_DB.ObjectProvider.GetObjectDataInfoByID(1));

            // The batch removes nodes 4 and 2 with their objects but not node 5, which keeps
            // ParentID 2 and is still found by Children(2).
            Assert.True(Nodes.DeleteTreeNodeBatch(new List<TreeNodeInfo> { Node(4), Node(2) }));

            Assert.Null(Node(2));
            Assert.Null(m_DB.ObjectProvider.GetObjectDataInfoByID(2));
            Assert.Equal(new[] { "设计变更" }, Children(2));
        }

        [Fact]
        public void InsertRecycleNode_KeepsOneBinPerTreeAndNextSeqNoSkipsIt()
        {
            // Tree 1 already has a bin, and tree 2 is asked twice; each tree ends with exactly one
            // node of type 4.
            Nodes.InsertRecycleNode(1, 5);
            Nodes.InsertRecycleNode(2, 5);
            Nodes.InsertRecycleNode(2, 5);

            Assert.Single(Nodes.GetTreeNodeList(1, true).Select("TreeNodeTypeID=4"));
            // The bin is tree 2's only node, and its SeqNO of 99999999 puts it after any sibling.
            Assert.Equal(99999999L, ((DataRow)Assert.Single(Nodes.GetTreeNodeList(2, true).Rows))["SeqNO"]);
            // The roots give 4 although the bin is a fourth root, so the bin's SeqNO is not
            // counted; node 8 has no children and gives 1.
            Assert.Equal(4, Nodes.GetNextSeqNo(0));
            Assert.Equal(1, Nodes.GetNextSeqNo(8));
        }

        [Fact]
        public void Exists_MatchesWholeNamesEndingsAndTags()
        {
            Nodes.InsertTreeNode(1, 8, 1, 3, 2, "a'bc", "T001", 0, 0, null, "Tag1");

            // Full-width input is converted and case ignored: Ａ＇ＢＣ matches a'bc under parent 8.
            Assert.True(Nodes.Exists(1, 8, "Ａ＇ＢＣ", true));
            // When the last argument is false, the name only has to end with the text: 'bc ends
            // a'bc.
            Assert.True(Nodes.Exists(1, 8, "＇bc", false));
            // The search is limited to the given parent, so a'bc under 8 isn't found under 2.
            Assert.False(Nodes.Exists(1, 2, "ABC", true));
            Assert.True(Nodes.Exists(1, 2, "报告", false));
            // 开工 only starts 开工报告, while 报告 ends it, so this is an ending match, not a substring
            // match.
            Assert.False(Nodes.Exists(1, 2, "开工", false));
            // Tag lookup ignores case and is limited to the given tree.
            Assert.True(Nodes.Exists(1, "Tag1"));
            Assert.True(Nodes.Exists(1, "TAG1"));
            Assert.False(Nodes.Exists(2, "Tag1"));
        }

        [Fact]
        public void BatchInsertDragFromTemplate_CopiesTheSubtreeAfterTheDestinationsChildren()
        {
            // The template's own IDs and its ParentID of 50 aren't reused; only the hierarchy
            // between the two nodes is copied.
            List<TreeNodeInfo> template = new List<TreeNodeInfo>
            {
                new TreeNodeInfo { ID = 100, TreeID = 1, ParentID = 50, SeqNO = 1, TreeNodeTypeID = 2, ImageID = 1, NodeName = "模板", TemplateID = 9 },
                new TreeNodeInfo { ID = 101, TreeID = 1, ParentID = 100, SeqNO = 1, TreeNodeTypeID = 3, ImageID = 2, NodeName = "表格" },
            };
            int working = 0, success = 0;

            // working fires per node, twice here, and success once; the returned table has one row
            // per copy.
            DataTable added = Nodes.BatchInsertTreeNodeDragFromTemplate(template, 2, delegate { working++; }, delegate { success++; }, delegate { });

            Assert.Equal(new[] { 2, 2, 1 }, new[] { added.Rows.Count, working, success });
            Assert.Equal(new[] { "开工报告", "施工日志", "设计变更", "模板" }, Children(2));
            TreeNodeInfo copy = Node(11);
            // The copied root is appended after node 2's three children, giving SeqNO 4, and keeps
            // TemplateID 9.
            Assert.Equal(new[] { 4, 9 }, new[] { copy.SeqNO, copy.TemplateID });
            // The child is attached to the copy's new ID, 11, not to the template's 100.
            Assert.Equal(new[] { "表格" }, Children(11));
        }

        [Fact]
        public void BatchInsertDragFromTemplate_FailureRollsBackRaisesErrorAndRethrows()
        {
            int error = 0;

            // An empty list makes the call throw; the error callback fires once and the exception
            // still reaches the caller.
            Assert.ThrowsAny<Exception>(() => Nodes.BatchInsertTreeNodeDragFromTemplate(new List<TreeNodeInfo>(), 2, delegate { }, delegate { }, delegate { error++; }));

            Assert.Equal(1, error);
            // Node 2 still has only its three children.
            Assert.Equal(3, Children(2).Length);
        }
    }
}
