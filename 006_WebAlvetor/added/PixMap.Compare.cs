// Restored for the build: three PixMap queries DocumentOptimizer uses (030 ImageOptimizer's twin statements call them
// han/haq/aejl; no copy defines them).
// - abow(limit): the image's hash key for grouping merge candidates (`hash[key]` lists, SortedDictionary<int, ...>) =
//   the object's native hash (NThing_get_Hash, NativeThingHandle.GetHash, the one hash of an object). The limit is not
//   passed: the hash only groups candidates ("the full comparison decides") and the caller normalizes the image's
//   dictionary itself before hashing, so the key needs no comparison setting.
// - isb(tolerance) (TryConvertToGray: convert an RGB image to gray when the test passes): the image handle's
//   tolerance query. Judgement: ImageHandle.IsBelow(value) (key 095), because the caller's tolerance is on the same
//   1/65535 scale that query uses (`grayAllowed = ruz() > 1.0 / 65535`) and a passing test means the colour deviation is
//   within the tolerance; alternative: IsAbove (key 096, the same scaling).
internal sealed partial class PixMap
{
    internal int abow(int limit)
    {
        int hash = this.NativeHandle.GetHash();
        GC.KeepAlive(this);
        return hash;
    }

    internal bool isb(double tolerance)
    {
        bool result = this.CreateImageHandle().IsBelow(tolerance);
        GC.KeepAlive(this);
        return result;
    }
}
