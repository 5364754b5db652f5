internal partial interface IDrawCallback
{
}
