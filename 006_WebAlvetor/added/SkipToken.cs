// Restored for the build: the marker RenderCache puts in a skipped image request's result (`args.Result =
// default(SkipToken)`: "The SkipToken tells HandleSetItem to ignore the reply") and tests on the reply (`args.State is
// SkipToken`). Only its type is used: an empty value type.
internal struct SkipToken
{
}
