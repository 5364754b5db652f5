internal partial interface IImageEncoder
{
}
