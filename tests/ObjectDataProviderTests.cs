/*
 * Exercises ObjectDataProvider against its own newly written sample volume in each test, so no
 * test sees another's changes. The tests cover three areas: inserting an object inside a
 * transaction owned by a separate Helper connection, replacing an object's data, and the row
 * counts and names returned by the category and summary queries. Every expected ID, name and count
 * comes from the sample volume's contents.
 */
using System;
using System.Data;
using System.Text;
using Informant.vda;
using Mono.Data.Sqlite;
using Informant.Viewer.Examples;
using Informant.Viewer.Volume;
using Xunit;

namespace Informant.Viewer.Tests
{
    public class ObjectDataProviderTests
    {
        [Fact]
        public void InsertObject_InCallersTransactionCommitsOrRollsBackWithIt()
        {
            // The provider and the caller's Helper open the same file through separate objects,
            // and the Helper's connection string carries only the file path.
            string file = TestVolume.NewFile();
            SampleVolume.Write(file);
            ObjectDataProvider objects = DataBase.CreateInstance(file).ObjectProvider;
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = file;
            Helper caller = Helper.CreateInstance(builder.ConnectionString);
            caller.Connection.Open();
            ObjectDataInfo info;
            try
            {
                // The transaction belongs to the caller's connection, and InsertObject is handed
                // it, so its insert is committed or rolled back with that transaction.
                SqliteTransaction trans = caller.Connection.BeginTransaction();
                // The second argument, 7, is later read back as the stored UserID.
                info = objects.InsertObject(new ObjectDataInfo { Name = "草稿" }, 7, trans);
                // The new row is read back inside the transaction, before it ends.
                Assert.Equal("草稿", objects.GetObjectDataInfoByID(info.ID, trans).Name);
                trans.Rollback();
                // Read outside any transaction after the rollback: the row is gone, and a missing
                // ID gives null rather than an exception.
                Assert.Null(objects.GetObjectDataInfoByID(info.ID));

                trans = caller.Connection.BeginTransaction();
                // This insert is committed and then read back after the caller's connection
                // closes, so it must have reached the file.
                info = objects.InsertObject(new ObjectDataInfo { Name = "新文档", FileTypeID = 1, CategoryID = 2, Cat3ID = 5, Data = new byte[] { 1, 2 } }, 7, trans);
                trans.Commit();
            }
            finally
            {
                // In finally, so the caller's connection is closed even when an assertion inside
                // the try fails.
                caller.Connection.Close();
            }

            ObjectDataInfo stored = objects.GetObjectDataInfoByID(7);
            // Four values are compared at once: the returned ID, the stored name, the UserID from
            // InsertObject's second argument, and Cat3ID.
            Assert.Equal(new object[] { 7, "新文档", 7, 5 }, new object[] { info.ID, stored.Name, stored.UserID, stored.Cat3ID });
            Assert.Equal(new byte[] { 1, 2 }, stored.Data);
            // The info passed in set no CreateDate, so the insert fills it in; it must fall within
            // the last minute.
            Assert.True(stored.CreateDate > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public void SaveObjectData_ReplacesDataAndThrowsForMissingDocument()
        {
            ObjectDataProvider objects = TestVolume.Sample().ObjectProvider;

            // SaveObjectData takes raw bytes and returns true on success; UTF-8 is used here and
            // again to decode them below.
            Assert.True(objects.SaveObjectData(1, Encoding.UTF8.GetBytes("改")));

            Assert.Equal("改", Encoding.UTF8.GetString(objects.GetObjectDataInfoByID(1).Data));
            // Object 2 keeps its name, so the save changed only the row it was given.
            Assert.Equal("施工日志", objects.GetObjectDataInfoByID(2).Name);
            // A missing ID throws exactly Exception, with a fixed message, rather than returning
            // false.
            Exception ex = Assert.Throws<Exception>(() => objects.SaveObjectData(99, new byte[0]));
            Assert.Equal("文档不存在！", ex.Message);
        }

        [Fact]
        public void CategoryAndSummaryQueries_FollowRootNodesOfTreeOne()
        {
            ObjectDataProvider objects = TestVolume.Sample().ObjectProvider;

            // In the sample, category 1 holds six objects and category 2 none.
            Assert.Equal(6, objects.GetObjectsByCategoryID(1).Rows.Count);
            Assert.Empty(objects.GetObjectsByCategoryID(2).Rows);
            Assert.Equal(4, objects.GetAllCat1ID(1).Rows.Count);
            Assert.Single(objects.GetAllCat2ID(1).Rows);
            Assert.Equal(2, objects.GetAllCat3ID(1).Rows.Count);
            // The T001 code with these numbers selects only 开工报告, while T002 selects nothing.
            Assert.Equal("开工报告", ((DataRow)Assert.Single(objects.GetCat3Items("T001", 2, 1).Rows))["Name"]);
            Assert.Empty(objects.GetCat3Items("T002", 2, 1).Rows);
            // The two-argument overload finds a single row.
            Assert.Single(objects.GetCat3Items(1, 7).Rows);
            Assert.Equal(6, objects.GetCat2Items(1, 0).Rows.Count);
            Assert.Equal(3, objects.GetCat1Items(1, 1).Rows.Count);
            // The sample holds exactly one summary cell.
            Assert.Equal("资料汇总", ((DataRow)Assert.Single(objects.GetAllSummaryCells().Rows))["Name"]);
        }
    }
}
