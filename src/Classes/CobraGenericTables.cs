/*
 * Wraps access to the host application's schema service and default unit of work. It lists
 * additional and free tables by matching INFORMATION_SCHEMA table names against the schema, and it
 * selects the fields of a table by flags or by substrings in their logical names. It also runs raw
 * SQL. Several methods catch exceptions and store the text in ErrorMessage, returning an empty or
 * partial list, "", null or -1; the others let exceptions propagate. CreateRecord stores the ID of
 * a committed address in CurrentAddressID. WriteConfirmedDoubleOptInsToDebug writes tables,
 * confirmed double-opt-in records and field names to debug output.
 */
using Cobra.Common;
using Cobra.Common.Database.BusinessObjects.Schema;
using Cobra.Common.Database.Classes;
using Cobra.Common.Database.Data;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.Database.Schema;
using Cobra.Common.DoubleOptIn.BusinessObjects.Settings.Database;
using Cobra.Common.DoubleOptIn.Interfaces;
using Cobra.Common.UnitOfWorkManagement;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace NewsletterAddIn.Classes
{
   internal class CobraGenericTables
   {

        /// <summary>
        /// Set only by CreateRecord, to the ID read from the address it commits.
        /// </summary>
        public int CurrentAddressID { get; private set; }

        /// <summary>
        /// Last error text; nothing resets it, so a value may stem from an earlier call.
        /// </summary>
        public string ErrorMessage { get; private set; }

        public List<string> GetListOfFreeAndAdditionalTables()
        {
            List<string> retval = new List<string>();
            IDatabaseSchema dbSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();

            try
            {
                // The third column of INFORMATION_SCHEMA.TABLES is TABLE_NAME. Each physical table
                // is looked up in the schema, and names the schema does not know are skipped. If
                // an exception occurs, the list returned holds the tables collected before it.
                string q = "SELECT * FROM INFORMATION_SCHEMA.TABLES";
                SelectedData d = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteQuery(q);
                foreach (SelectStatementResultRow row in d.ResultSet[0].Rows)
                {
                    string tableName = row.Values[2].ToString();
                    TableInfo ti = dbSchema.GetTableByName(tableName);
                    if (ti != null)
                    {
                        if (ti.GetTableType == TableType.additionalTable || ti.GetTableType == TableType.freeTable)
                        {
                            retval.Add(ti.DisplayName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = "Error in CobraGenericTables.GetListOfFreeAndAdditionalTables():" + ex.ToString();
            }

            return retval;
        }

        public string GetLogicalNameOfTable(string aTableName)
        {
            IDatabaseSchema dbSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();

            try
            {
                string q = "SELECT * FROM INFORMATION_SCHEMA.TABLES";
                SelectedData d = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteQuery(q);
                foreach (SelectStatementResultRow row in d.ResultSet[0].Rows)
                {
                    string tableName = row.Values[2].ToString();
                    TableInfo ti = dbSchema.GetTableByName(tableName);
                    if (ti != null)
                    {
                        // The comparison is an exact, case-sensitive match of the display name.
                        // The first match wins, and "" means no match or an error.
                        if (ti.DisplayName == aTableName)
                            return ti.LogicalName;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = "Error in CobraGenericTables.GetLogicalNameOfTable(" + aTableName + "):" + ex.ToString();
                return "";
            }

            return "";
        }

        public SelectedData ExecuteQuery(string aQuery)
        {
            IDatabaseSchema dbSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();
            try
            {
                // Returns null on failure, with the error in ErrorMessage and debug output, so
                // callers must check for null.
                return CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteQuery(aQuery);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error in CobraGenericTables.ExecuteQuery: " + ex.ToString());
                ErrorMessage = "Error in CobraGenericTables.ExecuteQuery(" + aQuery + "):" + ex.ToString();
                return null;
            }
        }

        public SelectedData ExecuteQueryWithMetadata(string aQuery)
        {
            IDatabaseSchema dbSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();
            try
            {

                // Same contract as ExecuteQuery, using the unit of work's metadata variant.
                return CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteQueryWithMetadata(aQuery);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error in CobraGenericTables.ExecuteQuery: " + ex.ToString());
                ErrorMessage = "Error in CobraGenericTables.ExecuteQueryWithMetadata(" + aQuery + "):" + ex.ToString();
                return null;
            }
        }

        public int ExecuteNonQuery(string aQuery)
        {
            try
            {
                // Returns the unit of work's result, or -1 on failure, which keeps failure
                // distinct from zero rows.
                return CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.ExecuteNonQuery(aQuery);
            }
            catch (Exception ex)
            {
                ErrorMessage = "Error in CobraGenericTables.ExecuteQueryWithMetadata(" + aQuery + "):" + ex.ToString();
                Debug.WriteLine("Error in CobraGenericTables.ExecuteNonQuery: " + ex.ToString());
                return -1;
            }
        }

       public  List<FieldInfo> GetFieldsForTable(string aTableName)
        {
            List<FieldInfo> retval = new List<FieldInfo>();

            try
            {
                IDatabaseSchema dbSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();

                TableInfo ti = dbSchema.GetTableByName(aTableName);
                // An unknown table name gives an empty list. An exception gives the fields copied
                // so far and sets ErrorMessage.
                if (ti == null)
                {
                    return retval;
                }

                foreach (FieldInfo fi in ti.FieldCollection)
                {
                    retval.Add(fi);
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = "Error in CobraGenericTables.GetFieldsForTable(" + aTableName+ "):" + ex.ToString();
            }

            return retval;

        }

        public List<FieldInfo> GetBlockFieldsForAddressTable()

        {

            // Keeps address fields whose extended membership includes every bit of the
            // EmailActivationBlocking flag; ANDing with the flag equals the flag only then.
            return TableInfo.Addresses.FieldCollection
                .Cast<FieldInfo>()
                .Where(f => ((f.MembershipExt & FieldMembershipExtended.EmailActivationBlocking) == FieldMembershipExtended.EmailActivationBlocking))
                .ToList();

        }

        public List<FieldInfo> GetBoolFieldsForTable(string aTableName)
        {
            List<FieldInfo> retval = new List<FieldInfo>();
            IDatabaseSchema dbSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();

            TableInfo ti = dbSchema.GetTableByName(aTableName);
            if (ti == null)
            {
                return retval;
            }

            foreach (FieldInfo fi in ti.FieldCollection)
            {
                // Selection is a case-sensitive substring test on the logical name. An unknown
                // table gives an empty list, while schema exceptions propagate.
                if (fi.LogicalName.Contains("YESNO"))
                    retval.Add(fi);
            }

            return retval;

        }

        public List<FieldInfo> GetDateFieldsForTable(string aTableName)
        {
            List<FieldInfo> retval = new List<FieldInfo>();
            IDatabaseSchema dbSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();

            TableInfo ti = dbSchema.GetTableByName(aTableName);
            if (ti == null)
            {
                return retval;
            }

            foreach (FieldInfo fi in ti.FieldCollection)
            {
                // Any logical name containing "DATE" matches. "LASTUPDATED", for example, also
                // qualifies, since "UPDATED" contains "DATE".
                if (fi.LogicalName.Contains("DATE"))
                    retval.Add(fi);
            }

            return retval;

        }

        public List<FieldInfo> GetEmailFieldsForTable(string aTableName)
        {
            List<FieldInfo> retval = new List<FieldInfo>();
            IDatabaseSchema dbSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();

            TableInfo ti = dbSchema.GetTableByName(aTableName);
            if (ti == null)
            {
                return retval;
            }

            foreach (FieldInfo fi in ti.FieldCollection)
            {
                // Email fields are chosen by membership flag rather than by name.
                if ((fi.Membership & FieldMembership.IsEmail) == FieldMembership.IsEmail)
                    retval.Add(fi);
            }

            return retval;

        }

        public bool CreateRecord(string aTableName)
        {
            CobraUnitOfWork uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            IDatabaseSchema dbSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();

            // An unknown aTableName leaves ti null, and the next use of ti.LogicalName throws.
            TableInfo ti = dbSchema.GetTableByName(aTableName);
            IRecordServiceProvider recordServiceProvider = CobraMain.Container.ResolveType<IRecordServiceProvider>();
            IRecordService recordService = recordServiceProvider;

            // Creates a record in the named table through the record service. The address below is
            // then created separately in the default unit of work.
            recordService.Create(ti.LogicalName, null);

            XPClassInfo cli = uow.GetClassInfo("", "ADDITIONAL");
            Address adr = new Address(uow);
            // The HasMember check keeps SetMemberValue from being called on an address class
            // without a GUID member.
            if (adr.HasMember("GUID"))
                adr.SetMemberValue("GUID", Guid.NewGuid());
            uow.CommitChanges();

            // The ID is read only after CommitChanges, so it belongs to the stored record.
            CurrentAddressID = Convert.ToInt32(adr.GetMemberValue("ID"));
            Bind();
            return false;


        }

        public void Bind()
        {

        }


        public void WriteConfirmedDoubleOptInsToDebug()
        {
            string result = "";
            IDatabaseSchema dbSchema = CobraMain.Container.ResolveType<IDatabaseSchema>();
            IDoubleOptInController dooic = CobraMain.Container.ResolveType<IDoubleOptInController>();
            TableInfo ti = dbSchema.GetTableByName(dooic.Settings.Database.DoubleOptInTableName);
            IEnumerable<TableInfo> i = dbSchema.GetParentTables(ti);

            // Probes table IDs 0 through 99. When an ID has no table, the exception (or a null
            // dereference) is swallowed, and the loop moves on to the next ID.
            for (int id = 0; id < 100; id++)
            {

                try
                {
                    TableInfo t = dbSchema.GetTableById(id);
                    if (t.GetTableType == TableType.additionalTable || t.GetTableType == TableType.freeTable)
                    {
                        Debug.WriteLine(t.DisplayName);
                        result = result + t.DisplayName + ";";
                    }
                }
                catch (Exception)
                {

                }

            }

            // A two-operand BinaryOperator is an equality test: the status field must equal this
            // literal text.
            CriteriaOperator criteria =
            new BinaryOperator(dooic.Settings.GetFixedFieldName(DoubleOptInFieldType.Status), "Bestätigt");


            // XPCursor loads the matching records of the double-opt-in table page by page as the
            // loop enumerates them.
            XPCursor s = new XPCursor(CobraMain.UnitOfWorkProvider.DefaultUnitOfWork, ti.GetXPClassInfo(), criteria);


            foreach (ReadOnlyDynamicClass rodc in s)
            {
                Debug.WriteLine(rodc.ToString());
                // The "as" cast skips FK1 values that are null or not an Address.
                Cobra.Common.Database.Data.Address fk1 = rodc.GetMemberValue("FK1") as Cobra.Common.Database.Data.Address;
                if (fk1 != null)
                {
                    Debug.WriteLine(fk1.ToString());

                }

            }

            // Lists the display name of every field of the double-opt-in table.
            foreach (FieldInfo fi in ti.FieldCollection)
            {
                Debug.WriteLine(fi.DisplayName);
            }

        }

   }
}
