/*
 * Collects file descriptions keyed by Guid, then fixes their file names and makes them unique
 * before the new names are read. FixBadFileNamesAndRemoveCollisions must run first. It makes each
 * name valid, then groups the entries by new full name, ignoring case, in a
 * FileCollisionContainer, which numbers the duplicates. Until it has run, both name getters throw.
 * FileCollisionContainer is a one-shot helper that exists only during that step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Renraro.Lib.Utility;
using Renraro.ExporterCommon;

namespace Renraro.ExporterSupplierItems
{
    public class BinaryContainer : IEnumerable<FileInformation>
    {
        private Dictionary<Guid, FileInformation> dictionary = new Dictionary<Guid, FileInformation>();
        private bool fixBadFileNamesAndRemoveCollisionsWasCalled = false;

        public void Add(FileInformation fileInformation)
        {
            // A repeated Guid throws; when this is reached through AddRange, the entries before
            // the duplicate stay added.
            if (dictionary.ContainsKey(fileInformation.Guid))
            {
                throw new Exception("Same guid encountered twice!");
            }
            dictionary.Add(fileInformation.Guid, fileInformation);
        }

        public void AddRange(List<FileInformation> fileInformations)
        {
            foreach (var fileInformation in fileInformations)
            {
                Add(fileInformation);
            }
        }

        public void FixBadFileNamesAndRemoveCollisions()
        {
            foreach (var fileInformation in dictionary.Values)
            {
                fileInformation.MakeFileNameValid();
            }
            // Remove collisions
            var fileCollisionContainer = new FileCollisionContainer();
            // Grouping happens after the names are made valid, so two names that become equal only
            // once cleaned still collide.
            fileCollisionContainer.AddRange(dictionary.Values.AsEnumerable());
            fileCollisionContainer.MakeAllNewFileNamesUnique();
            // The flag is set only after both steps finish, so an exception during renaming leaves
            // the getters locked.
            fixBadFileNamesAndRemoveCollisionsWasCalled = true;
        }

        public List<string> GetAllNewFileNames()
        {
            testThatFixBadFileNamesAndRemoveCollisionsWasCalled();

            // Order follows the dictionary's enumeration of values, which is not a documented
            // order.
            return dictionary.Values.Select(fi => fi.NewFullFileName).ToList();
        }

        public string GetNewFileName(Guid guid)
        {
            testThatFixBadFileNamesAndRemoveCollisionsWasCalled();

            if (!dictionary.ContainsKey(guid))
            {
                throw new Exception($"Guid {guid} was not found in {nameof(BinaryContainer)}!");
            }
            return dictionary[guid].NewFullFileName;
        }

        private void testThatFixBadFileNamesAndRemoveCollisionsWasCalled()
        {
            if (!fixBadFileNamesAndRemoveCollisionsWasCalled)
            {
                throw new Exception("Please call method FixBadFileNamesAndRemoveCollisions before getting new FileNames");
            }
        }

        /* IEnumerable<FileInformation> */
        public IEnumerator<FileInformation> GetEnumerator() => 
            dictionary.Values.GetEnumerator();
 
    IEnumerator IEnumerable.GetEnumerator() => 
            dictionary.Values.GetEnumerator();
    }

    public class FileCollisionContainer
    {
        /* Fields */
        private Dictionary<string, List<FileInformation>> dictionary = 
                new Dictionary<string, List<FileInformation>>(StringComparer.OrdinalIgnoreCase);

        /* Methods */
        public void Add(FileInformation fileNameInformation)
        {
            // Grouped by NewFullFileName as it stands when added; because the comparer is
            // OrdinalIgnoreCase, "Report.PDF" and "report.pdf" share one list.
            if (!dictionary.ContainsKey(fileNameInformation.NewFullFileName))
            {
                dictionary.Add(fileNameInformation.NewFullFileName, new List<FileInformation>());
            }
            dictionary[fileNameInformation.NewFullFileName].Add(fileNameInformation);
        }

        public void AddRange(IEnumerable<FileInformation> fileInformations)
        {
            foreach (var fileNameInformation in fileInformations)
            {
                Add(fileNameInformation);
            }
        }

        /// <summary>
        /// In a group of three entries the first keeps its name and the second and third get 2 and
        /// 3; groups of one are left alone. How the number is written into the name is decided by
        /// PostFixNewFileNameWithNumber.
        /// </summary>
        public void MakeAllNewFileNamesUnique()
        {
            foreach (var listOfFileInformation in dictionary.Values)
            {
                // Only do if at least two entries
                if (listOfFileInformation.Count > 1)
                {
                    // No postfix on first
                    var postFixNumber = 2; // Start by 2
                    foreach (var fileInformation in listOfFileInformation.Skip(1))
                    {
                        fileInformation.PostFixNewFileNameWithNumber(postFixNumber++);
                    }
                }
            }
        }
    }
}
