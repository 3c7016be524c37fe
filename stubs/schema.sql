-- Stand-in for the host's company database: the tables and columns that the project's SQL and the
-- document stand-ins use, with the project's user fields. sqlite3 company.db < stubs/schema.sql
CREATE TABLE OCRD (CardCode TEXT PRIMARY KEY, CardName TEXT, U_PMX_WB_BRAN TEXT);
CREATE TABLE OITM (ItemCode TEXT PRIMARY KEY, ItemName TEXT, CodeBars TEXT, SuppCatNum TEXT,
    U_CTX_PITM TEXT, U_PMX_WB_SICH TEXT);
CREATE TABLE PMX_CNFG (Code TEXT PRIMARY KEY, ConfigValue TEXT);
INSERT INTO PMX_CNFG (Code, ConfigValue) VALUES ('WB_TNOE', '0'), ('WB_NECM', '0'), ('WB_LAEX', NULL);

-- Purchase orders
CREATE TABLE OPOR (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, CardCode TEXT, CardName TEXT,
    CreateDate DATETIME, DocDate DATETIME, DocDueDate DATETIME, Address2 TEXT, Comments TEXT,
    DocStatus TEXT DEFAULT 'O', U_PMX_WB_NEXP TEXT, U_PMX_WB_DEXP DATETIME, U_PMX_WB_SEAS TEXT);
CREATE TABLE POR1 (DocEntry INTEGER, LineNum INTEGER, ItemCode TEXT, Quantity REAL, OpenQty REAL,
    LineStatus TEXT DEFAULT 'O', Price REAL,
    Currency TEXT, DiscPrcnt REAL, CodeBars TEXT, WhsCode TEXT, BaseType INTEGER, BaseEntry INTEGER,
    BaseLine INTEGER, ObjType INTEGER DEFAULT 22, U_STN_COLO TEXT, U_STN_SIZE TEXT,
    PRIMARY KEY (DocEntry, LineNum));

-- Sales orders
CREATE TABLE ORDR (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, CardCode TEXT, TrnspCode INTEGER);
CREATE TABLE RDR1 (DocEntry INTEGER, LineNum INTEGER, ItemCode TEXT, Quantity REAL, OpenQty REAL,
    LineStatus TEXT DEFAULT 'O', ObjType INTEGER DEFAULT 17, PRIMARY KEY (DocEntry, LineNum));

-- Goods receipts
CREATE TABLE OPDN (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, CardCode TEXT, NumAtCard TEXT,
    DocDueDate DATETIME, U_PMX_WB_LOGCAR TEXT, U_PMX_WB_COLLI INTEGER, U_PMX_WB_WGHTKG REAL);
CREATE TABLE PDN1 (DocEntry INTEGER, LineNum INTEGER, ItemCode TEXT, Dscription TEXT, Quantity REAL,
    WhsCode TEXT, BaseType INTEGER, BaseEntry INTEGER, BaseLine INTEGER, ObjType INTEGER DEFAULT 20,
    StorageLocationCode TEXT, QualityStatusCode TEXT, PmxQuantity TEXT, LogisticUnitIdentificationKey TEXT,
    PmxBatchNumber1 TEXT, PmxBatchNumber2 TEXT, BestBeforeDate TEXT, U_PMX_SSCC TEXT, U_PMX_PQY2 REAL,
    PRIMARY KEY (DocEntry, LineNum));

-- Sales deliveries
CREATE TABLE ODLN (DocEntry INTEGER PRIMARY KEY, DocNum INTEGER, CardCode TEXT, TrnspCode INTEGER);
CREATE TABLE DLN1 (DocEntry INTEGER, LineNum INTEGER, ItemCode TEXT, Dscription TEXT, Quantity REAL,
    WhsCode TEXT, BaseType INTEGER, BaseEntry INTEGER, BaseLine INTEGER, ObjType INTEGER DEFAULT 15,
    StorageLocationCode TEXT, QualityStatusCode TEXT, PmxQuantity TEXT, LogisticUnitIdentificationKey TEXT,
    PmxBatchNumber1 TEXT, PmxBatchNumber2 TEXT, BestBeforeDate TEXT, U_PMX_SSCC TEXT, U_PMX_PQY2 REAL,
    PRIMARY KEY (DocEntry, LineNum));
