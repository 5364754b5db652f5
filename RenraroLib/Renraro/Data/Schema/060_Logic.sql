-- Logic layer (055): item notification comments, the users they mention, and multi-factor sign-in codes.
CREATE TABLE IF NOT EXISTS NotificationComments (
    Id serial PRIMARY KEY,
    CommentType int NOT NULL,
    ItemId int NULL,
    SupplierItemId int NULL,
    CreatedDate timestamptz NOT NULL DEFAULT now(),
    ModifiedDate timestamptz NULL,
    UserId varchar(200) NULL,
    OrganizationId int NULL,
    OrganizationUserId int NULL,
    BaseFeatureId int NOT NULL,
    Language varchar(20) NULL,
    CommentText text NULL
);

CREATE TABLE IF NOT EXISTS NotificationMentions (
    Id serial PRIMARY KEY,
    CommentId int NOT NULL,
    UserId varchar(200) NOT NULL,
    Read boolean NOT NULL DEFAULT false,
    EmailStatus int NOT NULL DEFAULT 0,
    EmailSent timestamptz NULL
);

CREATE TABLE IF NOT EXISTS MultiFactorAuthentications (
    Id serial PRIMARY KEY,
    UserId varchar(200) NULL,
    OrganizationUserId int NULL,
    UserEmail varchar(500) NULL,
    Language varchar(20) NULL,
    Status int NOT NULL,
    SignInCode int NULL,
    BackupSignInCode int NULL,
    SignInCodeCreated timestamptz NULL,
    NumberOfAttempts int NOT NULL DEFAULT 0
);
