using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model;
using Renraro.Model.ImporterCommon;
using Pims.Api;

namespace Renraro.ImporterCommon {
    /// <summary>
    /// Resolve binary operations: what files are added, overwritten or deleted in the binary store.
    /// </summary>
    public static class ImageUpdateResolver {
        /// <summary>
        /// ImportValueList is a list of ImportValues with items in their String properties must contain unique items.
        /// </summary>
        public static BinaryOperationContainer ResolveBinaryMultiValueOperations(ValueModifiedChecker valueModifiedChecker, ValueMultiple valueMultiple, List<ImportValue> importValueList, ZipBinaryContainer binaryContainer) {
            // Existing file names are compared regardless of language and case, so "A.png" and
            // "a.png" count as the same file.
            var existingValueSingles = valueMultiple.GetSinglesLanguageInvariant().ToList();
            var existingFileNamesDistinctList = new DistinctList<string>(existingValueSingles.Select(vs => vs.FileName), StringComparer.OrdinalIgnoreCase);
            // Blank import strings are dropped and cannot produce an operation.
            var importFileNamesDistinctList= new DistinctList<string>(importValueList.Where(pv => !string.IsNullOrEmpty(pv.String)).Select(pv => pv.String), StringComparer.OrdinalIgnoreCase);
            var binaryOperationContainer = new BinaryOperationContainer();

            // adds are imported files to not already existing files, overwrite are changed imported files to existing files, 
            foreach (var importFileName in importFileNamesDistinctList) {
                // The outcome depends on two tests. For a file already stored, the result is
                // Overwrite only if the zip contains it and it changed; otherwise None. For a new
                // name, the result is Add if the zip contains it; otherwise Missing.
                var operationKind = existingFileNamesDistinctList.Contains(importFileName)
                    ? (binaryContainer.DoesFileExists(importFileName) && isChanged(valueModifiedChecker, existingValueSingles, importFileName, binaryContainer)
                        ? OperationKind.Overwrite
                        : OperationKind.None)
                    : (binaryContainer.DoesFileExists(importFileName)
                        ? OperationKind.Add
                        : OperationKind.Missing);
                binaryOperationContainer.AddBinaryOperation(new BinaryOperation(importFileName, operationKind));
            }

            // deletes are those files that are deleted either because they have been deleted directly or become uptaken
            // by other binary operations. This calculation is done by copying the existing filenames list and removing all the files that
            // are imported in the previous step:
            var deleteFileNames = new DistinctList<string>(existingFileNamesDistinctList);
            // Example: existing {a, b}, imported {b, c} leaves {a} to delete, while b is checked
            // for overwrite and c is added.
            deleteFileNames.RemoveRange(importFileNamesDistinctList);
            binaryOperationContainer.AddBinaryOperations(deleteFileNames.Select(fn => new BinaryOperation(fn, OperationKind.Delete)));

            return binaryOperationContainer;
        }

        private static bool isChanged(ValueModifiedChecker valueModifiedChecker, List<ValueSingle> existingValueSingles, string fileName, ZipBinaryContainer binaryContainer) {
            var matches = existingValueSingles.Where(vs => string.Equals(vs.FileName, fileName, StringComparison.OrdinalIgnoreCase)).ToList();
            // If no stored single, or more than one, has the name, the file is treated as changed,
            // so an Overwrite is issued instead of comparing content.
            if (matches.Count() != 1) {
                return true;
            }
            var existingValueSingle = matches.Single();
            return valueModifiedChecker.IsModifiedBinaryValueSingle(existingValueSingle, binaryContainer.GetStream(fileName));
        }
    }
}
