// Stand-in for the CRM host's services: the current research and record of its main window, the current
// record's values, and record creation in any table of the schema.
using System;
using System.Collections.Generic;
using System.Linq;
using Cobra.Common.Database.Data;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.Database.Schema;
using Cobra.Common.GridControls.Interfaces;
using Cobra.Common.UnitOfWorkManagement;

namespace Cobra.Common
{
    public class GridController : IGridController
    {
        private readonly CobraUnitOfWork mUnitOfWork;

        /// <summary>
        /// Raised when the research or a table's data changed, so that the main window shows it anew.
        /// </summary>
        public event EventHandler Changed;

        public List<int> ResearchRecordIDs { get; private set; }
        public int SelectedRecordID { get; set; }

        public GridController(CobraUnitOfWork aUnitOfWork)
        {
            mUnitOfWork = aUnitOfWork;
            SetResearch(aUnitOfWork.ExecuteQuery("SELECT ID FROM ADDRESSES ORDER BY ID").ResultSet[0].Rows.Select(r => (int)r.Values[0]));
        }

        public void ReloadTableDataSources(string aTableName, bool aKeepSelection)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void SetResearch(IEnumerable<int> aRecordIDs)
        {
            ResearchRecordIDs = aRecordIDs.ToList();
            SelectedRecordID = ResearchRecordIDs.FirstOrDefault();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class CurrentViewData : ICurrentViewData
    {
        private readonly GridController mGrid;
        private AddressView mRecord;

        public CurrentViewData(GridController aGrid)
        {
            mGrid = aGrid;
        }

        public void Bind(TableInfo aTable)
        {
            mRecord = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork.GetObjectByKey<AddressView>(mGrid.SelectedRecordID);
        }

        public object GetValue(string aFieldName)
        {
            if (mRecord == null || !mRecord.HasMember(aFieldName)) throw new ArgumentException("Unbekanntes Feld: " + aFieldName);
            return mRecord.GetMemberValue(aFieldName);
        }

        public void Dispose()
        {
        }
    }

    public class RecordService : IRecordServiceProvider
    {
        private readonly IDatabaseSchema mSchema;

        public RecordService(IDatabaseSchema aSchema)
        {
            mSchema = aSchema;
        }

        public int Create(string aTableName, IDictionary<string, object> aValues)
        {
            TableInfo table = mSchema.GetTableByName(aTableName);
            var uow = CobraMain.UnitOfWorkProvider.DefaultUnitOfWork;
            var record = new CobraRecord(uow, table.GetXPClassInfo());
            foreach (var pair in aValues ?? new Dictionary<string, object>())
                record.SetMemberValue(table.FieldCollection.First(f => string.Equals(f.LogicalName, pair.Key, StringComparison.OrdinalIgnoreCase)).LogicalName, pair.Value);
            uow.CommitChanges();
            return Convert.ToInt32(record.GetMemberValue("ID"));
        }
    }
}
