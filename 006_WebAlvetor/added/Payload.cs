internal enum Payload
{

}
