/*
 * Builds one instance of a repository index as a scheduled task, and supplies the choices for its
 * drop-down settings. Run splits the stored "repository.index" value, loads that index, and then
 * builds either the secondary build or the primary build. The secondary build is chosen only when
 * the current time falls in a window that opens at TimeToBuildSecondary and lasts the task's
 * Minute value. GetOptions feeds the editors: it lists Index items across all repositories, and
 * then lists the builds of whichever index is currently selected. Any exception is logged and
 * makes Run return false.
 */
using System;
using System.Collections;
using System.Linq;
using Norrovia.Extensibility.AddIns;
using Norrovia.Extensibility.Editors;
using Norrovia.Indexing;
using Norrovia.Indexing.Repositories;
using Norrovia.Logging;
using Norrovia.Extensibility;

namespace Norrovia.Scheduling.Providers.RepositoryAddIn
{
    [AddInName("RepositoryAddIn")]
    [AddInLabel("Build repository index")]
    [AddInDescription("Repository scheduled task provider")]
    [AddInIgnore(false)]
    public class RepositoryAddIn : BaseScheduledTaskAddIn, IDropDownOptions
    {
        /// <summary>
        /// The stored value is the key produced by GetIndexes: the repository name, a dot, then the
        /// index item name.
        /// </summary>
        [AddInLabel("Index")]
        [AddInParameter("RepositoryIndex"), AddInParameterEditor(typeof(GroupedDropDownParameterEditor), "SortBy=group,value;refreshParameters=true;")]
        public string RepositoryIndex { get; set; }

        [AddInLabel("Build")]
        [AddInParameter("PrimaryBuild"), AddInParameterEditor(typeof(DropDownParameterEditor), "")]
        public string PrimaryBuild { get; set; }

        [AddInLabel("Secondary build")]
        [AddInParameter("SecondaryBuild"), AddInParameterEditor(typeof(DropDownParameterEditor), "")]
        public string SecondaryBuild { get; set; }

        /// <summary>
        /// Run reads this as hour:minute; without a colon after the first character, both parts
        /// become zero.
        /// </summary>
        [AddInLabel("Time to build secondary")]
        [AddInParameter("TimeToBuildSecondary"), AddInParameterEditor(typeof(TextParameterEditor), "type=time;required")]
        public string TimeToBuildSecondary { get; set; } = "00:00";

        public override bool Run()
        {
            var success = true;
            try
            {
                if (!string.IsNullOrEmpty(RepositoryIndex))
                {
                    var service = ServiceLocator.Current.GetInstance<IIndexService>();
                    // The split is at the first dot, so "Main.Products.index" gives repository
                    // "Main" and index "Products.index"; a value with no dot makes Substring
                    // throw, which the catch below handles.
                    var repository = RepositoryIndex.Substring(0, RepositoryIndex.IndexOf('.'));
                    var indexName = RepositoryIndex.Substring(RepositoryIndex.IndexOf('.') + 1);

                    service.LoadIndex(repository, indexName);

                    var alreadyBuildSecondary = false;
                    if (!string.IsNullOrEmpty(SecondaryBuild))
                    {
                        var task = Task.GetTaskByName(ScheduledTaskName);
                        // A Minute of zero or less skips the secondary window, leaving only the
                        // primary build.
                        if (task.Minute > 0)
                        {
                            var split = TimeToBuildSecondary.IndexOf(':');
                            var hour = split > 0 ? Convert.ToInt32(TimeToBuildSecondary.Substring(0, split)) : 0;
                            var minute = split > 0 ? Convert.ToInt32(TimeToBuildSecondary.Substring(split + 1)) : 0;
                            var now = DateTime.Now;
                            var time = now.Date.AddHours(hour).AddMinutes(minute);
                            // For example, with "02:30" and a Minute of 60, runs from 02:30 up to
                            // but not including 03:30 build the secondary build, while a run at
                            // 03:30 builds the primary one.
                            if (now >= time && now < time.AddMinutes(task.Minute))
                            {
                                IndexHelper.BuildIndexInstances(repository, indexName, SecondaryBuild);
                                alreadyBuildSecondary = true;
                            }
                        }
                    }
                    // The primary build is skipped when the secondary one already ran, so each Run
                    // builds at most one.
                    if (!string.IsNullOrEmpty(PrimaryBuild) && !alreadyBuildSecondary)
                        IndexHelper.BuildIndexInstances(repository, indexName, PrimaryBuild);
                }
            }
            catch (Exception ex)
            {
                // Failures are written to two loggers and reported only through the false return,
                // not rethrown.
                LogManager.Current.GetLogger("ScheduledTasks").Error($"Scheduled task failed on build index: {RepositoryIndex} with the message: {ex.Message}.", ex);
                LogManager.System.GetLogger("Provider", GetType().FullName).Error("Scheduled task failed on build index: " + RepositoryIndex, ex);
                success = false;
            }

            return success;
        }

        public Hashtable GetOptions(string name)
        {
            switch (name)
            {
                case "RepositoryIndex":
                    return GetIndexes();
                case "PrimaryBuild":
                    return GetBuilds(RepositoryIndex);
                // Both build drop-downs list the same builds, taken from the currently selected
                // index.
                case "SecondaryBuild":
                    return GetBuilds(RepositoryIndex);
                default:
                    return null;
            }
        }

        private static Hashtable GetIndexes()
        {
            var list = new Hashtable();
            var repositoryService = ServiceLocator.Current.GetInstance<IRepositoryService>();
            foreach (var repo in repositoryService.GetRepositories())
            {
                foreach (var item in repositoryService.GetRepositoryItems(repo).Where(i => i.TypeName.Equals("Index", StringComparison.OrdinalIgnoreCase)))
                {
                    // The label drops the text from the item name's last dot onward, so
                    // "Products.index" shows as "Products" and is grouped under its repository.
                    list.Add(repo + "." + item.Name, new GroupedDropDownParameterEditor.DropDownItem(item.Name.Substring(0, item.Name.LastIndexOf('.')), repo, repo + "." + item.Name));
                }
            }
            return list;
        }

        private static Hashtable GetBuilds(string fullIndexName)
        {
            var list = new Hashtable();
            // With no index selected, an empty table is returned, so the build lists stay empty
            // until an index is chosen.
            if (!string.IsNullOrEmpty(fullIndexName))
            {
                var service = ServiceLocator.Current.GetInstance<IIndexService>();
                var repository = fullIndexName.Substring(0, fullIndexName.IndexOf('.'));
                var index = fullIndexName.Substring(fullIndexName.IndexOf('.') + 1);

                var indexInfo = service.LoadIndex(repository, index);

                foreach (string build in indexInfo.Builds.Keys)
                {
                    list.Add(build, build);
                }
            }

            return list;
        }
    }
}
