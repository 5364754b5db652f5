using System;
using System.Linq;
using Misadex.Navision.ImageBank;
using Misadex.Navision.ImageBank.Model;
using Misadex.Navision.ImageBank.Repositories;
using Xunit;

namespace ImageStore.Tests
{
    public class ImageBankRepositoryTests : IClassFixture<ImageBankDatabase>
    {
        private readonly ImageBankDatabase _db;

        public ImageBankRepositoryTests(ImageBankDatabase db)
        {
            _db = db;
        }

        private static DbImage NewImage(string type)
        {
            return new DbImage { ImageId = Guid.NewGuid(), NavImageData = new byte[] { 1, 2, 3 }, Width = 640, Height = 480,
                Description = "front", Filename = "item.jpg", ImageFormatText = "JPEG", ImageTypeCode = type,
                Uploaded = new DateTime(2026, 1, 2, 3, 4, 5), ProtectionLevel = ImageProtectionLevel.Protected };
        }

        [Fact]
        public void ImageIsSavedReadBackAndDeleted()
        {
            var image = NewImage("MAIN");
            using (var repository = new DbImageRepository())
            {
                repository.Save(image);
                image.Description = "back";
                repository.Save(image);
                var read = repository[image.ImageId];
                Assert.Equal("back", read.Description);
                Assert.Equal(ImageProtectionLevel.Protected, read.ProtectionLevel);
                Assert.Equal(new byte[] { 1, 2, 3 }, read.NavImageData);
                repository.Delete(image.ImageId);
                Assert.Null(repository[image.ImageId]);
            }
        }

        [Fact]
        public void ImageTypesAreReadByCodeAndAll()
        {
            _db.Execute("insert into \"Image Type\" values (@p0, @p1) on conflict do nothing", "THUMB", "Thumbnail");
            using (var repository = new DbImageTypeRepository())
            {
                Assert.Equal("Thumbnail", repository["THUMB"].Description);
                Assert.Contains(repository.All(), t => t.Code == "THUMB");
                Assert.Null(repository["NONE"]);
            }
        }

        [Fact]
        public void RelationsOfAnItemGiveItsImagesAndTypes()
        {
            _db.Execute("insert into \"Image Type\" values (@p0, @p1) on conflict do nothing", "MAIN", "Main picture");
            var image = NewImage("MAIN");
            var itemId = "ITEM-" + image.ImageId.ToString("N").Substring(0, 8);
            using (var images = new DbImageRepository())
                images.Save(image);
            _db.Execute("insert into \"Company$Image Relation\" values (@p0, @p1, @p2)", (int)ImageTableRelation.Item, itemId, image.ImageId);
            _db.Execute("insert into \"Company$Image Relation\" values (@p0, @p1, @p2)", (int)ImageTableRelation.Customer, itemId, Guid.NewGuid());

            using (var relations = new DbImageRelationRepository("Company"))
            {
                var loaded = relations.LoadForItem(itemId);
                Assert.Equal(image.ImageId, Assert.Single(loaded).ImageId);
                Assert.Equal("MAIN", Assert.Single(relations.LoadTypesForItem(itemId)).Code);
                Assert.Equal(image.ImageId, Assert.Single(relations.LoadImagesForItem(itemId, "MAIN").ToList()).ImageId);
                Assert.Empty(relations.LoadImagesForItem(itemId, "THUMB").ToList());
            }
            Assert.Throws<ArgumentNullException>(() => new DbImageRelationRepository(" "));
        }

        [Fact]
        public void OriginalIsSavedReadBackAndDeleted()
        {
            var original = new DbOriginalImage { ImageId = Guid.NewGuid(), ImageTypeFormat = "TIFF", ImageData = new byte[] { 9, 8 }, Inserted = DateTime.Now };
            using (var repository = new DbOriginalImageRepository())
            {
                repository.Save(original);
                Assert.Equal(new byte[] { 9, 8 }, repository[original.ImageId].ImageData);
                repository.Delete(original.ImageId);
                Assert.Null(repository[original.ImageId]);
            }
        }
    }
}
