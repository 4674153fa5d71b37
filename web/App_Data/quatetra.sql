-- Column order = the order used by the code's INSERT / explicit SELECT lists.
-- It matters: several callers run SELECT * and then read by ordinal (GetString(4), reader[2], ...).
-- Types: TEXT NOT NULL DEFAULT ''  = read with GetString()   (NULL would throw)
--        INTEGER                   = GetInt32 / int counters / enum codes
--        INTEGER 0/1 "flag"        = written as literal 1/0, read as GetValue(i).ToString()=="1"
--        REAL                      = read with GetDecimal / decimal.Parse (shim must surface as System.Decimal)
--        DATETIME                  = read with GetDateTime / (DateTime)dr["X"] (store 'yyyy-MM-dd HH:mm:ss')
-- PKs: the app computes "SELECT Max(ID)+1" itself for almost every table, except
--      CatProduct.CatProductID and OrderProduct.OrderProductID (AddItemToOrder) which must auto-assign.

CREATE TABLE Config (
  ConfigID INTEGER PRIMARY KEY,
  SiteName TEXT NOT NULL DEFAULT '', SiteUrl TEXT NOT NULL DEFAULT '', CompanyName TEXT NOT NULL DEFAULT '',
  Linkman TEXT NOT NULL DEFAULT '', Phone TEXT NOT NULL DEFAULT '', Mobile TEXT NOT NULL DEFAULT '',
  Email TEXT NOT NULL DEFAULT '', Postalcode TEXT NOT NULL DEFAULT '', Address TEXT NOT NULL DEFAULT '',
  SiteLogo TEXT NOT NULL DEFAULT '', SiteTitle TEXT NOT NULL DEFAULT '', MetaDescription TEXT NOT NULL DEFAULT '',
  MetaKeywords TEXT NOT NULL DEFAULT '', Copyright TEXT NOT NULL DEFAULT '',
  SmtpServer TEXT NOT NULL DEFAULT '', SmtpAccount TEXT NOT NULL DEFAULT '', SmtpPassword TEXT NOT NULL DEFAULT '',
  SmtpMailbox TEXT NOT NULL DEFAULT '', SmtpPort TEXT NOT NULL DEFAULT '25',
  SmtpValidate INTEGER NOT NULL DEFAULT 0,
  SmtpCode TEXT NOT NULL DEFAULT '', DateFormat TEXT NOT NULL DEFAULT '',
  MarkUnit INTEGER NOT NULL DEFAULT 1,
  ShopStop INTEGER NOT NULL DEFAULT 1,
  ShopStopWords TEXT NOT NULL DEFAULT '',
  UseCache INTEGER NOT NULL DEFAULT 0, CacheTime INTEGER NOT NULL DEFAULT 0,
  LinkAllowApply INTEGER NOT NULL DEFAULT 1, LinkLogoWidth INTEGER NOT NULL DEFAULT 88, LinkLogoHeight INTEGER NOT NULL DEFAULT 31,
  UploadType TEXT NOT NULL DEFAULT '', MaxFileSize INTEGER NOT NULL DEFAULT 0,
  ProductPageSize INTEGER NOT NULL DEFAULT 20,
  BulletinSizeInIndex INTEGER NOT NULL DEFAULT 5, NewProductSizeInIndex INTEGER NOT NULL DEFAULT 8,
  HotProductSizeInIndex INTEGER NOT NULL DEFAULT 8, CommendProductSizeInIndex INTEGER NOT NULL DEFAULT 8,
  DiscountProductSizeInIndex INTEGER NOT NULL DEFAULT 8,
  [Language] TEXT NOT NULL DEFAULT 'zh-cn',
  TemplateFolder TEXT NOT NULL DEFAULT 'default',
  StatsToolName TEXT NOT NULL DEFAULT '', StatsCode TEXT NOT NULL DEFAULT '', StatsLoginUrl TEXT NOT NULL DEFAULT '',
  DefaultHeadAD TEXT NOT NULL DEFAULT '',
  StorageAlert INTEGER NOT NULL DEFAULT 1,
  AliPaySettings TEXT NOT NULL DEFAULT '0|',
  Settings TEXT NOT NULL DEFAULT '1|||0',
  OrderNumberRule TEXT NOT NULL DEFAULT '{Area}{Time}{Number}|yyMMdd|6',
  html TEXT NOT NULL DEFAULT ''
);

CREATE TABLE Member (
  MemberID INTEGER PRIMARY KEY,
  [Name] TEXT NOT NULL DEFAULT '' COLLATE NOCASE, [Password] TEXT NOT NULL DEFAULT '' COLLATE NOCASE,
  Email TEXT NOT NULL DEFAULT '' COLLATE NOCASE,
  HideEmail INTEGER NOT NULL DEFAULT 0, GroupId TEXT NOT NULL DEFAULT '0', Remarks TEXT NOT NULL DEFAULT '',
  AddDate DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  QQ TEXT NOT NULL DEFAULT '', ICQ TEXT NOT NULL DEFAULT '', MSN TEXT NOT NULL DEFAULT '',
  Question TEXT NOT NULL DEFAULT '', Answer TEXT NOT NULL DEFAULT '', Sex INTEGER NOT NULL DEFAULT 1,
  Birthday DATETIME NOT NULL DEFAULT (datetime('now','localtime')), Realname TEXT NOT NULL DEFAULT '',
  LastLog DATETIME NOT NULL DEFAULT (datetime('now','localtime')), LogTimes INTEGER NOT NULL DEFAULT 0,
  Photo TEXT NOT NULL DEFAULT 'nophoto.gif', Introduction TEXT NOT NULL DEFAULT '',
  AdvancePayment REAL NOT NULL DEFAULT 0, Score INTEGER NOT NULL DEFAULT 0, Status INTEGER NOT NULL DEFAULT 1
);
CREATE TABLE MemberGroup (
  MemberGroupID INTEGER PRIMARY KEY, GroupName TEXT NOT NULL DEFAULT '', Discount TEXT NOT NULL DEFAULT '100'
);
CREATE TABLE Admin (
  AdminID INTEGER PRIMARY KEY, Flag INTEGER NOT NULL DEFAULT 1, Power TEXT NOT NULL DEFAULT '', MemberID INTEGER NOT NULL
);
CREATE TABLE AdvancePayment (
  AdvancePaymentID INTEGER PRIMARY KEY, MemberID INTEGER NOT NULL, AdvancePayment REAL NOT NULL DEFAULT 0,
  Remark TEXT NOT NULL DEFAULT '', WorkPeople TEXT NOT NULL DEFAULT '',
  AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime'))
);

CREATE TABLE Category (
  CategoryID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL DEFAULT '', CustomField TEXT NOT NULL DEFAULT '',
  ParentID INTEGER NOT NULL DEFAULT 0, CanAdd INTEGER NOT NULL DEFAULT 1, ProductNum INTEGER NOT NULL DEFAULT 0,
  ProductPageSize INTEGER NOT NULL DEFAULT 20, InBar INTEGER NOT NULL DEFAULT 0, InNav INTEGER NOT NULL DEFAULT 1,
  PicsAndCSS TEXT NOT NULL DEFAULT '', Logo TEXT NOT NULL DEFAULT '', ProductAd TEXT NOT NULL DEFAULT '',
  HeadAd TEXT NOT NULL DEFAULT '', LastUpdate DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  ParentPath TEXT NOT NULL DEFAULT '0', ChildIDs TEXT NOT NULL DEFAULT '', Depth INTEGER NOT NULL DEFAULT 0,
  Child INTEGER NOT NULL DEFAULT 0, Sort INTEGER NOT NULL DEFAULT 0, IsActive INTEGER NOT NULL DEFAULT 1,
  IsDeleted INTEGER NOT NULL DEFAULT 0,
  IsShow INTEGER NOT NULL DEFAULT 1,                                   -- MeltaRo.Utility variant only
  Url TEXT NOT NULL DEFAULT '', Color TEXT NOT NULL DEFAULT '', ListStyle INTEGER NOT NULL DEFAULT 0,
  CategoryStyle INTEGER NOT NULL DEFAULT 0, CategoryTemplateID INTEGER NOT NULL DEFAULT 0,
  ProductTemplateID INTEGER NOT NULL DEFAULT 0, NewWindow INTEGER NOT NULL DEFAULT 0   -- AddTestCategory only (no caller)
);
CREATE TABLE Product (
  ProductID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL DEFAULT '', ProductNo TEXT NOT NULL DEFAULT '',
  Brand TEXT NOT NULL DEFAULT '', CustomFieldValues TEXT NOT NULL DEFAULT '', ShortDesc TEXT NOT NULL DEFAULT '',
  Unit TEXT NOT NULL DEFAULT '', Weight REAL NOT NULL DEFAULT 0, MarketPrice REAL NOT NULL DEFAULT 0,
  MemberPrice REAL NOT NULL DEFAULT 0, Score INTEGER NOT NULL DEFAULT 0, ThumbnailImg TEXT NOT NULL DEFAULT '',
  ProductImg TEXT NOT NULL DEFAULT '', Description TEXT NOT NULL DEFAULT '', Storage INTEGER NOT NULL DEFAULT 0,
  MiniNum INTEGER NOT NULL DEFAULT -1, IsForSale INTEGER NOT NULL DEFAULT 1, IsCommend INTEGER NOT NULL DEFAULT 0,
  IsHot INTEGER NOT NULL DEFAULT 0, IsSpecialOffer INTEGER NOT NULL DEFAULT 0,
  AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime')), Status INTEGER NOT NULL DEFAULT 1,
  Sort INTEGER NOT NULL DEFAULT 0, IsVirtual INTEGER NOT NULL DEFAULT 0, CanReview INTEGER NOT NULL DEFAULT 1,
  IsDiscount INTEGER NOT NULL DEFAULT 0, RelatedProductIDs TEXT NOT NULL DEFAULT '', RelatedImgs TEXT NOT NULL DEFAULT '',
  Hits INTEGER NOT NULL DEFAULT 0, [Min] INTEGER NOT NULL DEFAULT 1
);
CREATE TABLE CatProduct (
  CatProductID INTEGER PRIMARY KEY AUTOINCREMENT, CategoryID INTEGER NOT NULL, ProductID INTEGER NOT NULL,
  Sort INTEGER NOT NULL DEFAULT 1, AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime'))
);
CREATE TABLE ProductField (
  ProductFieldID INTEGER PRIMARY KEY, FieldName TEXT NOT NULL DEFAULT '', FieldValues TEXT NOT NULL DEFAULT '',
  AddToAdvSearch INTEGER NOT NULL DEFAULT 0, IsMultiple INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE ProductCustomField (
  ProductCustomFieldID INTEGER PRIMARY KEY, ProductID TEXT NOT NULL DEFAULT '', FieldName TEXT NOT NULL DEFAULT '',
  Multiple INTEGER NOT NULL DEFAULT 0, Countable INTEGER NOT NULL DEFAULT 0, ItemNum INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE CustomFieldItem (
  CustomFieldItemID INTEGER PRIMARY KEY, ShopProductID INTEGER NOT NULL DEFAULT 0, ProductID TEXT NOT NULL DEFAULT '',
  FieldID INTEGER NOT NULL DEFAULT 0, ItemName TEXT NOT NULL DEFAULT '', Price REAL NOT NULL DEFAULT 0,
  Selected INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE ShoppingCart (
  RecordID INTEGER PRIMARY KEY, CartID TEXT NOT NULL DEFAULT '', Quantity INTEGER NOT NULL DEFAULT 1,
  ProductID INTEGER NOT NULL, Items TEXT NOT NULL DEFAULT '', AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime'))
);
CREATE TABLE ShoppingCartProductItems (
  ItemID INTEGER PRIMARY KEY, RecordID INTEGER NOT NULL, Quantity INTEGER NOT NULL DEFAULT 1,
  FieldItemID INTEGER NOT NULL, AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime'))
);
CREATE TABLE Favorite (
  FavoriteID INTEGER PRIMARY KEY, MemberID INTEGER NOT NULL, ProductID INTEGER NOT NULL,
  AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime'))
);

CREATE TABLE Orders (
  OrderID INTEGER PRIMARY KEY, MemberID INTEGER NOT NULL DEFAULT 0,
  OrderTime DATETIME NOT NULL DEFAULT (datetime('now','localtime')), ShipTime DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  BuyerName TEXT NOT NULL DEFAULT '', BuyerPhone TEXT NOT NULL DEFAULT '', BuyerEmail TEXT NOT NULL DEFAULT '',
  BuyerAddress TEXT NOT NULL DEFAULT '', BuyerPostalcode TEXT NOT NULL DEFAULT '',
  ReceiverName TEXT NOT NULL DEFAULT '', ReceiverPhone TEXT NOT NULL DEFAULT '', ReceiverEmail TEXT NOT NULL DEFAULT '',
  ReceiverAddress TEXT NOT NULL DEFAULT '', ReceiverPostalcode TEXT NOT NULL DEFAULT '', Remark TEXT NOT NULL DEFAULT '',
  TotalPrice REAL NOT NULL DEFAULT 0, ProductPrice REAL NOT NULL DEFAULT 0, CustomItemPrice REAL NOT NULL DEFAULT 0,
  Discount TEXT NOT NULL DEFAULT '100', ShipPrice REAL NOT NULL DEFAULT 0, AdvancePayment REAL NOT NULL DEFAULT 0,
  PaymentType INTEGER NOT NULL DEFAULT 0, ShippingType INTEGER NOT NULL DEFAULT 0, Score INTEGER NOT NULL DEFAULT 0,
  Weight REAL NOT NULL DEFAULT 0, Quantity INTEGER NOT NULL DEFAULT 0, NeedInvoice INTEGER NOT NULL DEFAULT 0,
  InvoiceHead TEXT NOT NULL DEFAULT '', IsCancelled INTEGER NOT NULL DEFAULT 0, IsConfirmed INTEGER NOT NULL DEFAULT 0,
  PayStatus INTEGER NOT NULL DEFAULT 0, ShippingStatus INTEGER NOT NULL DEFAULT 0, IsFinished INTEGER NOT NULL DEFAULT 0,
  LastModify INTEGER NOT NULL DEFAULT 0, OrderNo TEXT NOT NULL DEFAULT '', ManageHistory TEXT NOT NULL DEFAULT ''
);
CREATE TABLE OrderProduct (
  OrderProductID INTEGER PRIMARY KEY, OrderID INTEGER NOT NULL, ProductID INTEGER NOT NULL, Items TEXT NOT NULL DEFAULT '',
  Quantity INTEGER NOT NULL DEFAULT 1, UnitPrice REAL NOT NULL DEFAULT 0, SubPrice REAL NOT NULL DEFAULT 0,
  ItemsPrice REAL NOT NULL DEFAULT 0, Remark TEXT NOT NULL DEFAULT '', IsConfirmed INTEGER NOT NULL DEFAULT 0,
  IsPayed INTEGER NOT NULL DEFAULT 0, IsShipped INTEGER NOT NULL DEFAULT 0, IsFinished INTEGER NOT NULL DEFAULT 0,
  IsDiscount INTEGER NOT NULL DEFAULT 0, ProductName TEXT NOT NULL DEFAULT ''
);
CREATE TABLE OrderProductItem (
  OrderProductItemID INTEGER PRIMARY KEY, OrderProductID INTEGER NOT NULL, Quantity INTEGER NOT NULL DEFAULT 1,
  FieldItemID INTEGER NOT NULL DEFAULT 0, FieldItemName TEXT NOT NULL DEFAULT '', ItemPrice REAL NOT NULL DEFAULT 0,
  AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime'))
);
CREATE TABLE OrderReview (
  OrderReviewID INTEGER PRIMARY KEY, OrderID INTEGER NOT NULL, Body TEXT NOT NULL DEFAULT '', Reply TEXT NOT NULL DEFAULT '',
  Type INTEGER NOT NULL DEFAULT 0, AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime')), IP TEXT NOT NULL DEFAULT ''
);
CREATE TABLE Review (
  ReviewID INTEGER PRIMARY KEY, ProductID INTEGER NOT NULL DEFAULT 0, UserName TEXT NOT NULL DEFAULT '',
  Email TEXT NOT NULL DEFAULT '', HideEmail INTEGER NOT NULL DEFAULT 0, Body TEXT NOT NULL DEFAULT '',
  Reply TEXT NOT NULL DEFAULT '', AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime')), IP TEXT NOT NULL DEFAULT '',
  MemberID INTEGER NOT NULL DEFAULT 0, Status INTEGER NOT NULL DEFAULT 0, Score INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE Payment (
  PaymentID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL DEFAULT '', InterfaceID INTEGER NOT NULL DEFAULT 1,
  UserID TEXT NOT NULL DEFAULT '', PrivateKey TEXT NOT NULL DEFAULT '', SupportCoins TEXT NOT NULL DEFAULT '',
  Description TEXT NOT NULL DEFAULT '', Sort INTEGER NOT NULL DEFAULT 0, Status INTEGER NOT NULL DEFAULT 1
);
CREATE TABLE Shipping (
  ShippingID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL DEFAULT '', Price TEXT NOT NULL DEFAULT '0',
  Description TEXT NOT NULL DEFAULT ''
);
CREATE TABLE ShippingArea (
  ShippingAreaID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL DEFAULT '', Code TEXT NOT NULL DEFAULT '',
  ParentID INTEGER NOT NULL DEFAULT 0, Description TEXT NOT NULL DEFAULT '', Sort INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE ShippingPrice (
  ShippingPriceID INTEGER PRIMARY KEY, ShippingAreaID INTEGER NOT NULL, ShippingID INTEGER NOT NULL,
  ShippingExpression TEXT NOT NULL DEFAULT ''
);
CREATE TABLE ShippingExpression (
  ShippingExpressionID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL DEFAULT '', Expression TEXT NOT NULL DEFAULT ''
);
CREATE TABLE [Currency] (
  CurrencyID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL DEFAULT '', Code TEXT NOT NULL DEFAULT '',
  Sign TEXT NOT NULL DEFAULT '', Rate REAL NOT NULL DEFAULT 1, IsDefault INTEGER NOT NULL DEFAULT 0
);

CREATE TABLE Link (
  LinkID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL DEFAULT '', Url TEXT NOT NULL DEFAULT '', Remark TEXT NOT NULL DEFAULT '',
  Logo TEXT NOT NULL DEFAULT '', AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime')), Sort INTEGER NOT NULL DEFAULT 0,
  Home INTEGER NOT NULL DEFAULT 0, Passed INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE FiltrateIP ( FiltrateID INTEGER PRIMARY KEY, IP TEXT NOT NULL DEFAULT '' );
CREATE TABLE Email ( EmailID INTEGER PRIMARY KEY, Centent TEXT NOT NULL DEFAULT '' );
CREATE TABLE AD (
  ADID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL DEFAULT '', Content TEXT NOT NULL DEFAULT '',
  ADWidth INTEGER NOT NULL DEFAULT 0, ADHight INTEGER NOT NULL DEFAULT 0, ADTop INTEGER NOT NULL DEFAULT 0,
  ADLeft INTEGER NOT NULL DEFAULT 0, IsOpen INTEGER NOT NULL DEFAULT 0, AdType INTEGER NOT NULL DEFAULT 2
);
CREATE TABLE Poll (
  PollID INTEGER PRIMARY KEY, Title TEXT NOT NULL DEFAULT '', Items TEXT NOT NULL DEFAULT '', Vote TEXT NOT NULL DEFAULT '',
  Multiple INTEGER NOT NULL DEFAULT 0, inIndex INTEGER NOT NULL DEFAULT 1
);
CREATE TABLE Template (
  TemplateID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL DEFAULT '', Folder TEXT NOT NULL DEFAULT '', Sort INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE ArticleCategory (
  ArticleCategoryID INTEGER PRIMARY KEY, CategoryName TEXT NOT NULL DEFAULT '', CategoryType INTEGER NOT NULL DEFAULT 3,
  Url TEXT NOT NULL DEFAULT '', NewWindow INTEGER NOT NULL DEFAULT 0, Meta TEXT NOT NULL DEFAULT '',
  CategoryAD TEXT NOT NULL DEFAULT '', [Number] INTEGER NOT NULL DEFAULT 0, Sort INTEGER NOT NULL DEFAULT 0,
  Status INTEGER NOT NULL DEFAULT 1
);
CREATE TABLE Article (
  ArticleID INTEGER PRIMARY KEY, Title TEXT NOT NULL DEFAULT '', Content TEXT NOT NULL DEFAULT '',
  ArticleCategoryID INTEGER NOT NULL, AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime'))
);
CREATE TABLE CompanyInfoCat (
  CompanyInfoCatID INTEGER PRIMARY KEY, CategoryName TEXT NOT NULL DEFAULT '', Sort INTEGER NOT NULL DEFAULT 1,
  Status INTEGER NOT NULL DEFAULT 1
);
CREATE TABLE CompanyInfo (
  CompanyInfoID INTEGER PRIMARY KEY, InfoTitle TEXT NOT NULL DEFAULT '', InfoContent TEXT NOT NULL DEFAULT '',
  CompanyInfoCatID INTEGER NOT NULL, Sort INTEGER NOT NULL DEFAULT 1, Status INTEGER NOT NULL DEFAULT 1
);
CREATE TABLE News_Category (
  CategoryID INTEGER PRIMARY KEY, CategoryName TEXT NOT NULL DEFAULT '', ParentID INTEGER NOT NULL DEFAULT 0,
  ParentPath TEXT NOT NULL DEFAULT '0', ChildIDs TEXT NOT NULL DEFAULT '', Depth INTEGER NOT NULL DEFAULT 0,
  RootID INTEGER NOT NULL DEFAULT 0, Sort INTEGER NOT NULL DEFAULT 0, Child INTEGER NOT NULL DEFAULT 0,
  Readme TEXT NOT NULL DEFAULT '', IsActive INTEGER NOT NULL DEFAULT 1, ArticleNum INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE News_Article (
  ArticleID INTEGER PRIMARY KEY, Title TEXT NOT NULL DEFAULT '', Content TEXT NOT NULL DEFAULT '',
  RootID INTEGER NOT NULL DEFAULT 0, CategoryID INTEGER NOT NULL DEFAULT 0, CategoryName TEXT NOT NULL DEFAULT '',
  images TEXT NOT NULL DEFAULT '', AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  Writer TEXT NOT NULL DEFAULT '', ArticleFrom TEXT NOT NULL DEFAULT '', Hits INTEGER NOT NULL DEFAULT 0,
  Keys TEXT NOT NULL DEFAULT '', IsHtml INTEGER NOT NULL DEFAULT 1, IsHot INTEGER NOT NULL DEFAULT 0,
  IsTop INTEGER NOT NULL DEFAULT 0, IsShow INTEGER NOT NULL DEFAULT 1, UserName TEXT NOT NULL DEFAULT '',
  IsBest INTEGER NOT NULL DEFAULT 0, IsCreate INTEGER NOT NULL DEFAULT 1, EssayNum INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE SoftDown_Category (
  CategoryID INTEGER PRIMARY KEY, CategoryName TEXT NOT NULL DEFAULT '', ParentID INTEGER NOT NULL DEFAULT 0,
  ParentPath TEXT NOT NULL DEFAULT '0', ChildIDs TEXT NOT NULL DEFAULT '', Depth INTEGER NOT NULL DEFAULT 0,
  RootID INTEGER NOT NULL DEFAULT 0, Sort INTEGER NOT NULL DEFAULT 0, Child INTEGER NOT NULL DEFAULT 0,
  Readme TEXT NOT NULL DEFAULT '', IsActive INTEGER NOT NULL DEFAULT 1, SoftwareNum INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE SoftDown_SoftInfo (
  SoftID INTEGER PRIMARY KEY, SoftName TEXT NOT NULL DEFAULT '', SoftVer TEXT NOT NULL DEFAULT '',
  Content TEXT NOT NULL DEFAULT '', Images TEXT NOT NULL DEFAULT '', SoftViewImg TEXT NOT NULL DEFAULT '',
  SoftFrom TEXT NOT NULL DEFAULT '', LicenceType TEXT NOT NULL DEFAULT '', Lang TEXT NOT NULL DEFAULT '',
  SoftType TEXT NOT NULL DEFAULT '', SoftSize INTEGER NOT NULL DEFAULT 0, System TEXT NOT NULL DEFAULT '',
  Rank INTEGER NOT NULL DEFAULT 0, SoftTime DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  DayHits INTEGER NOT NULL DEFAULT 0, DayDate DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  WeekHits INTEGER NOT NULL DEFAULT 0, WeekDate DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  MonthHits INTEGER NOT NULL DEFAULT 0, MonthDate DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  AllHits INTEGER NOT NULL DEFAULT 0, UserName TEXT NOT NULL DEFAULT '', IsActive INTEGER NOT NULL DEFAULT 1,
  IsCommend INTEGER NOT NULL DEFAULT 0, avgGrade INTEGER NOT NULL DEFAULT 0, EssayNum INTEGER NOT NULL DEFAULT 0,
  IsTop INTEGER NOT NULL DEFAULT 0, RootID INTEGER NOT NULL DEFAULT 0, CategoryID INTEGER NOT NULL DEFAULT 0,
  CategoryName TEXT NOT NULL DEFAULT '', RegURL TEXT NOT NULL DEFAULT '', AuthorEmail TEXT NOT NULL DEFAULT '',
  IsCreate INTEGER NOT NULL DEFAULT 0
);
CREATE TABLE SoftDown_SoftLink (
  LinkID INTEGER PRIMARY KEY, LinkName TEXT NOT NULL DEFAULT '', Address TEXT NOT NULL DEFAULT '',
  Hits INTEGER NOT NULL DEFAULT 0, AddTime DATETIME NOT NULL DEFAULT (datetime('now','localtime')),
  SoftID INTEGER NOT NULL DEFAULT 0, Special INTEGER NOT NULL DEFAULT 1, UserLevel INTEGER NOT NULL DEFAULT 0
);

-- Config row 1 (mandatory; read by ConfigDB.GetConfigDetails(1) on nearly every page)
INSERT INTO Config (ConfigID,SiteName,SiteUrl,CompanyName,Linkman,Phone,Mobile,Email,Postalcode,Address,SiteLogo,SiteTitle,
 MetaDescription,MetaKeywords,Copyright,SmtpServer,SmtpAccount,SmtpPassword,SmtpMailbox,SmtpPort,SmtpValidate,SmtpCode,DateFormat,
 MarkUnit,ShopStop,ShopStopWords,UseCache,CacheTime,LinkAllowApply,LinkLogoWidth,LinkLogoHeight,UploadType,MaxFileSize,ProductPageSize,
 BulletinSizeInIndex,NewProductSizeInIndex,HotProductSizeInIndex,CommendProductSizeInIndex,DiscountProductSizeInIndex,[Language],
 TemplateFolder,StatsToolName,StatsCode,StatsLoginUrl,DefaultHeadAD,StorageAlert,AliPaySettings,Settings,OrderNumberRule,html)
VALUES (1,'My Shop','http://localhost/','My Company','','','','shop@example.com','','','','My Shop',
 '','','Copyright (c) My Shop','','','','shop@example.com','25',0,'','yyyy-MM-dd',
 1,1,'Shop is closed for maintenance',0,0,1,88,31,'gif|jpg|jpeg|png|bmp',512,20,
 5,8,8,8,8,'zh-cn',
 'default','','','','',1,'0|','1|||0','{Area}{Time}{Number}|yyMMdd|6','');

-- first administrator = a Member row + an Admin row (password = MD5-16 of 'admin')
INSERT INTO Member (MemberID,[Name],[Password],Email,HideEmail,GroupId,Remarks,AddDate,QQ,ICQ,MSN,Question,Answer,Sex,Birthday,
 Realname,LastLog,LogTimes,Photo,Introduction,AdvancePayment,Score,Status)
VALUES (1,'admin','7a57a5a743894a0e','admin@example.com',0,'0','','2024-01-01 00:00:00','','','','question','answer',1,
 '1980-01-01 00:00:00','Administrator','2024-01-01 00:00:00',1,'nophoto.gif','',0,0,1);
INSERT INTO Admin (AdminID,Flag,Power,MemberID) VALUES (1,3,
 'OrderManage|OrderNumberRule|OrderReview|ProductField|ProductCategory|ProductManage|ProductAdd|Manager|MemberManage|MemberGroup|AdvancePayment|Currency|Payment|Shipping|ShippingArea|ShippingPrice|Bulletin|HelpCategory|Help|ArticleCategory|Article|SystemConfig|SystemBackup|Template|UploadFile|Cache|Link|AD|Publication|ProductReview|GuestReview|Email|Poll|VisitStat|SaleStat|IP|',1);
-- optional guest account used by the "buy without registering" button (Login.aspx btnBuyNow)
INSERT INTO Member (MemberID,[Name],[Password],Email,GroupId,Realname,Status)
VALUES (2,'anonymous','7d9d00b3d2d8a1e6','anonymous@example.com','0','anonymous',1);

INSERT INTO Template (TemplateID,[Name],Folder,Sort) VALUES (1,'Default','default',1);
INSERT INTO [Currency] (CurrencyID,[Name],Code,Sign,Rate,IsDefault) VALUES (1,'人民币','CNY','￥',1,1);
INSERT INTO Payment (PaymentID,[Name],InterfaceID,UserID,PrivateKey,SupportCoins,Description,Sort,Status)
VALUES (1,'Cash on delivery',1,'','','CNY','Pay when the goods arrive',1,1);
INSERT INTO ShippingArea (ShippingAreaID,[Name],Code,ParentID,Description,Sort) VALUES (1,'China','CN',0,'',1);
INSERT INTO ShippingArea (ShippingAreaID,[Name],Code,ParentID,Description,Sort) VALUES (2,'Beijing','BJ',1,'',2);
INSERT INTO Shipping (ShippingID,[Name],Price,Description) VALUES (1,'Express','10','Flat rate');
INSERT INTO ArticleCategory (ArticleCategoryID,CategoryName,CategoryType,Url,NewWindow,Meta,CategoryAD,[Number],Sort,Status)
VALUES (1,'Bulletin',1,'',0,'','',0,1,1),(2,'Newsletter',2,'',0,'','',0,2,1);
INSERT INTO Email (EmailID,Centent) VALUES
 (1,'Welcome [Name], your password is [Password] ([AddTime])'),(2,'Your new password: [Password]'),
 (3,'Order [OrderNumber]: [Pay] [Order]'),(4,'Low stock: [ProductName] (#[ProductID]) = [Storage]'),(5,'[Review] / [Reply]');
INSERT INTO AD (ADID,[Name],Content,ADWidth,ADHight,ADTop,ADLeft,IsOpen,AdType) VALUES
 (1,'Static AD 1','',0,0,0,0,0,1),(2,'Static AD 2','',0,0,0,0,0,1),(3,'Popup AD','',300,200,100,100,0,1);
