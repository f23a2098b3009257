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

-- Locations and sections, with the address, tax numbers and phones that the prints head with and the lines
-- their footers end with (RptFoot1-3).
CREATE TABLE LocSec (
    LocSecId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    BookBeginDT date,
    LocId varchar(20),
    R int DEFAULT 0,
    BrPfix varchar(10),
    MailName varchar(100),
    Add1 varchar(100),
    Add2 varchar(100),
    Add3 varchar(100),
    Post varchar(100),
    PinCode varchar(10),
    TinNo varchar(30),
    CstNo varchar(30),
    PhoneCode varchar(10),
    PhoneNo varchar(20),
    FaxNo varchar(20),
    RptFoot1 varchar(100),
    RptFoot2 varchar(100),
    RptFoot3 varchar(100),
    IsLoc int DEFAULT 0,
    IsSec int DEFAULT 0,
    IsHO int DEFAULT 0,
    IsExtention int DEFAULT 0,
    ExtUnderLocId varchar(20),
    LocKindId varchar(20),
    AreaId varchar(20),
    StateId varchar(20),
    ZoneId varchar(20),
    RegionId varchar(20),
    ProductRef varchar(20),
    GSTNo varchar(20),
    ChkSumId varchar(40),
    IsOnline int DEFAULT 0,
    YearStartDt date,
    YearEndDt date,
    DayBeginDt date,
    DayEndDt date,
    CuEdt int,
    EDT timestamp,
    T int DEFAULT 0,
    MId varchar(20)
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
    MId varchar(20),
    Pfix varchar(10),
    UID varchar(20),
    EDt timestamp DEFAULT now(),
    UCID varchar(20)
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
    ('#VOUCHERBILLTYPE', 'Voucher Bill Type', 1, NULL, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE'),
    ('#1', 'Cash', 1, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE'),
    ('#2', 'Bank', 1, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE'),
    ('#3', 'Sales', 1, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE'),
    ('#4', 'Purchase', 1, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE'),
    ('#5', 'Sales Order', 1, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE'),
    ('#6', 'Purchase Order', 1, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE'),
    ('#7', 'Journal', 1, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE'),
    ('#11', 'Goods Receipt', 1, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE'),
    ('#12', 'Delivery Note', 1, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE');

-- Accounts: AccountDB, AcActDB, AccountGroupDB, FinalAcDB, AccountDS, AccountGroupDS, Common.Model.Account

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
    MId varchar(20),
    Name varchar(100),
    LocId varchar(20),
    SecId varchar(20),
    AcOpenDt date,
    NomastId varchar(20),
    NoEntryType int,
    Vcno int,
    Sfix varchar(10),
    Salute varchar(20),
    PRelation varchar(20),
    PName varchar(100),
    Sex varchar(10),
    PartyMastId varchar(20),
    PriPartyMastId varchar(20),
    QuickAdd int DEFAULT 0,
    ContactPerson varchar(100),
    DoorNo varchar(100),
    Add1 varchar(100),
    Add2 varchar(100),
    Add3 varchar(100),
    Post varchar(100),
    PinCode varchar(10),
    PlaceId varchar(20),
    OfficePhoneCode varchar(10),
    OfficePhoneNo varchar(20),
    ResPhoneCode varchar(10),
    ResPhoneNo varchar(20),
    MobileNo varchar(20),
    TinNo varchar(30),
    EccNo varchar(30),
    CstNo varchar(30),
    PanNo varchar(20),
    GstNo varchar(20),
    StateId varchar(20),
    AadharIdNo varchar(20),
    VoterIdNo varchar(20),
    PassportNo varchar(20),
    DlNo varchar(20),
    RationCrdNo varchar(20),
    BirthDt date,
    FreezeType int DEFAULT 0,
    ActiveType int DEFAULT 0,
    CollectorSubId varchar(20),
    AcSubParentId varchar(20),
    AcSubBaseId varchar(20),
    UcId varchar(20),
    Note varchar(500),
    UID varchar(20)
);

-- Accounts with their parent's names.
CREATE VIEW Account AS
SELECT Acmast.*, Parent.Account AS AcParentName, Parent.AccountK AS AcParentNameK, Parent.Type AS AcParentType,
    Parent.PrintOrder AS AcParentPrintOrder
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
    AcHeadId varchar(20),
    AllowClosedAc int DEFAULT 0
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

-- Vouchers (bills): the header of an entry (Tm: the date and time it was made, as the bill prints show it).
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
    MId varchar(20),
    TNo int DEFAULT 0,
    Amt numeric(18, 2) DEFAULT 0,
    UID varchar(20),
    UCID varchar(20),
    AID varchar(20),
    Post int DEFAULT 0,
    CVID varchar(20),
    NoEntryType int DEFAULT 0,
    Tm timestamp,
    VoFormType int DEFAULT 0,
    FactTableId varchar(20),
    CID varchar(20),
    IsTranSkip int DEFAULT 0,
    NoticeActId varchar(20)
);

-- The extra details of a voucher: DataPostType 0 an entry of this location, DayBeginDt the day an exceptional
-- voucher (VoFormType 5, entered after the day end) belongs to.
CREATE TABLE BillExtra (
    BillmastId varchar(20) PRIMARY KEY,
    Dt date,
    SecId varchar(20),
    DataPostType int DEFAULT 0,
    DayBeginDt date
);

-- The bills a voucher line raises or adjusts (AcRefMastId: the bill, a raise and its adjustments share it;
-- what is due is Cr - Dr); RefType 3 a stock reference, 4 on account (a line adjusted against no bill, AcRefMastId empty).
CREATE TABLE AcRefDet (
    AcRefDetId varchar(20) PRIMARY KEY,
    AcRefMastId varchar(20),
    VoucherId varchar(20),
    BillMastId varchar(20),
    Dt date,
    AcmastId varchar(20),
    AcSubId varchar(20),
    RefType int,
    Dr numeric(16,2) DEFAULT 0,
    Cr numeric(16,2) DEFAULT 0,
    R int DEFAULT 0
);

-- The bill a voucher raises for its party (a trade bill's own: AcRefMastId, BillMastId); AcRefDet holds the raise and what adjusts it.
-- The party is its sub-account AcSubId under the head AcmastId or, for a linked head, AcHeadId; ConAcmastId the control head.
CREATE TABLE AcRefMast (
    AcRefMastId varchar(20) PRIMARY KEY,
    BillMastId varchar(20),
    VoMastId varchar(20),
    BillDt date,
    ConAcmastId varchar(20),
    AcmastId varchar(20),
    AcHeadId varchar(20),
    AcSubId varchar(20),
    RefNo varchar(40),
    Amount numeric(16,2) DEFAULT 0,
    LocId varchar(20),
    SecId varchar(20),
    R int DEFAULT 0
);

CREATE TABLE RefType (
    RefType int PRIMARY KEY,
    Name varchar(50) NOT NULL
);

INSERT INTO RefType VALUES (1, 'New bill'), (2, 'Against bill'), (3, 'Stock reference'), (4, 'On account');

-- Each lock of all transactions (Voucher.lockAllTransactions), which sets the lock dates of the company.
CREATE TABLE TranLock (
    LockDt date,
    LocId varchar(20),
    UserId varchar(20),
    UserName varchar(100),
    Edt timestamp DEFAULT now()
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
    T int DEFAULT 0,
    Tm varchar(20),
    PrefixId varchar(20),
    VomastId varchar(20),
    MandiMastId varchar(20),
    CGST numeric(6,2),
    CGSTAMT numeric(16,2),
    SGST numeric(6,2),
    SGSTAMT numeric(16,2)
);

-- The day totals of each head (and linked head) by location and section, of the live lines.
CREATE VIEW Trig_DayAc AS
SELECT Dt, AcmastId, AcHeadId, LocId, SecId, sum(Dr) AS Dr, sum(Cr) AS Cr
FROM Voucher WHERE isnull(T, 0) = 0 AND isnull(R, 0) = 0 GROUP BY Dt, AcmastId, AcHeadId, LocId, SecId;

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
-- (EffectCode N: a normal provision, else one shown as current and previous reserves). A provision voucher
-- (VcTypeId #403) is posted in the books too, as the bill BillmastId; the others serve the statements only.
CREATE TABLE ProvTrMast (
    ProvTrMastId varchar(20) PRIMARY KEY,
    BillmastId varchar(20),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    NoMastId varchar(20),
    noEntryType int DEFAULT 0,
    Pfix varchar(20),
    Vcno int,
    Sfix varchar(20),
    BillNo varchar(40),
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
    IncomeExpAcSubId varchar(20),
    BalSheetAcMastId varchar(20),
    BalSheetAcSubId varchar(20),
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
    AcmastId varchar(20),
    AcHeadId varchar(20)
);

-- The date a location's books begin.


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

-- Inventory: Stock, ItMast, InvBLHelper, Unit, Order
-- (StockDB, ItmastDB, ItVatGrpDB, InvDALHelperDB, UnitDB, OrderDB, ItmastDS, UnitDS, OrderDS, Item, BillItem)

-- Units: simple (#S1) or compound (#C1: one StockUnitId holds ConvQty of ConvUnitId).
CREATE TABLE Unit (
    UnitId varchar(20) PRIMARY KEY,
    UnitName varchar(50) NOT NULL,
    UnitTypeId varchar(20),
    StockUnitId varchar(20),
    ConvUnitId varchar(20),
    ConvQty numeric(18,3) DEFAULT 1,
    UsageCode varchar(20),
    EqualKg numeric(18,3) DEFAULT 0,
    DefaultFilter int DEFAULT 0,
    DecPlaces int DEFAULT 0,
    T int DEFAULT 0,
    MId varchar(20)
);

-- Item groups (type 1) and items (type 2); R 1: cancelled.
CREATE TABLE Itmast (
    ItmastId varchar(20) PRIMARY KEY,
    CitCode varchar(30),
    ItName varchar(100) NOT NULL,
    ItAliasName varchar(100),
    ItParentId varchar(20),
    Type int NOT NULL DEFAULT 2,
    UnitId varchar(20),
    BasicUnitId varchar(20),
    ConvQty numeric(18,3) DEFAULT 1,
    HasMultiUnit int DEFAULT 0,
    HasItSub int DEFAULT 0,
    IsBatch int DEFAULT 0,
    IsCons int DEFAULT 0,
    StockCount varchar(1) DEFAULT 'Q',
    ItVatGrpId varchar(20),
    RackId varchar(20),
    MakeMastId varchar(20),
    PipeProductId varchar(20),
    PipeGaugeId varchar(20),
    PipeSizeId varchar(20),
    PipeDimId varchar(20),
    PipeMtr numeric(18,3) DEFAULT 0,
    PipeTon numeric(18,3) DEFAULT 0,
    PipeKg numeric(18,3) DEFAULT 0,
    PipeTonPerMtr numeric(18,6) DEFAULT 0,
    PipeKgPerMtr numeric(18,6) DEFAULT 0,
    PurchRate numeric(18,4) DEFAULT 0,
    SaleRate numeric(18,4) DEFAULT 0,
    PriceListId varchar(20),
    BarCode varchar(50),
    T int DEFAULT 0,
    R int DEFAULT 0,
    MId varchar(20),
    TaxActId varchar(20)
);

-- Batches (track numbers) of items.
CREATE TABLE ItSub (
    ItSubId varchar(20) PRIMARY KEY,
    ItmastId varchar(20),
    BatchNo varchar(50)
);

CREATE TABLE Rack (
    RackId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    NoMastId varchar(20),
    Type int DEFAULT 2
);

-- VAT classes (heads type 1, classes type 2 of a tax rate and voucher type), VAT item groups (whose tax rate
-- is their class's) and the accounts a group trades through.
CREATE TABLE VatItClass (
    VatItClassId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    ParentId varchar(20),
    Type int DEFAULT 2,
    TaxRate numeric(18,3) DEFAULT 0,
    VcTypeId varchar(20)
);

CREATE TABLE ItVatGrp (
    ItVatGrpId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    VatItClassId varchar(20)
);

-- The service tax and GST rates of a tax group by tax class (VatClassHeadId #CG, #SG, #IG; VatParentId #S:
-- the single service tax), from a date (WefDt), at a location or all (LocId empty), with the heads the tax is
-- posted to on purchases (InputTaxAcmastId) and sales (OutputTaxAcmastId).
CREATE TABLE ItVatGrpDet (
    ItVatGrpDetId varchar(20) PRIMARY KEY,
    ItVatGrpId varchar(20),
    VatClassHeadId varchar(20),
    VatParentId varchar(20),
    WefDt date,
    LocId varchar(20),
    TaxRate numeric(18,3) DEFAULT 0,
    InputTaxAcmastId varchar(20),
    OutputTaxAcmastId varchar(20)
);

CREATE TABLE TradeItConfig (
    TradeItConfigId varchar(20) PRIMARY KEY,
    ItVatGrpId varchar(20),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    AcmastId varchar(20),
    AcHeadId varchar(20),
    AcSubId varchar(20)
);

-- GST rates of a tax act by trade type, state and effective date, one row a tax class (VatClassHeadId #CG, #SG,
-- #IG), with the heads the tax is posted to on purchases (InputTaxAcmastId) and sales (OutputTaxAcmastId).
CREATE TABLE GSTData (
    GSTDataId varchar(20) PRIMARY KEY,
    TaxActId varchar(20),
    TradeType varchar(20),
    StateCode varchar(10),
    WefDt date,
    TaxRate numeric(18,3) DEFAULT 0,
    VatClassHeadId varchar(20),
    InputTaxAcmastId varchar(20),
    OutputTaxAcmastId varchar(20)
);

-- Price lists: the rates of a price list from a date (at a location and section, or any), per item, batch
-- (none: any) and sale unit (#NA: any), per piece (P), metre (M), ton (T) or kg (K), with the rate a piece.
CREATE TABLE RateMast (
    RateMastId varchar(20) PRIMARY KEY,
    PriceListId varchar(20),
    Dt date,
    LocId varchar(20),
    SecId varchar(20)
);

CREATE TABLE RateDet (
    RateDetId varchar(20) PRIMARY KEY,
    RateMastId varchar(20),
    ItmastId varchar(20),
    ItSubId varchar(20),
    ItSaleUnitId varchar(20) DEFAULT '#NA',
    Rate numeric(18,4) DEFAULT 0,
    RatePer varchar(1) DEFAULT 'P',
    RatePerItem numeric(18,4) DEFAULT 0,
    Discount numeric(18,3) DEFAULT 0
);

-- Trade bills (accounted stock): the header and totals (BillAdd, with the party's address and the order, delivery note and
-- transport details the prints show) and item lines (BillDet). Billmast and BillAdd are shared with the vouchers.


CREATE TABLE BillAdd (
    BillmastId varchar(20) PRIMARY KEY,
    Name varchar(100),
    PartyBillNo varchar(30),
    R int DEFAULT 0,
    StockBookId varchar(20),
    PricelistId varchar(20),
    Totamt numeric(18,2) DEFAULT 0,
    Roundoff numeric(18,2) DEFAULT 0,
    VehicleNo varchar(30),
    TinNo varchar(30),
    DeliName varchar(100),
    DeliAdd1 varchar(100),
    DeliAdd2 varchar(100),
    DeliAdd3 varchar(100),
    TotItem numeric(18,3) DEFAULT 0,
    TotQty numeric(18,3) DEFAULT 0,
    TotMQty numeric(18,3) DEFAULT 0,
    TotTQty numeric(18,3) DEFAULT 0,
    TotBillQty numeric(18,3) DEFAULT 0,
    TotBillMQty numeric(18,3) DEFAULT 0,
    TotBillTQty numeric(18,3) DEFAULT 0,
    Add1 varchar(100),
    Add2 varchar(100),
    Add3 varchar(100),
    OrderNo varchar(30),
    OrderDt date,
    DlnoteNo varchar(30),
    DlnoteDt date,
    LrNo varchar(30),
    LrDt date,
    CarrierId varchar(20),
    Pkgs varchar(30),
    Term varchar(100),
    PartyDt date,
    GrossTot numeric(18,2) DEFAULT 0,
    TotDiscount numeric(18,2) DEFAULT 0,
    TotTerm numeric(18,2) DEFAULT 0,
    TotNetAmt numeric(18,2) DEFAULT 0,
    CstNo varchar(30),
    T int DEFAULT 0
);

CREATE TABLE BillDet (
    BillDetId varchar(20) PRIMARY KEY,
    BillMastId varchar(20),
    ItmastId varchar(20),
    ItSubId varchar(20),
    UnitId varchar(20),
    VcTypeId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    TradeCode varchar(10),
    Qty numeric(18,3) DEFAULT 0,
    PurchQty numeric(18,3) DEFAULT 0,
    SalesQty numeric(18,3) DEFAULT 0,
    MPurchQty numeric(18,3) DEFAULT 0,
    MSalesQty numeric(18,3) DEFAULT 0,
    TPurchQty numeric(18,3) DEFAULT 0,
    TSalesQty numeric(18,3) DEFAULT 0,
    Rate numeric(18,4) DEFAULT 0,
    Amount numeric(18,2) DEFAULT 0,
    R int DEFAULT 0,
    RackId varchar(20),
    StockBookId varchar(20),
    VcTypeSubId varchar(20),
    Dt date,
    EntryQty numeric(18,3) DEFAULT 0,
    MQty numeric(18,3) DEFAULT 0,
    TQty numeric(18,3) DEFAULT 0,
    BillQty numeric(18,3) DEFAULT 0,
    BillMQty numeric(18,3) DEFAULT 0,
    BillTQty numeric(18,3) DEFAULT 0,
    RatePer varchar(1) DEFAULT 'P',
    Cost numeric(18,2) DEFAULT 0,
    Discount numeric(18,2) DEFAULT 0,
    TaxRate numeric(18,3) DEFAULT 0,
    DisRate numeric(18,3) DEFAULT 0,
    SD numeric(18,2) DEFAULT 0,
    SDRate numeric(18,4) DEFAULT 0,
    SmanAmt numeric(18,2) DEFAULT 0,
    SmanRate numeric(18,4) DEFAULT 0,
    Scr numeric(18,2) DEFAULT 0,
    Sdr numeric(18,2) DEFAULT 0,
    DirectExp numeric(18,2) DEFAULT 0,
    DirectDr numeric(18,2) DEFAULT 0,
    DirectCr numeric(18,2) DEFAULT 0,
    Dr numeric(18,2) DEFAULT 0,
    Cr numeric(18,2) DEFAULT 0,
    Remark varchar(200),
    EDAmount numeric(18,2) DEFAULT 0,
    CessAmt numeric(18,2) DEFAULT 0,
    OtherAmt numeric(18,2) DEFAULT 0,
    StdRate numeric(18,4) DEFAULT 0,
    AcmastId varchar(20),
    Tax numeric(18,2) DEFAULT 0,
    T int DEFAULT 0
);

-- The accounted stock: the lines of the live bills.
CREATE VIEW BillSum AS
    SELECT BillDet.BillDetId, BillDet.BillMastId, Billmast.Dt, Billmast.TNo, Billmast.BillNo, BillDet.VcTypeId,
        Billmast.LocId, Billmast.SecId, Billmast.AcmastId, Billmast.AcSubId, BillDet.ItmastId, BillDet.ItSubId,
        BillDet.PurchQty, BillDet.SalesQty, BillDet.MPurchQty, BillDet.MSalesQty, BillDet.TPurchQty, BillDet.TSalesQty,
        BillDet.Rate, BillDet.Amount
    FROM BillDet JOIN Billmast ON Billmast.BillmastId = BillDet.BillMastId
    WHERE Billmast.R = 0 AND Billmast.T = 0 AND BillDet.R = 0;

-- The physical stock: goods moved in (Purch) and out (Sales) against a base reference (ItRefBaseId: the
-- reference, with its track number, that brought them in), in trade (WorkId #T) or job work (#J);
-- a movement whose reference has no BillMastId is not billed yet (unrealised).
CREATE TABLE ItRefMast (
    ItRefMastId varchar(20) PRIMARY KEY,
    TrackNo varchar(30),
    TNo int DEFAULT 0,
    Dt date,
    EDt timestamp DEFAULT now(),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    AcmastId varchar(20),
    AcSubId varchar(20),
    ItRefBaseId varchar(20),
    GoodsMastId varchar(20),
    BillMastId varchar(20),
    PartyBillNo varchar(30),
    R int DEFAULT 0,
    T int DEFAULT 0,
    MandiMastId varchar(20),
    StockBookId varchar(20),
    MId varchar(20)
);

CREATE TABLE ItRefDet (
    ItRefDetId varchar(20) PRIMARY KEY,
    ItRefMastId varchar(20),
    ItmastId varchar(20),
    ItSubId varchar(20),
    Dt date,
    EDt timestamp DEFAULT now(),
    VcTypeSubId varchar(20),
    VcTypeId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    RackId varchar(20),
    AcSubId varchar(20),
    WorkId varchar(5) DEFAULT '#T',
    RefType int DEFAULT 0,
    EntryRefId varchar(20),
    StockCount varchar(5),
    PurchQty numeric(18,3) DEFAULT 0,
    SalesQty numeric(18,3) DEFAULT 0,
    MPurchQty numeric(18,3) DEFAULT 0,
    MSalesQty numeric(18,3) DEFAULT 0,
    TPurchQty numeric(18,3) DEFAULT 0,
    TSalesQty numeric(18,3) DEFAULT 0,
    Dr numeric(18,2) DEFAULT 0,
    Cr numeric(18,2) DEFAULT 0,
    R int DEFAULT 0,
    T int DEFAULT 0,
    Qty numeric(18,3) DEFAULT 0,
    MQty numeric(18,3) DEFAULT 0,
    TQty numeric(18,3) DEFAULT 0,
    BillDetId varchar(20),
    GoodsDetId varchar(20),
    MandiDetId varchar(20),
    VoucherId varchar(20),
    BillMastId varchar(20),
    ItAcmastId varchar(20),
    ItAcHeadId varchar(20),
    ItAcSubId varchar(20),
    Amt numeric(18,2) DEFAULT 0,
    AcmastId varchar(20),
    Amount numeric(18,2) DEFAULT 0,
    TaxRate numeric(18,4) DEFAULT 0,
    Flag int DEFAULT 0
);

-- The totals of a goods note and its party's name and address, bill, carrier and vehicle.
CREATE TABLE GoodsAdd (
    GoodsMastId varchar(20) PRIMARY KEY,
    Name varchar(100),
    Add1 varchar(100),
    Add2 varchar(100),
    Add3 varchar(100),
    PartyBillNo varchar(30),
    BillMastId varchar(20),
    PartyDt date,
    CarrierId varchar(20),
    LRNo varchar(30),
    VehicleNo varchar(30),
    TinNo varchar(30),
    DeliName varchar(100),
    DeliAdd1 varchar(100),
    DeliAdd2 varchar(100),
    DeliAdd3 varchar(100),
    TotItem numeric(18,3) DEFAULT 0,
    TotQty numeric(18,3) DEFAULT 0,
    TotMQty numeric(18,3) DEFAULT 0,
    TotTQty numeric(18,3) DEFAULT 0,
    GrossTot numeric(18,2) DEFAULT 0,
    TotDiscount numeric(18,2) DEFAULT 0,
    TotTerm numeric(18,2) DEFAULT 0,
    RoundOff numeric(18,2) DEFAULT 0,
    TotNetAmt numeric(18,2) DEFAULT 0
);

-- The lines of the goods notes (Goodsmast, below), as Goods and the trade bills write them.
CREATE TABLE GoodsDet (
    GoodsDetId varchar(20) PRIMARY KEY,
    GoodsMastId varchar(20),
    BillMastId varchar(20),
    ItMastId varchar(20),
    ItSubId varchar(20),
    UnitId varchar(20),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    Dt date,
    LocId varchar(20),
    SecId varchar(20),
    RackId varchar(20),
    StockBookId varchar(20),
    AcMastId varchar(20),
    AcHeadId varchar(20),
    AcSubId varchar(20),
    EntryQty numeric(18,3) DEFAULT 0,
    Qty numeric(18,3) DEFAULT 0,
    MQty numeric(18,3) DEFAULT 0,
    TQty numeric(18,3) DEFAULT 0,
    PurchQty numeric(18,3) DEFAULT 0,
    SalesQty numeric(18,3) DEFAULT 0,
    MPurchQty numeric(18,3) DEFAULT 0,
    MSalesQty numeric(18,3) DEFAULT 0,
    TPurchQty numeric(18,3) DEFAULT 0,
    TSalesQty numeric(18,3) DEFAULT 0,
    Rate numeric(18,4) DEFAULT 0,
    Discount numeric(18,2) DEFAULT 0,
    Amount numeric(18,2) DEFAULT 0,
    DirectExp numeric(18,2) DEFAULT 0,
    DirectDr varchar(20),
    DirectCr varchar(20),
    Remark varchar(200),
    TaxRate numeric(18,4) DEFAULT 0,
    StockCount varchar(5),
    R int DEFAULT 0,
    T int DEFAULT 0
);

-- The tracking of the goods notes: a note's own rows (GoodsQty) and the bill rows (BillMastId, BillDetId)
-- that realise them, each against the reference of the note (ItRefMastId, its base ItRefBaseId).
-- A GRN (#11, #19, #126) moves goods in (PurchQty), the purchase bill out; a DN (#12) out, the sales bill in.
CREATE TABLE GoodsTrack (
    GoodsTrackId varchar(20) PRIMARY KEY,
    GoodsMastId varchar(20),
    GoodsDetId varchar(20),
    BillMastId varchar(20),
    BillDetId varchar(20),
    ItRefMastId varchar(20),
    ItRefBaseId varchar(20),
    ItMastId varchar(20),
    ItSubId varchar(20),
    UnitId varchar(20),
    AcmastId varchar(20),
    AcSubId varchar(20),
    Dt date,
    EDt timestamp DEFAULT now(),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    RefType int DEFAULT 0,
    StockCount varchar(5),
    Qty numeric(18,3) DEFAULT 0,
    MQty numeric(18,3) DEFAULT 0,
    TQty numeric(18,3) DEFAULT 0,
    GoodsQty numeric(18,3) DEFAULT 0,
    MGoodsQty numeric(18,3) DEFAULT 0,
    TGoodsQty numeric(18,3) DEFAULT 0,
    FulfillQty numeric(18,3) DEFAULT 0,
    MFulfillQty numeric(18,3) DEFAULT 0,
    TFulfillQty numeric(18,3) DEFAULT 0,
    PurchQty numeric(18,3) DEFAULT 0,
    SalesQty numeric(18,3) DEFAULT 0,
    MPurchQty numeric(18,3) DEFAULT 0,
    MSalesQty numeric(18,3) DEFAULT 0,
    TPurchQty numeric(18,3) DEFAULT 0,
    TSalesQty numeric(18,3) DEFAULT 0,
    R int DEFAULT 0,
    T int DEFAULT 0
);

-- The terms (taxes, charges, discounts) of a goods note and of a bill: the account they post to,
-- the rate and the amount; InvEffect 1 puts the amount on the stock's cost.
CREATE TABLE GoodsTerm (
    GoodsTermId varchar(20) PRIMARY KEY,
    GoodsMastId varchar(20),
    TermTypeId varchar(20),
    AcmastId varchar(20),
    AcHeadId varchar(20),
    AcSubId varchar(20),
    Percentage numeric(18,4) DEFAULT 0,
    Amount numeric(18,2) DEFAULT 0,
    InvEffect int DEFAULT 0,
    R int DEFAULT 0
);

CREATE TABLE BillTerm (
    BillTermId varchar(20) PRIMARY KEY,
    BillMastId varchar(20),
    TermTypeId varchar(20),
    AcmastId varchar(20),
    AcHeadId varchar(20),
    AcSubId varchar(20),
    MandiMastId varchar(20),
    Percentage numeric(18,4) DEFAULT 0,
    Amount numeric(18,2) DEFAULT 0,
    InvEffect int DEFAULT 0,
    R int DEFAULT 0
);

-- The narration printed on a trade bill.
CREATE TABLE Narration (
    BillmastId varchar(20) PRIMARY KEY,
    Narration varchar(500)
);

-- Stock values entered by hand (stock transactions, StockTr) for a stock account on a date; StkValCode
-- #ML: valued by hand.
CREATE TABLE StockTrMast (
    StockTrMastId varchar(20) PRIMARY KEY,
    Dt date,
    LocId varchar(20),
    SecId varchar(20),
    Narration varchar(500),
    MId varchar(20),
    T int DEFAULT 0
);

CREATE TABLE StockTrDet (
    StockTrDetId varchar(20) PRIMARY KEY,
    Dt date,
    AcmastId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    Amount numeric(18,2) DEFAULT 0,
    StockTrMastId varchar(20),
    AcHeadId varchar(20),
    AcSubId varchar(20),
    Dr numeric(18,2) DEFAULT 0,
    Cr numeric(18,2) DEFAULT 0,
    StkValCode varchar(20)
);

-- Stock books (a line's stock kept apart, e.g. free stock: ActId #ALLACFREESTOCK).
CREATE TABLE StockBook (
    StockBookId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    ActId varchar(20)
);
INSERT INTO AllAct (AllActId, Name, EntityId) VALUES ('#ALLACFREESTOCK', 'Free stock', '#STOCKBOOK');
INSERT INTO StockBook (StockBookId, Name, ActId) VALUES ('#FREE', 'Free', '#ALLACFREESTOCK');

-- The page of an item in the stock register of a location.
CREATE TABLE ItPgNo (
    ItmastId varchar(20),
    LocId varchar(20),
    PgNo varchar(20),
    PRIMARY KEY (ItmastId, LocId)
);

-- Orders and their tracking (what later bills clear of each order line): OrdTrackDet holds the order's own row
-- (OrderQty) and the bill rows (BillMastId, BillDetId) with what they fulfilled (FulfillQty); the rest is pending.
CREATE TABLE OrderMast (
    OrderMastId varchar(20) PRIMARY KEY,
    Dt date,
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    NoMastId varchar(20),
    noEntryType int DEFAULT 0,
    Pfix varchar(10),
    Vcno int DEFAULT 0,
    Sfix varchar(10),
    BillNo varchar(30),
    AcHeadId varchar(20),
    AcmastId varchar(20),
    AcSubId varchar(20),
    PartyBillNo varchar(30),
    LocId varchar(20),
    SecId varchar(20),
    TotAmount numeric(18,2) DEFAULT 0,
    Uid varchar(20),
    T int DEFAULT 0
);

CREATE TABLE OrderDet (
    OrderDetId varchar(20) PRIMARY KEY,
    OrderMastId varchar(20),
    ItMastId varchar(20),
    ItSubId varchar(20),
    UnitId varchar(20),
    EntryQty numeric(18,3) DEFAULT 0,
    Qty numeric(18,3) DEFAULT 0,
    PurchQty numeric(18,3) DEFAULT 0,
    SalesQty numeric(18,3) DEFAULT 0,
    Rate numeric(18,4) DEFAULT 0,
    Amount numeric(18,2) DEFAULT 0,
    SecId varchar(20)
);

CREATE TABLE OrdTrackMast (
    OrdTrackMastId varchar(20) PRIMARY KEY,
    OrderMastId varchar(20),
    AcmastId varchar(20),
    AcSubId varchar(20),
    ItmastId varchar(20),
    Dt date,
    PartyBillNo varchar(30),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    UnitId varchar(20),
    ItSubId varchar(20),
    Uid varchar(20),
    LocId varchar(20)
);

CREATE TABLE OrdTrackDet (
    OrdTrackDetId varchar(20) PRIMARY KEY,
    OrdTrackMastId varchar(20),
    OrderMastId varchar(20),
    OrderDetId varchar(20),
    Dt date,
    ItMastId varchar(20),
    Rate numeric(18,4) DEFAULT 0,
    EntryQty numeric(18,3) DEFAULT 0,
    Qty numeric(18,3) DEFAULT 0,
    Amount numeric(18,2) DEFAULT 0,
    OrderQty numeric(18,3) DEFAULT 0,
    LocId varchar(20),
    SecId varchar(20),
    BillMastId varchar(20),
    BillDetId varchar(20),
    MQty numeric(18,3) DEFAULT 0,
    TQty numeric(18,3) DEFAULT 0,
    FulfillQty numeric(18,3) DEFAULT 0,
    R int DEFAULT 0
);

-- The current stock of an item per location and section: the accounted and the unrealised together.
CREATE VIEW Trig_CurItem AS
    SELECT Cur.ItmastId, Cur.LocId, Cur.SecId, SUM(Cur.PurchQty - Cur.SalesQty) AS BalQty,
        SUM(Cur.MPurchQty - Cur.MSalesQty) AS BalMQty, SUM(Cur.TPurchQty - Cur.TSalesQty) AS BalTQty
    FROM (SELECT ItmastId, LocId, SecId, PurchQty, SalesQty, MPurchQty, MSalesQty, TPurchQty, TSalesQty FROM BillSum
        UNION ALL SELECT ItRefDet.ItmastId, ItRefDet.LocId, ItRefDet.SecId, ItRefDet.PurchQty, ItRefDet.SalesQty, ItRefDet.MPurchQty,
            ItRefDet.MSalesQty, ItRefDet.TPurchQty, ItRefDet.TSalesQty FROM ItRefDet JOIN ItRefMast ON ItRefMast.ItRefMastId = ItRefDet.ItRefMastId
        WHERE ItRefDet.R = 0 AND ItRefDet.T = 0 AND ItRefDet.WorkId = '#T' AND ItRefMast.BillMastId IS NULL) Cur
    GROUP BY Cur.ItmastId, Cur.LocId, Cur.SecId;

-- What the first commit's stock ledgers join: the prefix of a voucher type, the location of a section,
-- the heads of account (AccountMast: the accounts less the sub accounts).
CREATE VIEW AccountMast AS SELECT Acmast.* FROM Acmast WHERE Acmast.Type <> 3;

CREATE VIEW VoucherBillTypeGrp AS
    SELECT AllMastId AS VoucherBillTypeId, Name, Pfix FROM Allmast WHERE EntityId = '#VOUCHERBILLTYPE';

-- Every item with the names of its group, units, VAT group and rack.
CREATE VIEW ItAll AS
    SELECT Itmast.*, Grp.ItName AS GroupName, Unit.UnitName, Basic.UnitName AS BasicUnitName,
        ItVatGrp.Name AS ItVatGrpName, Rack.Name AS RackName
    FROM Itmast LEFT JOIN Itmast Grp ON Grp.ItmastId = Itmast.ItParentId
        LEFT JOIN Unit ON Unit.UnitId = Itmast.UnitId LEFT JOIN Unit Basic ON Basic.UnitId = Itmast.BasicUnitId
        LEFT JOIN ItVatGrp ON ItVatGrp.ItVatGrpId = Itmast.ItVatGrpId LEFT JOIN Rack ON Rack.RackId = Itmast.RackId;

-- The rates stock is valued at, as on a date; a location or section '' or #ALL stands for all.
CREATE FUNCTION LastPurchRate(varchar, date, varchar, varchar) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT coalesce((SELECT Rate FROM BillSum WHERE ItmastId = $1 AND PurchQty > 0 AND Dt <= $2
        AND $3 IN ('', '#ALL', LocId) AND $4 IN ('', '#ALL', SecId) ORDER BY Dt DESC, TNo DESC LIMIT 1), 0) $$;

CREATE FUNCTION LandedRate(varchar, date, varchar, varchar) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT coalesce((SELECT Amount / PurchQty FROM BillSum WHERE ItmastId = $1 AND PurchQty > 0 AND Dt <= $2
        AND $3 IN ('', '#ALL', LocId) AND $4 IN ('', '#ALL', SecId) ORDER BY Dt DESC, TNo DESC LIMIT 1), 0) $$;

CREATE FUNCTION ActualCost(varchar, date, varchar) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT coalesce((SELECT SUM(Amount) / nullif(SUM(PurchQty), 0) FROM BillSum WHERE ItmastId = $1 AND PurchQty > 0
        AND Dt <= $2 AND $3 IN ('', '#ALL', LocId)), 0) $$;

CREATE FUNCTION PriceListRate(varchar, varchar, date) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT coalesce((SELECT RateDet.Rate FROM RateDet JOIN RateMast ON RateMast.RateMastId = RateDet.RateMastId
        WHERE RateDet.ItmastId = $1 AND RateMast.PriceListId = $2 AND RateMast.Dt <= $3 ORDER BY RateMast.Dt DESC LIMIT 1), 0) $$;

-- dbo.ClQty (accounted) and dbo.RefClQty (physical) of the stock ledgers: the closing quantity (M: metres,
-- T: tons) of an item from the year start to a date at a location.
CREATE SCHEMA dbo;
CREATE FUNCTION dbo.ClQty(varchar, date, date, varchar) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT SUM(PurchQty - SalesQty) FROM BillSum WHERE ItmastId = $1 AND Dt BETWEEN $3 AND $2 AND $4 IN ('', '#ALL', LocId) $$;
CREATE FUNCTION dbo.ClMQty(varchar, date, date, varchar) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT SUM(MPurchQty - MSalesQty) FROM BillSum WHERE ItmastId = $1 AND Dt BETWEEN $3 AND $2 AND $4 IN ('', '#ALL', LocId) $$;
CREATE FUNCTION dbo.ClTQty(varchar, date, date, varchar) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT SUM(TPurchQty - TSalesQty) FROM BillSum WHERE ItmastId = $1 AND Dt BETWEEN $3 AND $2 AND $4 IN ('', '#ALL', LocId) $$;
CREATE FUNCTION dbo.RefClQty(varchar, date, date, varchar) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT SUM(PurchQty - SalesQty) FROM ItRefDet WHERE R = 0 AND T = 0 AND ItmastId = $1 AND Dt BETWEEN $3 AND $2 AND $4 IN ('', '#ALL', LocId) $$;
CREATE FUNCTION dbo.RefClMQty(varchar, date, date, varchar) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT SUM(MPurchQty - MSalesQty) FROM ItRefDet WHERE R = 0 AND T = 0 AND ItmastId = $1 AND Dt BETWEEN $3 AND $2 AND $4 IN ('', '#ALL', LocId) $$;
CREATE FUNCTION dbo.RefClTQty(varchar, date, date, varchar) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT SUM(TPurchQty - TSalesQty) FROM ItRefDet WHERE R = 0 AND T = 0 AND ItmastId = $1 AND Dt BETWEEN $3 AND $2 AND $4 IN ('', '#ALL', LocId) $$;

INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#ITMAST', 'Item', 0),
    ('#UNIT', 'Unit', 0),
    ('#ORDER', 'Order', 0),
    ('#QUOTATION', 'Quotation', 0),
    ('#GOODS', 'Goods note', 0),
    ('#STOCKTR', 'Stock transaction', 0),
    ('#ITSUB', 'Item batch', 0),
    ('#STOCKBOOK', 'Stock book', 0);

INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId) VALUES
    ('#S1', 'Simple', 2, '#UNITTYPE', '#UNITTYPE', '#UNITTYPE'),
    ('#C1', 'Compound', 2, '#UNITTYPE', '#UNITTYPE', '#UNITTYPE');

INSERT INTO Unit (UnitId, UnitName, UnitTypeId, ConvQty) VALUES
    ('#NA', 'NA', '#S1', 1),
    ('#KG', 'KG', '#S1', 1),
    ('#TON', 'TON', '#S1', 1);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMITCODEDULPLICATE', 'The item code already exists'),
    ('#CMITEMCITCODEBLANK', 'Item code should not be blank'),
    ('#CMITEMNAMEBLANK', 'Item name should not be blank'),
    ('#CMITPRINTNAMEBLANK', 'Item print name should not be blank'),
    ('#CMITEMGROUPCODEBLANK', 'Select the item group'),
    ('#CMITEMBASICUNITBLANK', 'The basic unit of the item should not be blank'),
    ('#CMDUPLICATEITEMNAME', 'An item of this name already exists'),
    ('#CMUNITNAMEBLANK', 'Unit name should not be blank'),
    ('#CMUNITTYPEBLANK', 'Select the unit type'),
    ('#CMUNITFIRSTUNITBALNK', 'Select the first unit of the compound unit'),
    ('#CMCONVQTYBLANK', 'The conversion quantity should not be blank or zero'),
    ('#CMUNITCONVRTYPEBLANK', 'Select the unit the compound unit converts to'),
    ('#CMUNITNAMEDUPLICATE', 'A unit of this name already exists'),
    ('#CMVCH3', 'Select the voucher type'),
    ('#CMNOCON2', 'The voucher number should not be zero'),
    ('#CMVCHDTBOOKFRM', 'The date is before the books begin'),
    ('#CMVCHDTFINDPERIOD', 'The date is outside the financial year'),
    ('#CMORDERPARTYAC', 'Select the party account of the order'),
    ('#CMORDERPARTYSUBAC', 'Select the party sub account of the order'),
    ('#CMVCH9', 'The total amount should not be zero'),
    ('#CMBILLMAINVALIDNOIDBLANK', 'The voucher type has no number series'),
    ('#CMBILLMAINVALIDLOCATION', 'Select the location and section'),
    ('#CMVCH5', 'The bill number already exists'),
    ('#CMUNITBLANK', 'Select the unit of each item'),
    ('#CMBATCHBLANK', 'Select the batch of each item that has batches'),
    ('#CMTAXRATEINVALID', 'The VAT rate of the item has no VAT term');

-- Sub-accounts, party, tax: SubAccountDB, SubAccountOPBalDB, SubOrgNoHelperDB, SupportLogDB, TableReportDB,
-- TaxActDB, PartyDB, SubAccountDS, TaxActDS, SupportLogDS, TableReportDS, Common.Model.SubAc, Common.Model.PartyHead.

-- A sub account is an Acmast row of type 3 under its account (AcParentId); these are the columns the
-- sub accounts use, beside those of the accounts.


-- The sub accounts.
CREATE VIEW AcSub AS SELECT Acmast.* FROM Acmast WHERE Acmast.Type = 3;

-- The voucher rows the sub-account balances and ledgers read: AcmastId is the account posted, AcHeadId
-- the account that holds the sub account AcSubId; a balance is Cr - Dr; T and R mark dropped rows.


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
    MId varchar(20),
    AcMastId varchar(20),
    UID varchar(20),
    EDt timestamp DEFAULT now()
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

-- Places, PIN codes, temple parties, vehicles, TDS lists: PlaceMastDB, PinMastDB, TemplePartyMastDB, VehicleMastDB,
-- TDSNatureDB, TDSPartyClassDB, TaxSectionDB (PlaceMastDS, PinMastDS, TemplePartyMastDS, VehicleMastDS).

-- The places by Type: 1 country, 2 state, 3 district, 4 taluk, 5 village, each under its parent (#ROOT for a country);
-- a village may name the location it belongs to.
CREATE TABLE PlaceMast (
    PlaceMastId varchar(20) PRIMARY KEY,
    PlaceName varchar(100) NOT NULL,
    Type int NOT NULL DEFAULT 5,
    PlaceParentId varchar(20),
    LocId varchar(20),
    T int DEFAULT 0,
    MId varchar(20)
);

-- A village with its taluk, district, state and country.
CREATE VIEW Village AS
    SELECT Village.PlaceMastId AS VillageId, Village.PlaceName, Village.LocId, Taluk.PlaceMastId AS TalukId, Taluk.PlaceName AS TalukName,
        District.PlaceMastId AS DistrictId, District.PlaceName AS DistrictName, State.PlaceMastId AS StateId, State.PlaceName AS StateName,
        Country.PlaceMastId AS CountryId, Country.PlaceName AS CountryName
    FROM PlaceMast AS Village
    LEFT JOIN PlaceMast AS Taluk ON Taluk.PlaceMastId = Village.PlaceParentId
    LEFT JOIN PlaceMast AS District ON District.PlaceMastId = Taluk.PlaceParentId
    LEFT JOIN PlaceMast AS State ON State.PlaceMastId = District.PlaceParentId
    LEFT JOIN PlaceMast AS Country ON Country.PlaceMastId = State.PlaceParentId
    WHERE Village.Type = 5;

-- The PIN codes with their post offices and districts.
CREATE TABLE PinMast (
    PinMastId varchar(20) PRIMARY KEY,
    PinCode varchar(10),
    Post varchar(100),
    DistrictId varchar(20),
    T int DEFAULT 0,
    MId varchar(20)
);

-- The temple parties and their addresses by category (#ADDCATEGORY); ComAddressId is the category written to.
CREATE TABLE PartyMastTemple (
    PartyMastTempleId varchar(20) PRIMARY KEY,
    PartyNo varchar(30),
    Name varchar(100) NOT NULL,
    ComAddressId varchar(20),
    UserId varchar(20),
    T int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE AddressTemple (
    AddressTempleId varchar(20) PRIMARY KEY,
    PartyMastTempleId varchar(20) NOT NULL,
    AddcategoryId varchar(20),
    Name varchar(100),
    Add1 varchar(100),
    Add2 varchar(100),
    PlaceId varchar(20),
    Post varchar(100),
    PinCode varchar(10)
);

CREATE TABLE VehicleMast (
    VehicleMastId varchar(20) PRIMARY KEY,
    VehicleNo varchar(20) NOT NULL,
    VehicleName varchar(100),
    T int DEFAULT 0,
    MId varchar(20)
);

-- The address categories and the lists of tax deducted at source are general masters.
INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#PINMAST', 'PIN Code', 0),
    ('#VEHICLEMAST', 'Vehicle', 0),
    ('#ADDCATEGORY', 'Address Category', 1),
    ('#TNGROUP', 'TDS Nature', 1),
    ('#TDSPARTYCLASSGRP', 'TDS Party Class', 1),
    ('#TAXSECTIONGRP', 'Tax Section', 1);

INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId, OrdNo) VALUES
    ('#ADDCATEGORY', 'Address Category', 1, NULL, '#ADDCATEGORY', '#ADDCATEGORY', NULL),
    ('#PA', 'Permanent', 2, '#ADDCATEGORY', '#ADDCATEGORY', '#ADDCATEGORY', 1),
    ('#CA', 'Communication', 2, '#ADDCATEGORY', '#ADDCATEGORY', '#ADDCATEGORY', 2),
    ('#TNGROUP', 'TDS Nature', 1, NULL, '#TNGROUP', '#TNGROUP', NULL),
    ('#TN194A', 'Interest other than interest on securities', 2, '#TNGROUP', '#TNGROUP', '#TNGROUP', 1),
    ('#TN194C', 'Payments to contractors', 2, '#TNGROUP', '#TNGROUP', '#TNGROUP', 2),
    ('#TN194H', 'Commission or brokerage', 2, '#TNGROUP', '#TNGROUP', '#TNGROUP', 3),
    ('#TN194I', 'Rent', 2, '#TNGROUP', '#TNGROUP', '#TNGROUP', 4),
    ('#TN194J', 'Fees for professional or technical services', 2, '#TNGROUP', '#TNGROUP', '#TNGROUP', 5),
    ('#TDSPARTYCLASSGRP', 'TDS Party Class', 1, NULL, '#TDSPARTYCLASSGRP', '#TDSPARTYCLASSGRP', NULL),
    ('#TDSPCIND', 'Individual or HUF', 2, '#TDSPARTYCLASSGRP', '#TDSPARTYCLASSGRP', '#TDSPARTYCLASSGRP', 1),
    ('#TDSPCCOM', 'Company', 2, '#TDSPARTYCLASSGRP', '#TDSPARTYCLASSGRP', '#TDSPARTYCLASSGRP', 2),
    ('#TDSPCOTH', 'Others', 2, '#TDSPARTYCLASSGRP', '#TDSPARTYCLASSGRP', '#TDSPARTYCLASSGRP', 3),
    ('#TAXSECTIONGRP', 'Tax Section', 1, NULL, '#TAXSECTIONGRP', '#TAXSECTIONGRP', NULL),
    ('#TS194A', '194A', 2, '#TAXSECTIONGRP', '#TAXSECTIONGRP', '#TAXSECTIONGRP', 1),
    ('#TS194C', '194C', 2, '#TAXSECTIONGRP', '#TAXSECTIONGRP', '#TAXSECTIONGRP', 2),
    ('#TS194H', '194H', 2, '#TAXSECTIONGRP', '#TAXSECTIONGRP', '#TAXSECTIONGRP', 3),
    ('#TS194I', '194I', 2, '#TAXSECTIONGRP', '#TAXSECTIONGRP', '#TAXSECTIONGRP', 4),
    ('#TS194J', '194J', 2, '#TAXSECTIONGRP', '#TAXSECTIONGRP', '#TAXSECTIONGRP', 5);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMPLACENAMEBLANK', 'Place name should not be blank'),
    ('#CMVNOBLANK', 'Vehicle number should not be blank'),
    ('#CMVLNAMEBLANK', 'Vehicle name should not be blank');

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

-- A field's FieldType is N (numeric), T (text) or D (date); QueryString fills its combo box, IsId 1 marks a field
-- whose value is picked from that list.
CREATE TABLE GQField (
    GQFieldID varchar(40) PRIMARY KEY,
    GQTblMastID varchar(40) NOT NULL,
    FieldName varchar(100),
    Alias varchar(100),
    CtrlType varchar(20),
    DefaultData varchar(200),
    OrdNo int,
    FieldType varchar(3),
    QueryString varchar(250),
    IsId int DEFAULT 0
);

-- The reports of the query builder (ReportDtls, RptType one of #GQRPTTYPE) and the tables each is drawn from.
CREATE TABLE GQRptMast (
    GQRptMastID varchar(40) PRIMARY KEY,
    ReportName varchar(100) NOT NULL,
    RptType varchar(20),
    T int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE GQRptTbl (
    GQRptTblID varchar(40) PRIMARY KEY,
    GQRptMastID varchar(40) NOT NULL,
    GQTblMastID varchar(40),
    OrdNo int
);

-- The operators of the query builder's conditions; ForId 1 for those that compare a field picked from a list.
CREATE TABLE GQOperator (
    GQOperatorId varchar(20) PRIMARY KEY,
    OperatorName varchar(50) NOT NULL,
    OperatorSymbol varchar(15) NOT NULL,
    ForId int DEFAULT 0,
    R int DEFAULT 0,
    T int DEFAULT 0
);

INSERT INTO GQOperator (GQOperatorId, OperatorName, OperatorSymbol, ForId) VALUES
    ('#Opt1', 'Equal To', '=', 1),
    ('#Opt2', 'Not Equal To', '<>', 1),
    ('#Opt3', 'Greater Than', '>', 0),
    ('#Opt4', 'Less Than', '<', 0),
    ('#Opt5', 'Greater Than Or Equal To', '>=', 0),
    ('#Opt6', 'Less Than Or Equal To', '<=', 0),
    ('#Opt7', 'In', 'IN', 1),
    ('#Opt8', 'Like', 'LIKE', 0);

-- The saved queries of the query builder (CBussinessCommand, Query): a query of a report kept under a file name,
-- its conditions (QueryDet) and sort (QueryOrder) in the order given, and the where and order strings built from
-- them for SQL (QueryBuilderString, OrderBuilderString) and for Crystal Reports (CryQueryBuilderString,
-- CryOrderBuilderString). The report type of a query is the RptType of its report.
CREATE TABLE QueryMast (
    QueryMastId varchar(40) PRIMARY KEY,
    QueryFilename varchar(100) NOT NULL,
    ReportId varchar(40),
    QueryBuilderString varchar(5000),
    OrderBuilderString varchar(5000),
    CryQueryBuilderString varchar(5000),
    CryOrderBuilderString varchar(5000),
    UN varchar(50),
    UID varchar(20),
    EDt timestamp DEFAULT localtimestamp,
    MId varchar(20)
);

CREATE TABLE QueryDet (
    QueryDetId varchar(40) PRIMARY KEY,
    QueryMastId varchar(40) NOT NULL,
    QJoin varchar(10),
    QOpenBracket varchar(10),
    QFields varchar(100),
    QOperator varchar(20),
    QValue varchar(500),
    QCloseBracket varchar(10),
    SlNo serial
);

CREATE TABLE QueryOrder (
    QOrderId varchar(40) PRIMARY KEY,
    QueryMastId varchar(40) NOT NULL,
    QFields varchar(100),
    QOrderBy varchar(10),
    SlNo serial
);

-- The stored procedures of the query builder, called by name (DataBase.getStoredProcCommand). AddQuery and AddOrder
-- save a query a row at a time: flag 1 (its first row) writes the query (anew when its id is saved already) and
-- clears its conditions (AddQuery) or sort (AddOrder); Qflag 1 adds the row's condition or sort field. They and
-- DeleteQuery return the number of rows written.
CREATE FUNCTION saveQueryMast(varchar, varchar, varchar, varchar, varchar, varchar, varchar, varchar, varchar, varchar)
    RETURNS void LANGUAGE sql AS $$
    INSERT INTO QueryMast (QueryMastId, QueryFilename, ReportId, QueryBuilderString, OrderBuilderString, CryQueryBuilderString,
        CryOrderBuilderString, MId, UN, UID) VALUES ($1, $2, $3, $4, $5, $6, $7, $8, $9, $10)
    ON CONFLICT (QueryMastId) DO UPDATE SET QueryFilename = excluded.QueryFilename, ReportId = excluded.ReportId,
        QueryBuilderString = excluded.QueryBuilderString, OrderBuilderString = excluded.OrderBuilderString,
        CryQueryBuilderString = excluded.CryQueryBuilderString, CryOrderBuilderString = excluded.CryOrderBuilderString,
        MId = excluded.MId, UN = excluded.UN, UID = excluded.UID, EDt = localtimestamp
$$;

CREATE FUNCTION AddQuery(QueryMastId varchar, QueryDetId varchar, QueryFilename varchar, ReportId varchar, QJoin varchar,
    QOpenBracket varchar, QFields varchar, QOperator varchar, QValue varchar, QCloseBracket varchar, QueryBuilderString varchar,
    OrderBuilderString varchar, CryQueryBuilderString varchar, CryOrderBuilderString varchar, flag int, Qflag int,
    MId varchar, UN varchar, UID varchar) RETURNS int LANGUAGE plpgsql AS $$
DECLARE written int := 0;
BEGIN
    IF flag = 1 THEN
        PERFORM saveQueryMast($1, $3, $4, $11, $12, $13, $14, $17, $18, $19);
        DELETE FROM QueryDet WHERE QueryDet.QueryMastId = $1;
        written := 1;
    END IF;
    IF Qflag = 1 THEN
        INSERT INTO QueryDet (QueryDetId, QueryMastId, QJoin, QOpenBracket, QFields, QOperator, QValue, QCloseBracket)
            VALUES ($2, $1, $5, $6, $7, $8, $9, $10);
        written := written + 1;
    END IF;
    RETURN written;
END $$;

CREATE FUNCTION AddOrder(QFactId varchar, ReportId varchar, QOrderId varchar, QFields varchar, QOrderBy varchar,
    QueryFilename varchar, QueryBuilderString varchar, OrderBuilderString varchar, CryQueryBuilderString varchar,
    CryOrderBuilderString varchar, flag int, Qflag int, MId varchar, UN varchar, UID varchar) RETURNS int LANGUAGE plpgsql AS $$
DECLARE written int := 0;
BEGIN
    IF flag = 1 THEN
        PERFORM saveQueryMast($1, $6, $2, $7, $8, $9, $10, $13, $14, $15);
        DELETE FROM QueryOrder WHERE QueryOrder.QueryMastId = $1;
        written := 1;
    END IF;
    IF Qflag = 1 THEN
        INSERT INTO QueryOrder (QOrderId, QueryMastId, QFields, QOrderBy) VALUES ($3, $1, $4, $5);
        written := written + 1;
    END IF;
    RETURN written;
END $$;

-- Deletes the query of the file name and report with its conditions and sort (UN, UID, MId: who deletes it).
CREATE FUNCTION DeleteQuery(QueryFilename varchar, ReportId varchar, MId varchar, UN varchar, UID varchar)
    RETURNS int LANGUAGE plpgsql AS $$
DECLARE written int;
BEGIN
    DELETE FROM QueryDet WHERE QueryDet.QueryMastId IN (SELECT QueryMast.QueryMastId FROM QueryMast WHERE QueryMast.QueryFilename = $1 AND QueryMast.ReportId = $2);
    DELETE FROM QueryOrder WHERE QueryOrder.QueryMastId IN (SELECT QueryMast.QueryMastId FROM QueryMast WHERE QueryMast.QueryFilename = $1 AND QueryMast.ReportId = $2);
    DELETE FROM QueryMast WHERE QueryMast.QueryFilename = $1 AND QueryMast.ReportId = $2;
    GET DIAGNOSTICS written = ROW_COUNT;
    RETURN written;
END $$;

-- The type, combo box query, control type, id flag and alias of a field of a report.
CREATE FUNCTION GetGQType(ReportId varchar, FieldName varchar, OUT mOutType varchar, OUT mOutQueryString varchar,
    OUT mOutControlType varchar, OUT mOutIsId int, OUT mOutAlias varchar) LANGUAGE sql AS $$
    SELECT GQField.FieldType, GQField.QueryString, GQField.CtrlType, GQField.IsId, GQField.Alias FROM GQRptTbl
    JOIN GQField ON GQField.GQTblMastID = GQRptTbl.GQTblMastID WHERE GQRptTbl.GQRptMastID = $1 AND GQField.FieldName = $2
    ORDER BY GQRptTbl.OrdNo, GQField.OrdNo LIMIT 1
$$;

-- The saved query of the file name whose report is of the report type; CheckQueryReport finds it whatever the case
-- of the name, as a new name is checked against those taken.
CREATE FUNCTION GetQueryReport(Filename varchar, reportType varchar, OUT mOutReportID varchar, OUT mOutQueryString varchar,
    OUT mOutOrderString varchar, OUT mOutQueryFileName varchar) LANGUAGE sql AS $$
    SELECT QueryMast.ReportId, QueryMast.QueryBuilderString, QueryMast.OrderBuilderString, QueryMast.QueryFilename FROM QueryMast
    JOIN GQRptMast ON GQRptMast.GQRptMastID = QueryMast.ReportId WHERE QueryMast.QueryFilename = $1 AND GQRptMast.RptType = $2
$$;

CREATE FUNCTION CheckQueryReport(Filename varchar, reportType varchar, OUT mOutReportID varchar, OUT mOutQueryString varchar,
    OUT mOutOrderString varchar, OUT mOutQueryFileName varchar) LANGUAGE sql AS $$
    SELECT QueryMast.ReportId, QueryMast.QueryBuilderString, QueryMast.OrderBuilderString, QueryMast.QueryFilename FROM QueryMast
    JOIN GQRptMast ON GQRptMast.GQRptMastID = QueryMast.ReportId WHERE upper(QueryMast.QueryFilename) = upper(trim($1))
    AND GQRptMast.RptType = $2 LIMIT 1
$$;

CREATE FUNCTION GetOperatorValue(operatorId varchar, OUT mOutOperatorSymbol varchar) LANGUAGE sql AS $$
    SELECT OperatorSymbol FROM GQOperator WHERE GQOperatorId = $1
$$;

-- The reports (ReportDet) and the forms they are opened from, stamped as entries.
CREATE TABLE Report (
    ReportId varchar(40) PRIMARY KEY,
    ReportName varchar(100),
    FormId varchar(50),
    UID varchar(20),
    UCID varchar(20),
    UN varchar(50),
    AP varchar(50),
    UC varchar(50),
    AID varchar(20),
    EDt timestamp,
    CDt timestamp,
    LocId varchar(20),
    SecId varchar(20),
    SlNo int,
    MID varchar(20),
    Tno varchar(20)
);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    
    ('#CMSAC1', 'The account opening date should not be blank'),
    ('#CMSAC2', 'The account name should not be blank'),
    ('#CMSUBACCOUNTNOBLANK', 'The account number should not be blank'),
    ('#CMTABLEENTRY1', 'The table name should not be blank'),
    ('#CMTABLEENTRY3', 'The alias should not be blank'),
    ('#CMREPORTENTRY3', 'The report name should not be blank');

-- The report types and the control types of the report fields.
INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#GQRPTTYPE', 'Report Type', 0),
    ('#GQCTRLTYPE', 'Report Control Type', 0);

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

-- Users, roles, menus: UserDB, UserRoleDB, UserConfigDB, MenuMastDB (UserDS, UserRoleDS, MenuDesignerItemDS, MenuItemDS)

-- The users: name and password (Pwd, compared as stored at log-in), days the password lasts and the day it ends,
-- home location and section, rule set; IsSelectedEntry/IsSelectedView 1: only the locations and sections of
-- UserLS/UserLSView; IsAllLoc/IsAllSec 1: views all locations/sections; IsInActive 1: locked out.
-- (Written to stand whether or not a section above has made the table already.)
CREATE TABLE AppUser (
    AppUserId varchar(20) PRIMARY KEY,
    AppUserName varchar(50),
    Pwd varchar(100),
    PwdExpDays int DEFAULT 0,
    PwdExpDt timestamp,
    HomeLocId varchar(20),
    HomeSecId varchar(20),
    RuleSetId varchar(20),
    PartyMastId varchar(20),
    IsSelectedEntry int DEFAULT 0,
    IsSelectedView int DEFAULT 0,
    IsAllLoc int DEFAULT 0,
    IsAllSec int DEFAULT 0,
    IsInActive int DEFAULT 0,
    IsSecurePwd int DEFAULT 0,
    IsOnlyView int DEFAULT 0,
    LastLogSystem varchar(100),
    LastLogDt timestamp,
    Captcha varchar(20),
    Edt timestamp,
    PHID varchar(20),
    T int DEFAULT 0,
    MId varchar(20)
);

-- The roles; IsAdmin 1: its users see every menu item, IsGroup 1: a group role.
CREATE TABLE Rolemast (
    RolemastID varchar(20) PRIMARY KEY,
    RoleName varchar(100) NOT NULL,
    IsAdmin int DEFAULT 0,
    IsGroup int DEFAULT 0,
    Edt timestamp,
    R int DEFAULT 0,
    T int DEFAULT 0,
    MId varchar(20)
);

-- The roles of each user.
CREATE TABLE UserRole (
    UserRoleId varchar(20) PRIMARY KEY,
    AppUserId varchar(20) NOT NULL,
    RolemastID varchar(20) NOT NULL,
    Edt timestamp,
    MId varchar(20)
);

-- The rights on a menu item of a user (AppUserID) or a role (RolemastID): 1 yes, 0 no, 2 deny
-- (a deny outweighs a yes). The rights on accounts (AcPermission) and on general masters (AllPermission)
-- under such a row (UserMID) outweigh it for those accounts and masters.
CREATE TABLE UserM (
    UserMID varchar(20) PRIMARY KEY,
    AppUserID varchar(20),
    RolemastID varchar(20),
    MenuItemId varchar(20),
    MISelect int DEFAULT 0,
    MIInsert int DEFAULT 0,
    MIModify int DEFAULT 0,
    MIDelete int DEFAULT 0,
    MIPrint int DEFAULT 0,
    MIViewAdv int DEFAULT 0,
    MIPost int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE AcPermission (
    AcPermissionID varchar(20) PRIMARY KEY,
    UserMID varchar(20),
    MenuItemId varchar(20),
    RolemastID varchar(20),
    AcActId varchar(20),
    AcMastId varchar(20),
    AcSubId varchar(20),
    MISelect int DEFAULT 0,
    MIInsert int DEFAULT 0,
    MIModify int DEFAULT 0,
    MIDelete int DEFAULT 0,
    MIPrint int DEFAULT 0,
    MIViewAdv int DEFAULT 0,
    MIPost int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE AllPermission (
    AllPermissionID varchar(20) PRIMARY KEY,
    UserMID varchar(20),
    MenuItemId varchar(20),
    RolemastID varchar(20),
    EntityId varchar(30),
    AllMastId varchar(20),
    MISelect int DEFAULT 0,
    MIInsert int DEFAULT 0,
    MIModify int DEFAULT 0,
    MIDelete int DEFAULT 0,
    MIPrint int DEFAULT 0,
    MIViewAdv int DEFAULT 0,
    MIPost int DEFAULT 0,
    MId varchar(20)
);

-- The locations and sections a user (or a role) enters, and those a user views.
CREATE TABLE UserLS (
    UserLSId varchar(20) PRIMARY KEY,
    AppUserId varchar(20),
    RolemastID varchar(20),
    LocSecId varchar(20),
    Edt timestamp,
    PHID varchar(20),
    MId varchar(20)
);

CREATE TABLE UserLSView (
    UserLSViewId varchar(20) PRIMARY KEY,
    AppUserId varchar(20),
    LocSecId varchar(20),
    Edt timestamp,
    PHID varchar(20),
    MId varchar(20)
);

-- The softwares and the items of their menus: in use (MenuItem) and as designed (MenuDesignerItem, the same columns).
-- An item sits under ParentId in the menu head MenuHeadId; it opens FormId (FormType 1 form, 2 report, 3 web page,
-- ModuleName on the web) with Parameter (its entity) and Parameter1; RightsFor '0' all, '1' administrators, '2' users;
-- SelectCondi, FromTable, GQRptMastID and CrystalFileName say what it reads.
CREATE TABLE Software (
    SoftwareId varchar(20) PRIMARY KEY,
    SoftwareName varchar(100) NOT NULL,
    MId varchar(20)
);

CREATE TABLE MenuItem (
    MenuItemId varchar(20) PRIMARY KEY,
    SoftwareId varchar(20),
    ParentId varchar(20),
    MenuHeadId varchar(20),
    Name varchar(100),
    MenuItemType int,
    FormId varchar(50),
    FormType int,
    ModuleName varchar(100),
    Parameter varchar(50),
    Parameter1 varchar(50),
    RightsFor varchar(20),
    AuthenModule varchar(5),
    SelectCondi varchar(1000),
    FromTable varchar(200),
    GQRptMastID varchar(20),
    CrystalFileName varchar(200),
    OrdNo int,
    MId varchar(20)
);

CREATE TABLE MenuDesignerItem (
    LIKE MenuItem INCLUDING ALL
);

-- UserRole.getRolemastListByCondi orders by dbo.Rolemast.RolemastID: the roles as SQL Server names them.

CREATE VIEW dbo.Rolemast AS SELECT * FROM Rolemast;

-- The finger prints of the parties. They are P data: User reads them from the database of the P data
-- (the database's name and _P), which is made from this schema too.
CREATE TABLE FingerMast (
    FingerMastID varchar(20) PRIMARY KEY,
    PartyMastId varchar(20),
    FingerCode varchar(20),
    BioCode text,
    PartyNo varchar(20),
    Name varchar(100),
    R int DEFAULT 0,
    T int DEFAULT 0
);

-- The SMS and mail events, stamped with the time and transaction number they were last sent under.
CREATE TABLE SMSMast (
    SMSMastId varchar(20) PRIMARY KEY,
    Name varchar(100),
    isSMS int DEFAULT 0,
    isEmail int DEFAULT 0,
    LastEdt timestamp,
    TNo varchar(20)
);

-- The columns of the rule sets and configurations that UserDB and UserConfigDB read and UserConfig writes
-- (the tables of the configuration rules; made here where no section above has made them).
CREATE TABLE RuleSet (
    RuleSetId varchar(20) PRIMARY KEY,
    RuleSetName varchar(100),
    T int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE ConfigMast (
    ConfigMastId varchar(20) PRIMARY KEY,
    ConfigName varchar(200),
    ConfigCategoryId varchar(20),
    ValueType varchar(2),
    NumValue numeric(18, 4) DEFAULT 0,
    CharValue varchar(500),
    DtValue timestamp,
    AnyValue varchar(500),
    SlNo int,
    EDt timestamp,
    PHID varchar(20),
    R int DEFAULT 0,
    T int DEFAULT 0,
    MId varchar(20),
    ConfigType varchar(2),
    ResponseType int DEFAULT 0,
    ConfigValSourceId varchar(20),
    InBuilt int,
    ErrorMessage varchar(500),
    RuleSetId varchar(20),
    SoftwareId varchar(20)
);

CREATE TABLE UserConfig (
    UserConfigId varchar(20) PRIMARY KEY,
    ConfigMastId varchar(20),
    RuleSetId varchar(20),
    AppUserId varchar(20),
    ConfigKindFieldName varchar(30),
    ConfigKindFieldValue varchar(20),
    AcMastId varchar(20),
    AcActId varchar(20),
    AcSuperId varchar(20),
    ConfigLocId varchar(20),
    LocId varchar(20),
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
    EDt timestamp,
    UID varchar(20),
    PHID varchar(20),
    MId varchar(20),
    SecId varchar(20),
    EffDt timestamp
);

-- isPwdChar 1: a password, kept shifted (UserConfig.updateConfigSub).
CREATE TABLE ConfigSub (
    ConfigSubId varchar(20) PRIMARY KEY,
    ConfigMastId varchar(20),
    ValueType varchar(2),
    NumValue numeric(18, 4) DEFAULT 0,
    CharValue varchar(500),
    DtValue timestamp,
    AnyValue varchar(500),
    isPwdChar int DEFAULT 0,
    SlNo int,
    ConfigCode varchar(30),
    Name varchar(200)
);

INSERT INTO Rolemast (RolemastID, RoleName, IsAdmin) VALUES ('#ADMIN', 'Administrator', 1);

INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#APPUSER', 'User', 0),
    ('#USERROLE', 'User Role', 0);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMAPUSER1', 'The user name should not be blank'),
    ('#CMAPPUSERRULESETRQD', 'Select the rule set of the user'),
    ('#CMUSERROLE1', 'A role of this name exists'),
    ('#CMMENUITEM', 'A software of this name exists');

-- Locations, numbers, holidays: LocDB, NomastDB, HolidayMDB, AllmastGroupDB (LocDS, NomastDS, HolidayMDS)

-- A location (IsLoc 1) or section (IsSec 1): LocId its location, BrPfix the prefix its numbers carry,
-- IsHO 1 at the head office, an extension counter (IsExtention 1) works under ExtUnderLocId;
-- the book begins on BookBeginDT, the year runs YearStartDt..YearEndDt (CuEdt its end month).


-- The local-language name of a location.
CREATE TABLE LocSecK (
    LocSecId varchar(20) PRIMARY KEY,
    Lang varchar(10),
    NameK varchar(100)
);

-- The sections entered (LocRight) and viewed (LocView) from a location; SecId is the location itself in its own row.
CREATE TABLE LocRight (
    LocSecId varchar(20),
    SecId varchar(20),
    LocId varchar(20),
    EDT timestamp,
    PRIMARY KEY (LocSecId, SecId)
);

CREATE TABLE LocView (
    LocSecId varchar(20),
    SecId varchar(20),
    LocId varchar(20),
    PRIMARY KEY (LocSecId, SecId)
);

-- The date a head's book begins at a location, where later than the location's.
CREATE TABLE LocAcBegin (
    LocSecId varchar(20),
    AcMastId varchar(20),
    Dt date,
    PRIMARY KEY (LocSecId, AcMastId)
);

-- The kinds of location (Type 2; groups of kinds Type 1).
CREATE TABLE LocKind (
    LocKindId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    Type int DEFAULT 2,
    EntityId varchar(30)
);

-- A number series. NoGenCode says what keeps a counter of its own: C one for all, L each location,
-- S each section, LS each location and section, DT dated numbers. HasOwnNoMask 1: its mask is in NoMastMask.
CREATE TABLE Nomast (
    NoMastId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    NoMastType int DEFAULT 0,
    NoGenCode varchar(5),
    BrPrefixType int DEFAULT 0,
    HasOwnNoMask int DEFAULT 0,
    T int DEFAULT 0,
    MId varchar(20),
    R int DEFAULT 0
);

-- The configuration of a series from a date at a location and section (#ALL: any): prefix, suffix,
-- first and (PrdTypeId #NB) last number, when the count starts again (PrdTypeId #NR never, #NB never,
-- #YR each year, #MN each month, #DY each day), NoEntryType 1 where the number is typed in.
CREATE TABLE NoConfig (
    NoConfigId varchar(20) PRIMARY KEY,
    NoMastId varchar(20) NOT NULL,
    Dt date,
    PrdTypeId varchar(20),
    StartNo int DEFAULT 0,
    EndNo int DEFAULT 0,
    Pfix varchar(10),
    Sfix varchar(10),
    NoEntryType int DEFAULT 0,
    NoLocId varchar(20),
    NoSecId varchar(20),
    SqFillType int DEFAULT 0,
    ChkDupli int DEFAULT 0
);

-- The mask of a series that has one of its own.
CREATE TABLE NoMastMask (
    NoMastId varchar(20) PRIMARY KEY,
    NoMaskId varchar(20) NOT NULL
);

-- The last number given by a configuration at a location, section and period (NoTranId joins them with ~).
CREATE TABLE NoTran (
    NoTranId varchar(100) PRIMARY KEY,
    NoConfigId varchar(20) NOT NULL,
    LocId varchar(20),
    SecId varchar(20),
    Prd varchar(10),
    LastNo int NOT NULL
);

-- The elements of a number mask in their order: NoElementType 1 location prefix, 2 section prefix,
-- 3 head prefix, 4 the series prefix, 5 the running number, 6 the series suffix (right after 5), 7 year, 8 month;
-- ElementWidth filled with PrefixChar; Saparator put before (SaparatorPosition 0) or after (1) it.
-- The widths of 4, 5 and 6 make the width of the number (prefix, zeros, number, suffix).
CREATE TABLE NoMaskDet (
    NoMaskDetId varchar(20) PRIMARY KEY,
    NoMaskId varchar(20) NOT NULL,
    NoElementType int NOT NULL DEFAULT 0,
    NoElementOrd int NOT NULL DEFAULT 0,
    ElementWidth int NOT NULL DEFAULT 0,
    Saparator varchar(5) DEFAULT '',
    SaparatorPosition int DEFAULT 0,
    PrefixChar varchar(1) DEFAULT ''
);

-- The counters a series can keep (NoGenCode), and which of them party and share/transaction series use.
CREATE TABLE NoGenCode (
    NoGenCode varchar(5) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    IsParty int NOT NULL DEFAULT 0,
    IsShareTran int NOT NULL DEFAULT 0
);

-- A holiday list and its dates.
CREATE TABLE HoliDayMast (
    HoliDayMastID varchar(20) PRIMARY KEY,
    Name varchar(100),
    FromDt date,
    ToDt date,
    T int DEFAULT 0,
    MId varchar(20)
);

CREATE TABLE HoliDayDet (
    HoliDayMastID varchar(20),
    Dt date,
    Name varchar(100),
    Type varchar(20),
    R int DEFAULT 0,
    PRIMARY KEY (HoliDayMastID, Dt)
);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMNOMAS1', 'A number series of this name exists already'),
    ('#CMNOMAS2', 'Name of the number series should not be blank'),
    ('#CMALLGROUPNAMEBLANK', 'Group name should not be blank'),
    ('#CMALLMAGROUPDUPLICATE', 'A group of this name exists already');

INSERT INTO NoGenCode (NoGenCode, Name, IsParty, IsShareTran) VALUES
    ('C', 'One series for all', 1, 1),
    ('L', 'Location wise', 1, 1),
    ('S', 'Section wise', 0, 1),
    ('LS', 'Location and section wise', 0, 1),
    ('DT', 'Date wise', 0, 0);

-- The account mask #NOMASK1 (location and section prefixes of 2, then a number of 6 with its prefix
-- and suffix) and the party mask #NOMASK2 (location prefix, then a number of 6).
INSERT INTO NoMaskDet (NoMaskDetId, NoMaskId, NoElementType, NoElementOrd, ElementWidth, PrefixChar) VALUES
    ('#NOMASKDET1', '#NOMASK1', 1, 1, 2, '0'),
    ('#NOMASKDET2', '#NOMASK1', 2, 2, 2, '0'),
    ('#NOMASKDET3', '#NOMASK1', 4, 3, 0, ''),
    ('#NOMASKDET4', '#NOMASK1', 5, 4, 6, '0'),
    ('#NOMASKDET5', '#NOMASK1', 6, 5, 0, ''),
    ('#NOMASKDET6', '#NOMASK2', 1, 1, 2, '0'),
    ('#NOMASKDET7', '#NOMASK2', 4, 2, 0, ''),
    ('#NOMASKDET8', '#NOMASK2', 5, 3, 6, '0'),
    ('#NOMASKDET9', '#NOMASK2', 6, 4, 0, '');

INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#NOCONFIGPRD', 'Number Reset Period', 0),
    ('#AREA', 'Area', 1),
    ('#STATE', 'State', 1),
    ('#ZONE', 'Zone', 1),
    ('#REGION', 'Region', 1);

INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId) VALUES
    ('#NOCONFIGPRD', 'Number Reset Period', 1, NULL, '#NOCONFIGPRD', '#NOCONFIGPRD'),
    ('#NR', 'No reset', 2, '#NOCONFIGPRD', '#NOCONFIGPRD', '#NOCONFIGPRD'),
    ('#NB', 'Limit to range', 2, '#NOCONFIGPRD', '#NOCONFIGPRD', '#NOCONFIGPRD'),
    ('#YR', 'Yearly', 2, '#NOCONFIGPRD', '#NOCONFIGPRD', '#NOCONFIGPRD'),
    ('#MN', 'Monthly', 2, '#NOCONFIGPRD', '#NOCONFIGPRD', '#NOCONFIGPRD'),
    ('#DY', 'Daily', 2, '#NOCONFIGPRD', '#NOCONFIGPRD', '#NOCONFIGPRD'),
    ('#AREA', 'Area', 1, NULL, '#AREA', '#AREA'),
    ('#STATE', 'State', 1, NULL, '#STATE', '#STATE'),
    ('#ZONE', 'Zone', 1, NULL, '#ZONE', '#ZONE'),
    ('#REGION', 'Region', 1, NULL, '#REGION', '#REGION');

-- LocKind, Company, ControlBs and Maintenance (LocKindDB, CompanyDB, ControlDB, MaintenanceDB).

-- The location kinds: groups (type 1) and kinds (type 2).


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
    PLTransferAcId varchar(20),
    RegCode varchar(40)
);

-- The log of the entries made at each location (Edt: when, MenuItemId: on what).
CREATE TABLE BackLog (
    BackLogId varchar(20) PRIMARY KEY,
    LocId varchar(20),
    Edt timestamp,
    MenuItemId varchar(20)
);

-- The control table: a row for each table (ControlId its name), its import code and id prefix.
CREATE TABLE Control (
    ControlId varchar(63) PRIMARY KEY,
    Name varchar(100),
    ImpCode varchar(30),
    TblPrefix varchar(10)
);

-- The rebuilds of the summaries kept for vouchers, stock and batches (procedures of the SQL Server
-- database). Here the summaries are views (BillSum, Trig_DayAc, Trig_CurItem, AcSub), read as they are:
-- nothing stored to rebuild.
CREATE FUNCTION resetCurItem() RETURNS void LANGUAGE plpgsql AS $$ BEGIN RETURN; END $$;
CREATE FUNCTION rebuildVoucher() RETURNS void LANGUAGE plpgsql AS $$ BEGIN RETURN; END $$;
CREATE FUNCTION rebuildInventory() RETURNS void LANGUAGE plpgsql AS $$ BEGIN RETURN; END $$;
-- A batch (ItSub) that no bill, stock reference, goods note, quotation, order, purchase order or price-list line names is deleted.
CREATE FUNCTION clearUnUsedBatch() RETURNS void LANGUAGE plpgsql AS $$ BEGIN
    DELETE FROM ItSub WHERE NOT EXISTS (SELECT 1 FROM BillDet WHERE BillDet.ItSubId = ItSub.ItSubId)
        AND NOT EXISTS (SELECT 1 FROM ItRefDet WHERE ItRefDet.ItSubId = ItSub.ItSubId)
        AND NOT EXISTS (SELECT 1 FROM GoodsDet WHERE GoodsDet.ItSubId = ItSub.ItSubId)
        AND NOT EXISTS (SELECT 1 FROM QuotDet WHERE QuotDet.ItSubId = ItSub.ItSubId)
        AND NOT EXISTS (SELECT 1 FROM PODet WHERE PODet.ItSubId = ItSub.ItSubId)
        AND NOT EXISTS (SELECT 1 FROM RateDet WHERE RateDet.ItSubId = ItSub.ItSubId)
        AND NOT EXISTS (SELECT 1 FROM OrderDet WHERE OrderDet.ItSubId = ItSub.ItSubId); END $$;
-- A voucher or bill is deleted by deleting its Billmast row and the rows of its tables that were read with it
-- (BusinessHelper.FillDeleteFlag): this deletes the rows left behind, those of the tables of vouchers and
-- bills whose Billmast is gone.
CREATE FUNCTION deleteDeletedRecords() RETURNS void LANGUAGE sql AS $$
    DELETE FROM Voucher WHERE BillmastId IS NOT NULL AND BillmastId NOT IN (SELECT BillmastId FROM Billmast);
    DELETE FROM BillExtra WHERE BillmastId NOT IN (SELECT BillmastId FROM Billmast);
    DELETE FROM BillAdd WHERE BillmastId NOT IN (SELECT BillmastId FROM Billmast);
    DELETE FROM BillDet WHERE BillMastId IS NOT NULL AND BillMastId NOT IN (SELECT BillmastId FROM Billmast);
    DELETE FROM AcRefDet WHERE BillMastId IS NOT NULL AND BillMastId NOT IN (SELECT BillmastId FROM Billmast);
    DELETE FROM ItRefDet WHERE BillMastId IS NOT NULL AND BillMastId NOT IN (SELECT BillmastId FROM Billmast);
    DELETE FROM AcRefMast WHERE BillMastId IS NOT NULL AND BillMastId NOT IN (SELECT BillmastId FROM Billmast);
    DELETE FROM BillTerm WHERE BillMastId IS NOT NULL AND BillMastId NOT IN (SELECT BillmastId FROM Billmast);
    DELETE FROM Narration WHERE BillmastId NOT IN (SELECT BillmastId FROM Billmast);
$$;

-- Gives each group and head the super group, reference group, balance-sheet kind and side of its parent,
-- from the top groups down.
CREATE FUNCTION rebuildAcTree() RETURNS void LANGUAGE sql AS $$
WITH RECURSIVE tree AS (
    SELECT AcmastId, AcSuperId, RefAcmastId, BalSheet, DrCr FROM Acmast WHERE isnull(AcParentId, '') IN ('', '#ROOT')
    UNION SELECT Acmast.AcmastId, tree.AcSuperId, tree.RefAcmastId, tree.BalSheet, tree.DrCr FROM Acmast
    JOIN tree ON Acmast.AcParentId = tree.AcmastId WHERE Acmast.Type IN (1, 2))
UPDATE Acmast SET AcSuperId = tree.AcSuperId, RefAcmastId = tree.RefAcmastId, BalSheet = tree.BalSheet, DrCr = tree.DrCr
FROM tree WHERE Acmast.AcmastId = tree.AcmastId AND isnull(Acmast.AcParentId, '') NOT IN ('', '#ROOT');
$$;
-- ---------------------------------------------------------------------------------------------
-- Numbering and account masters: NoMask, OneTimeScript, AcAct, AcUnicode, AcLinkHasSub,
-- AcPartyHead, Element, ElementAc, Denomi.

-- The number masks: the parts of a number in their order (NoMaskDet, see there), each with its width,
-- fill character and separator.
CREATE TABLE NoMask (
    NoMaskId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    NoMaskType int,
    NoGenCode varchar(5)
);

-- The masks of account numbers (#NOMASK1) and party numbers (#NOMASK2), whose parts NoMaskDet seeds.
INSERT INTO NoMask (NoMaskId, Name, NoGenCode) VALUES ('#NOMASK1', 'Account number', 'LS'), ('#NOMASK2', 'Party number', 'L');

-- The number masters (series), and the mask a master holds as its own.


-- The one-time scripts that have run.
CREATE TABLE OneTimeScript (
    ScriptFileName varchar(200) PRIMARY KEY,
    UpdatedOn timestamp DEFAULT now()
);

-- The account acts (behaviours an account can be given).


-- The names of accounts in other languages.
CREATE TABLE AcUnicode (
    AcUnicodeId varchar(20) PRIMARY KEY,
    AcMastId varchar(20) NOT NULL,
    Lang varchar(20) NOT NULL,
    Name varchar(200)
);

-- The heads linked to an account that has sub accounts; AllowClosedAc 1 lets closed sub accounts be used.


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


-- The values of a configuration for a rule set, a user, a location, a section or an account
-- (ConfigKindFieldName names the column of AcMastId, AcActId, AcSuperId that ConfigKindFieldValue fills),
-- in force from EffDt.


-- The subs of a configuration: coded values under it.


-- The rule sets and the details of their values.


CREATE TABLE UserConfigDet (
    UserConfigDetId varchar(20) PRIMARY KEY,
    UserConfigId varchar(20) NOT NULL,
    RuleSetId varchar(20),
    ConfigSubId varchar(20),
    AnyValue varchar(500),
    MId varchar(20)
);

-- The users' rule sets, as far as the settings read them.


-- The lists that the configuration forms pick from.
CREATE TABLE YesNo (
    YesNoId int PRIMARY KEY,
    Name varchar(20) NOT NULL
);
CREATE TABLE ResponseType (
    ResponseTypeId int PRIMARY KEY,
    Name varchar(50) NOT NULL
);
CREATE TABLE ValueType (
    ValueTypeId varchar(2) PRIMARY KEY,
    Name varchar(50) NOT NULL
);
CREATE TABLE ConfigType (
    ConfigTypeId varchar(2) PRIMARY KEY,
    Name varchar(50) NOT NULL
);
CREATE TABLE ConfigKind (
    ConfigKindId varchar(20) PRIMARY KEY,
    Name varchar(50) NOT NULL,
    FieldName varchar(30) NOT NULL
);
CREATE TABLE ConfigValSource (
    ConfigValSourceId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL
);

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

-- How the final accounts value the stock (FinalAc): #MANUAL, the values entered by hand (StockTrDet).
INSERT INTO ConfigMast (ConfigMastId, ConfigName, ConfigType, ValueType, ResponseType, CharValue, AnyValue, InBuilt, ErrorMessage) VALUES
    ('#CM301', 'Stock valuation method', '0', 'S', 0, '#MANUAL', '#MANUAL', 1, 'Select the stock valuation method');

-- ===== Users, menus and permissions, authentication lists, head-office sync, watch dog =====
-- (UserMenuItem, AuthenticationLst, AllPermission, AcPermission, MenuPakage, Meta, Metacol, Favorite,
--  DataForHO, WatchDog)

-- Users, roles and the roles of each user.


-- The programs and their menu items; RightsFor names to whom the item's rights are given ('0' to all).


-- The menu items given to a user (or a role) with their rights: 1 yes, 0 no, 2 deny.


-- The accounts (acts, heads) and the general masters a user's menu item (or a role) is opened to.


-- The acts of the accounts and the accounts (type 1 groups, 2 heads, 3 sub-accounts).
-- Rows waiting for authentication have no UCID (the user who checked them).



-- Transactions: authenticated (UCID), approved (AID), posted (Post), verified by the cashier (CVID).


-- Goods notes (GRN, DC ... and consignments).
CREATE TABLE Goodsmast (
    GoodsmastId varchar(20) PRIMARY KEY,
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    Dt date,
    NoMastId varchar(20),
    noEntryType int DEFAULT 0,
    Pfix varchar(10),
    Vcno int DEFAULT 0,
    Sfix varchar(10),
    BillNo varchar(40),
    AcHeadId varchar(20),
    AcmastId varchar(20),
    AcSubId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    BillMastId varchar(20),
    Mid varchar(20),
    TotAmt numeric(18,2) DEFAULT 0,
    TNo int DEFAULT 0,
    IsConsignment int DEFAULT 0,
    Remark varchar(200),
    Tm varchar(20),
    UID varchar(20),
    EDt timestamp DEFAULT now(),
    UCID varchar(20),
    T int DEFAULT 0,
    R int DEFAULT 0
);

-- Quotations: the quotation, its totals and address (QuotAdd, with the dispatch details a delivery challan prints),
-- its lines and its terms.
CREATE TABLE QuotMast (
    QuotMastId varchar(20) PRIMARY KEY,
    Dt date,
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    NoMastId varchar(20),
    noEntryType int DEFAULT 0,
    Pfix varchar(10),
    VcNo int DEFAULT 0,
    Sfix varchar(10),
    BillNo varchar(40),
    AcmastId varchar(20),
    AcSubId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    UID varchar(20),
    EDt timestamp DEFAULT now(),
    UCID varchar(20),
    T int DEFAULT 0
);

CREATE TABLE QuotAdd (
    QuotMastId varchar(20) PRIMARY KEY,
    Name varchar(100),
    Add1 varchar(100),
    Add2 varchar(100),
    Add3 varchar(100),
    OrderNo varchar(30),
    OrderDt date,
    TotItem numeric(18,3) DEFAULT 0,
    GrossTot numeric(18,2) DEFAULT 0,
    TotDiscount numeric(18,2) DEFAULT 0,
    TotTerm numeric(18,2) DEFAULT 0,
    RoundOff numeric(18,2) DEFAULT 0,
    TotNetAmt numeric(18,2) DEFAULT 0,
    FM varchar(100),
    PSR varchar(100),
    LrNo varchar(30),
    LrDt date,
    Carriers varchar(100),
    Packings varchar(100)
);

CREATE TABLE QuotDet (
    QuotDetId varchar(20) PRIMARY KEY,
    QuotMastId varchar(20),
    ItMastId varchar(20),
    ItSubId varchar(20),
    UnitId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    EntryQty numeric(18,3) DEFAULT 0,
    Qty numeric(18,3) DEFAULT 0,
    Rate numeric(18,4) DEFAULT 0,
    Discount numeric(18,2) DEFAULT 0,
    Amount numeric(18,2) DEFAULT 0
);

CREATE TABLE QuotTerm (
    QuotTermId varchar(20) PRIMARY KEY,
    QuotMastId varchar(20),
    TermTypeId varchar(20),
    AcmastId varchar(20),
    AcSubId varchar(20),
    Percentage numeric(18,4) DEFAULT 0,
    Amount numeric(18,2) DEFAULT 0,
    InvEffect int DEFAULT 0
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
    TableName varchar(50),
    TableId varchar(20),
    byteData text,
    Priority int DEFAULT 0,
    IsSync int DEFAULT 0,
    EDt timestamp DEFAULT localtimestamp,
    SyncDt timestamp
);

CREATE TABLE DataForBR (
    DataForBRId varchar(20) PRIMARY KEY,
    NotifyId varchar(20),
    FactTableName varchar(50),
    FactTableId varchar(20),
    EDt timestamp DEFAULT now(),
    byteData text
);

CREATE TABLE DataForBRDet (
    DataForBRDetId varchar(20) PRIMARY KEY,
    DataForBRId varchar(20),
    BranchPhId varchar(20),
    IsSync int DEFAULT 0,
    SyncDt timestamp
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
    ('#CMMENUPACKAGE2', 'Package name should not be blank');



INSERT INTO Software (SoftwareId, SoftwareName) VALUES ('#ACCOUNTS', 'Accounts');

INSERT INTO MenuItem (MenuItemId, Name, ParentId, SoftwareId, RightsFor, OrdNo) VALUES
    ('#MIMASTERS', 'Masters', NULL, '#ACCOUNTS', '0', 1),
    ('#MIACCOUNT', 'Account', '#MIMASTERS', '#ACCOUNTS', '0', 2),
    ('#MIVOUCHER', 'Voucher', NULL, '#ACCOUNTS', '0', 3),
    ('#MIUSER', 'Users', NULL, '#ACCOUNTS', '#ADMIN', 4);

-- Head-office sync: VPN_HelperDB (VPN_Helper, VPN_NotifyHelper, NotifyCallBack)
-- A DataSet is kept in byteData as its XML with schema (text; read as bytes with convert_to where the rules want bytes).

-- At a branch, the data it keeps for the head office: sent oldest first, Priority 0 before 1 (low);
-- IsSync 1 once the head office has merged it.


-- At a branch, the date of the last pull of each kind of data from the head office (#ACGROUP, #ACHEAD, #USERROLE ...).
CREATE TABLE DataFromHO (
    DataFromHoId varchar(20) PRIMARY KEY,
    LastDt timestamp
);

-- At the head office, the data distributed to branches for a notify id (#PRICELIST, #ACGROUP, #ACHEAD, #ITMAST,
-- #PARTYMAST), from a row of a fact table, and a row for each branch (BranchPhId, a location) with IsSync 1
-- once the branch has merged it.


-- The branch locations a distribution goes to (the locations section adds these columns to LocSec too).

-- Item classes: ItGroupMast, Makemast, Rack, ItemClass, ItemLevel, ItVatGrp, VatItClass, Price, God
-- (ItGroupMastDB, MakeMastDB, RackDB, ItemClassDB, ItemLevelDB, ItVatGrpDB, VatItClassDB, PriceDB, GodDB and their DataSets)

-- Makes (type 2) under their groups (type 1, parent '0'); the manufacturers are the group #MANUFACTURER.
CREATE TABLE MakeMast (
    MakeMastId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    ParentId varchar(20),
    Type int DEFAULT 2
);

-- The product, dimension, size, gauge and length of an item: trees of groups (type 1) and entries (type 2).
CREATE TABLE PipeProduct (PipeProductId varchar(20) PRIMARY KEY, Name varchar(100) NOT NULL, ParentId varchar(20), Type int DEFAULT 2);
CREATE TABLE PipeDim (PipeDimId varchar(20) PRIMARY KEY, Name varchar(100) NOT NULL, ParentId varchar(20), Type int DEFAULT 2);
CREATE TABLE PipeSize (PipeSizeId varchar(20) PRIMARY KEY, Name varchar(100) NOT NULL, ParentId varchar(20), Type int DEFAULT 2);
CREATE TABLE PipeGauge (PipeGaugeId varchar(20) PRIMARY KEY, Name varchar(100) NOT NULL, ParentId varchar(20), Type int DEFAULT 2);
CREATE TABLE PipeLength (PipeLengthId varchar(20) PRIMARY KEY, Name varchar(100) NOT NULL, ParentId varchar(20), Type int DEFAULT 2);

-- The minimum and maximum stock levels of items at a location from a date (each line holds its entry's date).
CREATE TABLE ItemLevelMast (
    ItemLevelMastId varchar(20) PRIMARY KEY,
    Dt date,
    LocId varchar(20),
    Narration varchar(200)
);

CREATE TABLE ItemLevelDet (
    ItemLevelDetId varchar(20) PRIMARY KEY,
    ItemLevelMastId varchar(20),
    ItmastId varchar(20),
    Dt date,
    MinLevel numeric(18,3) DEFAULT 0,
    MaxLevel numeric(18,3) DEFAULT 0
);

INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#MAKEMAST', 'Make', 0),
    ('#RACK', 'Rack', 0),
    ('#ITEMLEVEL', 'Stock Level', 0),
    ('#ITVATGRP', 'VAT Item Group', 0),
    ('#PRICE', 'Price Entry', 0),
    ('#ALLMAGODCATEGORY', 'Godown Category', 1);

INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId) VALUES
    ('#ALLMAGODCATEGORY', 'Godown Category', 1, NULL, '#ALLMAGODCATEGORY', '#ALLMAGODCATEGORY');

INSERT INTO MakeMast (MakeMastId, Name, ParentId, Type) VALUES ('#MANUFACTURER', 'Manufacturer', '0', 1);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMITEMGROUPBLANK', 'Item group name should not be blank'),
    ('#CMITEMGROUPDUPLICATE', 'An item group of this name already exists'),
    ('#CMMKMASTNAMEBLANK', 'Name should not be blank'),
    ('#CMMKGROUPBLANK', 'Select the group'),
    ('#CMMKMASTNAMEDUPLICATE', 'This name already exists'),
    ('#CMVATITGROUPNAMEBLANK', 'VAT group name should not be blank'),
    ('#CMVATITCLASSIDBLANK', 'Select the VAT class'),
    ('#CMVATITGROUPDUPLICATE', 'A VAT group of this name already exists');
-- Code lists (PLCodeMastDB), Form 515 (Form515DB), slabs (PrdSlabTrDB), provisions (ProvTranDB)

-- The code lists (PlEntity) and their codes: PlCode, the value typed, is kept by ValueType as IntCode (N),
-- DecValue (F) or StrCode (S); a code may hang under a parent code or list (PlParentId).
CREATE TABLE PlEntity (
    PlEntityId varchar(30) PRIMARY KEY,
    Name varchar(100) NOT NULL
);

CREATE TABLE PlCodeMast (
    PlCodeMastId varchar(20) PRIMARY KEY,
    PlEntityId varchar(30),
    PlParentId varchar(20),
    PlCodeName varchar(100),
    PlCodeNameK varchar(100),
    PlGrpCode varchar(30),
    ValueType varchar(1),
    PlCode varchar(50),
    IntCode int DEFAULT 0,
    StrCode varchar(50),
    DecValue numeric(18,4) DEFAULT 0,
    OrdNo int DEFAULT 0,
    T int DEFAULT 0
);

-- The Form 515 given for a goods note (GoodsMastId), numbered by its voucher sub-type (under #F515).
CREATE TABLE Form515 (
    Form515Id varchar(20) PRIMARY KEY,
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    NoMastId varchar(20),
    Form515No varchar(30),
    Dt date,
    GoodsMastId varchar(20),
    DcDate date,
    Amount numeric(18,2) DEFAULT 0,
    LocId varchar(20),
    SecId varchar(20),
    T int DEFAULT 0
);

-- A slab schedule of a slab type (an Allmast entry) in force from Dt, and its slabs: by period, the days
-- FromPrd to ToPrd; by amount, FromAmt to ToAmt.
CREATE TABLE PrdSlabTr (
    PrdSlabTrId varchar(20) PRIMARY KEY,
    PrdSlabTypeId varchar(20),
    Name varchar(100),
    Dt date,
    T int DEFAULT 0
);

CREATE TABLE PrdSlabTrDet (
    PrdSlabTrDetId varchar(20) PRIMARY KEY,
    PrdSlabTrId varchar(20),
    SlNo int,
    Name varchar(100),
    FromPrd int DEFAULT 0,
    ToPrd int DEFAULT 0,
    FromAmt numeric(18,2) DEFAULT 0,
    ToAmt numeric(18,2) DEFAULT 0
);

INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#PLCODEMAST', 'Code', 0),
    ('#FORM515', 'Form 515', 0),
    ('#PRDSLABTR', 'Slab Schedule', 0),
    ('#PROVTR', 'Provision', 0);

INSERT INTO Allmast (AllMastId, Name, Type, AllParentId, AllSuperId, EntityId) VALUES
    ('#F515', 'Form 515', 1, '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE', '#VOUCHERBILLTYPE');

-- The code lists that PLCodeMast reads by name.
INSERT INTO PlEntity (PlEntityId, Name) VALUES
    ('#DTPERIODTYPE', 'As On Between'),
    ('#PLM780', 'Ration Card Type'),
    ('#STOCKCOUNT', 'Stock Count'),
    ('#BRPREFIXTYPE', 'Branch Pfix Type No'),
    ('#ITREFTYPE', 'It Ref Type'),
    ('#DBKSumType', 'Bill Shrink Type'),
    ('#REFTYPE', 'Ac Ref Type'),
    ('#PARTYSTATUS', 'Party Status'),
    ('#PERIOD', 'Period'),
    ('#INTPERIOD', 'Int Calc Period'),
    ('#INTCALCTYPE', 'Int Calc Type'),
    ('#MODEOPERATION', 'Ac Operate Mode'),
    ('#OWNMODEOPERATION', 'Own Ac Operate Mode'),
    ('#ACOPTYPE', 'Ac Op Type'),
    ('#BLOODGROUP', 'Blood Grp Type'),
    ('#PLEDGETYPE', 'Pledge Othr Dp Loan Type'),
    ('#LNTERMS', 'Loan Terms'),
    ('#LNPRIORITY', 'Loan Priority'),
    ('#PLM552', 'Npa Loan Code'),
    ('#REPAYTYPE', 'Loan Repayment Type'),
    ('#INTELEMENTTYPE', 'Int Element Type'),
    ('#DRCRTYPE', 'Dr Cr Type'),
    ('#LNISSUETYPE', 'Loan Issue Type'),
    ('#LNINTTOPRPRD', 'Loan Int To Pr Transfer Prd Type'),
    ('#DPINTTOPRPRD', 'Deposit Int To Pr Transfer Prd Type'),
    ('#VOUCHERTEMPLATE', 'Voucher Template'),
    ('#ASSETTANGIBLE', 'Asset Tangible List'),
    ('#LNACTION', 'Loan Action'),
    ('#LOANSECURITY', 'Loan Security Type'),
    ('#VDPDRAWMODE', 'Dp With Draw Mode'),
    ('#VINVRCPTMODE', 'Inv Receipt Mode'),
    ('#VLNISSUEMODE', 'Ln Issue Mode'),
    ('#PLM701', 'Transaction Period Type'),
    ('#WAGEDAY', 'Wage Day Type'),
    ('#SINSTPRDTYPE', 'S Inst Prd Type'),
    ('#SINSTTRTYPE', 'S Inst Tr Type'),
    ('#REMINDERTYPE', 'Reminder Type'),
    ('#REMINDEROPRPERIOD', 'Reminder Period Type'),
    ('#REMINDERTODOACTIONS', 'Reminder Action Type'),
    ('#SINSTMODETYPE', 'S Inst Mode Type'),
    ('#SINTAMTTYPE', 'Amount Type'),
    ('#PLM508', 'Pay Sal DMD Element Code'),
    ('#SINTDUEDTTYPE', 'S Inst Due Dt Type'),
    ('#SINTACMAINTAINEDAT', 'S Inst Ac At Type'),
    ('#LNNOTICEACFILTER', 'Ln Notice Ac Filter Type'),
    ('#LNNOTICEMASTFILTER', 'Ln Notice Mast Ac Filter Type'),
    ('#PLM862', 'Date Filter Type'),
    ('#DPSBINTTYPE', 'Sb Interest Calc Type'),
    ('#DPSIMPINTTYPE', 'Dp Simple Interest Type'),
    ('#SHDIVIDENDTYPE', 'Share Dividend Calc Type'),
    ('#ASSETAQMODE', 'Asset Aquire Mode'),
    ('#SINSTSTATUS', 'S Inst Process Status'),
    ('#SINSTTODOACTION', 'S Inst Process To Do Action'),
    ('#PLM656', 'DOB Proof Type'),
    ('#LNSTATUSSUBPRD', 'Prd Slab Tr Shedule Sub Category'),
    ('#UPTODPINTTYPE', 'Dp Upto Interest Type'),
    ('#BRTRANMODE', 'Br Ho Tran Mode Type'),
    ('#BRVOTYPE', 'Br Ho Vo Tran Type'),
    ('#BRENTRYTYPE', 'Branch Reconcilation Entry Type'),
    ('#CCLLOANTYPE', 'CCL Loan Sub Type'),
    ('#CCLSECTYPE', 'CCL Loan Security Type'),
    ('#CCLRENTYPE', 'CCL Loan Renew Type'),
    ('#BRECONSTATUS', 'Branch Reconcil Process Update Status'),
    ('#PARTYISSUBTYPE', 'Party Is Has Sub Type'),
    ('#FINREPACBALTYPE', 'Fin Rep Ac Bal Type'),
    ('#LNLUC', 'Ln Used Mast Code'),
    ('#PLM570', 'Term Grp Code'),
    ('#ITBATCHTYPE', 'It Batch Type'),
    ('#ACFREEZETYPE', 'Ac Freeze Type'),
    ('#FREEZEACTIONTYPE', 'Freeze Action Type'),
    ('#ACACTIVETYPE', 'Ac Active Type'),
    ('#CUSTADDPROOF', 'Cust Add Proof Id List'),
    ('#CQLEAF', 'Chque Leaf Type List'),
    ('#SHARERCPTYPE', 'Share Receipt Type List'),
    ('#TAXRATETYPE', 'Tax Rate Type'),
    ('#RATEPER', 'Rate Per'),
    ('#LRSIZE', 'LR Main Size'),
    ('#PLM516', 'Pay Org Demand Amount Type'),
    ('#PLM547', 'Common Address Class Code'),
    ('#PLM574', 'Ac Hd Dp Int Calc Type'),
    ('#PLM582', 'Deposit Int Pay Type'),
    ('#PLM593', 'Loan Secure Code'),
    ('#PLM705', 'Voucher Summerize Type'),
    ('#YESNO', 'YESNO'),
    ('#PLM542', 'RBI Rep Source Type'),
    ('#ASSETTRTYPE', 'Asset Transaction Type'),
    ('#MOP', 'Asset Mode Of Payment'),
    ('#MARITAL', 'Marital Status'),
    ('#PLM806', 'Deposit Risk Code'),
    ('#PLM602', 'Ln P20 Type'),
    ('#PLM628', 'Ln P20 Area Type'),
    ('#PLM634', 'Trade P20 Type'),
    ('#PLM639', 'Dp Inv P20 Type'),
    ('#EMPTYPE', 'Employee Type'),
    ('#PACS1', 'RCSPACSWKSTATUS'),
    ('#PACS2', 'RCSPACSVBLSTATUS'),
    ('#PACS3', 'RCSPACSMNGCTRL'),
    ('#PACS4', 'RCSPACSSHARECTRBTN'),
    ('#PACS5', 'RCSPACSNE'),
    ('#PACS6', 'RCSPACSOFFICE'),
    ('#PLM785', 'CALCTMPCALCTYPE'),
    ('#PLM788', 'CALCTMPAMOUNTTYPE'),
    ('#PLM794', 'TDS Form Type'),
    ('#SALUTE', 'Salute');
-- The log of remote log-ins (RemoteLog.getRemoteUserId reads the last one's user).
CREATE TABLE RemoteLog (
    RemoteLogId varchar(20) PRIMARY KEY,
    UserId varchar(20),
    EDt timestamp DEFAULT localtimestamp
);

-- The DataSets of the modules of each software, which VersionTest writes a test row into.
CREATE TABLE SoftDs (
    SoftDsId varchar(20) PRIMARY KEY,
    SoftwareId varchar(20),
    ModuleName varchar(50),
    DsName varchar(100)
);

-- The installer's notes on a version of a module (InstallerNoteBL.moduleList: A, C, D, L, ...).
CREATE TABLE InstallerNote (
    InstallerNoteId varchar(20) PRIMARY KEY,
    Dt date,
    ModuleId varchar(10),
    Version varchar(20),
    Note varchar(4000),
    EDt timestamp DEFAULT localtimestamp,
    MId varchar(20)
);

-- The IFSC codes of bank branches (IFSCCode reads them as IFSCCodeList).
CREATE TABLE IFSCMast (
    IFSCMastID varchar(20) PRIMARY KEY,
    IFSCCode varchar(11) NOT NULL,
    BankName varchar(100),
    Branch varchar(100),
    Address varchar(300),
    City varchar(50),
    State varchar(50),
    MICRCode varchar(9)
);

-- The exports to NAV (InteropDataExportB): what is exported and from which table, and the map of each,
-- a row a field with the NAV field it goes to.
CREATE TABLE IntExportMast (
    IntExportMastID varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL,
    TableName varchar(63)
);

CREATE TABLE IntExportDet (
    IntExportDetID varchar(20) PRIMARY KEY,
    IntExportMastID varchar(20) NOT NULL,
    FieldName varchar(100),
    NavFieldName varchar(100),
    OrdNo int,
    MID varchar(20)
);

INSERT INTO IntExportMast (IntExportMastID, Name, TableName) VALUES
    ('#EXPACMAST', 'Accounts', 'Acmast'),
    ('#EXPPARTY', 'Parties', 'PartyMast');

-- Vouchers and bill types: VoucherDB, BillSetDB, ServiceTaxDB (Voucher, VoucherWF, VoucherCOM, BillSet, ServiceTax).

-- The settings of each bill (voucher) type (a row a type, AllMastId of its Allmast row): IsOverride 1 where a
-- sub type has trade settings of its own, the sections it may be entered in (AllowanySec 1: any), its print
-- (IsPrg 2: a report layout by location), trade head and rounding, line narrations, price list, VAT check, lock
-- after print, licence check of the party, save type (hold), the skip of the invoice entry, the VAT rate and
-- kind (BillType S sales, P purchases) of a VAT bill type, the title of its text print (RepTitle).
CREATE TABLE BillTypeSet (
    AllMastId varchar(20) PRIMARY KEY,
    IsOverride int DEFAULT 0,
    AllowanySec int DEFAULT 0,
    IsPrg int DEFAULT 0,
    AcmastId varchar(20),
    TradeHeadType varchar(20),
    RoundOffType numeric(6,2) DEFAULT 0,
    IsLineNar int DEFAULT 0,
    PricelistId varchar(20),
    IsFixedRate int DEFAULT 0,
    ValidateVat int DEFAULT 0,
    LockAfterPrint int DEFAULT 0,
    LicenceValidation int DEFAULT 0,
    SaveType int DEFAULT 0,
    MTTypeId varchar(20),
    IsSkipInvoice int DEFAULT 0,
    LocalDevLayout varchar(100),
    TaxRate numeric(18,3),
    BillType varchar(2),
    RepTitle varchar(100),
    MinPriceId varchar(20),
    IsDiscount int DEFAULT 0
);

-- The locations and sections that may enter a bill type.
CREATE TABLE BillRight (
    BillRightId varchar(20) PRIMARY KEY,
    AllMastId varchar(20),
    BillLocID varchar(20),
    BillSecID varchar(20)
);

-- The report layout of a bill type at a location.
CREATE TABLE BillRepXLayout (
    BillRepXLayoutId varchar(20) PRIMARY KEY,
    AllMastId varchar(20),
    RepLocId varchar(20),
    RepXLayoutId varchar(20)
);

-- The sub accounts (parties) a bill type may be entered for.
CREATE TABLE BillTypeAc (
    AllMastId varchar(20),
    AcSubId varchar(20),
    PRIMARY KEY (AllMastId, AcSubId)
);

-- The terms (tax, discount ...) of a bill type, in their order, with the head each is posted to.
CREATE TABLE TradeTermConfig (
    TradeTermConfigId varchar(20) PRIMARY KEY,
    AllMastId varchar(20),
    TermTypeId varchar(20),
    AcmastId varchar(20),
    Percentage numeric(6,2) DEFAULT 0,
    AdjOrder int DEFAULT 0
);

-- The fields of a bill type's entry and whether each is shown.
CREATE TABLE BillFieldConfig (
    AllMastId varchar(20),
    FieldName varchar(50),
    IsVisible int DEFAULT 1,
    PRIMARY KEY (AllMastId, FieldName)
);

-- The lines that balances count: the live voucher lines, and each sub account's opening balance (AcOpBal) as a
-- line of its head, dated before every voucher.
CREATE VIEW AcTran AS
    SELECT VoucherId, BillmastId, VcTypeId, Dt, AcmastId, AcHeadId, AcSubId, Dr, Cr, LocId, SecId FROM Voucher
    WHERE isnull(T, 0) = 0 AND isnull(R, 0) = 0
    UNION ALL
    SELECT NULL, NULL, NULL, date '1900-01-01', AcSub.AcParentId, AcSub.AcParentId, AcSub.AcmastId, greatest(-AcOpBal.OpBal, 0),
        greatest(AcOpBal.OpBal, 0), AcSub.LocId, AcSub.SecId
    FROM AcOpBal JOIN AcSub ON AcSub.AcmastId = AcOpBal.AcMastId;

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMVCH8', 'Select the voucher sub type'),
    ('#CMVCH4', 'The debit and credit totals of the voucher differ'),
    ('#CMVCH6', 'Select the sub account of the head'),
    ('#CMVCH7', 'Select the account of each amount'),
    ('#VCHVATID', 'Select the VAT class of the VAT head'),
    ('#CMINVALIDCASHINVOUCHER', 'A cash or bank voucher needs one cash or bank account'),
    ('#FUTDTTRANSACTION', 'The date is after today'),
    ('#CMBLANKSECTION', 'Select the section'),
    ('#CMBLANKNOID', 'Select the number series');

-- ===== Purchase orders (POClear) =====
-- A purchase order (POMast, its totals PoAdd, its lines PODet). PORefTrack tracks each line: the order's own rows
-- hold what was ordered (Qty); a row against a goods reference (PoRefMastId) is received at once (FulfillQty = Qty);
-- what is left of a line (Qty - FulfillQty of its live rows) is pending. PORefMast and PORefDet are the goods
-- references the order moves, each against its base reference (PoRefBaseId, an ItRefBaseId).
CREATE TABLE POMast (
    POMastId varchar(20) PRIMARY KEY,
    Dt date,
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    NoMastId varchar(20),
    noEntryType int DEFAULT 0,
    Pfix varchar(10),
    Vcno int DEFAULT 0,
    Sfix varchar(10),
    BillNo varchar(30),
    PartyBillNo varchar(30),
    AcHeadId varchar(20),
    AcmastId varchar(20),
    AcSubId varchar(20),
    LocId varchar(20),
    SecId varchar(20),
    Narration varchar(500),
    TNo int DEFAULT 0,
    Uid varchar(20),
    MId varchar(20),
    R int DEFAULT 0,
    T int DEFAULT 0
);

CREATE TABLE PoAdd (
    POMastId varchar(20) PRIMARY KEY,
    Name varchar(100),
    TotItem numeric(18,3) DEFAULT 0,
    TotQty numeric(18,3) DEFAULT 0,
    TotMQty numeric(18,3) DEFAULT 0,
    TotTQty numeric(18,3) DEFAULT 0
);

CREATE TABLE PODet (
    PODetId varchar(20) PRIMARY KEY,
    POMastId varchar(20),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    Dt date,
    SecId varchar(20),
    ItmastId varchar(20),
    ItSubId varchar(20),
    UnitId varchar(20),
    StockBookId varchar(20),
    RatePer varchar(1) DEFAULT 'P',
    EntryQty numeric(18,3) DEFAULT 0,
    Qty numeric(18,3) DEFAULT 0,
    MQty numeric(18,3) DEFAULT 0,
    TQty numeric(18,3) DEFAULT 0,
    SalesQty numeric(18,3) DEFAULT 0,
    MSalesQty numeric(18,3) DEFAULT 0,
    TSalesQty numeric(18,3) DEFAULT 0,
    Rate numeric(18,4) DEFAULT 0,
    Amount numeric(18,2) DEFAULT 0,
    DirectExp numeric(18,2) DEFAULT 0,
    DirectCr numeric(18,2) DEFAULT 0,
    DirectDr numeric(18,2) DEFAULT 0,
    R int DEFAULT 0
);

CREATE TABLE PORefTrack (
    PORefTrackId varchar(20) PRIMARY KEY,
    POMastId varchar(20),
    PODetId varchar(20),
    PoRefMastId varchar(20),
    ItmastId varchar(20),
    AcmastId varchar(20),
    AcSubId varchar(20),
    Dt date,
    SecId varchar(20),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    Qty numeric(18,3) DEFAULT 0,
    MQty numeric(18,3) DEFAULT 0,
    TQty numeric(18,3) DEFAULT 0,
    FulfillQty numeric(18,3) DEFAULT 0,
    MFulfillQty numeric(18,3) DEFAULT 0,
    TFulfillQty numeric(18,3) DEFAULT 0,
    SalesQty numeric(18,3) DEFAULT 0,
    MSalesQty numeric(18,3) DEFAULT 0,
    TSalesQty numeric(18,3) DEFAULT 0,
    R int DEFAULT 0
);

CREATE TABLE PORefMast (
    PoRefMastId varchar(20) PRIMARY KEY,
    POMastId varchar(20),
    PoRefBaseId varchar(20),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    Dt date,
    TNo int DEFAULT 0,
    StockBookId varchar(20),
    R int DEFAULT 0
);

CREATE TABLE PORefDet (
    PORefDetId varchar(20) PRIMARY KEY,
    PoRefMastId varchar(20),
    POMastId varchar(20),
    PODetId varchar(20),
    EntryRefId varchar(20),
    PoRefBaseId varchar(20),
    ItmastId varchar(20),
    StockCount varchar(5),
    RackId varchar(20),
    WorkId varchar(5) DEFAULT '#T',
    RefType int DEFAULT 0,
    Dt date,
    SecId varchar(20),
    VcTypeId varchar(20),
    VcTypeSubId varchar(20),
    TNo int DEFAULT 0,
    Qty numeric(18,3) DEFAULT 0,
    MQty numeric(18,3) DEFAULT 0,
    TQty numeric(18,3) DEFAULT 0,
    SalesQty numeric(18,3) DEFAULT 0,
    MSalesQty numeric(18,3) DEFAULT 0,
    TSalesQty numeric(18,3) DEFAULT 0,
    PurchQty numeric(18,3) DEFAULT 0,
    MPurchQty numeric(18,3) DEFAULT 0,
    TPurchQty numeric(18,3) DEFAULT 0,
    R int DEFAULT 0
);

INSERT INTO Entity (EntityId, Name, GenForm) VALUES ('#PO', 'Purchase order', 0);

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMINVALIDFREESTOCK', 'A free stock line should have no rate');

-- ===== Trade registers (TradeRep) =====

-- The locations and sections as the registers name them, with the state, zone and region (places) of a section.
CREATE VIEW TranLoc AS
    SELECT LocSecId AS TranLocId, Name AS TranLocName, BrPfix FROM LocSec WHERE IsLoc = 1;
CREATE VIEW TranSec AS
    SELECT LocSec.LocSecId AS TranSecId, LocSec.Name AS TranSecName, LocSec.LocId, LocSec.StateId, State.PlaceName AS StateName,
        LocSec.ZoneId AS ZonalId, Zone.PlaceName AS ZonalName, LocSec.RegionId, Region.PlaceName AS RegionName
    FROM LocSec LEFT JOIN PlaceMast State ON State.PlaceMastId = LocSec.StateId LEFT JOIN PlaceMast Zone ON Zone.PlaceMastId = LocSec.ZoneId
        LEFT JOIN PlaceMast Region ON Region.PlaceMastId = LocSec.RegionId
    WHERE LocSec.IsSec = 1;

-- The sub accounts with their village (Acmast.PlaceId) and its name as their area.
CREATE VIEW AcSubMastAll AS
    SELECT AcSub.*, AcSub.PlaceId AS VillageId, Village.PlaceName AS AreaName
    FROM AcSub LEFT JOIN PlaceMast Village ON Village.PlaceMastId = AcSub.PlaceId;

-- The VAT classes as the voucher lines name them (Voucher.VatClassId).
CREATE VIEW VatClass AS
    SELECT VatItClassId AS VatClassId, Name, TaxRate FROM VatItClass;

-- The rate of an item in a price list on a date (its rate per counted unit).
CREATE FUNCTION dbo.ItemRateByPriceListId(varchar, varchar, varchar, varchar, numeric, numeric) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT PriceListRate($1, $2, $3::date) $$;
