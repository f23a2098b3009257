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

-- G5 users, roles, menus: UserDB, UserRoleDB, UserConfigDB, MenuMastDB (UserDS, UserRoleDS, MenuDesignerItemDS, MenuItemDS)

-- The users: name and password (Pwd, compared as stored at log-in), days the password lasts and the day it ends,
-- home location and section, rule set; IsSelectedEntry/IsSelectedView 1: only the locations and sections of
-- UserLS/UserLSView; IsAllLoc/IsAllSec 1: views all locations/sections; IsInActive 1: locked out.
-- (Written to stand whether or not a section above has made the table already.)
CREATE TABLE IF NOT EXISTS AppUser (
    AppUserId varchar(20) PRIMARY KEY
);
ALTER TABLE AppUser
    ADD COLUMN IF NOT EXISTS AppUserName varchar(50),
    ADD COLUMN IF NOT EXISTS Pwd varchar(100),
    ADD COLUMN IF NOT EXISTS PwdExpDays int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS PwdExpDt timestamp,
    ADD COLUMN IF NOT EXISTS HomeLocId varchar(20),
    ADD COLUMN IF NOT EXISTS HomeSecId varchar(20),
    ADD COLUMN IF NOT EXISTS RuleSetId varchar(20),
    ADD COLUMN IF NOT EXISTS PartyMastId varchar(20),
    ADD COLUMN IF NOT EXISTS IsSelectedEntry int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS IsSelectedView int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS IsAllLoc int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS IsAllSec int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS IsInActive int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS IsSecurePwd int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS IsOnlyView int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS LastLogSystem varchar(100),
    ADD COLUMN IF NOT EXISTS LastLogDt timestamp,
    ADD COLUMN IF NOT EXISTS Captcha varchar(20),
    ADD COLUMN IF NOT EXISTS Edt timestamp,
    ADD COLUMN IF NOT EXISTS PHID varchar(20),
    ADD COLUMN IF NOT EXISTS T int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS MId varchar(20);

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
    RightsFor varchar(5),
    AuthenModule varchar(5),
    SelectCondi varchar(1000),
    FromTable varchar(200),
    GQRptMastID varchar(20),
    CrystalFileName varchar(200),
    OrdNo int,
    MId varchar(20)
);

CREATE TABLE MenuDesignerItem (LIKE MenuItem INCLUDING ALL);

-- UserRole.getRolemastListByCondi orders by dbo.Rolemast.RolemastID: the roles as SQL Server names them.
CREATE SCHEMA IF NOT EXISTS dbo;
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
CREATE TABLE IF NOT EXISTS SMSMast (
    SMSMastId varchar(20) PRIMARY KEY,
    Name varchar(100),
    isSMS int DEFAULT 0,
    isEmail int DEFAULT 0,
    LastEdt timestamp,
    TNo varchar(20)
);

-- The columns of the rule sets and configurations that UserDB and UserConfigDB read and UserConfig writes
-- (the tables of the configuration rules; made here where no section above has made them).
CREATE TABLE IF NOT EXISTS RuleSet (
    RuleSetId varchar(20) PRIMARY KEY
);
ALTER TABLE RuleSet ADD COLUMN IF NOT EXISTS RuleSetName varchar(100);

CREATE TABLE IF NOT EXISTS ConfigMast (
    ConfigMastId varchar(20) PRIMARY KEY
);
ALTER TABLE ConfigMast
    ADD COLUMN IF NOT EXISTS ConfigName varchar(200),
    ADD COLUMN IF NOT EXISTS ConfigCategoryId varchar(20),
    ADD COLUMN IF NOT EXISTS ValueType varchar(2),
    ADD COLUMN IF NOT EXISTS NumValue numeric(18, 4) DEFAULT 0,
    ADD COLUMN IF NOT EXISTS CharValue varchar(500),
    ADD COLUMN IF NOT EXISTS DtValue timestamp,
    ADD COLUMN IF NOT EXISTS AnyValue varchar(500),
    ADD COLUMN IF NOT EXISTS SlNo int,
    ADD COLUMN IF NOT EXISTS EDt timestamp,
    ADD COLUMN IF NOT EXISTS PHID varchar(20),
    ADD COLUMN IF NOT EXISTS R int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS T int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS MId varchar(20);

CREATE TABLE IF NOT EXISTS UserConfig (
    UserConfigId varchar(20) PRIMARY KEY
);
ALTER TABLE UserConfig
    ADD COLUMN IF NOT EXISTS ConfigMastId varchar(20),
    ADD COLUMN IF NOT EXISTS RuleSetId varchar(20),
    ADD COLUMN IF NOT EXISTS AppUserId varchar(20),
    ADD COLUMN IF NOT EXISTS ConfigKindFieldName varchar(30),
    ADD COLUMN IF NOT EXISTS ConfigKindFieldValue varchar(20),
    ADD COLUMN IF NOT EXISTS AcMastId varchar(20),
    ADD COLUMN IF NOT EXISTS AcActId varchar(20),
    ADD COLUMN IF NOT EXISTS AcSuperId varchar(20),
    ADD COLUMN IF NOT EXISTS ConfigLocId varchar(20),
    ADD COLUMN IF NOT EXISTS LocId varchar(20),
    ADD COLUMN IF NOT EXISTS ValueType varchar(2),
    ADD COLUMN IF NOT EXISTS NumValue numeric(18, 4) DEFAULT 0,
    ADD COLUMN IF NOT EXISTS CharValue varchar(500),
    ADD COLUMN IF NOT EXISTS DtValue timestamp,
    ADD COLUMN IF NOT EXISTS AnyValue varchar(500),
    ADD COLUMN IF NOT EXISTS ErrorMessage varchar(500),
    ADD COLUMN IF NOT EXISTS TranNo varchar(20),
    ADD COLUMN IF NOT EXISTS UN varchar(100),
    ADD COLUMN IF NOT EXISTS Ap varchar(100),
    ADD COLUMN IF NOT EXISTS UC varchar(100),
    ADD COLUMN IF NOT EXISTS EDt timestamp,
    ADD COLUMN IF NOT EXISTS UID varchar(20),
    ADD COLUMN IF NOT EXISTS PHID varchar(20),
    ADD COLUMN IF NOT EXISTS MId varchar(20);

-- isPwdChar 1: a password, kept shifted (UserConfig.updateConfigSub).
CREATE TABLE IF NOT EXISTS ConfigSub (
    ConfigSubId varchar(20) PRIMARY KEY
);
ALTER TABLE ConfigSub
    ADD COLUMN IF NOT EXISTS ConfigMastId varchar(20),
    ADD COLUMN IF NOT EXISTS ValueType varchar(2),
    ADD COLUMN IF NOT EXISTS NumValue numeric(18, 4) DEFAULT 0,
    ADD COLUMN IF NOT EXISTS CharValue varchar(500),
    ADD COLUMN IF NOT EXISTS DtValue timestamp,
    ADD COLUMN IF NOT EXISTS AnyValue varchar(500),
    ADD COLUMN IF NOT EXISTS isPwdChar int DEFAULT 0,
    ADD COLUMN IF NOT EXISTS SlNo int;

INSERT INTO Rolemast (RolemastID, RoleName, IsAdmin) VALUES ('#ADMIN', 'Administrator', 1);

INSERT INTO Entity (EntityId, Name, GenForm) VALUES
    ('#APPUSER', 'User', 0),
    ('#USERROLE', 'User Role', 0)
    ON CONFLICT DO NOTHING;

INSERT INTO ErrorMast (ErrorId, Message) VALUES
    ('#CMAPUSER1', 'The user name should not be blank'),
    ('#CMAPPUSERRULESETRQD', 'Select the rule set of the user'),
    ('#CMUSERROLE1', 'A role of this name exists'),
    ('#CMMENUITEM', 'A software of this name exists')
    ON CONFLICT DO NOTHING;
