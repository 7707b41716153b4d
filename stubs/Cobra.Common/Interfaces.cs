// Stand-in for the CRM host's service interfaces, as the add-in calls them.
using System;
using System.Collections.Generic;
using Cobra.Common.Database.BusinessObjects.Data;
using Cobra.Common.Database.Schema;
using Cobra.Common.DoubleOptIn.BusinessObjects.Settings.Database;
using Cobra.Common.UnitOfWorkManagement;

namespace Cobra.Common.Database.Interfaces
{
    public interface IDatabaseSchema
    {
        TableInfo GetTableByName(string aName);
        TableInfo GetTableById(int anID);
        IEnumerable<TableInfo> GetParentTables(TableInfo aTable);
    }

    public interface IKeywordManager
    {
        CobraUnitOfWork UnitOfWork { get; }
        bool AutoCommit { get; set; }
        bool CanCreateContainer { get; }
        bool CanReadContainer { get; }
        bool CanCreateKeyword { get; }
        bool CanAssignKeywords { get; }
        bool CanDeleteKeyword { get; }
        void Init();
        KeywordContainer GetKeywordContainer(string aName, int aTableID);
        KeywordContainer CreateContainer(string aName, int aTableID);
        Keyword FindKeyword(Keyword aParent, string aName, bool anIgnoreCase, int aTableID, KeywordContainer aContainer, CobraUnitOfWork aUnitOfWork);
        Keyword FindKeyword(string aPath, KeywordCreation aCreation, bool anIgnoreCase);
        Keyword CreateKeyword(string aName, Keyword aParent, KeywordContainer aContainer, int aTableID);
        void AddKeywordToRecord(int aRecordID, Keyword aKeyword, int aTableID);
        void Bind(int aRecordID);
        void AddKeyword(int aKeywordID, AddressScope aScope);
        void RemoveKeyword(Keyword aKeyword, AddressScope aScope);
        void DoWholeCommit(CobraUnitOfWork aUnitOfWork);
    }

    /// <summary>
    /// The record that the host's main window shows as current.
    /// </summary>
    public interface ICurrentViewData : IDisposable
    {
        void Bind(TableInfo aTable);
        object GetValue(string aFieldName);
    }

    public interface IRecordService
    {
        /// <summary>
        /// Creates a record of the table with these values (none when null) and returns its ID.
        /// </summary>
        int Create(string aTableName, IDictionary<string, object> aValues);
    }

    public interface IRecordServiceProvider : IRecordService
    {
    }
}

namespace Cobra.Common.Database.BusinessObjects.Data
{
    public enum KeywordCreation
    {
        False,
        True
    }

    public enum AddressScope
    {
        SingleLink
    }
}

namespace Cobra.Common.GridControls.Interfaces
{
    public interface IGridController
    {
        void ReloadTableDataSources(string aTableName, bool aKeepSelection);

        /// <summary>
        /// The record IDs of the current research, in the order shown.
        /// </summary>
        List<int> ResearchRecordIDs { get; }

        /// <summary>
        /// Replaces the current research with these records.
        /// </summary>
        void SetResearch(IEnumerable<int> aRecordIDs);
    }
}

namespace Cobra.Common.DoubleOptIn.Interfaces
{
    public interface IDoubleOptInController
    {
        IDoubleOptInSettings Settings { get; }
    }

    public interface IDoubleOptInSettings
    {
        IDoubleOptInDatabaseSettings Database { get; }
        string GetFixedFieldName(DoubleOptInFieldType aFieldType);
    }

    public interface IDoubleOptInDatabaseSettings
    {
        string DoubleOptInTableName { get; }
    }
}

namespace Cobra.Common.DoubleOptIn.BusinessObjects.Settings.Database
{
    public enum DoubleOptInFieldType
    {
        Status
    }
}
