/*
 * Checks Parser's static helpers: mapping a DataRow onto a TreeNodeInfo by column name, converting
 * full-width characters to half-width, doubling single quotes and formatting dates.
 */
using System;
using System.Data;
using Informant.Viewer.Volume.Tree;
using Xunit;

namespace Informant.Viewer.Tests
{
    public class ParserTests
    {
        [Fact]
        public void ParseFromDataRow_ConvertsIntegersAndSkipsNullsAndUnknownColumns()
        {
            DataTable table = new DataTable();
            // The ID columns are long, yet boxed ints 5 and 3 must equal the properties, so the
            // parser converts them to int.
            table.Columns.Add("ID", typeof(long));
            table.Columns.Add("ParentID", typeof(long));
            // No property matches this column, so the parser must skip it without error.
            table.Columns.Add("Unknown", typeof(string));
            table.Columns.Add("NodeName", typeof(string));
            table.Columns.Add("Path", typeof(string));
            // Rows.Add stores null as DBNull, and Path comes back as null.
            table.Rows.Add(5L, 3L, "x", "节点", null);

            TreeNodeInfo info = Parser.ParseFromDataRow<TreeNodeInfo>(table.Rows[0]);

            Assert.Equal(new object[] { 5, 3, "节点", null }, new object[] { info.ID, info.ParentID, info.NodeName, info.Path });
        }

        [Fact]
        public void TextHelpers_ConvertWidthQuotesAndDates()
        {
            // Full-width letters, digits, ! and ~ map to ASCII, while the ideographs and the
            // ordinary space pass through.
            Assert.Equal("AZaz09!~ 中文", Parser.SBC2DBC("ＡＺａｚ０９！～ 中文"));
            // Only U+FF01 to U+FF5E are converted: the yen sign, half-width katakana and a
            // surrogate pair stay as they are.
            Assert.Equal("￥ｶ文件\U0002000BA", Parser.SBC2DBC("￥ｶ文件\U0002000BＡ"));
            // Each ' becomes '', the escape used inside SQL string literals.
            Assert.Equal("O''Neil''s", Parser.PrepareParamater("O'Neil's"));
            Assert.Equal("2026-01-02 03:04:05", Parser.FormatDateTimeString(new DateTime(2026, 1, 2, 3, 4, 5)));
            // A string already in this form comes back unchanged.
            Assert.Equal("2026-01-02 03:04:05", Parser.FormatDateTimeString("2026-01-02 03:04:05"));
        }
    }
}
