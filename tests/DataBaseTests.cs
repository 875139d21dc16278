/*
 * Exercises DataBase over fresh volume files from TestVolume. The tests create a volume from a
 * SampleVolume schema DataSet and check that a failed creation rolls back. They also check lookups
 * and edits in the dictionary and tree providers on the sample volume. Several values contain
 * apostrophes, to check that quotes survive being written and read back.
 */
using System;
using System.Data;
using System.Linq;
using Informant.Viewer.Examples;
using Informant.Viewer.Volume;
using Informant.Viewer.Volume.Dict;
using Xunit;

namespace Informant.Viewer.Tests
{
    public class DataBaseTests
    {
        [Fact]
        public void CreateVolume_CreatesEveryTableWithItsRows()
        {
            DataSet ds = SampleVolume.Schema();
            SampleVolume.Table(ds, "project", "ID", "Name", "BDID", "CreateDate", "LastModifyDate").Rows.Add(3, "工程", "DB-3", new DateTime(2026, 1, 2), new DateTime(2026, 3, 4));
            // Marks the added project row unchanged, so creation has to copy rows that are not in
            // the Added state.
            ds.AcceptChanges();
            int creating = 0, success = 0, error = 0;
            DataBase db = DataBase.CreateInstance(TestVolume.NewFile());

            // Counts how often each callback is raised.
            db.CreateVolume(ds, delegate { creating++; }, delegate { success++; }, delegate { error++; });

            // creating is raised several times, success once, and error never.
            Assert.Equal(new[] { 9, 1, 0 }, new[] { creating, success, error });
            Informant.Viewer.Volume.ProjectInfo info = db.ProjectProvider.ProjectInfo;
            Assert.Equal(3, info.ID);
            Assert.Equal("DB-3", info.DBID);
            Assert.Equal(new DateTime(2026, 3, 4), info.LastModifyDate);
            // A fresh volume holds the project row but no tree node rows.
            Assert.Equal(0, db.TreeNodeProvider.GetTreeNodeList(1, true).Rows.Count);
        }

        [Fact]
        public void CreateVolume_BadStatementRollsBackRaisesErrorAndRethrows()
        {
            string file = TestVolume.NewFile();
            DataSet ds = SampleVolume.Schema();
            // The appended statement is cut off, so it fails after the earlier tables have been
            // created.
            ds.Tables["TableList"].Rows.Add("create table broken (", "broken");
            int success = 0, error = 0;
            DataBase db = DataBase.CreateInstance(file);

            // ThrowsAny accepts any exception type, whatever the provider throws.
            Assert.ThrowsAny<Exception>(() => db.CreateVolume(ds, delegate { }, delegate { success++; }, delegate { error++; }));

            // error is raised once and success never before the exception escapes.
            Assert.Equal(new[] { 0, 1 }, new[] { success, error });
            // Nothing of the tables created before the bad statement stays, so the same file
            // takes the whole schema again.
            DataBase.CreateInstance(file).CreateVolume(SampleVolume.Schema(), delegate { }, delegate { }, delegate { });
        }

        [Fact]
        public void ProjectInfoDict_ReadsByTokenAndDeletesOnlyUserRows()
        {
            ProjectInfoDictProvider dict = TestVolume.Sample().ProjectInfoDictProvider;
            // The token lookup ignores case: "projectname" finds the row stored as ProjectName,
            // and "BUILDER" finds Builder.
            Informant.Viewer.Volume.Dict.ProjectInfo system = dict.GetProjectInfoByToken("projectname");
            Assert.Equal("示例工程", system.TheValue);
            Assert.False(system.IsUser);
            Assert.True(dict.GetProjectInfoByToken("BUILDER").IsUser);
            Assert.Null(dict.GetProjectInfoByToken("none"));

            // The last argument false stores the row as a system row, as the next assert shows.
            dict.InsertProjectInfoDictData("监理", "Supervisor", "O'Neil", false);
            Assert.False(dict.GetProjectInfoByToken("Supervisor").IsUser);
            // The value has an apostrophe and is read back through a token with different case.
            dict.UpdateProjectInfo(system.ID, "名称", "新'值");
            Assert.Equal("新'值", dict.GetProjectInfoByToken("ProjectName").TheValue);

            // Delete is called on a system row and on a user row; only the user row goes, leaving
            // two rows in all.
            dict.Delete(system.ID);
            dict.Delete(dict.GetProjectInfoByToken("Builder").ID);
            Assert.NotNull(dict.GetProjectInfoByToken("ProjectName"));
            Assert.Null(dict.GetProjectInfoByToken("Builder"));
            Assert.Equal(2, dict.GetProjectInfoDictList().Rows.Count);
        }

        [Fact]
        public void LocalVarDict_ReadsByVarIgnoringCaseAndUpdatesValue()
        {
            LocalVarDictProvider dict = TestVolume.Sample().LocalVarDictProvider;
            // The value holds an apostrophe, and the variable is then read back in upper case.
            dict.InsertLocalVarDictData("审核人", "Checker", "李'四");
            LocalVarDictInfo info = dict.GetLocalVarDictInfoByVar("CHECKER");
            Assert.Equal("李'四", info.TheValue);

            // Replaces the value of the row with this ID; the lookup below then uses lower case.
            dict.UpdateProjectOptions(info.ID, "王五");

            Assert.Equal("王五", dict.GetLocalVarDictInfoByVar("checker").TheValue);
            Assert.Null(dict.GetLocalVarDictInfoByVar("none"));
            Assert.Equal(3, dict.GetLocalVarDictList().Rows.Count);
        }

        [Fact]
        public void FileTypeImageAndNodeTypeDicts_LookUpByIdNameAndExtension()
        {
            DataBase db = TestVolume.Sample();
            FileTypeDictInfo txt = db.FileTypeDictProvider.GetFileType(1);
            Assert.Equal("txt", txt.Extension);
            Assert.True(txt.Handler);
            Assert.Null(db.FileTypeDictProvider.GetFileType(99));
            // The extension lookup ignores case, and an unknown extension gives 0.
            Assert.Equal(2, db.FileTypeDictProvider.GetFileTypeIDByExtension("DOC"));
            Assert.Equal(0, db.FileTypeDictProvider.GetFileTypeIDByExtension("xyz"));

            Assert.Equal(9, db.TreeNodeImageDictProvider.GetImages().Count);
            Assert.Equal(2, db.TreeNodeImageDictProvider.GetImageIDByExtension("TXT"));
            // xyz gives 4 while jpeg gives 0, so a miss does not always give 0; keep both cases
            // when changing this lookup.
            Assert.Equal(4, db.TreeNodeImageDictProvider.GetImageIDByExtension("xyz"));
            Assert.Equal(0, db.TreeNodeImageDictProvider.GetImageIDByExtension("jpeg"));
            Assert.Equal(5, db.TreeNodeImageDictProvider.GetTreeNodeImageIDByName("回收站"));

            // Type 4 is the id that TreeBuilder.CreateNode turns into a RecycleNode.
            Assert.Equal(4, db.TreeNodeTypeDictProvider.GetTreeNodeTypeIDByName("回收站"));
            Assert.Equal(0, db.TreeNodeTypeDictProvider.GetTreeNodeTypeIDByName("无"));
        }

        [Fact]
        public void Trees_InsertSkipsNamesThatDifferOnlyInCaseOrWidth()
        {
            DataBase db = TestVolume.Sample();
            // Under parent 2, the full-width and upper-case forms of "ab'c" are skipped as
            // duplicates. Under parent 3, the same name is accepted again. The full-width "ｄ＇ｅ" is
            // stored as "d'e", as the last assert shows.
            db.TreeProvider.InsertTree("ab'c", 2);
            db.TreeProvider.InsertTree("ＡＢ'Ｃ", 2);
            db.TreeProvider.InsertTree("ａｂ＇ｃ", 2);
            db.TreeProvider.InsertTree("ab'c", 3);
            db.TreeProvider.InsertTree("ｄ＇ｅ", 3);

            // Exists also ignores case.
            Assert.True(db.TreeProvider.Exists("AB'C", 2));
            Assert.False(db.TreeProvider.Exists("abd", 2));
            DataTable trees = db.TreeProvider.GetTreeList(2);
            Assert.Equal("ab'c", ((DataRow)Assert.Single(trees.Rows))["name"]);
            Assert.Equal(new[] { "ab'c", "d'e" }, db.TreeProvider.GetTreeList(3).Rows.Cast<DataRow>().Select(r => (string)r["name"]));
        }
    }
}
