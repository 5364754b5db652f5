using Pims.Api;
using Renraro.Model;
using System;
using System.Collections.Generic;
using System.Linq;
// ReSharper disable UnusedMethodReturnValue.Local

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// Works out, per image file name, whether the import adds, modifies, deletes or leaves a
    /// stored image unchanged.
    /// </summary>
    public static class ImageUpdateResolver
    {
        /// <summary>
        /// File names are compared case-insensitively throughout, so "A.jpg" and "a.jpg" count as
        /// one file.
        /// </summary>
        public static BinaryOperationContainer ResolveBinaryMultiValueOperations(ValueModifiedChecker valueModifiedChecker, ValueMultiple valueMultiple, List<Object> importValueList, BinaryContainer binaryContainer)
        {
            List<ValueSingle> existingValueSingles = valueMultiple.GetSinglesLanguageInvariant().ToList();
            DistinctList<string> existingFileNames = new DistinctList<string>(existingValueSingles.Select(vs => vs.FileName), StringComparer.OrdinalIgnoreCase);

            // Non-string and empty import values are ignored, so an empty cell asks for no file.
            DistinctList<string> newFileNames = new DistinctList<string>(importValueList.OfType<string>().Where(s => !string.IsNullOrEmpty(s)), StringComparer.OrdinalIgnoreCase);
            
            BinaryOperationContainer operationCollection = new BinaryOperationContainer();
            foreach (string nfn in newFileNames) // Consider all fileNames in the import as being either new or existing.
            {
                OperationKind operationKind;
                if (existingFileNames.Contains(nfn))
                {
                    // A known name counts as Modify only when the zip holds that file and its
                    // content differs; otherwise it is Nil.
                    operationKind = (binaryContainer.DoesFileExists(nfn) && isChanged(valueModifiedChecker, existingValueSingles, nfn, binaryContainer)) ? OperationKind.Modify : OperationKind.Nil; // Setting value for a file that exists in the importcontainer --> modified
                }
                else
                {
                    // A new name without a matching file in the zip is recorded as Path rather
                    // than Add.
                    operationKind = (binaryContainer.DoesFileExists(nfn)) ? OperationKind.Add : OperationKind.Path; // Setting value for new file exists in the importcontainer --> new
                }
                operationCollection.AddBinaryOperation(new BinaryOperation(nfn, operationKind));
            }

            // Stored names that are absent from the import become Delete, so an import replaces
            // the whole set of images.
            DistinctList<string> existingFileNamesMinusNew = new DistinctList<string>(existingFileNames); // File exists in Db but not in the import --> deleted
            existingFileNamesMinusNew.RemoveRange(newFileNames);
            operationCollection.AddBinaryOperations(existingFileNamesMinusNew.Select(fn => new BinaryOperation(fn, OperationKind.Delete)));

            return operationCollection;
        }
        
        /// <summary>
        /// Can only be called if existingValueSingles contains exactly one ValueSingle with fileName.
        /// </summary>
        private static bool isChanged(ValueModifiedChecker valueModifiedChecker, List<ValueSingle> existingValueSingles, string fileName, BinaryContainer binaryContainer)
        {
            // Anything other than exactly one match is treated as changed, which errs towards
            // modifying.
            List<ValueSingle> list = existingValueSingles.Where(vs => string.Equals(vs.FileName, fileName, StringComparison.OrdinalIgnoreCase)).ToList();
            if (list.Count() != 1)
            {
                return true;
            }
            ValueSingle existingValueSingle = list.Single();
            
            return valueModifiedChecker.IsModifiedBinaryValueSingle(existingValueSingle, binaryContainer.GetStream(fileName));
        }
    }
}
