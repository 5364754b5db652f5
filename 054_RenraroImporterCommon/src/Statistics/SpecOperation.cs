/*
 * Three kinds of spec change: insert, update and delete.
 */
using Pims.Dal.Stats;

namespace Renraro.ImporterCommon.Statistics
{
    public enum SpecOperation
    {
        Insert,
        Update,
        Delete
    }
}
