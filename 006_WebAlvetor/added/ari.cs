// Restored for the build: missing from every copy. Document2.ClearErrors takes it and converts it to and from int
// (`(ari)(-1)` = all, `((int)m1)` appended to the clear-errors info key): an enum over int. No member names or values
// are shown by the code, so none are declared.
internal enum ari
{
}
