internal partial interface IComBase
{
}
