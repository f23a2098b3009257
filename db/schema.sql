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

-- ===== Users, menus and permissions, authentication lists, head-office sync, watch dog =====
-- (UserMenuItem, AuthenticationLst, AllPermission, AcPermission, MenuPakage, Meta, Metacol, Favorite,
--  DataForHO, WatchDog)

-- Users, roles and the roles of each user.
CREATE TABLE AppUser (
    AppUserID varchar(20) PRIMARY KEY,
    AppUserName varchar(100) NOT NULL
);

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
CREATE TABLE AcAct (
    AcActId varchar(20) PRIMARY KEY,
    Name varchar(100) NOT NULL
);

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

INSERT INTO AcAct (AcActId, Name) VALUES ('#ACACTCASH', 'Cash'), ('#ACACTBANK', 'Bank');

INSERT INTO Software (SoftwareId, SoftwareName) VALUES ('#ACCOUNTS', 'Accounts');

INSERT INTO MenuItem (MenuItemId, Name, ParentId, SoftwareId, RightsFor, OrdNo) VALUES
    ('#MIMASTERS', 'Masters', NULL, '#ACCOUNTS', '0', 1),
    ('#MIACCOUNT', 'Account', '#MIMASTERS', '#ACCOUNTS', '0', 2),
    ('#MIVOUCHER', 'Voucher', NULL, '#ACCOUNTS', '0', 3),
    ('#MIUSER', 'Users', NULL, '#ACCOUNTS', '#ADMIN', 4);
