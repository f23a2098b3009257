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

-- LocKind, Company, ControlBs and Maintenance (LocKindDB, CompanyDB, ControlDB, MaintenanceDB).

-- The location kinds: groups (type 1) and kinds (type 2).
CREATE TABLE LocKind (
    LocKindId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    Type int DEFAULT 2,
    EntityId varchar(30)
);

-- The company record: the customer id of its licence, versions, lock dates, user limit, sync numbers.
CREATE TABLE Company (
    CompanyId varchar(20) PRIMARY KEY,
    Name varchar(100),
    PridalinCustomerId varchar(30) NOT NULL,
    ActivePhId varchar(20),
    MajorVer varchar(20),
    ScriptVer varchar(20),
    VersionDt date,
    OldVersionDt date,
    AddLockDt date,
    EditLockDt date,
    UserLmt int,
    LastEntryDt timestamp,
    LastSendTNo bigint,
    SoftwareId varchar(40),
    AppId varchar(40),
    SupportTeamId varchar(20),
    MACAddress varchar(30),
    PLTransferAcId varchar(20)
);

-- The log of the entries made at each location (Edt: when).
CREATE TABLE BackLog (
    BackLogId varchar(20) PRIMARY KEY,
    LocId varchar(20),
    Edt timestamp
);

-- The control table: a row for each table (ControlId its name), its import code and id prefix.
CREATE TABLE Control (
    ControlId varchar(63) PRIMARY KEY,
    Name varchar(100),
    ImpCode varchar(30),
    TblPrefix varchar(10)
);

-- The rebuilds of the summaries kept for vouchers, stock, batches and accounts (procedures of the
-- SQL Server database). Their tables come with Voucher, Stock, ItBatch and AccountGroup: until then
-- there is nothing to rebuild, and whoever brings the tables writes the bodies.
CREATE FUNCTION resetCurItem() RETURNS void LANGUAGE plpgsql AS $$ BEGIN RETURN; END $$;
CREATE FUNCTION rebuildVoucher() RETURNS void LANGUAGE plpgsql AS $$ BEGIN RETURN; END $$;
CREATE FUNCTION rebuildInventory() RETURNS void LANGUAGE plpgsql AS $$ BEGIN RETURN; END $$;
CREATE FUNCTION clearUnUsedBatch() RETURNS void LANGUAGE plpgsql AS $$ BEGIN RETURN; END $$;
CREATE FUNCTION rebuildAcTree() RETURNS void LANGUAGE plpgsql AS $$ BEGIN RETURN; END $$;
CREATE FUNCTION deleteDeletedRecords() RETURNS void LANGUAGE plpgsql AS $$ BEGIN RETURN; END $$;
-- ---------------------------------------------------------------------------------------------
-- Numbering and account masters: NoMask, OneTimeScript, AcAct, AcUnicode, AcLinkHasSub,
-- AcPartyHead, Element, ElementAc, Denomi.

-- The number masks: the parts of a number in their order (NoElementType 1 location prefix, 2 section
-- prefix, 4 voucher-number type, 5 voucher prefix (the running number), 6 suffix, right after 5,
-- 7 and 8 the date), each with its width, fill character and separator (SaparatorPosition 0 before
-- the part, 1 after it).
CREATE TABLE NoMask (
    NoMaskId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    NoMaskType int,
    NoGenCode varchar(10)
);

CREATE TABLE NoMaskDet (
    NoMaskDetId varchar(20) PRIMARY KEY,
    NoMaskId varchar(20) NOT NULL,
    NoElementType int NOT NULL DEFAULT 0,
    NoElementOrd int NOT NULL DEFAULT 0,
    ElementWidth int NOT NULL DEFAULT 0,
    PrefixChar varchar(1),
    Saparator varchar(5),
    SaparatorPosition int DEFAULT 0
);

-- The number masters (series), and the mask a master holds as its own.
CREATE TABLE NoMast (
    NoMastId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    NoMastType int,
    NoGenCode varchar(10),
    HasOwnNoMask int DEFAULT 0
);

CREATE TABLE NoMastMask (
    NoMastId varchar(20) PRIMARY KEY,
    NoMaskId varchar(20) NOT NULL
);

-- The one-time scripts that have run.
CREATE TABLE OneTimeScript (
    ScriptFileName varchar(200) PRIMARY KEY,
    UpdatedOn timestamp DEFAULT now()
);

-- The account acts (behaviours an account can be given).
CREATE TABLE AcAct (
    AcActId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    Type int,
    AcSuperId varchar(20)
);

-- The names of accounts in other languages.
CREATE TABLE AcUnicode (
    AcUnicodeId varchar(20) PRIMARY KEY,
    AcMastId varchar(20) NOT NULL,
    Lang varchar(20) NOT NULL,
    Name varchar(200)
);

-- The heads linked to an account that has sub accounts; AllowClosedAc 1 lets closed sub accounts be used.
CREATE TABLE AcLinkHasSub (
    AcLinkHasSubId varchar(20) PRIMARY KEY,
    AcMastId varchar(20) NOT NULL,
    AcHeadId varchar(20),
    AllowClosedAc int DEFAULT 0
);

-- The party heads: the account head of each party prefix, its number mask, location and section prefixes.
CREATE TABLE AcPartyHead (
    AcMastId varchar(20) PRIMARY KEY,
    AcPartyHdPfix varchar(10),
    NoMaskId varchar(20),
    LocPfix varchar(10),
    SecPfix varchar(10)
);

-- The account elements (ElementType P principal, I interest, IO overdue interest, O other charges,
-- B bonus, C commission, S share, ST service tax, CG/SG/IG the GST parts).
CREATE TABLE Element (
    ElementId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    ElementType varchar(5) NOT NULL,
    ElementOrd int NOT NULL DEFAULT 0
);

-- For each account head (under its super group), the account each element posts to.
CREATE TABLE ElementAc (
    ElementAcId varchar(20) PRIMARY KEY,
    AcMastId varchar(20) NOT NULL,
    AcSuperId varchar(20),
    ElementId varchar(20) NOT NULL,
    ElementAcMastId varchar(20)
);

-- The cash denominations, and their counts by date and location.
CREATE TABLE Denomi (
    DenomiId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    Value numeric(12, 2) NOT NULL,
    DenomiType int DEFAULT 0
);

CREATE TABLE DenomiTr (
    DenomiTrId varchar(20) PRIMARY KEY,
    Dt date NOT NULL,
    LocId varchar(20) NOT NULL,
    DenomiId varchar(20) NOT NULL,
    Nos int NOT NULL DEFAULT 0
);

INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#DENOMI', 'Denomination', 0);

INSERT INTO AcAct (AcActId, Name, Type, AcSuperId) VALUES
    ('#ACACTCASH', 'Cash', 2, '#ASSETS'),
    ('#ACACTBANK', 'Bank', 2, '#ASSETS'),
    ('#HOAC', 'Head Office', 2, '#ASSETS'),
    ('#BRDIV', 'Branch Division', 2, '#ASSETS'),
    ('#TDSOPACS', 'TDS', 2, '#LIABILITIES');

INSERT INTO Element (ElementId, Name, ElementType, ElementOrd) VALUES
    ('#PRINCIPLE', 'Principal', 'P', 1),
    ('#INT', 'Interest', 'I', 2),
    ('#INT-REBATE', 'Interest Rebate', 'I', 3),
    ('#INT-PENAL', 'Penal Interest', 'I', 4),
    ('#INT-ODINT', 'Overdue Interest', 'IO', 5),
    ('#INT-OCHINT', 'Interest on Other Charges', 'IO', 6),
    ('#OTHER-CH', 'Other Charges', 'O', 7),
    ('#BONUS', 'Bonus', 'B', 8),
    ('#COMISN', 'Commission', 'C', 9),
    ('#SHARE', 'Share', 'S', 10),
    ('#STAX', 'Service Tax', 'ST', 11),
    ('#CG', 'Central GST', 'CG', 12),
    ('#SG', 'State GST', 'SG', 13),
    ('#IG', 'Integrated GST', 'IG', 14);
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
CREATE TABLE AppUser (
    AppUserID varchar(20) PRIMARY KEY,
    AppUserName varchar(100) NOT NULL,
    RuleSetId varchar(20)
);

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

-- ===== Users, menus and permissions, authentication lists, head-office sync, watch dog =====
-- (UserMenuItem, AuthenticationLst, AllPermission, AcPermission, MenuPakage, Meta, Metacol, Favorite,
--  DataForHO, WatchDog)

-- Users, roles and the roles of each user.
CREATE TABLE Rolemast (
    RolemastID varchar(20) PRIMARY KEY,
    RoleName varchar(100) NOT NULL
);

CREATE TABLE UserRole (
    UserRoleID varchar(20) PRIMARY KEY,
    AppUserID varchar(20),
    RolemastID varchar(20)
);

-- The programs and their menu items; RightsFor names to whom the item's rights are given ('0' to all).
CREATE TABLE Software (
    SoftwareId varchar(20) PRIMARY KEY,
    SoftwareName varchar(100) NOT NULL
);

CREATE TABLE MenuItem (
    MenuItemId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    ParentId varchar(20),
    SoftwareId varchar(20),
    RightsFor varchar(20) DEFAULT '0',
    OrdNo int
);

-- The menu items given to a user (or a role) with their rights: 1 yes, 0 no, 2 deny.
CREATE TABLE UserM (
    UserMID varchar(20) PRIMARY KEY,
    AppUserID varchar(20),
    RolemastID varchar(20),
    MenuItemId varchar(20),
    MISelect int DEFAULT 1,
    MIInsert int DEFAULT 0,
    MIModify int DEFAULT 0,
    MIDelete int DEFAULT 0,
    MIPrint int DEFAULT 0,
    MIViewAdv int DEFAULT 0,
    MIPost int DEFAULT 0
);

-- The accounts (acts, heads) and the general masters a user's menu item (or a role) is opened to.
CREATE TABLE AcPermission (
    AcPermissionID varchar(20) PRIMARY KEY,
    UserMID varchar(20),
    MenuItemId varchar(20),
    RolemastID varchar(20),
    AcActId varchar(20),
    AcMastId varchar(20),
    AcSubId varchar(20)
);

CREATE TABLE AllPermission (
    AllPermissionID varchar(20) PRIMARY KEY,
    UserMID varchar(20),
    MenuItemId varchar(20),
    RolemastID varchar(20),
    EntityId varchar(30),
    AllMastId varchar(20)
);

-- The acts of the accounts and the accounts (type 1 groups, 2 heads, 3 sub-accounts).
-- Rows waiting for authentication have no UCID (the user who checked them).
CREATE TABLE Acmast (
    AcMastId varchar(20) PRIMARY KEY,
    Account varchar(100) NOT NULL,
    AcParentId varchar(20),
    AcSuperId varchar(20),
    AcActId varchar(20),
    Type int NOT NULL DEFAULT 2,
    UID varchar(20),
    EDt timestamp DEFAULT now(),
    UCID varchar(20),
    T int DEFAULT 0,
    R int DEFAULT 0
);

CREATE TABLE PartyMast (
    PartyMastId varchar(20) PRIMARY KEY,
    AcMastId varchar(20),
    PName varchar(100) NOT NULL,
    UID varchar(20),
    EDt timestamp DEFAULT now(),
    UCID varchar(20)
);

ALTER TABLE Allmast ADD UID varchar(20), ADD EDt timestamp DEFAULT now(), ADD UCID varchar(20);

-- Transactions: authenticated (UCID), approved (AID), posted (Post), verified by the cashier (CVID).
CREATE TABLE Billmast (
    BillMastId varchar(20) PRIMARY KEY,
    VcTypeId varchar(20),
    Dt date,
    BillNo varchar(40),
    AcSubId varchar(20),
    Amt numeric(18, 2) DEFAULT 0,
    UID varchar(20),
    EDt timestamp DEFAULT now(),
    UCID varchar(20),
    AID varchar(20),
    Post int DEFAULT 0,
    CVID varchar(20),
    T int DEFAULT 0,
    R int DEFAULT 0
);

-- Goods notes (GRN, DC ... and consignments).
CREATE TABLE Goodsmast (
    GoodsmastId varchar(20) PRIMARY KEY,
    VcTypeId varchar(20),
    Dt date,
    BillNo varchar(40),
    AcmastId varchar(20),
    AcSubId varchar(20),
    IsConsignment int DEFAULT 0,
    UID varchar(20),
    EDt timestamp DEFAULT now(),
    UCID varchar(20),
    T int DEFAULT 0,
    R int DEFAULT 0
);

CREATE TABLE QuotMast (
    QuotMastId varchar(20) PRIMARY KEY,
    Dt date,
    QuotNo varchar(40),
    AcSubId varchar(20),
    UID varchar(20),
    EDt timestamp DEFAULT now(),
    UCID varchar(20)
);

-- Requests to undo a fact (UID is the request's id).
CREATE TABLE UndoRule (
    UID varchar(20) PRIMARY KEY,
    FactId varchar(20),
    Reason varchar(500),
    EDt timestamp DEFAULT now(),
    UCID varchar(20)
);

-- Photos and signatures of accounts.
CREATE TABLE PhotoMast (
    PhotoMastId varchar(20) PRIMARY KEY,
    AcMastId varchar(20),
    UID varchar(20),
    EDt timestamp DEFAULT now(),
    UCID varchar(20)
);

-- Menu packages and their menu items.
CREATE TABLE PakageMast (
    PakageMastId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    SoftwareId varchar(20),
    MId varchar(20)
);

CREATE TABLE PakageDet (
    PakageDetId varchar(20) PRIMARY KEY,
    PakageMastId varchar(20),
    MenuItemId varchar(20)
);

-- Table metadata: FieldListType 'I' takes every field of the table, else the MetaField rows.
CREATE TABLE MetaTable (
    MetaTableID varchar(20) PRIMARY KEY,
    MetaTableName varchar(100) NOT NULL,
    FieldListType varchar(1),
    T int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE MetaField (
    MetaFieldID varchar(20) PRIMARY KEY,
    MetaTableID varchar(20),
    FieldName varchar(100),
    Caption varchar(100),
    FieldType varchar(1),
    OrdNo int
);

CREATE TABLE Favorite (
    FavoriteId varchar(20) PRIMARY KEY,
    AppUserID varchar(20),
    MenuItemId varchar(20),
    MId varchar(20)
);

-- Head-office sync: rows a branch keeps to send (IsSent), rows the head office keeps for each branch (IsSync).
CREATE TABLE DataForHo (
    DataForHoId varchar(20) PRIMARY KEY,
    FactTable varchar(50),
    FactId varchar(20),
    byteData bytea,
    EDt timestamp DEFAULT now(),
    IsSent int DEFAULT 0
);

CREATE TABLE DataForBR (
    DataForBRId varchar(20) PRIMARY KEY,
    NotifyId varchar(20),
    FactTableName varchar(50),
    FactTableId varchar(20),
    EDt timestamp DEFAULT now()
);

CREATE TABLE DataForBRDet (
    DataForBRDetId varchar(20) PRIMARY KEY,
    DataForBRId varchar(20),
    BranchPhId varchar(20),
    byteData bytea,
    IsSync int DEFAULT 0
);

-- Actions logged for a supervisor to verify.
CREATE TABLE WatchDog (
    WatchDogID varchar(20) PRIMARY KEY,
    EventName varchar(100),
    Description varchar(500),
    UID varchar(20),
    EDt timestamp DEFAULT now(),
    Verified int DEFAULT 0,
    VerifiedBy varchar(20),
    VerifiedDt timestamp
);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('CMUSERMENUITEM1', 'The user name already exists'),
    ('#CMMENUPACKAGE1', 'The package name already exists'),
    ('#CMMENUPACKAGE2', 'Package name should not be blank'),
    ('#CMTABLEENTRY1', 'Table name should not be blank');

INSERT INTO Rolemast (RolemastID, RoleName) VALUES ('#ADMIN', 'Administrator');

INSERT INTO Software (SoftwareId, SoftwareName) VALUES ('#ACCOUNTS', 'Accounts');

INSERT INTO MenuItem (MenuItemId, Name, ParentId, SoftwareId, RightsFor, OrdNo) VALUES
    ('#MIMASTERS', 'Masters', NULL, '#ACCOUNTS', '0', 1),
    ('#MIACCOUNT', 'Account', '#MIMASTERS', '#ACCOUNTS', '0', 2),
    ('#MIVOUCHER', 'Voucher', NULL, '#ACCOUNTS', '0', 3),
    ('#MIUSER', 'Users', NULL, '#ACCOUNTS', '#ADMIN', 4);
