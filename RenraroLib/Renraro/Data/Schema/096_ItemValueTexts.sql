-- A value with a name and a text beside it (a named query: name in Value, query in Text).
ALTER TABLE ItemValues ADD COLUMN IF NOT EXISTS Text text NULL;
