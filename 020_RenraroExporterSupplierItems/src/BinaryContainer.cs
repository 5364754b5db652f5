/*
 * Collects the binary files an export refers to, one entry per binary Guid, and gives each a valid
 * file name that no other entry shares. Callers add entries, then call
 * FixBadFileNamesAndRemoveCollisions, which cleans every name and hands all entries to
 * FileCollisionContainer for numbering. Only after that do GetAllNewFileNames and GetNewFileName
 * answer; each throws if asked earlier. Enumeration yields the stored FileInformation objects,
 * whose NewFullFileName the fix step has set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Pims.Dal;

namespace Renraro.ExporterSupplierItems
{

    public class BinaryContainer : IEnumerable<FileInformation>
    {
        #region private fields

        /// <summary>
        /// Keyed by binary Guid. A Guid may appear only once, so if two cells reference the same
        /// binary, Add throws.
        /// </summary>
        private Dictionary<Guid, FileInformation> dictionary = new Dictionary<Guid, FileInformation>();
        /// <summary>
        /// Set by the fix step and never reset. Entries added afterwards have no new name until the
        /// fix step runs again.
        /// </summary>
        bool fixBadFileNamesAndRemoveCollisionsWasCalled;

        #endregion

        #region ctor
        #endregion

        #region public methods

        public void Add(FileInformation fileInformation)
        {
            if (dictionary.ContainsKey(fileInformation.Guid))
            {
                throw new Exception($"Same guid encountered twice!");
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

        /// <summary>
        /// Names must be cleaned before collision grouping. FileCollisionContainer groups by
        /// NewFullFileName, and that name stays unset until MakeFileNameValid runs.
        /// </summary>
        public void FixBadFileNamesAndRemoveCollisions()
        {
            foreach (var fileInformation in dictionary.Values)
            {
                fileInformation.MakeFileNameValid();
            }

            var fileCollisionContainer = new FileCollisionContainer();
            fileCollisionContainer.AddRange(dictionary.Values.AsEnumerable());
            fileCollisionContainer.MakeAllNewFileNamesUnique();
            fixBadFileNamesAndRemoveCollisionsWasCalled = true;
        }

        public List<string> GetAllNewFileNames()
        {
            testThatFixBadFileNamesAndRemoveCollisionsWasCalled();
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

        #endregion

        #region IEnumerable


        public IEnumerator<FileInformation> GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        #endregion
    }
}
