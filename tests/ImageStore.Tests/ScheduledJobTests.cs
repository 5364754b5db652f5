using System;
using System.IO;
using Xunit;

namespace ImageStore.Tests
{
    public class ScheduledJobTests
    {
        [Fact]
        public void CleanupJobRemovesOnlyExpiredTemporaryFiles()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                site.Seed();
                string userTemp = Directory.CreateDirectory(Path.Combine(site.Store, "Temp", "editor")).FullName;
                string old = Path.Combine(userTemp, "old.jpg"), fresh = Path.Combine(userTemp, "fresh.jpg");
                File.WriteAllText(old, "x");
                File.WriteAllText(fresh, "x");
                File.SetLastWriteTime(old, DateTime.Now.AddDays(-2));

                Assert.Contains("Removed 1 temporary files", site.Run("job", "QuasaRo_CleanupJob"));
                Assert.False(File.Exists(old));
                Assert.True(File.Exists(fresh));
            }
        }

        [Fact]
        public void FileListJobRecordsUsagesOnExistingPagesOnly()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                int file = site.Seed();
                string output = site.Run("filelist", file.ToString());
                Assert.Contains("Registered 1 image usages; skipped 1 image lists on deleted pages", output);
                Assert.Contains("used " + file + " EPi id=1&workid=1: Kept", output);
            }
        }

        [Fact]
        public void ShoppingJobDeliversOrderedFilesOnce()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                int file = site.Seed();
                site.Run("order", "7", file.ToString(), "999");

                Assert.Contains("Processed 1 orders (1 files), 0 failed", site.Run("job", "QuasaRo_ShoppingJob"));
                Assert.True(File.Exists(Path.Combine(site.Store, "ShoppingOrders", "7", file + "_photo.gif")));
                Assert.Contains("<Status>Processed</Status>", File.ReadAllText(Path.Combine(site.Store, "ShoppingOrders", "7.xml")));
                Assert.Contains("Processed 0 orders", site.Run("job", "QuasaRo_ShoppingJob"));
            }
        }

        [Fact]
        public void UserAndGroupSynchronizationRemovesRightsOfRemovedUsersAndGroups()
        {
            using (EPiServerSite site = new EPiServerSite())
            {
                site.Seed();
                site.Run("right", "Products", "user", "alice");
                site.Run("right", "Products", "user", "bob");
                site.Run("right", "Products", "group", "Editors");
                site.Run("right", "Products", "group", "Gone");
                File.WriteAllText(Path.Combine(site.Folder, "users.txt"), "alice\n");
                File.WriteAllText(Path.Combine(site.Folder, "roles.txt"), "Editors\n");

                Assert.Contains("Removed 2 album rights of 2 removed users and groups", site.Run("job", "QuasaRo_UserGroupSynchronization"));
                string store = File.ReadAllText(Path.Combine(site.Store, "imagestore.xml"));
                Assert.Contains(@"EPi\alice", store);
                Assert.Contains(@"EPi\Editors", store);
                Assert.DoesNotContain(@"EPi\bob", store);
            }
        }
    }
}
