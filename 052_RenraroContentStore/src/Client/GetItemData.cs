using System;
using System.Collections.Generic;

namespace Renraro.ContentStore
{
    public class GetItemData : ItemData
    {

    }
}
