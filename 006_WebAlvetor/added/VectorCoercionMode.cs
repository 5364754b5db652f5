internal enum VectorCoercionMode
{

}
