-- The PostgreSQL schema of the business rules: the tables and columns that their SQL uses,
-- the seed rows they read, and the SQL Server functions that their SQL strings call.

-- isnull(a, b) of SQL Server: b where a is null.
CREATE FUNCTION isnull(anycompatible, anycompatible) RETURNS anycompatible
    LANGUAGE sql IMMUTABLE AS 'SELECT coalesce($1, $2)';

-- The numbers of new primary ids (DataBase.NewPrimaryID).
CREATE SEQUENCE PrimaryIdSeq START 1001;

-- The texts of the error codes the rules log.
CREATE TABLE ErrorMast (
    ErrorId varchar(40) PRIMARY KEY,
    Message varchar(500) NOT NULL
);

-- The entities (kinds of general master).
CREATE TABLE Entity (
    EntityId varchar(30) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    GenForm int NOT NULL DEFAULT 0
);

-- The acts (behaviours) an entry can be given.
CREATE TABLE AllAct (
    AllActId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    EntityId varchar(30)
);

-- Locations and sections.
CREATE TABLE LocSec (
    LocSecId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL
);

-- The general masters: groups (type 1) and entries (type 2) of every entity.
CREATE TABLE Allmast (
    AllMastId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    NameK varchar(100),
    Type int NOT NULL DEFAULT 2,
    AllParentId varchar(20),
    AllSuperId varchar(20),
    EntityId varchar(30),
    AllLinkId varchar(20),
    AllGrpCode varchar(30),
    AllActId varchar(20),
    InheritId varchar(20),
    NoId varchar(20),
    SecId varchar(20),
    LocId varchar(20),
    OrdNo int,
    T int DEFAULT 0,
    MId varchar(20)
);

-- The configuration categories.
CREATE TABLE ConfigCategory (
    ConfigCategoryId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    Type int,
    ParentId varchar(20),
    T int DEFAULT 0,
    MId varchar(20)
);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMNAME', 'Name should not be blank'),
    ('#CMAC3', 'Select the parent group'),
    ('#CMSUPERGRPBLANK', 'The super group should not be blank');

INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#CATEGORY', 'Category', 1),
    ('#CASTE', 'Caste', 1),
    ('#DESIGNATION', 'Designation', 1),
    ('#UNITTYPE', 'Unit Type', 1),
    ('#PRICELIST', 'Price List', 1),
    ('#CONFIGCATEGORY', 'Configuration Category', 0),
    ('#VOUCHERBILLTYPE', 'Voucher Bill Type', 0);

-- The root group of each entity, under which its entries are added.
INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId) VALUES
    ('#CATEGORY', 'Category', 1, NULL, '#CATEGORY', '#CATEGORY'),
    ('#CASTE', 'Caste', 1, NULL, '#CASTE', '#CASTE'),
    ('#DESIGNATION', 'Designation', 1, NULL, '#DESIGNATION', '#DESIGNATION'),
    ('#UNITTYPE', 'Unit Type', 1, NULL, '#UNITTYPE', '#UNITTYPE'),
    ('#PRICELIST', 'Price List', 1, NULL, '#PRICELIST', '#PRICELIST'),
    ('#USERPRICELIST', 'User Price List', 1, '#PRICELIST', '#PRICELIST', '#PRICELIST'),
    ('#CONFIGCATEGORY', 'Configuration Category', 1, NULL, '#CONFIGCATEGORY', '#CONFIGCATEGORY'),
    ('#VOUCHERBILLTYPE', 'Voucher Bill Type', 1, NULL, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE');

-- ConfigMast, ConfigRule, CommentMast, NarrationMast, DocTrType, CancelRule, CalcTmp, CheckAliasName,
-- FormDt (FormBl.cs), LangDict; DataBase.GetEntrydt/postEntryMode, TranDB.getTranNo.

-- The numbers of transactions (TranDB.getTranNo).
CREATE SEQUENCE TranNoSeq START 1;

-- The configuration entries: ConfigType 0 (a value) or F (a feature); ValueType N, S, D or DS;
-- the value in NumValue, CharValue or DtValue and, as text, in AnyValue.
CREATE TABLE ConfigMast (
    ConfigMastId varchar(20) PRIMARY KEY,
    ConfigName varchar(200) NOT NULL,
    ConfigCategoryId varchar(20),
    ConfigType varchar(2),
    ValueType varchar(2),
    ResponseType int DEFAULT 0,
    ConfigValSourceId varchar(20),
    NumValue numeric(18, 4) DEFAULT 0,
    CharValue varchar(500),
    DtValue timestamp,
    AnyValue varchar(500),
    InBuilt int,
    ErrorMessage varchar(500),
    RuleSetId varchar(20),
    SoftwareId varchar(20),
    SlNo int,
    T int DEFAULT 0,
    MId varchar(20)
);

-- The values of a configuration for a rule set, a user, a location, a section or an account
-- (ConfigKindFieldName names the column of AcMastId, AcActId, AcSuperId that ConfigKindFieldValue fills),
-- in force from EffDt.
CREATE TABLE UserConfig (
    UserConfigId varchar(20) PRIMARY KEY,
    ConfigMastId varchar(20) NOT NULL,
    RuleSetId varchar(20),
    AppUserId varchar(20),
    ConfigKindFieldName varchar(30),
    ConfigKindFieldValue varchar(20),
    AcMastId varchar(20),
    AcActId varchar(20),
    AcSuperId varchar(20),
    ConfigLocId varchar(20),
    SecId varchar(20),
    PHID varchar(20),
    EffDt timestamp,
    ValueType varchar(2),
    NumValue numeric(18, 4) DEFAULT 0,
    CharValue varchar(500),
    DtValue timestamp,
    AnyValue varchar(500),
    ErrorMessage varchar(500),
    TranNo varchar(20),
    UN varchar(100),
    Ap varchar(100),
    UC varchar(100),
    MId varchar(20)
);

-- The subs of a configuration: coded values under it.
CREATE TABLE ConfigSub (
    ConfigSubId varchar(20) PRIMARY KEY,
    ConfigMastId varchar(20) NOT NULL,
    ConfigCode varchar(30),
    Name varchar(200),
    ValueType varchar(2),
    NumValue numeric(18, 4) DEFAULT 0,
    CharValue varchar(500),
    DtValue timestamp,
    AnyValue varchar(500),
    SlNo int
);

-- The rule sets and the details of their values.
CREATE TABLE RuleSet (
    RuleSetId varchar(20) PRIMARY KEY,
    RuleSetName varchar(100) NOT NULL,
    T int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE UserConfigDet (
    UserConfigDetId varchar(20) PRIMARY KEY,
    UserConfigId varchar(20) NOT NULL,
    RuleSetId varchar(20),
    ConfigSubId varchar(20),
    AnyValue varchar(500),
    MId varchar(20)
);

-- The users' rule sets, as far as the settings read them.
CREATE TABLE IF NOT EXISTS AppUser (
    AppUserId varchar(20) PRIMARY KEY
);
ALTER TABLE AppUser ADD COLUMN IF NOT EXISTS RuleSetId varchar(20);

-- The lists that the configuration forms pick from.
CREATE TABLE YesNo (YesNoId int PRIMARY KEY, Name varchar(20) NOT NULL);
CREATE TABLE ResponseType (ResponseTypeId int PRIMARY KEY, Name varchar(50) NOT NULL);
CREATE TABLE ValueType (ValueTypeId varchar(2) PRIMARY KEY, Name varchar(50) NOT NULL);
CREATE TABLE ConfigType (ConfigTypeId varchar(2) PRIMARY KEY, Name varchar(50) NOT NULL);
CREATE TABLE ConfigKind (ConfigKindId varchar(20) PRIMARY KEY, Name varchar(50) NOT NULL, FieldName varchar(30) NOT NULL);
CREATE TABLE ConfigValSource (ConfigValSourceId varchar(20) PRIMARY KEY, Name varchar(100) NOT NULL);

INSERT INTO YesNo VALUES (1, 'Yes'), (0, 'No');
INSERT INTO ResponseType VALUES (0, 'Value'), (1, 'Error'), (2, 'Warning');
INSERT INTO ValueType VALUES ('N', 'Numeric'), ('S', 'Text'), ('D', 'Date'), ('DS', 'From a list');
INSERT INTO ConfigType VALUES ('0', 'Value'), ('F', 'Feature');
INSERT INTO ConfigKind VALUES ('#ACMAST', 'Account', 'AcMastId'), ('#ACACT', 'Account act', 'AcActId'),
    ('#ACSUPER', 'Super group', 'AcSuperId');

-- The standard comments of a fact table, and the standard narrations.
CREATE TABLE CommentMast (
    CommentMastId varchar(20) PRIMARY KEY,
    Name varchar(500) NOT NULL,
    FactTableId varchar(30),
    T int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE NarrationMast (
    NarrationMastId varchar(20) PRIMARY KEY,
    Narration varchar(500) NOT NULL,
    T int DEFAULT 0,
    MId varchar(20)
);

-- The transaction types of each document entity.
CREATE TABLE DocTrType (
    DocTrTypeId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    DocEntityId varchar(30) NOT NULL,
    NoId varchar(20),
    OrdNo int
);

INSERT INTO DocTrType (DocTrTypeId, Name, DocEntityId, OrdNo) VALUES
    ('#DTSALES', 'Sales', '#BILL', 1),
    ('#DTSALESRETURN', 'Sales Return', '#BILL', 2),
    ('#DTPURCHASE', 'Purchase', '#BILL', 3),
    ('#DTPURCHASERETURN', 'Purchase Return', '#BILL', 4),
    ('#DTSALESORDER', 'Sales Order', '#ORDER', 1),
    ('#DTPURCHASEORDER', 'Purchase Order', '#ORDER', 2);

-- The cancel rules of each fact (kind of entry): the SET list that cancels a row of its table;
-- the entries cancelled and deleted.
CREATE TABLE CancelRule (
    CancelRuleId varchar(20) PRIMARY KEY,
    FactId varchar(30) NOT NULL,
    Name varchar(100),
    FactTblName varchar(50) NOT NULL,
    FactTblFieldName varchar(50) NOT NULL,
    UpdtString varchar(500) NOT NULL
);

CREATE TABLE CancelTranMast (
    CancelTranMastId varchar(20) PRIMARY KEY,
    FactTblName varchar(50) NOT NULL,
    TranId varchar(20) NOT NULL,
    UID varchar(20),
    UN varchar(100),
    EDt timestamp
);

CREATE TABLE DeletedTranMast (
    DeletedTranMastId varchar(20) PRIMARY KEY,
    FactTblName varchar(50) NOT NULL,
    TranId varchar(20) NOT NULL,
    UID varchar(20),
    UN varchar(100),
    EDt timestamp
);

-- The calculation templates and their lines.
CREATE TABLE CalcTmpM (
    CalcTmpMId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    T int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE CalcTmpD (
    CalcTmpDId varchar(20) PRIMARY KEY,
    CalcTmpMId varchar(20) NOT NULL,
    SlNo int,
    Name varchar(100),
    Formula varchar(500)
);

-- The foreign key fields and the fields they refer to (a field named otherwise is an alias).
CREATE TABLE FrnKeyRef (
    TblId varchar(20) PRIMARY KEY,
    TblName varchar(50) NOT NULL,
    ForeignKey varchar(50) NOT NULL,
    OriginalTbl varchar(50),
    OriginalField varchar(50)
);

-- The form definitions.
CREATE TABLE Form (
    FormId varchar(50) PRIMARY KEY,
    FormName varchar(100),
    UID varchar(20),
    UCID varchar(20),
    UN varchar(100),
    AP varchar(100),
    UC varchar(100),
    AID varchar(20),
    EDt timestamp,
    CDt timestamp,
    LocId varchar(20),
    SecId varchar(20),
    SlNo int,
    MID varchar(20),
    Tno varchar(20)
);

-- The language dictionary.
CREATE TABLE LangDict (
    LangDictId varchar(20) PRIMARY KEY,
    English varchar(200) NOT NULL,
    Word varchar(200),
    Lang varchar(10)
);

INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#CONFIGMAST', 'Configuration', 0),
    ('#CONFIGRULE', 'Rule Set', 0),
    ('#COMMENTMAST', 'Comment', 0),
    ('#NARRATIONMAST', 'Narration', 0),
    ('#CALCTMP', 'Calculation Template', 0);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMCONFIGMAST2', 'The configuration id should not be blank'),
    ('#CMCONFIGMAST3', 'The configuration name should not be blank'),
    ('#CMCONFIGMAST7', 'Say whether the configuration is in-built'),
    ('#CMCONFIGMERMSGNULL', 'The error message should not be blank'),
    ('#CMCONFIGRULEANYVALUEIVALID', 'The value is invalid.'),
    ('#CMCONFIGRULE1', 'A rule set of this name exists'),
    ('#CMCONFIGRULE2', 'The rule set name should not be blank');

-- The in-built configurations that the rules read.
INSERT INTO ConfigMast (ConfigMastId, ConfigName, ConfigType, ValueType, ResponseType, NumValue, AnyValue, InBuilt, ErrorMessage) VALUES
    ('#CM467', 'Centralised database', '0', 'N', 0, 0, '0', 1, 'The database is not centralised'),
    ('#CM713', 'P data in the same database', '0', 'N', 0, 0, '0', 1, 'The P data is kept apart');
