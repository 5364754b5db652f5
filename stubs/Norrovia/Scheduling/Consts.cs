// Stand-in for the Norrovia host API: the scheduler's date bounds.
using System;

namespace Norrovia.Scheduling
{
    public static class Consts
    {
        public static readonly DateTime MinDate = new DateTime(1900, 1, 1);

        public static readonly DateTime MaxDate = new DateTime(2999, 12, 31);
    }
}
