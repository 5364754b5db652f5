using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    /// <summary>The binary each binary cell of an import names (several cells may share one).</summary>
    public class BinaryCellStringContainer : IEnumerable<IBinaryCellString>, IDisposable
    {
        private readonly Dictionary<IBinaryCellString, IBinaryData> dictionary = new Dictionary<IBinaryCellString, IBinaryData>(new BinaryCellStringEqualityComparer());

        public void Add(IBinaryCellString cellString, IBinaryData binaryData) => dictionary.Add(cellString, binaryData);

        public bool ContainsKey(IBinaryCellString cellString) => dictionary.ContainsKey(cellString);

        public IBinaryData this[IBinaryCellString cellString] => dictionary[cellString];

        /// <summary>Each binary once.</summary>
        public List<IBinaryData> GetAllBinaryData() => dictionary.Values.Distinct().ToList();

        /// <summary>The binaries found among the stored ones (Binaries).</summary>
        public List<IBinaryData> GetBinaryDataListWhichOriginsFromBinaries() => GetAllBinaryData().Where(b => b.Origin == BinaryOrigin.InRenraro).ToList();

        /// <summary>The binaries uploaded for an import, now or in an earlier session.</summary>
        public List<IBinaryData> GetBinaryDataListWhichOriginsFromBinaryData() => GetAllBinaryData().Where(b => b.Origin == BinaryOrigin.UploadedBinary || b.Origin == BinaryOrigin.BinaryDataPreviousSessions).ToList();

        public IEnumerator<IBinaryCellString> GetEnumerator() => dictionary.Keys.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            foreach (IBinaryData binaryData in GetAllBinaryData())
                binaryData.Dispose();
        }
    }
}
