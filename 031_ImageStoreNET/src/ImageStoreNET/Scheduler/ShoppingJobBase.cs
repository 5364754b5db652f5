using System;
using System.IO;
using System.Xml.Serialization;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Handlers;
using ImageStoreNET.Classes.Util;
using log4net;

namespace ImageStoreNET.Scheduler
{
    /// <summary>
    /// Processes the open orders of the shopping part: the ordered files are copied, in their
    /// ordered format, into the order's folder ({id} beside {id}.xml) and the order is marked
    /// processed, or failed when none of its files exists.
    /// </summary>
    public static class ShoppingJobBase
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ShoppingJobBase));

        public static string Execute()
        {
            DirectoryInfo orders = DataFactory.Instance.ShoppingOrderFolder;
            XmlSerializer serializer = new XmlSerializer(typeof(ShoppingOrder));
            int processed = 0, failed = 0, files = 0;

            foreach (FileInfo orderFile in orders.GetFiles("*.xml"))
            {
                ShoppingOrder order;
                using (Stream stream = orderFile.OpenRead())
                    order = (ShoppingOrder)serializer.Deserialize(stream);
                if (order.Status != ShoppingOrderStatus.Open)
                    continue;

                DirectoryInfo target = orders.CreateSubdirectory(order.Id.ToString());
                int copied = 0;
                foreach (ShoppingOrderItem item in order.Items)
                {
                    UrlBuilder url = UrlBuilder.Create();
                    url.Id = item.FileId;
                    url.ConversionFormatId = item.ConversionFormatId;
                    ImageHandlerResult image = ImageHandler.ParseUrlAndGetImage(url.ToString());
                    if (image.File == null || !image.File.Exists)
                    {
                        Log.Warn("Order " + order.Id + ": file " + item.FileId + " does not exist");
                        continue;
                    }
                    image.File.CopyTo(Path.Combine(target.FullName, item.FileId + "_" + image.DataObject.OriginalFilename), true);
                    copied++;
                }

                order.Status = copied > 0 ? ShoppingOrderStatus.Processed : ShoppingOrderStatus.Failed;
                order.Message = copied + " of " + order.Items.Count + " files delivered";
                using (Stream stream = orderFile.Open(FileMode.Create))
                    serializer.Serialize(stream, order);
                if (copied > 0) processed++; else failed++;
                files += copied;
            }

            return string.Format("Processed {0} orders ({1} files), {2} failed", processed, files, failed);
        }
    }
}
