// Stand-in for DevExpress.Xpo: sessions and units of work that run their SQL on PostgreSQL through Npgsql,
// and persistent objects that read and write one row of a table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using Npgsql;

namespace DevExpress.Xpo
{
    public class Session : IDisposable
    {
        internal readonly List<XPBaseObject> Tracked = new List<XPBaseObject>();

        public string ConnectionString { get; private set; }

        public Session(string aConnectionString)
        {
            ConnectionString = aConnectionString;
        }

        internal NpgsqlCommand CreateCommand(NpgsqlConnection aConnection, string aSql, object[] aParameters)
        {
            var cmd = new NpgsqlCommand(aSql, aConnection);
            for (int i = 0; i < aParameters.Length; i++)
                cmd.Parameters.AddWithValue("p" + i, aParameters[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>
        /// Runs a query; parameters are named @p0, @p1, ... in the SQL.
        /// </summary>
        public SelectedData ExecuteQuery(string aSql, params object[] aParameters)
        {
            return Query(aSql, aParameters, false);
        }

        /// <summary>
        /// ResultSet[0] holds one row per column (name, type), ResultSet[1] the data.
        /// </summary>
        public SelectedData ExecuteQueryWithMetadata(string aSql)
        {
            return Query(aSql, new object[0], true);
        }

        public int ExecuteNonQuery(string aSql, params object[] aParameters)
        {
            using (var con = new NpgsqlConnection(ConnectionString))
            {
                con.Open();
                using (var cmd = CreateCommand(con, aSql, aParameters))
                    return cmd.ExecuteNonQuery();
            }
        }

        private SelectedData Query(string aSql, object[] aParameters, bool aWithMetadata)
        {
            using (var con = new NpgsqlConnection(ConnectionString))
            {
                con.Open();
                using (var cmd = CreateCommand(con, aSql, aParameters))
                using (var reader = cmd.ExecuteReader())
                {
                    var meta = new List<SelectStatementResultRow>();
                    for (int i = 0; i < reader.FieldCount; i++)
                        meta.Add(new SelectStatementResultRow(new object[] { reader.GetName(i), reader.GetFieldType(i).Name }));
                    var rows = new List<SelectStatementResultRow>();
                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        rows.Add(new SelectStatementResultRow(values.Select(v => v is DBNull ? null : v).ToArray()));
                    }
                    var data = new SelectStatementResult(rows.ToArray());
                    return aWithMetadata
                        ? new SelectedData(new SelectStatementResult(meta.ToArray()), data)
                        : new SelectedData(data);
                }
            }
        }

        public NestedUnitOfWork BeginNestedUnitOfWork()
        {
            return new NestedUnitOfWork(this);
        }

        /// <summary>
        /// Reads the row with that ID from T's table; null when there is none.
        /// </summary>
        public T GetObjectByKey<T>(object aKey) where T : XPBaseObject
        {
            T obj = (T)Activator.CreateInstance(typeof(T), this);
            Tracked.Remove(obj);
            // Each call builds a new object and reads its row again, so two calls for one key give
            // two separate instances; XPO's own session keeps an identity map and hands back the
            // instance it has already loaded for that key.
            return LoadObjects(obj.ClassInfo, "ID = @p0", new[] { aKey }, s => obj).Cast<T>().FirstOrDefault();
        }

        internal IEnumerable<XPBaseObject> LoadObjects(XPClassInfo aClassInfo, string aWhere, object[] aParameters, Func<Session, XPBaseObject> aCreate)
        {
            SelectedData data = Query("SELECT * FROM " + aClassInfo.TableName + (aWhere == null ? "" : " WHERE " + aWhere), aParameters, true);
            foreach (SelectStatementResultRow row in data.ResultSet[1].Rows)
            {
                XPBaseObject obj = aCreate(this);
                Tracked.Remove(obj);
                for (int i = 0; i < row.Values.Length; i++)
                    obj.Values[(string)data.ResultSet[0].Rows[i].Values[0]] = row.Values[i];
                obj.IsNew = false;
                yield return obj;
            }
        }

        public XPClassInfo GetClassInfo(string anAssemblyName, string aClassName)
        {
            // The assembly name is ignored and the class name is taken as the table name, with no
            // check that such a class exists; XPO looks the class up in its metadata dictionary
            // instead.
            return new XPClassInfo(aClassName);
        }

        internal void Track(XPBaseObject anObject)
        {
            if (!Tracked.Contains(anObject)) Tracked.Add(anObject);
        }

        public virtual void Dispose()
        {
            Tracked.Clear();
        }
    }

    public class UnitOfWork : Session
    {
        public UnitOfWork(string aConnectionString) : base(aConnectionString)
        {
        }

        /// <summary>
        /// Writes every new and changed object in one transaction; a new row's ID is set on its object.
        /// </summary>
        public virtual void CommitChanges()
        {
            using (var con = new NpgsqlConnection(ConnectionString))
            {
                con.Open();
                using (var tx = con.BeginTransaction())
                {
                    foreach (XPBaseObject obj in Tracked)
                        obj.Write(con);
                    tx.Commit();
                }
            }
            Tracked.Clear();
        }
    }

    public class NestedUnitOfWork : UnitOfWork
    {
        private readonly Session mParent;

        internal NestedUnitOfWork(Session aParent) : base(aParent.ConnectionString)
        {
            mParent = aParent;
        }

        /// <summary>
        /// Hands its objects on to the parent session, which writes them when it commits.
        /// </summary>
        public override void CommitChanges()
        {
            foreach (XPBaseObject obj in Tracked)
            {
                obj.Session = mParent;
                mParent.Track(obj);
            }
            Tracked.Clear();
        }
    }

    /// <summary>
    /// One row of the table that its class info names; values are kept by column name, case-insensitively.
    /// </summary>
    public class XPBaseObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> mChanged = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal bool IsNew = true;

        public Session Session { get; internal set; }
        public XPClassInfo ClassInfo { get; private set; }

        public XPBaseObject(Session aSession, XPClassInfo aClassInfo)
        {
            Session = aSession;
            ClassInfo = aClassInfo;
            aSession.Track(this);
        }

        public object GetMemberValue(string aName)
        {
            object value;
            return Values.TryGetValue(aName, out value) ? value : null;
        }

        public void SetMemberValue(string aName, object aValue)
        {
            Values[aName] = aValue;
            mChanged.Add(aName);
            Session.Track(this);
        }

        public bool HasMember(string aName)
        {
            if (Values.ContainsKey(aName)) return true;
            return Session.ExecuteQuery("SELECT 1 FROM information_schema.columns WHERE table_name = lower(@p0) AND column_name = lower(@p1)", ClassInfo.TableName, aName).ResultSet[0].Rows.Length > 0;
        }

        /// <summary>
        /// Marks the object to be written by the session's next CommitChanges.
        /// </summary>
        public void Save()
        {
            Session.Track(this);
        }

        internal void Write(NpgsqlConnection aConnection)
        {
            string[] names = mChanged.ToArray();
            object[] values = names.Select(n => Values[n]).ToArray();
            string sql;
            if (IsNew)
                sql = names.Length == 0
                    ? "INSERT INTO " + ClassInfo.TableName + " DEFAULT VALUES RETURNING ID"
                    : "INSERT INTO " + ClassInfo.TableName + " (" + string.Join(", ", names) + ") VALUES ("
                      + string.Join(", ", names.Select((n, i) => "@p" + i)) + ") RETURNING ID";
            else if (names.Length == 0)
                return;
            else
            {
                sql = "UPDATE " + ClassInfo.TableName + " SET " + string.Join(", ", names.Select((n, i) => n + " = @p" + i))
                      + " WHERE ID = @p" + names.Length + " RETURNING ID";
                values = values.Concat(new[] { Values["ID"] }).ToArray();
            }
            using (var cmd = Session.CreateCommand(aConnection, sql, values))
                Values["ID"] = cmd.ExecuteScalar();
            IsNew = false;
            mChanged.Clear();
        }
    }

    /// <summary>
    /// The objects of a class whose row fits the criteria.
    /// </summary>
    public class XPCursor : IEnumerable
    {
        private readonly Session mSession;
        private readonly XPClassInfo mClassInfo;
        private readonly CriteriaOperator mCriteria;

        public XPCursor(Session aSession, XPClassInfo aClassInfo, CriteriaOperator aCriteria)
        {
            mSession = aSession;
            mClassInfo = aClassInfo;
            mCriteria = aCriteria;
        }

        public IEnumerator GetEnumerator()
        {
            // Only a BinaryOperator becomes SQL, and always as column = value; any other kind of
            // criteria loads every row of the table, whereas XPO's XPCursor applies the whole
            // criteria.
            var op = mCriteria as BinaryOperator;
            return mSession.LoadObjects(mClassInfo, op == null ? null : op.PropertyName + " = @p0",
                op == null ? new object[0] : new[] { op.Value }, mClassInfo.CreateObject).GetEnumerator();
        }
    }
}

namespace DevExpress.Xpo.Metadata
{
    public class XPClassInfo
    {
        private readonly Func<Session, XPClassInfo, XPBaseObject> mFactory;

        public string TableName { get; private set; }

        public XPClassInfo(string aTableName, Func<Session, XPClassInfo, XPBaseObject> aFactory = null)
        {
            TableName = aTableName;
            mFactory = aFactory ?? ((s, ci) => new XPBaseObject(s, ci));
        }

        public XPBaseObject CreateObject(Session aSession)
        {
            return mFactory(aSession, this);
        }
    }
}

namespace DevExpress.Xpo.DB
{
    public class SelectedData
    {
        public SelectStatementResult[] ResultSet { get; private set; }

        public SelectedData(params SelectStatementResult[] aResultSet)
        {
            ResultSet = aResultSet;
        }
    }

    public class SelectStatementResult
    {
        public SelectStatementResultRow[] Rows { get; private set; }

        public SelectStatementResult(SelectStatementResultRow[] aRows)
        {
            Rows = aRows;
        }
    }

    public class SelectStatementResultRow
    {
        public object[] Values { get; private set; }

        public SelectStatementResultRow(object[] aValues)
        {
            Values = aValues;
        }
    }
}

namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
    }

    public class BinaryOperator : CriteriaOperator
    {
        public string PropertyName { get; private set; }
        public object Value { get; private set; }

        public BinaryOperator(string aPropertyName, object aValue)
        {
            PropertyName = aPropertyName;
            Value = aValue;
        }
    }
}
