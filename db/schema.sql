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

-- G4 locations, numbers, holidays: LocDB, NomastDB, HolidayMDB, AllmastGroupDB (LocDS, NomastDS, HolidayMDS)

-- A location (IsLoc 1) or section (IsSec 1): LocId its location, BrPfix the prefix its numbers carry,
-- IsHO 1 at the head office, an extension counter (IsExtention 1) works under ExtUnderLocId;
-- the book begins on BookBeginDT, the year runs YearStartDt..YearEndDt (CuEdt its end month).
ALTER TABLE LocSec
    ADD COLUMN MailName varchar(100),
    ADD COLUMN LocId varchar(20),
    ADD COLUMN IsLoc int DEFAULT 0,
    ADD COLUMN IsSec int DEFAULT 0,
    ADD COLUMN BrPfix varchar(10),
    ADD COLUMN IsHO int DEFAULT 0,
    ADD COLUMN IsExtention int DEFAULT 0,
    ADD COLUMN ExtUnderLocId varchar(20),
    ADD COLUMN LocKindId varchar(20),
    ADD COLUMN AreaId varchar(20),
    ADD COLUMN StateId varchar(20),
    ADD COLUMN ZoneId varchar(20),
    ADD COLUMN RegionId varchar(20),
    ADD COLUMN ProductRef varchar(20),
    ADD COLUMN GSTNo varchar(20),
    ADD COLUMN ChkSumId varchar(40),
    ADD COLUMN IsOnline int DEFAULT 0,
    ADD COLUMN BookBeginDT date,
    ADD COLUMN YearStartDt date,
    ADD COLUMN YearEndDt date,
    ADD COLUMN DayBeginDt date,
    ADD COLUMN DayEndDt date,
    ADD COLUMN CuEdt int,
    ADD COLUMN EDT timestamp,
    ADD COLUMN R int DEFAULT 0,
    ADD COLUMN T int DEFAULT 0,
    ADD COLUMN MId varchar(20);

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
    Type int DEFAULT 2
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
    MId varchar(20)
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
-- 3 head prefix, 4 the running number, 5 the series prefix, 6 the series suffix, 7 year, 8 month;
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
    ('#NOMASKDET3', '#NOMASK1', 5, 3, 0, ''),
    ('#NOMASKDET4', '#NOMASK1', 4, 4, 6, '0'),
    ('#NOMASKDET5', '#NOMASK1', 6, 5, 0, ''),
    ('#NOMASKDET6', '#NOMASK2', 1, 1, 2, '0'),
    ('#NOMASKDET7', '#NOMASK2', 5, 2, 0, ''),
    ('#NOMASKDET8', '#NOMASK2', 4, 3, 6, '0'),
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
