INSERT INTO Branch(Id, Name) VALUES (1, 'Head Office');
INSERT INTO Branch(Id, Name) VALUES (2, 'Warehouse');
