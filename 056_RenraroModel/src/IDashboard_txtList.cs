/*
 * An enumerable list of dashboard texts; unlike the widget text list, Copy returns the interface
 * type.
 */
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface IDashboard_txtList : IEnumerable<IDashboard_txt>
    {
        void Add(IDashboard_txt text);
        IDashboard_txtList Copy();
        void Remove(IDashboard_txt text);
    }
}
