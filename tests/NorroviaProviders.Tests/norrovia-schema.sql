-- Tables of the Norrovia host database that the provider tests read (PostgreSQL; names fold to lower case).
DROP TABLE IF EXISTS AccessUser, AccessUserAddress, AccessUserCard, AccessUserSecondaryRelation, DataProcessingConsent,
  AccessUserExternalLogin, ExternalLoginProvider, Comment, EcomOrders, EcomOrderLines, EcomCustomerFavoriteLists,
  EcomCustomerFavoriteProducts, FormSubmit, FormSubmitData, ForumMessage, Statv2Session, EcomProducts;
CREATE TABLE AccessUser (AccessUserID int PRIMARY KEY, AccessUserUserName text, AccessUserEmail text, AccessUserAge smallint);
CREATE TABLE AccessUserAddress (AccessUserAddressID int PRIMARY KEY, AccessUserAddressUserID int, AccessUserAddressCity text);
CREATE TABLE AccessUserCard (AccessUserCardId int PRIMARY KEY, AccessUserCardUserID int, AccessUserCardName text, AccessUserCardType text, AccessUserCardIdentifier text, AccessUserCardIsDefault boolean);
CREATE TABLE AccessUserSecondaryRelation (AccessUserSecondaryRelationAutoId int PRIMARY KEY, AccessUserSecondaryRelationUserId int, AccessUserSecondaryRelationSecondaryUserId int);
CREATE TABLE DataProcessingConsent (ConsentSubjectId int, ConsentSubjectType text);
CREATE TABLE ExternalLoginProvider (ProviderID int PRIMARY KEY, ProviderName text, ProviderType text);
CREATE TABLE AccessUserExternalLogin (Id int PRIMARY KEY, UserId int, ProviderID int, ProviderUserName text, ProviderKey text);
CREATE TABLE Comment (CommentId int PRIMARY KEY, CommentParentId int, CommentActive boolean, CommentEmail text, CommentIp text, CommentItemId text, CommentItemType text, CommentName text, CommentRating int, CommentText text, CommentWebsite text, CommentCreatedBy int);
CREATE TABLE EcomOrders (OrderId text PRIMARY KEY, OrderCustomerAccessUserId int, OrderPriceWithVat numeric);
CREATE TABLE EcomOrderLines (OrderLineId text PRIMARY KEY, OrderLineOrderId text, OrderLineProductName text);
CREATE TABLE EcomCustomerFavoriteLists (Id int PRIMARY KEY, AccessUserId int, Name text, Description text, Type int, IsDefault boolean, IsPublished boolean, PublishedToDate timestamp, PublishedId text);
CREATE TABLE EcomCustomerFavoriteProducts (FavoriteListId int, ProductId text, ProductLanguageId text, ProductVariantId text, Note text, ProductReferenceUrl text, Quantity int, SortOrder int);
CREATE TABLE FormSubmit (FormSubmitID int PRIMARY KEY, FormSubmitUserId int, FormSubmitFormID int, FormSubmitDate timestamp, FormSubmitIp text, FormSubmitPageId int, FormSubmitSessionId text);
CREATE TABLE FormSubmitData (FormSubmitDataSubmitID int, FormSubmitDataFieldname text, FormSubmitDataValue text);
CREATE TABLE ForumMessage (ForumMessageId int PRIMARY KEY, ForumMessageAuthorId int, ForumMessageName text, ForumMessageBody text, ForumMessageCreated timestamp, ForumMessageAuthor text, ForumMessageAuthorEmail text, ForumMessageNotifyAuthor boolean, ForumMessageIsSticky boolean, ForumMessageIsAnswer boolean, ForumMessageAnswerVotes int, ForumMessageIsActive boolean);
CREATE TABLE Statv2Session (Statv2SessionId int PRIMARY KEY, Statv2SessionExtranetUserId int, Statv2SessionIp text);
CREATE TABLE EcomProducts (ProductId text, ProductLanguageId text, ProductVariantId text, ProductName text);
