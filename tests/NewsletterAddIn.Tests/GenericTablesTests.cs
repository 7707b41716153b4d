/*
 * Checks CobraGenericTables against the schema and rows of the sample database that CrmTest
 * reloads before each test: table and field lookups, queries that return null or -1 and set
 * ErrorMessage on failure, and record creation.
 */
using System.Linq;
using NewsletterAddIn.Classes;
using Xunit;

namespace NewsletterAddIn.Tests
{
    public class GenericTablesTests : CrmTest
    {
        [Fact]
        public void TablesAndFieldsComeFromTheSchema()
        {
            var tables = new CobraGenericTables();
            // Only the free and additional tables are listed, by display name; the list is sorted
            // because its order is not part of the check.
            Assert.Equal(new[] { "Kontakte", "Rückrufe" }, tables.GetListOfFreeAndAdditionalTables().OrderBy(t => t));
            Assert.Equal("CALLBACKS", tables.GetLogicalNameOfTable("Rückrufe"));
            Assert.Equal("", tables.GetLogicalNameOfTable("Adressen2"));
            // The lookup accepts the logical table name in any case, and the field order is
            // checked too; an unknown table gives an empty list, not null.
            Assert.Equal(new[] { "ID", "EMAIL", "COMPANY", "LASTNAME", "CALLDATE" }, tables.GetFieldsForTable("callbacks").Select(f => f.LogicalName));
            Assert.Empty(tables.GetFieldsForTable("NOSUCHTABLE"));
            Assert.Equal(new[] { "YESNO1" }, tables.GetBoolFieldsForTable("ADDRESSES").Select(f => f.LogicalName));
            Assert.Equal(new[] { "DATE1" }, tables.GetDateFieldsForTable("ADDRESSES").Select(f => f.LogicalName));
            Assert.Equal(new[] { "EMAIL1", "EMAIL2" }, tables.GetEmailFieldsForTable("ADDRESSES").Select(f => f.LogicalName));
            Assert.Equal(new[] { "YESNO1" }, tables.GetBlockFieldsForAddressTable().Select(f => f.LogicalName));
        }

        [Fact]
        public void QueriesRunOnTheDatabaseAndFailuresSetErrorMessage()
        {
            var tables = new CobraGenericTables();
            // PostgreSQL's count(*) is bigint, so it comes back as a long: 5L.
            Assert.Equal(5L, tables.ExecuteQuery("SELECT count(*) FROM ADDRESSES").ResultSet[0].Rows[0].Values[0]);
            var withMetadata = tables.ExecuteQueryWithMetadata("SELECT ID, LASTNAME FROM ADDRESSES WHERE ID = 2");
            // Metadata names are lower case because PostgreSQL folds unquoted identifiers.
            Assert.Equal(new object[] { "id", "lastname" }, withMetadata.ResultSet[0].Rows.Select(r => r.Values[0]));
            Assert.Equal("Schulz", withMetadata.ResultSet[1].Rows[0].Values[1]);
            Assert.Equal(2, tables.ExecuteNonQuery("UPDATE ADDRESSES SET COMPANY = 'X' WHERE ID < 3"));
            Assert.Null(tables.ErrorMessage);

            // A failing call gives null, or -1 for ExecuteNonQuery, and ErrorMessage names the
            // method with its SQL.
            Assert.Null(tables.ExecuteQuery("SELECT * FROM NOSUCHTABLE"));
            Assert.Contains("ExecuteQuery(SELECT * FROM NOSUCHTABLE)", tables.ErrorMessage);
            Assert.Null(tables.ExecuteQueryWithMetadata("SELECT nonsense"));
            Assert.Equal(-1, tables.ExecuteNonQuery("DELETE FROM NOSUCHTABLE"));
        }

        [Fact]
        public void CreateRecordAddsARowAndANewAddress()
        {
            var tables = new CobraGenericTables();
            // CreateRecord is expected to return false while still inserting one CALLBACKS row and
            // making address 6, the one after the five sample addresses, current.
            Assert.False(tables.CreateRecord("CALLBACKS"));
            Assert.Equal(6, tables.CurrentAddressID);
            Assert.Equal(1L, tables.ExecuteQuery("SELECT count(*) FROM CALLBACKS").ResultSet[0].Rows[0].Values[0]);
        }
    }
}
