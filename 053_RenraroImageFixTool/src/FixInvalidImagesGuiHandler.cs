/*
 * Runs a find-then-repair pass over invalid images, once for database-stored images and once for
 * cloud-stored ones, by wrapping one InvalidImageFixer with log messages and WinForms confirmation
 * dialogs. Each Run method logs a start and asks the fixer to find invalid images. It stops if the
 * search returns false or nothing is fixable, and otherwise asks the user before starting the fix.
 * The progress and completion callbacks handed to the fixer only write log lines. ShowReport reads
 * per-category counts from the same fixer instance, so its numbers reflect whichever Run calls
 * came before it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Pims;
using Pims.Api.ImportExportLogger;
using Pims.Dal;
using static Pims.Dal.InvalidImageFixer;

namespace Renraro.ImageFixTool
{
   public class FixInvalidImagesGuiHandler
   {
      private readonly SesInfo conn;
      private readonly ILogger logger;

      /// <summary>
      /// Created once in the constructor and shared by both runs and the report, so found and fixed
      /// image data builds up across calls on this handler.
      /// </summary>
      private readonly InvalidImageFixer imgFixer;

      public FixInvalidImagesGuiHandler(SesInfo conn, ILogger logger = null)
      {
         this.conn = conn;
         this.logger = logger;

         imgFixer = new InvalidImageFixer(conn);
      }

      /// <summary>
      /// Any exception from finding or fixing is caught and written to the log, not rethrown, so
      /// callers see no failure signal.
      /// </summary>
      public void RunDbImageFix()
      {
         try
         {
            log_ProcessingImageData(ImageLocation.DB);

            // A false result ends the run here with no message of its own; failures the fixer
            // reports through imgFindCompletionHandler are logged there.
            if (imgFixer.FindInvalidDbImages(operationProgressHandler, imgFindCompletionHandler) == false) return;

            if (imgFixer.GetDbFixableImageData().Count == 0)
            {
               showThereAreNoImagesToBeFixedMessage(ImageLocation.DB);
               return;
            }

            fixImages(ImageLocation.DB);
         }
         catch (Exception ex)
         {
            showImageFixToolErrorMessage(ImageLocation.DB, ex);
         }
      }

      public void RunCloudImageFix()
      {
         // When cloud storage is not set up, the run is skipped entirely, with no log line.
         if (conn.Cache.BinaryStorage.CloudStorageIsSetUp == false) return;

         try
         {
            log_ProcessingImageData(ImageLocation.Cloud);

            if (imgFixer.FindInvalidCloudImages(operationProgressHandler, imgFindCompletionHandler) == false) return;

            if (imgFixer.GetCloudFixableImageData().Count == 0)
            {
               showThereAreNoImagesToBeFixedMessage(ImageLocation.Cloud);
               return;
            }

            fixImages(ImageLocation.Cloud);
         }
         catch (Exception ex)
         {
            showImageFixToolErrorMessage(ImageLocation.Cloud, ex);
         }
      }

      public void ShowReport()
      {
         if (imgFixer == null) return;

         // Each count below is printed as a DB / Cloud pair from the same fixer state.
         logger?.LogMsg("Image processing results( DB / Cloud )");
         logCount("Not processed", ImageDataType.NotProcessed);
         logCount("Processing error", ImageDataType.Error);
         logCount("Unfixable empty", ImageDataType.UnfixableEmpty);
         logCount("Unfixable but loading", ImageDataType.UnfixableButLoading);
         logCount("Unfixable not loading", ImageDataType.UnfixableNotLoading);
         logCount("Fixable", ImageDataType.Fixable);
         logCount("Failed to fix", ImageDataType.FailedToFix);
         logCount("Fixed", ImageDataType.Fixed);

         var detailedReport = showReport("Do you want to open the detailed HTML report?");
         if (detailedReport == DialogResult.Yes)
         {
            generateAndShowHtmlDetailedReport();
         }
      }

      /// <summary>
      /// Example: 3 fixed database images and 0 cloud ones produce the line " - Fixed: 3 / 0".
      /// </summary>
      private void logCount(string countTypeName, ImageDataType dataType)
      {
         int dbCount = imgFixer.GetDbImageData(dataType).Count;
         int cloudCount = imgFixer.GetCloudImageData(dataType).Count;

         var message = string.Format(" - {0}: {1} / {2}", countTypeName, dbCount, cloudCount);
         logger?.LogMsg(message);
      }

      private void fixImages(ImageLocation imgLocation)
      {
         if (imgFixer == null) return;

         // For a location other than DB or Cloud, imgCount stays 0 and the method returns before
         // any dialog.
         int imgCount = 0;
         if (imgLocation == ImageLocation.DB)
         {
            imgCount = imgFixer.GetDbFixableImageData().Count;
         }
         else if (imgLocation == ImageLocation.Cloud)
         {
            imgCount = imgFixer.GetCloudFixableImageData().Count;
         }

         if (imgCount == 0) return;

         // Only an explicit Yes continues; No or closing the dialog leaves the found images
         // unfixed.
         var replyFix = showFoundXImagesInYToFixDoYouWantToContinueMessage(imgLocation, imgCount);
         if (replyFix != DialogResult.Yes) return;

         log_FixingImagesInX(imgLocation);

         if (imgLocation == ImageLocation.DB)
         {
            imgFixer.FixDbBasedImages(operationProgressHandler, dbAndCloudFixCompletionHandler);
         }
         else if (imgLocation == ImageLocation.Cloud)
         {
            imgFixer.FixCloudBasedImages(operationProgressHandler, dbAndCloudFixCompletionHandler);
         }
      }

      private DialogResult showFoundXImagesInYToFixDoYouWantToContinueMessage(ImageLocation imgLocation, int imgCount)
      {
         var msgCaption = string.Format("Images in {0}", imgLocation);
         var msgReportFoundXImagesInY = string.Format("Found {0} invalid images in {1}", imgCount, imgLocation);
         var msg = msgReportFoundXImagesInY + ".\r\n\r\nDo you want to repair these images?";

         // The found-count line is logged before the dialog, so it is recorded even when the user
         // declines.
         logger?.LogMsg(msgReportFoundXImagesInY);

         var replyFix = XtraMessageBox.Show(msg, msgCaption,
                                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
         return replyFix;
      }

      private void showImageFixToolErrorMessage(ImageLocation imgLocation, Exception ex)
      {
         // Only the exception message is logged; the stack trace and any inner exception are
         // dropped.
         var msg = string.Format("[ERROR] Invalid image repair tool failed while processing {0} images. Error: {1}", imgLocation, ex.Message);
         logger?.LogMsg(msg);
      }

      private void showThereAreNoImagesToBeFixedMessage(ImageLocation imgLocation)
      {
         var msg = string.Format("Where were found no images to be fixed in the {0}.", imgLocation);
         logger?.LogMsg(msg);
      }

      private void log_ProcessingImageData(ImageLocation imgLocation)
      {
         logger?.LogMsg(string.Format("Processing {0} image data...", imgLocation));
      }

      private void log_FixingImagesInX(ImageLocation imgLocation)
      {
         logger?.LogMsg(string.Format("Fixing images in {0}", imgLocation));
      }

      private void operationProgressHandler(ImageLocation imgLocation, string operationName, int processedCount, int total, float percent)
      {
         // Progress reports with zero processed items write no log line.
         if (processedCount > 0)
         {
            // Example: 40 of 200 processed at 20.0 percent logs "Status: 40/200 (20%)" after the
            // operation name and location.
            logger?.LogMsg(string.Format("  Operation '{0}' ({1}) Status: {2}/{3} ({4}%)", operationName, imgLocation, processedCount, total, percent));
         }
      }

      private void imgFindCompletionHandler(ImageLocation imgLocation, string operationName, bool isSuccess, string message)
      {
         // A failed search is only logged here; whether the run then stops depends on the bool
         // returned by the find call.
         if (isSuccess)
         {
            showImgFindSuccessStatus(imgLocation, operationName, message);
         }
         else
         {
            var msg = string.Format("[ERROR] Operation '{0}' ({1}) failed. Error: {2}", operationName, imgLocation, message);
            logger?.LogMsg(msg);
         }
      }

      private void dbAndCloudFixCompletionHandler(ImageLocation imgLocation, string operationName, bool isSuccess, string message)
      {
         if (isSuccess)
         {
            showDbAndCloudFixSuccessStatus(imgLocation, operationName, message);
         }
         else
         {
            showDbAndCloudFixFailureStatus(imgLocation, operationName, message);
         }
      }

      private void showImgFindSuccessStatus(ImageLocation imgLocation, string operationName, string message)
      {
         var msg = string.Format("Operation '{0}' ({1}) was completed", operationName, imgLocation);
         if (string.IsNullOrEmpty(message))
         {
            logger?.LogMsg(msg);
         }
         else
         {
            logger?.LogMsg(msg + ". " + message);
         }
      }

      private void showDbAndCloudFixSuccessStatus(ImageLocation imgLocation, string operationName, string message)
      {
         // Produces the same text as showImgFindSuccessStatus, with the fixer's message appended
         // after a period when one is given.
         var msg = string.IsNullOrEmpty(message)
            ? string.Format("Operation '{0}' ({1}) was completed", operationName, imgLocation)
            : string.Format("Operation '{0}' ({1}) was completed. {2}", operationName, imgLocation, message);

         logger?.LogMsg(msg);
      }

      private void showDbAndCloudFixFailureStatus(ImageLocation imgLocation, string operationName, string message)
      {
         var msg = string.Format("[ERROR] Operation '{0}' ({1}) failed. Error: {2}", operationName, imgLocation, message);
         logger?.LogMsg(msg);
      }

      private static DialogResult showReport(string message)
      {
         return XtraMessageBox.Show(message, "Report", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
      }

      private void generateAndShowHtmlDetailedReport()
      {
         var html = imgFixer.GetDetailedHtmlReport();

         DirectoryInfo renraroTmpDir = ImportExportDbLoggerBase.GetRenraroStandardTmpDirectory();
         // Creates the temp directory when it is missing, so that the write below does not fail on
         // a missing path.
         if (renraroTmpDir.Exists == false)
         {
            renraroTmpDir.Create();
         }
         
         // A new GUID name means each report goes to a new file, and earlier reports in the
         // directory are left in place.
         var htmlFileName = Guid.NewGuid().ToString() + ".html";
         var htmlFilePath = Path.Combine(renraroTmpDir.FullName, htmlFileName);

         logger?.LogMsg("Writing detailed report to: " + htmlFilePath);
         File.WriteAllText(htmlFilePath, html);

         logger?.LogMsg("Opening detailed report");
         Process.Start(htmlFilePath);
      }
   }
}
