using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class PointOfInterest
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
