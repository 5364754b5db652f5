internal partial interface IAtomAccessor
{
}
