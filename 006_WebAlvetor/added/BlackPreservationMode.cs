internal enum BlackPreservationMode
{

}
