// Stand-in for the Leadtools kernel memory exports (not served): fill, copy and compare raw memory.
namespace Leadtools.Internal
{
    public static unsafe class LtSystemExports
    {
        public static void L_MemorySet(void* dest, int value, ulong count)
        {
            byte* d = (byte*)dest;
            for (ulong i = 0; i < count; i++)
                d[i] = (byte)value;
        }

        public static void L_MemoryCopy(void* dest, void* src, ulong count)
        {
            System.Buffer.MemoryCopy(src, dest, count, count);
        }

        public static int L_MemoryCompare(void* first, void* second, ulong count)
        {
            byte* a = (byte*)first;
            byte* b = (byte*)second;
            for (ulong i = 0; i < count; i++)
            {
                if (a[i] != b[i])
                    return a[i] < b[i] ? -1 : 1;
            }
            return 0;
        }
    }
}
