internal enum FlushIntention
{

}
