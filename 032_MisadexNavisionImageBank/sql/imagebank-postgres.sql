-- Image-bank schema for PostgreSQL: the tables the repositories read and the [imgbnk] procedures they
-- call by name (Update/Delete Image, Update/Delete Original Image). "Company$Image Relation" stands for
-- the ERP company's relation table.
CREATE TABLE IF NOT EXISTS "Image Type" (
    "Code" varchar(20) PRIMARY KEY,
    "Description" varchar(100)
);

CREATE TABLE IF NOT EXISTS "Image" (
    "Image ID" uuid PRIMARY KEY,
    "Nav Image Data" bytea,
    "Preview Image Data" bytea,
    "Width" integer NOT NULL DEFAULT 0,
    "Height" integer NOT NULL DEFAULT 0,
    "Description" varchar(250),
    "Filename" varchar(250),
    "Image Format Text" varchar(30),
    "Image Type Code" varchar(20),
    "Uploaded" timestamp,
    "Obsolete" boolean NOT NULL DEFAULT false,
    "Substitute Image" uuid,
    "Protection Level" integer NOT NULL DEFAULT 0,
    "Original Path" varchar(250),
    "Image Group Name" varchar(100)
);

CREATE TABLE IF NOT EXISTS "Company$Image Relation" (
    "Source Table" integer NOT NULL,
    "Source ID" varchar(20) NOT NULL,
    "Image ID" uuid NOT NULL,
    PRIMARY KEY ("Source Table", "Source ID", "Image ID")
);

CREATE SCHEMA IF NOT EXISTS imgbnk;

CREATE TABLE IF NOT EXISTS imgbnk."OriginalImage" (
    "ImageId" uuid PRIMARY KEY,
    "ImageTypeFormat" varchar(30),
    "ImageData" bytea,
    "Inserted" timestamp
);

CREATE OR REPLACE PROCEDURE imgbnk."Update Image"(ImageId uuid, NavImageData bytea, PreviewImageData bytea,
    Width integer, Height integer, Description varchar, Filename varchar, ImageFormatText varchar,
    ImageTypeCode varchar, Uploaded timestamp, Obsolete boolean, SubstituteImage uuid, ProtectionLevel integer,
    OriginalPath varchar, ImageGroupName varchar)
LANGUAGE sql AS $$
    INSERT INTO "Image" VALUES (ImageId, NavImageData, PreviewImageData, Width, Height, Description, Filename,
        ImageFormatText, ImageTypeCode, Uploaded, Obsolete, SubstituteImage, ProtectionLevel, OriginalPath, ImageGroupName)
    ON CONFLICT ("Image ID") DO UPDATE SET "Nav Image Data" = EXCLUDED."Nav Image Data",
        "Preview Image Data" = EXCLUDED."Preview Image Data", "Width" = EXCLUDED."Width", "Height" = EXCLUDED."Height",
        "Description" = EXCLUDED."Description", "Filename" = EXCLUDED."Filename",
        "Image Format Text" = EXCLUDED."Image Format Text", "Image Type Code" = EXCLUDED."Image Type Code",
        "Uploaded" = EXCLUDED."Uploaded", "Obsolete" = EXCLUDED."Obsolete", "Substitute Image" = EXCLUDED."Substitute Image",
        "Protection Level" = EXCLUDED."Protection Level", "Original Path" = EXCLUDED."Original Path",
        "Image Group Name" = EXCLUDED."Image Group Name";
$$;

CREATE OR REPLACE PROCEDURE imgbnk."Delete Image"(ImageId uuid)
LANGUAGE sql AS $$
    DELETE FROM "Image" WHERE "Image ID" = ImageId;
$$;

CREATE OR REPLACE PROCEDURE imgbnk."Update Original Image"(ImageId uuid, ImageTypeFormat varchar, ImageData bytea, Inserted timestamp)
LANGUAGE sql AS $$
    INSERT INTO imgbnk."OriginalImage" VALUES (ImageId, ImageTypeFormat, ImageData, Inserted)
    ON CONFLICT ("ImageId") DO UPDATE SET "ImageTypeFormat" = EXCLUDED."ImageTypeFormat",
        "ImageData" = EXCLUDED."ImageData", "Inserted" = EXCLUDED."Inserted";
$$;

CREATE OR REPLACE PROCEDURE imgbnk."Delete Original Image"(ImageId uuid)
LANGUAGE sql AS $$
    DELETE FROM imgbnk."OriginalImage" WHERE "ImageId" = ImageId;
$$;
