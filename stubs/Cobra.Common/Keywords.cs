// Stand-in for the CRM host's keywords: containers, keywords and their links to records are rows of
// KEYWORDCONTAINERS, KEYWORDS and KEYWORDLINKS. Without a container, keywords go to the "System" container.
using System;
using System.Linq;
using Cobra.Common.Database.BusinessObjects.Data;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.UnitOfWorkManagement;

namespace Cobra.Common.Database
{
    public class Keyword
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class KeywordContainer
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class KeywordManager : IKeywordManager
    {
        private int mBoundRecordID;

        public CobraUnitOfWork UnitOfWork { get { return CobraMain.UnitOfWorkProvider.DefaultUnitOfWork; } }
        public bool AutoCommit { get; set; }

        // The user's rights; all granted unless a test takes one away.
        public bool CanCreateContainer { get; set; } = true;
        public bool CanReadContainer { get; set; } = true;
        public bool CanCreateKeyword { get; set; } = true;
        public bool CanAssignKeywords { get; set; } = true;
        public bool CanDeleteKeyword { get; set; } = true;

        public void Init()
        {
            mBoundRecordID = 0;
        }

        public KeywordContainer GetKeywordContainer(string aName, int aTableID)
        {
            return UnitOfWork.ExecuteQuery("SELECT ID, NAME FROM KEYWORDCONTAINERS WHERE lower(NAME) = lower(@p0) AND TABLEID = @p1", aName, aTableID)
                .ResultSet[0].Rows.Select(r => new KeywordContainer { ID = (int)r.Values[0], Name = (string)r.Values[1] }).FirstOrDefault();
        }

        public KeywordContainer CreateContainer(string aName, int aTableID)
        {
            KeywordContainer container = GetKeywordContainer(aName, aTableID);
            if (container != null) return container;
            int id = (int)UnitOfWork.ExecuteQuery("INSERT INTO KEYWORDCONTAINERS (NAME, TABLEID) VALUES (@p0, @p1) RETURNING ID", aName, aTableID).ResultSet[0].Rows[0].Values[0];
            return new KeywordContainer { ID = id, Name = aName };
        }

        private int ContainerID(KeywordContainer aContainer, int aTableID)
        {
            return (aContainer ?? CreateContainer("System", aTableID)).ID;
        }

        public Keyword FindKeyword(Keyword aParent, string aName, bool anIgnoreCase, int aTableID, KeywordContainer aContainer, CobraUnitOfWork aUnitOfWork)
        {
            return aUnitOfWork.ExecuteQuery("SELECT ID, NAME FROM KEYWORDS WHERE " + (anIgnoreCase ? "lower(NAME) = lower(@p0)" : "NAME = @p0")
                    + " AND PARENTID IS NOT DISTINCT FROM @p1 AND CONTAINERID = @p2 AND TABLEID = @p3",
                    aName, aParent == null ? (object)null : aParent.ID, ContainerID(aContainer, aTableID), aTableID)
                .ResultSet[0].Rows.Select(r => new Keyword { ID = (int)r.Values[0], Name = (string)r.Values[1] }).FirstOrDefault();
        }

        /// <summary>
        /// Finds the address keyword whose levels the path names, separated by '.', creating missing levels
        /// when asked to.
        /// </summary>
        public Keyword FindKeyword(string aPath, KeywordCreation aCreation, bool anIgnoreCase)
        {
            int tableID = Schema.TableInfo.Addresses.ID;
            Keyword keyword = null;
            foreach (string name in aPath.Split('.'))
            {
                Keyword found = FindKeyword(keyword, name, anIgnoreCase, tableID, null, UnitOfWork);
                if (found == null && aCreation == KeywordCreation.False) return null;
                keyword = found ?? CreateKeyword(name, keyword, null, tableID);
            }
            return keyword;
        }

        public Keyword CreateKeyword(string aName, Keyword aParent, KeywordContainer aContainer, int aTableID)
        {
            if (!CanCreateKeyword) throw new UnauthorizedAccessException("Keine Berechtigung, Stichworte anzulegen.");
            int id = (int)UnitOfWork.ExecuteQuery("INSERT INTO KEYWORDS (NAME, PARENTID, CONTAINERID, TABLEID) VALUES (@p0, @p1, @p2, @p3) RETURNING ID",
                aName, aParent == null ? (object)null : aParent.ID, ContainerID(aContainer, aTableID), aTableID).ResultSet[0].Rows[0].Values[0];
            return new Keyword { ID = id, Name = aName };
        }

        public void AddKeywordToRecord(int aRecordID, Keyword aKeyword, int aTableID)
        {
            if (!CanAssignKeywords) throw new UnauthorizedAccessException("Keine Berechtigung, Stichworte zuzuordnen.");
            UnitOfWork.ExecuteNonQuery("INSERT INTO KEYWORDLINKS (KEYWORDID, RECORDID, TABLEID) VALUES (@p0, @p1, @p2) ON CONFLICT DO NOTHING",
                aKeyword.ID, aRecordID, aTableID);
        }

        public void Bind(int aRecordID)
        {
            mBoundRecordID = aRecordID;
        }

        public void AddKeyword(int aKeywordID, AddressScope aScope)
        {
            AddKeywordToRecord(mBoundRecordID, new Keyword { ID = aKeywordID }, Schema.TableInfo.Addresses.ID);
        }

        public void RemoveKeyword(Keyword aKeyword, AddressScope aScope)
        {
            if (!CanDeleteKeyword) throw new UnauthorizedAccessException("Keine Berechtigung, Stichworte zu löschen.");
            UnitOfWork.ExecuteNonQuery("DELETE FROM KEYWORDLINKS WHERE KEYWORDID = @p0 AND RECORDID = @p1", aKeyword.ID, mBoundRecordID);
        }

        public void DoWholeCommit(CobraUnitOfWork aUnitOfWork)
        {
            aUnitOfWork.CommitChanges();
        }
    }
}
