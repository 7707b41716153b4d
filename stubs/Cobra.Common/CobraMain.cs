// Stand-in for the CRM host (Cobra.Common): its service container, its unit of work on the CRM database and
// its main window, as the add-in reaches them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cobra.Common.Database;
using Cobra.Common.Database.Interfaces;
using Cobra.Common.Database.Schema;
using Cobra.Common.GridControls.Interfaces;
using Cobra.Common.UnitOfWorkManagement;
using Cobra.Common.UserManagement;
using DevExpress.Xpo;

namespace Cobra.Common
{
    public static class CobraMain
    {
        public static Container Container { get; } = new Container();
        public static UnitOfWorkProvider UnitOfWorkProvider { get; private set; }
        public static Form MainForm { get; set; }

        /// <summary>
        /// Connects the host to the CRM database and registers its services.
        /// </summary>
        public static void Init(string aConnectionString)
        {
            UnitOfWorkProvider = new UnitOfWorkProvider(new CobraUnitOfWork(aConnectionString));
            var schema = new DatabaseSchema(UnitOfWorkProvider.DefaultUnitOfWork);
            var grid = new GridController(UnitOfWorkProvider.DefaultUnitOfWork);
            var keywords = new KeywordManager();
            Container.Register<IDatabaseSchema>(() => schema);
            Container.Register<IGridController>(() => grid);
            Container.Register<IKeywordManager>(() => keywords);
            Container.Register<ICurrentViewData>(() => new CurrentViewData(grid));
            Container.Register<IRecordServiceProvider>(() => new RecordService(schema));
            Container.Register<IUserManagement>(() => new UserManagement.UserManagement());
        }
    }

    public class Container
    {
        private readonly Dictionary<Type, Func<object>> mFactories = new Dictionary<Type, Func<object>>();

        public void Register<T>(Func<T> aFactory)
        {
            mFactories[typeof(T)] = () => aFactory();
        }

        public T ResolveType<T>()
        {
            return (T)mFactories[typeof(T)]();
        }
    }

    public class UnitOfWorkProvider
    {
        public CobraUnitOfWork DefaultUnitOfWork { get; private set; }

        public UnitOfWorkProvider(CobraUnitOfWork aDefaultUnitOfWork)
        {
            DefaultUnitOfWork = aDefaultUnitOfWork;
        }
    }
}

namespace Cobra.Common.UnitOfWorkManagement
{
    public class CobraUnitOfWork : UnitOfWork
    {
        public CobraUnitOfWork(string aConnectionString) : base(aConnectionString)
        {
        }

        /// <summary>
        /// The objects of T's class for the IDs that the query's first column gives.
        /// </summary>
        public List<T> GetObjectsFromQuery<T>(string aSql) where T : XPBaseObject
        {
            return ExecuteQuery(aSql).ResultSet[0].Rows.Select(r => GetObjectByKey<T>(r.Values[0])).ToList();
        }
    }
}

namespace Cobra.Common.UserManagement
{
    public interface IUserManagement
    {
        User CurrentUser { get; }
    }

    public class User
    {
        public string Shortname { get; set; }
    }

    /// <summary>
    /// The host's sign-in is not rebuilt: the CRM user is the one who runs the host.
    /// </summary>
    public class UserManagement : IUserManagement
    {
        public User CurrentUser { get; } = new User { Shortname = Environment.UserName.ToUpperInvariant() };
    }
}
