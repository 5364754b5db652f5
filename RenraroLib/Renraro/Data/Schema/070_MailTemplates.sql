-- Mail templates of the supplier portal and notifications (one per kind and language).
CREATE TABLE IF NOT EXISTS SupplierPortalMailTemplates (
    Id serial PRIMARY KEY,
    MailTemplateKind int NOT NULL,
    Language varchar(20) NOT NULL DEFAULT '',
    Subject text NULL,
    Body text NULL,
    IsHtml boolean NOT NULL DEFAULT true,
    UNIQUE (MailTemplateKind, Language)
);
ALTER TABLE SupplierPortalMailTemplates ADD COLUMN IF NOT EXISTS LanguageName varchar(200) NULL;
