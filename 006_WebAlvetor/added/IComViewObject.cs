internal partial interface IComViewObject
{
}
