// Stand-in for the Norrovia host API (namespace flavour, see README.md): 043 and 044 import the
// namespace Norrovia.Ecommerce.Common and use nothing from it.

namespace Norrovia.Ecommerce.Common
{
}
