// Stand-in for the COM+ Admin type library: the catalog root; installing a component records the DLL under the application.
using System;
using System.IO;

namespace COMAdmin
{
    public class COMAdminCatalog
    {
        public object GetCollection(string bstrCollName)
        {
            return new COMAdminCatalogCollection(bstrCollName, "");
        }

        public void InstallComponent(string bstrApplIDOrName, string bstrDLL, string bstrTLB, string bstrPSDLL)
        {
            COMAdminCatalogObject application = null;
            foreach (COMAdminCatalogObject item in CatalogStore.Load("Applications", ""))
            {
                if ((string)item.Key == bstrApplIDOrName || (string)item.get_Value("Name") == bstrApplIDOrName)
                {
                    application = item;
                    break;
                }
            }
            if (application == null)
            {
                throw new InvalidOperationException(string.Format("Application '{0}' is not in the catalog.", bstrApplIDOrName));
            }
            if (!File.Exists(bstrDLL))
            {
                throw new FileNotFoundException("Component DLL not found.", bstrDLL);
            }

            var components = new COMAdminCatalogCollection("Components", (string)application.Key);
            components.Populate();
            var component = (COMAdminCatalogObject)components.Add();
            component.set_Value("Name", Path.GetFileName(bstrDLL));
            component.set_Value("DLL", Path.GetFullPath(bstrDLL));
            components.SaveChanges();
        }
    }
}
