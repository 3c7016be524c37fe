-- A small sample company database: two suppliers with open purchase orders, ordered for two open
-- sales orders. sqlite3 company.db < stubs/schema.sql && sqlite3 company.db < sample.sql
INSERT INTO OCRD (CardCode, CardName, U_PMX_WB_BRAN) VALUES
    ('S001', 'Sportex BV', 'SX'), ('S002', 'Runwear NV', 'RW'), ('C001', 'Shop Gent', NULL), ('C002', 'Shop Brugge', NULL);
INSERT INTO OITM (ItemCode, ItemName, CodeBars, SuppCatNum, U_CTX_PITM, U_PMX_WB_SICH) VALUES
    ('A100', 'Jacket', NULL, 'SX-100', NULL, 'JACKETS'),
    ('A100-M', 'Jacket M', '08712345000016', NULL, 'A100', NULL),
    ('A100-L', 'Jacket L', '08712345000023', NULL, 'A100', NULL),
    ('B200', 'Shirt', '05412345000031', 'RW-200', NULL, NULL);
INSERT INTO ORDR (DocEntry, DocNum, CardCode, TrnspCode) VALUES (1, 5001, 'C001', 1), (2, 5002, 'C002', 2);
INSERT INTO RDR1 (DocEntry, LineNum, ItemCode, Quantity, OpenQty) VALUES (1, 0, 'A100-M', 5, 5), (2, 0, 'A100-L', 4, 4);
INSERT INTO OPOR (DocEntry, DocNum, CardCode, CardName, CreateDate, DocDate, DocDueDate, U_PMX_WB_SEAS) VALUES
    (1, 1001, 'S001', 'Sportex BV', '2026-12-01', '2026-12-01', '2026-12-20', 'W26'),
    (2, 1002, 'S002', 'Runwear NV', '2026-12-02', '2026-12-02', '2027-01-15', 'S27');
INSERT INTO POR1 (DocEntry, LineNum, ItemCode, Quantity, OpenQty, Price, Currency, CodeBars, WhsCode, BaseType, BaseEntry, BaseLine) VALUES
    (1, 0, 'A100-M', 6, 6, 40, 'EUR', '08712345000016', '01', 17, 1, 0),
    (1, 1, 'A100-L', 4, 4, 40, 'EUR', '08712345000023', '01', 17, 2, 0),
    (2, 0, 'B200', 10, 10, 12.5, 'EUR', '05412345000031', '95', NULL, NULL, NULL);
