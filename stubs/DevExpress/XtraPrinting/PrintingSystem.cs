// Stand-in for DevExpress XtraPrinting: a document of printed pages.
namespace DevExpress.XtraPrinting
{
    public class PrintingSystem
    {
    }
}
