-- Dashboard widgets: settings as XML (DashboardWidgetSettings.GetAsXml), the cached result the
-- scheduler's widget-cache task refreshes, and the widget texts per language.
CREATE TABLE IF NOT EXISTS DashboardWidgets (
    Id serial PRIMARY KEY,
    Type smallint NOT NULL DEFAULT 0,
    WidgetType int NULL,
    Settings text NOT NULL,
    CreatedBy varchar(100) NOT NULL DEFAULT '',
    CreatedDate timestamp NOT NULL DEFAULT now(),
    ModifiedBy varchar(100) NOT NULL DEFAULT '',
    ModifiedDate timestamp NOT NULL DEFAULT now(),
    ResultCacheTimestamp timestamp NULL,
    ResultCache text NULL,
    RefreshMode int NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS DashboardWidgets_txt (
    Id serial PRIMARY KEY,
    WidgetId int NOT NULL REFERENCES DashboardWidgets (Id) ON DELETE CASCADE,
    Language varchar(10) NOT NULL,
    Title varchar(200) NOT NULL DEFAULT '',
    SubTitle varchar(200) NOT NULL DEFAULT ''
);
