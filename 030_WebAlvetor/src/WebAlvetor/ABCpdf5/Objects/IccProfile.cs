namespace WebAlvetor.ABCpdf5.Objects
{
}
