-- Stored reports (Definition: an XML item query), publications (Settings: JSON) and AI templates.
CREATE TABLE IF NOT EXISTS Reports (
    Id serial PRIMARY KEY,
    Name varchar(500) NOT NULL,
    Definition text NULL
);

CREATE TABLE IF NOT EXISTS Publications (
    Id serial PRIMARY KEY,
    Name varchar(500) NOT NULL,
    Settings text NULL
);

-- AI value-generation templates (prompt formula per feature).
CREATE TABLE IF NOT EXISTS AiValueGenerationTemplates (
    Id serial PRIMARY KEY,
    Name varchar(100) NOT NULL,
    BaseFeatureId int NOT NULL,
    FeatureId int NOT NULL,
    PromptFormula text NULL
);
