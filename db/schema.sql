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

-- G1 accounts: AccountDB, AcActDB, AccountGroupDB, FinalAcDB, AccountDS, AccountGroupDS, Common.Model.Account

-- The start (1 April) of the financial year a date falls in.
CREATE FUNCTION FinYrStart(date) RETURNS date
    LANGUAGE sql IMMUTABLE AS $$SELECT (date_trunc('year', $1 - interval '3 months') + interval '3 months')::date$$;

-- The acts (behaviours) an account can be given; Type is the account type they give (0: the default 2).
CREATE TABLE AcAct (
    AcActId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    Type int DEFAULT 0,
    AcSuperId varchar(20)
);

-- The chart of accounts: groups (type 1), heads (2), sub-accounts (3), collectors (9).
-- RefAcmastId is the top group; BalSheet 1 balance sheet, 2 trading, 3 profit and loss; DrCr 1 debit, 2 credit.
CREATE TABLE Acmast (
    AcmastId varchar(20) PRIMARY KEY,
    Account varchar(150) NOT NULL,
    AccountK varchar(150),
    Type int NOT NULL DEFAULT 2,
    AcParentId varchar(20),
    AcSuperId varchar(20),
    RefAcmastId varchar(20),
    AcActId varchar(20),
    BalSheet int DEFAULT 0,
    DrCr int DEFAULT 0,
    Pfix varchar(20),
    HasSubAc int DEFAULT 0,
    LinkSub int DEFAULT 0,
    BillToBill int DEFAULT 0,
    InvEffect int DEFAULT 0,
    PrintOrder numeric(10,2) DEFAULT 0,
    IsClosed int DEFAULT 0,
    IsExpandSubAc int DEFAULT 0,
    IntToPr int DEFAULT 0,
    IsVatHead int DEFAULT 0,
    VatClassId varchar(20),
    VatHeadId varchar(20),
    IntTrPrdType int DEFAULT 0,
    IntwlPrdType int DEFAULT 0,
    IntwlPrd int DEFAULT 0,
    DpIntCalcType int DEFAULT 0,
    IsLnUsedMast int DEFAULT 0,
    LnUsdClassCode varchar(20),
    IsUsdDispTrk int DEFAULT 0,
    IsUsdDispTlTrk int DEFAULT 0,
    IsUsdRepayTrk int DEFAULT 0,
    IsUsdRepayTlTrk int DEFAULT 0,
    NpaLnCode varchar(20),
    PaySalDmdMastId varchar(20),
    LnSCalcTmpId varchar(20),
    TaxActId varchar(20),
    PartyRefType varchar(20),
    HomeLocId varchar(20),
    R int DEFAULT 0,
    T int DEFAULT 0,
    Edt timestamp DEFAULT now(),
    MId varchar(20)
);

-- Accounts with their parent's names and a sort key (Pname) of parent and own print order.
CREATE VIEW Account AS
SELECT Acmast.*, Parent.Account AS AcParentName, Parent.AccountK AS AcParentNameK, Parent.Type AS AcParentType,
    Parent.PrintOrder AS AcParentPrintOrder,
    lpad(isnull(Parent.PrintOrder, 0)::int::text, 5, '0') || lpad(isnull(Acmast.PrintOrder, 0)::int::text, 5, '0') AS Pname
FROM Acmast LEFT JOIN Acmast Parent ON Parent.AcmastId = Acmast.AcParentId;

-- The extra settings of a head (LinkSubState 0 no link, 1 linked, 2 linked to heads with sub-accounts).
CREATE TABLE AcHdExtra (
    AcmastId varchar(20) PRIMARY KEY,
    LinkSubState int DEFAULT 0
);

-- The heads (with sub-accounts) that a linked head takes its sub-accounts from.
CREATE TABLE AcLinkHasSub (
    AcLinkHasSubId varchar(20) PRIMARY KEY,
    AcmastId varchar(20),
    AcHeadId varchar(20)
);

-- The number series of the sub-accounts of a head, by location and section.
CREATE TABLE AcNoSec (
    AcNoSecId varchar(20) PRIMARY KEY,
    AcmastId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    NomastId varchar(20)
);

-- The log of master edits (Tempered: a change that tampers with posted data).
CREATE TABLE Logmast (
    LogmastId varchar(20) PRIMARY KEY,
    AcmastId varchar(20),
    Tempered int DEFAULT 0,
    TemperedDesc varchar(200),
    UserId varchar(20),
    Edt timestamp DEFAULT now()
);

-- The last edit of each account's current balance.
CREATE TABLE Trig_CurAc (
    AcmastId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    LastEdt timestamp
);

-- Vouchers (bills): the header of an entry.
CREATE TABLE Billmast (
    BillmastId varchar(20) PRIMARY KEY,
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    NomastId varchar(20),
    Pfix varchar(20),
    VcNo int,
    Sfix varchar(20),
    BillNo varchar(40),
    RefNo varchar(40),
    Dt date NOT NULL,
    LocId varchar(20),
    SecId varchar(20),
    AcmastId varchar(20),
    AcHeadId varchar(20),
    AcSubId varchar(20),
    TotDr numeric(16,2) DEFAULT 0,
    TotCr numeric(16,2) DEFAULT 0,
    Narration varchar(500),
    UserId varchar(20),
    R int DEFAULT 0,
    T int DEFAULT 0,
    Edt timestamp DEFAULT now(),
    MId varchar(20)
);

-- The lines of the vouchers: a debit or a credit to a head (AcmastId), and for a head with sub-accounts
-- or one linked to such heads, the head (AcHeadId) and sub-account (AcSubId). Balances are Cr - Dr.
CREATE TABLE Voucher (
    VoucherId varchar(20) PRIMARY KEY,
    BillmastId varchar(20),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    Dt date NOT NULL,
    AcmastId varchar(20) NOT NULL,
    AcHeadId varchar(20),
    AcSubId varchar(20),
    Dr numeric(16,2) NOT NULL DEFAULT 0,
    Cr numeric(16,2) NOT NULL DEFAULT 0,
    LocId varchar(20),
    SecId varchar(20),
    DescAcMastId varchar(20),
    DescAcSubId varchar(20),
    VatClassId varchar(20),
    Narration varchar(500),
    R int DEFAULT 0,
    T int DEFAULT 0
);

-- The day totals of each head (and linked head) by location and section.
CREATE VIEW Trig_DayAc AS
SELECT Dt, AcmastId, AcHeadId, LocId, SecId, sum(Dr) AS Dr, sum(Cr) AS Cr
FROM Voucher GROUP BY Dt, AcmastId, AcHeadId, LocId, SecId;

-- The profit or loss carried to the next year (AcMastId #ACMASPANDLAC), one row by year end, location and section.
CREATE TABLE Ywise (
    YwiseId varchar(20) PRIMARY KEY,
    AcMastId varchar(20),
    Dt date,
    Dr numeric(16,2) DEFAULT 0,
    Cr numeric(16,2) DEFAULT 0,
    LocId varchar(20),
    SecId varchar(20),
    BId varchar(20),
    R int DEFAULT 0,
    T int DEFAULT 0,
    SlNo int,
    CDt date,
    EDt timestamp,
    PhId varchar(20)
);

-- Year-end provisions: each moves an amount between an income or expense head and a balance sheet head
-- (EffectCode N: a normal provision, else one shown as current and previous reserves).
CREATE TABLE ProvTrMast (
    ProvTrMastId varchar(20) PRIMARY KEY,
    BillmastId varchar(20),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    NoMastId varchar(20),
    Dt date NOT NULL,
    LocId varchar(20),
    SecId varchar(20),
    R int DEFAULT 0,
    T int DEFAULT 0
);

CREATE TABLE ProvTrDet (
    ProvTrDetId varchar(20) PRIMARY KEY,
    ProvTrMastId varchar(20),
    IncomeExpAcMastId varchar(20),
    BalSheetAcMastId varchar(20),
    Dr numeric(16,2) DEFAULT 0,
    Cr numeric(16,2) DEFAULT 0,
    EffectCode varchar(5)
);

-- How the final accounts show a linked head: one line (DispName) for each set of the heads it links.
CREATE TABLE RepAcLink (
    RepAcLinkId varchar(20) PRIMARY KEY,
    AcmastId varchar(20),
    DispName varchar(150),
    DispNameK varchar(150),
    PrintOrder int DEFAULT 0
);

CREATE TABLE RepAcLinkDet (
    RepAcLinkDetId varchar(20) PRIMARY KEY,
    RepAcLinkId varchar(20),
    AcHeadId varchar(20)
);

-- The date a location's books begin.
ALTER TABLE LocSec ADD COLUMN IF NOT EXISTS BookBeginDT date;

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#INTERNALIDBLANK', 'Internal ID should not be blank'),
    ('#CMAC1', 'Account name should not be blank'),
    ('#CMAC2', 'Account name already exists'),
    ('#CMACHLEQUAL', 'An account cannot both have sub-accounts and link sub-accounts'),
    ('#CMACNOIDBLANK', 'Select the number series of each section'),
    ('#CMSUBACFOUND', 'Sub-accounts exist under this account');

INSERT INTO AcAct (AcActId, Name, Type, AcSuperId) VALUES
    ('#ACACTGENERAL', 'General', 2, NULL),
    ('#ACACTCASH', 'Cash', 2, '#ASSETS'),
    ('#ACACTBANK', 'Bank', 2, '#ASSETS'),
    ('#TDSOPACS', 'TDS', 2, '#LIABILITIES'),
    ('#COLLECTOR', 'Deposit Collector', 9, '#LIABILITIES'),
    ('#HOAC', 'Head Office', 2, '#ASSETS'),
    ('#BRDIV', 'Branch', 2, '#ASSETS');

-- The top groups, the profit and loss account and the cash account.
INSERT INTO Acmast (AcmastId, Account, Type, AcParentId, AcSuperId, RefAcmastId, AcActId, BalSheet, DrCr, PrintOrder) VALUES
    ('#ASSETS', 'Assets', 1, '#ROOT', '#ASSETS', '#ASSETS', NULL, 1, 1, 1),
    ('#LIABILITIES', 'Liabilities', 1, '#ROOT', '#LIABILITIES', '#LIABILITIES', NULL, 1, 2, 2),
    ('#TRINCOME', 'Trading Income', 1, '#ROOT', '#TRINCOME', '#TRINCOME', NULL, 2, 2, 3),
    ('#TREXPENSES', 'Trading Expenses', 1, '#ROOT', '#TREXPENSES', '#TREXPENSES', NULL, 2, 1, 4),
    ('#INCOME', 'Income', 1, '#ROOT', '#INCOME', '#INCOME', NULL, 3, 2, 5),
    ('#EXPENSES', 'Expenses', 1, '#ROOT', '#EXPENSES', '#EXPENSES', NULL, 3, 1, 6),
    ('#NETPROFITGRP', 'Net Profit', 1, '#ROOT', '#NETPROFITGRP', '#NETPROFITGRP', NULL, 3, 2, 7),
    ('#ACMASPANDLAC', 'Profit and Loss Account', 2, '#LIABILITIES', '#LIABILITIES', '#LIABILITIES', '#ACACTGENERAL', 1, 2, 99),
    ('#CASH', 'Cash', 2, '#ASSETS', '#ASSETS', '#ASSETS', '#ACACTCASH', 1, 1, 1);
