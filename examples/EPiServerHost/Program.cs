// Example host: does the EPiServer host's part for the ImageStoreNET plug-in, one command a run
// (the working directory holds the site: ImageStoreData, Mirroring, users.txt, roles.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.UI;
using PageBase = EPiServer.PageBase;
using DataFactory = ImageStoreNET.Classes.Data.DataFactory;
using EPiServer.Configuration;
using EPiServer.Core;
using EPiServer.Core.Transfer;
using EPiServer.DataAbstraction;
using EPiServer.Editor;
using EPiServer.Editor.Tools;
using EPiServer.Enterprise;
using EPiServer.PlugIn;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Util;
using QuasaRo.EPiServer5;
using QuasaRo.EPiServer5.Data;

namespace EPiServerHost
{
    public static class Program
    {
        private static readonly Assembly PlugIn = typeof(ConfigImpl).Assembly;

        public static int Main(string[] args)
        {
            // The store reads its configuration first: once a request context exists, mono reads
            // configuration as a web application's.
            log4net.Config.XmlConfigurator.Configure();
            DataFactory.Instance.ToString();
            VirtualFiles.Register("/Global/", Path.GetFullPath("Global"));
            switch (args[0])
            {
                case "seed": return Seed(args[1], args[2]);
                case "right": return Right(args[1], args[2] == "user", args[3]);
                case "media": return Media(args[1], args[2]);
                case "order": return Order(int.Parse(args[1]), args.Skip(2).Select(int.Parse).ToArray());
                case "job": return Job(args[1]);
                case "filelist": return FileList(int.Parse(args[1]));
                case "render": Console.WriteLine(HostedSite.Create<Renderer>().Render(args[1], args[2], args.Length > 3 && args[3] == "edit")); return 0;
                case "editor": return Editor(args[1], args[2], args[3] == "admin");
                case "export": return Export(args[1], args.Skip(2).ToArray());
                case "import": return Import(args[1]);
                case "cache": return Cache(args.Length > 1 ? args[1] : "127.0.0.1");
            }
            Console.Error.WriteLine("unknown command " + args[0]);
            return 2;
        }

        /// <summary>Adds a file to the store in the named album (created below the root when missing).</summary>
        private static int Seed(string file, string albumName)
        {
            DataFactory factory = DataFactory.Instance;
            Album album = factory.RootAlbum.ChildAlbums.FirstOrDefault(a => a.Name == albumName);
            if (album == null)
            {
                album = new Album(albumName, 0) { ParentAlbumId = factory.RootAlbum.Id, Description = "Seeded" };
                factory.UpdateAlbum(album);
            }
            string name = Guid.NewGuid().ToString("N") + Path.GetExtension(file);
            File.Copy(file, Path.Combine(factory.ImageFolder.FullName, name));
            int id = factory.ImportFileIntoDatabase(name, Path.GetFileName(file), DateTime.Now, album.Id);
            Console.WriteLine("file " + id);
            return 0;
        }

        private static int Right(string albumName, bool isUser, string name)
        {
            DataFactory.Instance.Update(store => store.Albums.First(a => a.Name == albumName).Rights.Add(new AlbumRight { Name = new SecurityImpl().UserPrefix() + name, IsUser = isUser, Rights = EffectiveAlbumRights.Read }));
            return 0;
        }

        /// <summary>Defines the embed markup for files of an extension (what the store's admin pages do).</summary>
        private static int Media(string extension, string markup)
        {
            DataFactory.Instance.Update(store => store.ComplexMediaDefinitions.Add(new ComplexMediaDefinition { Name = extension, MediaDefinition = markup }));
            return 0;
        }

        /// <summary>Places an order of the shopping part (what its pages do).</summary>
        private static int Order(int id, int[] fileIds)
        {
            ImageStoreNET.Scheduler.ShoppingOrder order = new ImageStoreNET.Scheduler.ShoppingOrder { Id = id, UserName = "buyer", Ordered = DateTime.Now };
            order.Items.AddRange(fileIds.Select(f => new ImageStoreNET.Scheduler.ShoppingOrderItem { FileId = f }));
            using (Stream stream = File.Create(Path.Combine(DataFactory.Instance.ShoppingOrderFolder.FullName, id + ".xml")))
                new System.Xml.Serialization.XmlSerializer(order.GetType()).Serialize(stream, order);
            return 0;
        }

        /// <summary>Runs the scheduled job with this display name, as the scheduler does.</summary>
        private static int Job(string displayName)
        {
            Type job = PlugIn.GetTypes().First(t => t.GetCustomAttribute<ScheduledPlugInAttribute>() != null && t.GetCustomAttribute<ScheduledPlugInAttribute>().DisplayName == displayName);
            Console.WriteLine(job.GetMethod("Execute", BindingFlags.Public | BindingFlags.Static).Invoke(null, null));
            return 0;
        }

        /// <summary>
        /// Puts the file in the image lists of two pages, deletes the second page, and runs the
        /// file-list job (the pages live as long as the run).
        /// </summary>
        private static int FileList(int fileId)
        {
            DataFactory factory = DataFactory.Instance;
            foreach (string name in new[] { "Kept", "Deleted" })
            {
                PageData page = new PageData { PageName = name };
                EPiServer.DataFactory.Instance.Save(page);
                int listId = 0;
                factory.UpdateImageList(page.PageLink.ID, -1, 1, ref listId, 3, 0, 1);
                factory.SetSelectedImages(listId, new[] { fileId });
                factory.SetImageListPageIDs(listId, page.PageLink.ID, page.WorkPageID);
                if (name == "Deleted")
                    EPiServer.DataFactory.Instance.Delete(page.PageLink);
            }
            Job("QuasaRo_FileListJob");
            foreach (UsedImage used in factory.Read(store => store.UsedImages.ToList()))
                Console.WriteLine("used " + used.ImageId + " " + used.SitePrefix + " " + used.PageIdentity + ": " + factory.IPage.GetParsedUsageInfo(used, false).Trim());
            return 0;
        }

        /// <summary>Creates the editor tools of a page whose properties are named in hiddenBy ("-" for none).</summary>
        private static int Editor(string editorId, string hiddenBy, bool admin)
        {
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("editor"), admin ? new[] { "Administrators" } : new[] { "WebEditors" });
            PageData pageData = new PageData(new PageReference(1)) { PageName = "Start" };
            if (hiddenBy != "-")
                foreach (string name in hiddenBy.Split(','))
                    pageData.Property.Add(new PropertyString { Name = name, Value = "true" });
            HtmlEditor editor = new HtmlEditor { ID = editorId, CurrentPage = pageData };
            editor.CreateTools(PlugIn.GetTypes().Concat(typeof(MeridiumEPiServerLinkEditor.MeridiumEPiServerLinkEditorPlugin).Assembly.GetTypes()));
            foreach (ToolBase tool in editor.Tools)
            {
                using (StringWriter html = new StringWriter())
                {
                    tool.RenderControl(new HtmlTextWriter(html));
                    Console.WriteLine("tool " + tool.GetType().Name + (tool.IsInitialized ? "" : " (not initialized)") + ": " + html);
                }
            }
            foreach (string script in editor.Menu.RenderScripts)
                Console.WriteLine("menu " + script);
            return 0;
        }

        /// <summary>Exports a page with the given properties (type=value) to a package, mirroring their images.</summary>
        private static int Export(string package, string[] properties)
        {
            Mirroring mirroring = new Mirroring();
            DataExporter.ExportProperty += mirroring.DataExporter_ExportPropertyEvent;
            PageData pageData = new PageData(new PageReference(1)) { PageName = "Start" };
            int n = 0;
            foreach (string property in properties)
            {
                int eq = property.IndexOf('=');
                pageData.Property.Add(Renderer.CreateProperty(property.Substring(0, eq), "Property" + n++, property.Substring(eq + 1)));
            }
            using (FileStream stream = File.Create(package))
            using (DataExporter exporter = new DataExporter(stream))
            {
                exporter.ExportPage(pageData);
                foreach (RawProperty raw in exporter.Properties)
                    Console.WriteLine("export " + raw.Name + " " + raw.Value);
                foreach (string file in exporter.FileTransfer.Files)
                    Console.WriteLine("transfer " + file);
            }
            return 0;
        }

        /// <summary>Imports a package's page, taking in the mirrored images.</summary>
        private static int Import(string package)
        {
            Mirroring mirroring = new Mirroring();
            DataImporter.ImportProperty += mirroring.DataImporter_ImportPropertyEvent;
            using (FileStream stream = File.Open(package, FileMode.Open, FileAccess.Read))
                foreach (RawProperty raw in new DataImporter(stream).Import())
                    Console.WriteLine("import " + raw.Name + " " + raw.Value);
            return 0;
        }

        /// <summary>
        /// Changes a category with a remote site listening for cache invalidation (a local stand-in
        /// of that site on 127.0.0.1, its URL naming the given host) and reports what the remote site
        /// removed from its cache.
        /// </summary>
        private static int Cache(string host)
        {
            using (RemoteSiteStandIn remote = new RemoteSiteStandIn(host))
            {
                RemoteSite.RemoteSites["remote"] = new RemoteSite { Name = "remote", Url = remote.Url, UserName = "sync", Password = "sync" };
                Settings.Instance.RemoteCacheListenerShortNames = new[] { "remote" };
                DataFactory.Instance.UpdateCategory(-1, "Cached");
                int id = DataFactory.Instance.Categories.First(c => c.Name == "Cached").Id;
                string removed = remote.WaitForRemove(TimeSpan.FromSeconds(20));
                Console.WriteLine("category " + id);
                Console.WriteLine("remote removed " + (removed ?? "nothing"));
                Console.WriteLine("sender verified " + new ConfigImpl().VerifyRemoteSender("127.0.0.1"));
            }
            return 0;
        }
    }
}
