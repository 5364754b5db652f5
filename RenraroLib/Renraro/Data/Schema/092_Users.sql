-- Users (the table is made in 090): what the user data access reads and writes; their languages and
-- groups; supplier organizations and their users.
ALTER TABLE Users ADD COLUMN IF NOT EXISTS Description text NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS FromAD boolean NOT NULL DEFAULT false;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS AccessType int NOT NULL DEFAULT 1;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS LastLogon timestamptz NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS InterfaceLanguage varchar(20) NOT NULL DEFAULT 'en';
ALTER TABLE Users ADD COLUMN IF NOT EXISTS DataLanguage varchar(20) NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS HashedPassword varchar(500) NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS PasswordLastChanged timestamptz NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS PasswordNeverExpires boolean NOT NULL DEFAULT false;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS WindowsDomainUser varchar(500) NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS DefaultCompany varchar(200) NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS CanEditNonLocalizableFeatures boolean NOT NULL DEFAULT false;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS SendEmailNotification boolean NOT NULL DEFAULT true;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS DateFormat int NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS DefaultSection int NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS DefaultSectionItem int NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS DefaultSectionChannel uuid NULL;

CREATE TABLE IF NOT EXISTS UserLanguages (
    UserId varchar(200) NOT NULL,
    Language varchar(20) NOT NULL,
    CanEdit boolean NOT NULL DEFAULT false,
    PRIMARY KEY (UserId, Language)
);

CREATE TABLE IF NOT EXISTS UserGroupMembers (
    UserId varchar(200) NOT NULL,
    GroupId varchar(200) NOT NULL,
    PRIMARY KEY (UserId, GroupId)
);

CREATE TABLE IF NOT EXISTS Organizations (
    Id serial PRIMARY KEY,
    IsActive boolean NOT NULL DEFAULT true,
    Abbreviation varchar(200) NULL,
    Name varchar(500) NULL,
    SupplierIdentifierItemId int NULL
);

CREATE TABLE IF NOT EXISTS OrganizationUsers (
    Id serial PRIMARY KEY,
    IsActive boolean NOT NULL DEFAULT true,
    OrgUserId varchar(200) NULL,
    HashedPassword varchar(500) NULL,
    Name varchar(500) NULL,
    Email varchar(500) NULL,
    UserId varchar(200) NULL,
    Roles bigint NOT NULL DEFAULT 0,
    Status int NOT NULL,
    ActivationGuid uuid NULL,
    ActivationGuidExpiry timestamp NULL,
    OrganizationId int NULL,
    InterfaceLanguage varchar(20) NULL,
    DataLanguage varchar(20) NULL
);
