internal partial interface ICallbackTable
{
}
