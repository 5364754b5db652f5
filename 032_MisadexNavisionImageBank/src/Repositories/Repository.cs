/*
 * Base for the repositories: each subclass names a configuration entry, and the matching LINQ to
 * SQL data context is created lazily on first query. Inline queries pass their {n} placeholders
 * straight through, while stored procedure calls are built as "exec [imgbnk].<name>" with named
 * parameters taken from an anonymous object's properties. Disposing releases the context only if
 * one was created.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;

using System.Data.Linq;
using log4net;

namespace Misadex.Navision.ImageBank.Repositories
{
    public abstract class Repository : IDisposable
    {
        private const string SpFormattingString = "exec [imgbnk].{0} {1}";

        private readonly Lazy<DataContext> _dataContext;


        protected abstract string ConnectionString { get; }


        protected Repository()
        {
            // Deferred loading is off, so related objects are not fetched on access after a query.
            _dataContext = new Lazy<DataContext>(() => new DataContext(ConnectionStringName()) { DeferredLoadingEnabled = false });
        }

        private string ConnectionStringName()
        {
            // The subclass property is the configuration key; a missing entry makes the indexer
            // return null, so this line throws when the context is first created.
            var name = ConfigurationManager.ConnectionStrings[ConnectionString].ConnectionString;
            return name;
        }

        private DataContext DataContext
        {
            get { return _dataContext.Value; }
        }


        protected IEnumerable<T> Query<T>(string queryName, object parameters)
        {
            string names;
            var p = ArrangeParamerters(parameters, out names);

            // ToList runs the procedure and buffers the rows before returning.
            return DataContext.ExecuteQuery<T>(string.Format(SpFormattingString, queryName, names), p.ToArray()).ToList();
        }

        protected IEnumerable<T> QueryInline<T>(string queryName, params object[] parameters)
        {
            return DataContext.ExecuteQuery<T>(queryName, parameters);
        }

        protected void Query(string queryName, object parameters)
        {
            string names;
            var p = ArrangeParamerters(parameters, out names);

            DataContext.ExecuteCommand(string.Format(SpFormattingString, queryName, names), p.ToArray());
        }

        protected void Query(string query, object[] parameters)
        {
            DataContext.ExecuteQuery<object>(query, parameters);
        }

        protected void Query(string queryName)
        {
            DataContext.ExecuteCommand(string.Format(SpFormattingString, queryName, string.Empty));
        }

        protected IEnumerable<T> Query<T>(string queryName)
        {
            return DataContext.ExecuteQuery<T>(string.Format(SpFormattingString, queryName, string.Empty));
        }


        protected static IEnumerable<object> ArrangeParamerters(object parameters, out string names)
        {
            var propertyList = parameters.GetType().GetProperties().ToList();
            // Each property maps to a "@Name = {index}" pair, e.g. new { imageId } gives "@imageId
            // = {0}".
            var arr = propertyList.Select(p => string.Format("@{0} = {{{1}}}", p.Name, propertyList.IndexOf(p)));
            names = string.Join(", ", arr.ToArray());

            // Values come from the same property list as the names, so each value's position
            // matches its placeholder index.
            return propertyList.Select(p => p.GetValue(parameters, null));
        }

        public void Dispose()
        {
            // Checking IsValueCreated first keeps Dispose from creating a context, and a
            // connection, only to dispose it.
            if (_dataContext.IsValueCreated && _dataContext.Value != null)
                _dataContext.Value.Dispose();
        }
    }
}
