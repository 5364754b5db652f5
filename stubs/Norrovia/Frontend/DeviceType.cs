// Stand-in for the Norrovia host API: the kind of device a page is shown on.

namespace Norrovia.Frontend
{
    public enum DeviceType
    {
        Desktop,
        Tablet,
        Mobile
    }
}
