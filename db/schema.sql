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

-- G2 sub-accounts, party, tax: SubAccountDB, SubAccountOPBalDB, SubOrgNoHelperDB, SupportLogDB, TableReportDB,
-- TaxActDB, PartyDB, SubAccountDS, TaxActDS, SupportLogDS, TableReportDS, Common.Model.SubAc, Common.Model.PartyHead.

-- A sub account is an Acmast row of type 3 under its account (AcParentId); these are the columns the
-- sub accounts use, beside those of the accounts.
ALTER TABLE Acmast
    ADD COLUMN IF NOT EXISTS Account varchar(30),
    ADD COLUMN IF NOT EXISTS Name varchar(100),
    ADD COLUMN IF NOT EXISTS Type int,
    ADD COLUMN IF NOT EXISTS AcParentId varchar(20),
    ADD COLUMN IF NOT EXISTS AcSuperId varchar(20),
    ADD COLUMN IF NOT EXISTS AcActId varchar(20),
    ADD COLUMN IF NOT EXISTS LocId varchar(20),
    ADD COLUMN IF NOT EXISTS SecId varchar(20),
    ADD COLUMN IF NOT EXISTS AcOpenDt date,
    ADD COLUMN IF NOT EXISTS NomastId varchar(20),
    ADD COLUMN IF NOT EXISTS NoEntryType int,
    ADD COLUMN IF NOT EXISTS Pfix varchar(10),
    ADD COLUMN IF NOT EXISTS Vcno int,
    ADD COLUMN IF NOT EXISTS Sfix varchar(10),
    ADD COLUMN IF NOT EXISTS BalSheet int,
    ADD COLUMN IF NOT EXISTS HasSubAc int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS LinkSub int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS InvEffect int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS BillToBill int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Salute varchar(20),
    ADD COLUMN IF NOT EXISTS PRelation varchar(20),
    ADD COLUMN IF NOT EXISTS PName varchar(100),
    ADD COLUMN IF NOT EXISTS Sex varchar(10),
    ADD COLUMN IF NOT EXISTS PartyMastId varchar(20),
    ADD COLUMN IF NOT EXISTS PriPartyMastId varchar(20),
    ADD COLUMN IF NOT EXISTS QuickAdd int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ContactPerson varchar(100),
    ADD COLUMN IF NOT EXISTS DoorNo varchar(100),
    ADD COLUMN IF NOT EXISTS Add1 varchar(100),
    ADD COLUMN IF NOT EXISTS Add2 varchar(100),
    ADD COLUMN IF NOT EXISTS Add3 varchar(100),
    ADD COLUMN IF NOT EXISTS Post varchar(100),
    ADD COLUMN IF NOT EXISTS PinCode varchar(10),
    ADD COLUMN IF NOT EXISTS PlaceId varchar(20),
    ADD COLUMN IF NOT EXISTS OfficePhoneCode varchar(10),
    ADD COLUMN IF NOT EXISTS OfficePhoneNo varchar(20),
    ADD COLUMN IF NOT EXISTS ResPhoneCode varchar(10),
    ADD COLUMN IF NOT EXISTS ResPhoneNo varchar(20),
    ADD COLUMN IF NOT EXISTS MobileNo varchar(20),
    ADD COLUMN IF NOT EXISTS TinNo varchar(30),
    ADD COLUMN IF NOT EXISTS EccNo varchar(30),
    ADD COLUMN IF NOT EXISTS CstNo varchar(30),
    ADD COLUMN IF NOT EXISTS PanNo varchar(20),
    ADD COLUMN IF NOT EXISTS GstNo varchar(20),
    ADD COLUMN IF NOT EXISTS StateId varchar(20),
    ADD COLUMN IF NOT EXISTS AadharIdNo varchar(20),
    ADD COLUMN IF NOT EXISTS VoterIdNo varchar(20),
    ADD COLUMN IF NOT EXISTS PassportNo varchar(20),
    ADD COLUMN IF NOT EXISTS DlNo varchar(20),
    ADD COLUMN IF NOT EXISTS RationCrdNo varchar(20),
    ADD COLUMN IF NOT EXISTS BirthDt date,
    ADD COLUMN IF NOT EXISTS IsClosed int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS FreezeType int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS ActiveType int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS CollectorSubId varchar(20),
    ADD COLUMN IF NOT EXISTS AcSubParentId varchar(20),
    ADD COLUMN IF NOT EXISTS AcSubBaseId varchar(20),
    ADD COLUMN IF NOT EXISTS UcId varchar(20),
    ADD COLUMN IF NOT EXISTS Note varchar(500),
    ADD COLUMN IF NOT EXISTS T int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS MId varchar(20);

-- The sub accounts.
CREATE VIEW AcSub AS SELECT Acmast.* FROM Acmast WHERE Acmast.Type = 3;

-- The voucher rows the sub-account balances and ledgers read: AcmastId is the account posted, AcHeadId
-- the account that holds the sub account AcSubId; a balance is Cr - Dr; T and R mark dropped rows.
ALTER TABLE Voucher
    ADD COLUMN IF NOT EXISTS BillmastId varchar(20),
    ADD COLUMN IF NOT EXISTS Dt date,
    ADD COLUMN IF NOT EXISTS AcmastId varchar(20),
    ADD COLUMN IF NOT EXISTS AcHeadId varchar(20),
    ADD COLUMN IF NOT EXISTS AcSubId varchar(20),
    ADD COLUMN IF NOT EXISTS Dr numeric(18,2) DEFAULT 0,
    ADD COLUMN IF NOT EXISTS Cr numeric(18,2) DEFAULT 0,
    ADD COLUMN IF NOT EXISTS LocId varchar(20),
    ADD COLUMN IF NOT EXISTS SecId varchar(20),
    ADD COLUMN IF NOT EXISTS Narration varchar(500),
    ADD COLUMN IF NOT EXISTS T int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS R int DEFAULT 0;

ALTER TABLE LocSec ADD COLUMN IF NOT EXISTS BrPfix varchar(10);

ALTER TABLE Itmast
    ADD COLUMN IF NOT EXISTS Type int DEFAULT 2,
    ADD COLUMN IF NOT EXISTS TaxActId varchar(20);

-- The local-language names and address of an account, and those it takes from its party.
CREATE TABLE AcmastK (
    AcMastId varchar(20) PRIMARY KEY,
    Lang varchar(10),
    PartyMastId varchar(20),
    SaluteK varchar(20),
    NameK varchar(100),
    PNameK varchar(100),
    DoorNoK varchar(100),
    Add1K varchar(100),
    Add2K varchar(100),
    Add3K varchar(100),
    PostK varchar(100)
);

-- The extra details of a sub account.
CREATE TABLE AcExtra (
    AcMastId varchar(20) PRIMARY KEY,
    PartyMemId varchar(20),
    IsTDS int DEFAULT 0,
    LicenceExpDt date,
    Note varchar(500)
);

-- The opening balance (Cr - Dr) of a sub account opened before the book beginning.
CREATE TABLE AcOpBal (
    AcMastId varchar(20) PRIMARY KEY,
    OpBal numeric(18,2) NOT NULL DEFAULT 0
);

-- The collections of the deposit agents not yet posted to the sub accounts.
CREATE TABLE PmcDet (
    PmcDetId varchar(20) PRIMARY KEY,
    AcSubId varchar(20) NOT NULL,
    Dt date NOT NULL,
    Amount numeric(18,2) NOT NULL DEFAULT 0,
    T int DEFAULT 0
);

-- The columns of the multi-column pass book (on screen by ColNo, in print by PrintColNo when above 0).
CREATE TABLE PassBookCol (
    PassBookColId varchar(20) PRIMARY KEY,
    ColNo int NOT NULL,
    Caption varchar(50) NOT NULL,
    AcmastId varchar(20),
    Width int,
    PrintColNo int DEFAULT 0
);

-- The parties: heads (type 1, the groups) and parties (type 2) under them by ParentId.
CREATE TABLE PartyMast (
    PartyMastId varchar(20) PRIMARY KEY,
    PartyNo varchar(30),
    Type int NOT NULL DEFAULT 2,
    ParentId varchar(20),
    Salute varchar(20),
    Name varchar(100) NOT NULL,
    PRelation varchar(20),
    PName varchar(100),
    Sex varchar(10),
    SaluteK varchar(20),
    NameK varchar(100),
    PNameK varchar(100),
    MobileNo varchar(20),
    PanNo varchar(20),
    GstNo varchar(20),
    BirthDt date,
    Dt date,
    UcId varchar(20),
    IsExpired int DEFAULT 0,
    ActiveType int DEFAULT 0,
    IntroducerId varchar(20),
    Note varchar(500),
    MemHdPfix varchar(10),
    MemberNo varchar(30),
    IsTDS int DEFAULT 0,
    AskMem int DEFAULT 0,
    NomastId varchar(20),
    NoGenCode varchar(20),
    OrgTypeId varchar(20),
    ShgPromoterId varchar(20),
    LocId varchar(20),
    T int DEFAULT 0,
    MId varchar(20)
);

-- The addresses of the parties by category (#PA permanent, #CA communication).
CREATE TABLE AddressAll (
    AddressAllId varchar(20) PRIMARY KEY,
    PartyMastId varchar(20) NOT NULL,
    AddcategoryId varchar(20) NOT NULL,
    DoorNo varchar(100),
    Add1 varchar(100),
    Add2 varchar(100),
    Add3 varchar(100),
    Post varchar(100),
    PinCode varchar(10),
    DoorNoK varchar(100),
    Add1K varchar(100),
    Add2K varchar(100),
    Add3K varchar(100),
    PostK varchar(100)
);

-- The tax acts: tax classes of goods (GS = G) and services (GS = S), and their GST rates from a date.
CREATE TABLE TaxAct (
    TaxActId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    TaxCode varchar(20),
    GS varchar(1),
    HSNCode varchar(20),
    T int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE GstTaxSetting (
    GstTaxSettingId varchar(20) PRIMARY KEY,
    TaxActId varchar(20) NOT NULL,
    FromDt date,
    CGST numeric(6,2) DEFAULT 0,
    SGST numeric(6,2) DEFAULT 0,
    IGST numeric(6,2) DEFAULT 0,
    Cess numeric(6,2) DEFAULT 0
);

-- The support log (its key is spelt SupportLodId, as SupportLog.delete names it).
CREATE TABLE SupportLog (
    SupportLodId varchar(20) PRIMARY KEY,
    Dt timestamp,
    UserId varchar(20),
    LocId varchar(20),
    Subject varchar(200),
    Description varchar(2000),
    Status int DEFAULT 0,
    T int DEFAULT 0,
    MId varchar(20)
);

-- The tables that reports are drawn from, and their fields.
CREATE TABLE GQTblMast (
    GQTblMastID varchar(40) PRIMARY KEY,
    TableName varchar(100) NOT NULL,
    Alias varchar(100),
    RptType varchar(20),
    T int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE GQField (
    GQFieldID varchar(40) PRIMARY KEY,
    GQTblMastID varchar(40) NOT NULL,
    FieldName varchar(100),
    Alias varchar(100),
    CtrlType varchar(20),
    DefaultData varchar(200),
    OrdNo int
);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMSAC1', 'The account opening date should not be blank'),
    ('#CMSAC2', 'The account name should not be blank'),
    ('#CMSUBACCOUNTNOBLANK', 'The account number should not be blank'),
    ('#CMAC2', 'The account already exists'),
    ('#CMTABLEENTRY1', 'The table name should not be blank'),
    ('#CMTABLEENTRY3', 'The alias should not be blank')
    ON CONFLICT (ErrorId) DO NOTHING;

-- The report types and the control types of the report fields.
INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#GQRPTTYPE', 'Report Type', 0),
    ('#GQCTRLTYPE', 'Report Control Type', 0)
    ON CONFLICT (EntityId) DO NOTHING;

INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId, OrdNo) VALUES
    ('#GQRPTTYPE', 'Report Type', 1, NULL, '#GQRPTTYPE', '#GQRPTTYPE', 0),
    ('#GQRPTLIST', 'List', 2, '#GQRPTTYPE', '#GQRPTTYPE', '#GQRPTTYPE', 1),
    ('#GQRPTSUMMARY', 'Summary', 2, '#GQRPTTYPE', '#GQRPTTYPE', '#GQRPTTYPE', 2),
    ('#GQCTRLTYPE', 'Report Control Type', 1, NULL, '#GQCTRLTYPE', '#GQCTRLTYPE', 0),
    ('#GQCTRLTEXT', 'Text Box', 2, '#GQCTRLTYPE', '#GQCTRLTYPE', '#GQCTRLTYPE', 1),
    ('#GQCTRLCOMBO', 'Combo Box', 2, '#GQCTRLTYPE', '#GQCTRLTYPE', '#GQCTRLTYPE', 2),
    ('#GQCTRLDATE', 'Date', 2, '#GQCTRLTYPE', '#GQCTRLTYPE', '#GQCTRLTYPE', 3),
    ('#GQCTRLCHECK', 'Check Box', 2, '#GQCTRLTYPE', '#GQCTRLTYPE', '#GQCTRLTYPE', 4);

-- The party heads the rules name: customers and the promoters of self-help groups.
INSERT INTO PartyMast (PartyMastId, Type, ParentId, Name) VALUES
    ('CU', 1, NULL, 'Customers'),
    ('#SHGPROMOTER', 1, NULL, 'SHG Promoters');
