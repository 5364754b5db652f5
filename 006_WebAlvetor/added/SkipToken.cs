// The marker RenderCache puts in a skipped image request's result and tests on the reply.
internal struct SkipToken
{
}
