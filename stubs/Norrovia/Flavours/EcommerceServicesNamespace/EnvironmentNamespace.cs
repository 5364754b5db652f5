// Stand-in for the Norrovia host API (namespace flavour, see ../README.md): 042 imports the
// namespace Norrovia.Environment and uses nothing from it.

namespace Norrovia.Environment
{
}
