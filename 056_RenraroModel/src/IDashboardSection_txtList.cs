/*
 * A collection of section texts that can add entries, clone, clone for another section id, or
 * copy.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboardSection_txtList : IEnumerable<DashboardSection_txt>
    {
        void Add(DashboardSection_txt text);

        DashboardSection_txtList Clone();

        DashboardSection_txtList CloneForSectionId(int id);

        DashboardSection_txtList Copy();
    }
}
