-- Demo data, installed into a new database only with --IncludeDemoData: a product base feature with
-- a localizable name, a colour and a price, and three products holding values of them.
INSERT INTO Features (Id, Name, DataType, LocalizableValues) VALUES (1, 'Product', 2, false), (2, 'Name', 2, true), (3, 'Colour', 2, false), (4, 'Price', 1, false);
INSERT INTO Items (Id, BaseFeatureId) VALUES (1, 1), (2, 1), (3, 1);
INSERT INTO ItemValues (ItemId, FeatureId, Language, Value) VALUES
    (1, 2, 'EN', 'Chair'), (1, 3, '', 'Red'), (1, 4, '', '49.90'),
    (2, 2, 'EN', 'Table'), (2, 3, '', 'Oak'), (2, 4, '', '199.00'),
    (3, 2, 'EN', 'Lamp'), (3, 3, '', 'White'), (3, 4, '', '24.50');
SELECT setval(pg_get_serial_sequence('items', 'id'), (SELECT max(Id) FROM Items));
