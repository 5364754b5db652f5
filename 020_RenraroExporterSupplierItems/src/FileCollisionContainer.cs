/*
 * Groups files by their new name, ignoring case, and renumbers every file after the first in each
 * group so that names within a group differ. Names must already be set when files are added,
 * because the grouping key is read at Add time and a null name throws when used as a dictionary
 * key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pims.Dal;

namespace Renraro.ExporterSupplierItems
{

    public class FileCollisionContainer
    {
        private Dictionary<string, List<FileInformation>> dictionary = new Dictionary<string, List<FileInformation>>(StringComparer.OrdinalIgnoreCase);

        public void Add(FileInformation fileNameInformation)
        {
            if (!dictionary.ContainsKey(fileNameInformation.NewFullFileName))
            {
                dictionary.Add(fileNameInformation.NewFullFileName, new List<FileInformation>());
            }

            dictionary[fileNameInformation.NewFullFileName].Add(fileNameInformation);
        }

        public void AddRange(IEnumerable<FileInformation> fileInformations)
        {
            foreach (var fileInformation in fileInformations)
            {
                Add(fileInformation);
            }
        }

        public void MakeAllNewFileNamesUnique()
        {
            foreach (var fileInformations in dictionary.Values)
            {
                if (fileInformations.Count > 1)
                {
                    // The first file keeps its name and later ones get 2, 3 and so on. For
                    // example, three files named a.png leave the first unchanged and number the
                    // others 2 and 3.
                    var no = 2;
                    foreach (var fileInformation in fileInformations.Skip(1))
                    {
                        fileInformation.PostFixNewFileNameWithNumber(no++);
                    }
                }
            }
        }
    }
}
