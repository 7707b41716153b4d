// Stand-in for the CRM host's schema (Cobra.Common.Database.Schema): tables and fields are rows of
// SCHEMA_TABLES and SCHEMA_FIELDS in the CRM database; names compare case-insensitively.
using System;
using System.Collections.Generic;
using System.Linq;
using Cobra.Common.Database.BusinessObjects.Schema;
using Cobra.Common.Database.Classes;
using Cobra.Common.Database.Interfaces;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace Cobra.Common.Database.Schema
{
    [Flags]
    public enum FieldMembership
    {
        None = 0,
        EMail = 1,
        IsEmail = 2
    }

    [Flags]
    public enum FieldMembershipExtended
    {
        None = 0,
        NoEmailNews = 1,
        EmailActivationBlocking = 2
    }

    public class TableInfo
    {
        public static TableInfo Addresses
        {
            get { return CobraMain.Container.ResolveType<IDatabaseSchema>().GetTableByName("ADDRESSES"); }
        }

        public static TableInfo Contacts
        {
            get { return CobraMain.Container.ResolveType<IDatabaseSchema>().GetTableByName("CONTACTS"); }
        }

        public int ID { get; set; }
        public int ParentID { get; set; }
        public string LogicalName { get; set; }
        public string DisplayName { get; set; }
        public TableType GetTableType { get; set; }
        public List<FieldInfo> FieldCollection { get; } = new List<FieldInfo>();

        public XPClassInfo GetXPClassInfo()
        {
            return new XPClassInfo(LogicalName, (s, ci) => new ReadOnlyDynamicClass(s, ci));
        }
    }

    public class FieldInfo
    {
        public string LogicalName { get; set; }
        public string DisplayName { get; set; }
        public FieldType Type { get; set; }
        public FieldMembership Membership { get; set; }
        public FieldMembershipExtended MembershipExt { get; set; }
    }

    public class DatabaseSchema : IDatabaseSchema
    {
        private readonly List<TableInfo> mTables;

        public DatabaseSchema(Session aSession)
        {
            mTables = aSession.ExecuteQuery("SELECT ID, PARENTID, LOGICALNAME, DISPLAYNAME, TABLETYPE FROM SCHEMA_TABLES ORDER BY ID")
                .ResultSet[0].Rows.Select(r => new TableInfo
                {
                    ID = (int)r.Values[0],
                    ParentID = (int)(r.Values[1] ?? 0),
                    LogicalName = (string)r.Values[2],
                    DisplayName = (string)r.Values[3],
                    GetTableType = (TableType)r.Values[4]
                }).ToList();
            foreach (var r in aSession.ExecuteQuery("SELECT TABLEID, LOGICALNAME, DISPLAYNAME, FIELDTYPE, MEMBERSHIP, MEMBERSHIPEXT FROM SCHEMA_FIELDS ORDER BY ID").ResultSet[0].Rows)
            {
                GetTableById((int)r.Values[0]).FieldCollection.Add(new FieldInfo
                {
                    LogicalName = (string)r.Values[1],
                    DisplayName = (string)r.Values[2],
                    Type = (FieldType)r.Values[3],
                    Membership = (FieldMembership)r.Values[4],
                    MembershipExt = (FieldMembershipExtended)r.Values[5]
                });
            }
        }

        public TableInfo GetTableByName(string aName)
        {
            return mTables.FirstOrDefault(t => string.Equals(t.LogicalName, aName, StringComparison.OrdinalIgnoreCase));
        }

        public TableInfo GetTableById(int anID)
        {
            return mTables.First(t => t.ID == anID);
        }

        public IEnumerable<TableInfo> GetParentTables(TableInfo aTable)
        {
            return mTables.Where(t => t.ID == aTable.ParentID);
        }
    }
}

namespace Cobra.Common.Database.BusinessObjects.Schema
{
    public enum FieldType
    {
        String = 0,
        Integer = 1,
        Boolean = 2,
        DateTime = 3,
        Guid = 4
    }

    public enum TableType
    {
        mainTable = 0,
        additionalTable = 1,
        freeTable = 2
    }
}
