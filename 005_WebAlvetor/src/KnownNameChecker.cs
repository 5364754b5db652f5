internal sealed partial class KnownNameChecker : CheckerBase {
}
