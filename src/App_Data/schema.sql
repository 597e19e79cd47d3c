-- schema.sql: schema and seed rows of the main database of the newspaper publishing system.
-- The SQL Server stand-in runs this script once, when the main database does not exist yet,
-- to create it; it is plain T-SQL that real SQL Server accepts as well.
-- Tables are at the version the code's own SQL uses now (the columns that the upgrade pages
-- admin/Update_*.aspx / update_48.aspx add or rename are already here under their final names),
-- so those upgrade pages have nothing left to do on a database made from this file.
-- Not here: the second database (DBIP: mvc_news, mvc_class, FangBao_*) and the Sheet* tables
-- that the Excel import creates at run time.
-- Conventions: bit and integer columns are NOT NULL DEFAULT (0), because the code unboxes them
-- (Convert.ToBoolean, int.Parse(x.ToString())) and never guards against DBNull; text columns
-- default to N'' so INSERTs that name only some columns leave readable empty strings.

-- ===== A. Site settings and lookups =====

CREATE TABLE [e_setting] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[sitename] nvarchar(100) NULL DEFAULT (N''),
[sitedom] varchar(100) NULL DEFAULT (N''),
[e_type] int NOT NULL DEFAULT (0),
[mwidth] int NOT NULL DEFAULT (0),
[e_style] varchar(30) NULL DEFAULT (N''),
[m_style] varchar(20) NULL DEFAULT (N''),
[logo] varchar(200) NULL DEFAULT (N''),
[logotype] int NOT NULL DEFAULT (0),
[issort] bit NOT NULL DEFAULT (0),
[icp] nvarchar(100) NULL DEFAULT (N''),
[declaration] ntext NULL DEFAULT (N''),
[iscopy] bit NOT NULL DEFAULT (0),
[copytype] int NOT NULL DEFAULT (0),
[isping] bit NOT NULL DEFAULT (0),
[isshen] bit NOT NULL DEFAULT (0),
[ismobile] bit NOT NULL DEFAULT (0),
[isfee] bit NOT NULL DEFAULT (0),
[pwidth] int NOT NULL DEFAULT (0),
[pheight] int NOT NULL DEFAULT (0),
[defaultpage] varchar(50) NULL DEFAULT (N''),
[editor] varchar(50) NULL DEFAULT (N''),
[qualitynum] int NOT NULL DEFAULT (0),
[mulattr] varchar(500) NULL DEFAULT (N'')
);

CREATE TABLE [e_moban] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[typeid] int NOT NULL DEFAULT (0),
[classname] nvarchar(50) NULL DEFAULT (N''),
[classen] varchar(30) NULL DEFAULT (N''),
[classdes] nvarchar(200) NULL DEFAULT (N''),
[sortid] int NOT NULL DEFAULT (0)
);

CREATE TABLE [e_cmsset] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[cmstype] int NOT NULL DEFAULT (0),
[cataurl] varchar(200) NULL DEFAULT (N''),
[cataurl2] varchar(200) NULL DEFAULT (N''),
[posturl] varchar(200) NULL DEFAULT (N'')
);

CREATE TABLE [e_signon] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[signkey] varchar(100) NULL DEFAULT (N''),
[userurl] varchar(200) NULL DEFAULT (N''),
[lasttime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [e_smtp] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[adminid] int NOT NULL DEFAULT (0),
[smtpchen] nvarchar(50) NULL DEFAULT (N''),
[smtpemail] varchar(100) NULL DEFAULT (N''),
[smtpserver] varchar(100) NULL DEFAULT (N''),
[smtppass] varchar(100) NULL DEFAULT (N'')
);

CREATE TABLE [mvc_companyinfo] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[companyname] nvarchar(100) NULL DEFAULT (N''),
[simname] nvarchar(50) NULL DEFAULT (N''),
[address] nvarchar(200) NULL DEFAULT (N''),
[postcode] varchar(20) NULL DEFAULT (N''),
[tel] varchar(50) NULL DEFAULT (N''),
[fax] varchar(50) NULL DEFAULT (N''),
[email] varchar(100) NULL DEFAULT (N'')
);

CREATE TABLE [mvc_seo] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[classid] int NOT NULL DEFAULT (0),
[title] nvarchar(200) NULL DEFAULT (N''),
[keywords] nvarchar(500) NULL DEFAULT (N''),
[description] nvarchar(500) NULL DEFAULT (N'')
);

CREATE TABLE [mvc_key] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[keyword] ntext NULL DEFAULT (N'')
);

CREATE TABLE [e_year] (
[years] int NOT NULL DEFAULT (0)
);

CREATE TABLE [e_allyear] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[cyear] int NOT NULL DEFAULT (0)
);

CREATE TABLE [e_allmonth] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[cyear] int NOT NULL DEFAULT (0),
[cmonth] int NOT NULL DEFAULT (0)
);

-- ===== B. Issues, pages (editions) and articles =====

CREATE TABLE [e_eachqi] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[startdate] nvarchar(50) NULL DEFAULT (N''),
[enddate] nvarchar(50) NULL DEFAULT (N''),
[totalqi] int NOT NULL DEFAULT (0),
[nowyear] int NOT NULL DEFAULT (0),
[nowmonth] int NOT NULL DEFAULT (0),
[nowday] int NOT NULL DEFAULT (0),
[y_qi] int NOT NULL DEFAULT (0),
[issuedate] datetime NULL DEFAULT (getdate()),
[isshow] bit NOT NULL DEFAULT (0),
[qiname] nvarchar(100) NULL DEFAULT (N''),
[qipic] varchar(200) NULL DEFAULT (N''),
[downpic] varchar(200) NULL DEFAULT (N''),
[ispicurl] bit NOT NULL DEFAULT (0),
[downpicurl] varchar(200) NULL DEFAULT (N''),
[downpdf] varchar(200) NULL DEFAULT (N''),
[ispdfurl] bit NOT NULL DEFAULT (0),
[downpdfurl] varchar(200) NULL DEFAULT (N''),
[qilink] varchar(200) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [e_eachedition] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[qiid] int NOT NULL DEFAULT (0),
[pageid] int NOT NULL DEFAULT (0),
[numberid] int NOT NULL DEFAULT (0),
[pagetitle] nvarchar(100) NULL DEFAULT (N''),
[pagepic] varchar(200) NULL DEFAULT (N''),
[pagepdf] varchar(200) NULL DEFAULT (N''),
[zoompic] varchar(200) NULL DEFAULT (N''),
[ismany] int NOT NULL DEFAULT (0),
[isurl] bit NOT NULL DEFAULT (0),
[pdfurl] varchar(200) NULL DEFAULT (N''),
[pagemap] ntext NULL DEFAULT (N''),
[pagepath] varchar(200) NULL DEFAULT (N''),
[prelink] varchar(200) NULL DEFAULT (N''),
[nextlink] varchar(200) NULL DEFAULT (N''),
[pagecontent] ntext NULL DEFAULT (N''),
[author] nvarchar(50) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [e_news] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[infoid] int NOT NULL DEFAULT (0),
[classid] int NOT NULL DEFAULT (0),
[qiid] int NOT NULL DEFAULT (0),
[qiclid] int NOT NULL DEFAULT (0),
[issuedate] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [e_newsban] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[newsid] int NOT NULL DEFAULT (0),
[editionid] int NOT NULL DEFAULT (0)
);

CREATE TABLE [mvc_info] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[jiantitle] nvarchar(200) NULL DEFAULT (N''),
[title] nvarchar(255) NULL DEFAULT (N''),
[subtitle] nvarchar(120) NULL DEFAULT (N''),
[content] ntext NULL DEFAULT (N''),
[waptitle] nvarchar(200) NULL DEFAULT (N''),
[froms] nvarchar(100) NULL DEFAULT (N''),
[fromsurl] varchar(200) NULL DEFAULT (N''),
[author] nvarchar(50) NULL DEFAULT (N''),
[reporter] nvarchar(80) NULL DEFAULT (N''),
[editer] nvarchar(50) NULL DEFAULT (N''),
[auditor] nvarchar(50) NULL DEFAULT (N''),
[keywords] nvarchar(200) NULL DEFAULT (N''),
[hits] int NOT NULL DEFAULT (0),
[referurl] varchar(200) NULL DEFAULT (N''),
[isrefer] bit NOT NULL DEFAULT (0),
[istj] bit NOT NULL DEFAULT (0),
[ispic] bit NOT NULL DEFAULT (0),
[showtype] int NOT NULL DEFAULT (0),
[picsmall] varchar(200) NULL DEFAULT (N''),
[picsmall2] varchar(200) NULL DEFAULT (N''),
[picsmall3] varchar(200) NULL DEFAULT (N''),
[isshow] bit NOT NULL DEFAULT (0),
[tvurl] varchar(200) NULL DEFAULT (N''),
[innewsid] int NOT NULL DEFAULT (0),
[iscms] bit NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate()),
[edittime] datetime NULL DEFAULT (getdate()),
[prelink] varchar(200) NULL DEFAULT (N''),
[nextlink] varchar(200) NULL DEFAULT (N''),
[bak] nvarchar(300) NULL DEFAULT (N''),
[goods] int NOT NULL DEFAULT (0),
[pretitle] nvarchar(160) NULL DEFAULT (N''),
[nexttitle] nvarchar(160) NULL DEFAULT (N''),
[sortid] int NOT NULL DEFAULT (0),
[doccode] varchar(300) NULL DEFAULT (N'')
);

CREATE TABLE [mvc_infopic] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[infoid] int NOT NULL DEFAULT (0),
[picurl] varchar(200) NULL DEFAULT (N''),
[picname] nvarchar(200) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [e_pdf] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[qiid] int NOT NULL DEFAULT (0),
[editionid] int NOT NULL DEFAULT (0),
[pname] nvarchar(100) NULL DEFAULT (N''),
[pcontent] ntext NULL DEFAULT (N''),
[pdfpath] varchar(200) NULL DEFAULT (N''),
[isextract] bit NOT NULL DEFAULT (0),
[textpath] varchar(200) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [e_ping] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[qiid] int NOT NULL DEFAULT (0),
[newsid] int NOT NULL DEFAULT (0),
[editionid] int NOT NULL DEFAULT (0),
[userid] int NOT NULL DEFAULT (0),
[plsign] nvarchar(50) NULL DEFAULT (N''),
[plemail] varchar(100) NULL DEFAULT (N''),
[pltitle] nvarchar(200) NULL DEFAULT (N''),
[pldetail] ntext NULL DEFAULT (N''),
[plip] varchar(50) NULL DEFAULT (N''),
[plfrom] nvarchar(50) NULL DEFAULT (N''),
[plgood] int NOT NULL DEFAULT (0),
[istj] bit NOT NULL DEFAULT (0),
[isshen] bit NOT NULL DEFAULT (0),
[parentid] int NOT NULL DEFAULT (0),
[hits] int NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate()),
[pagename] nvarchar(50) NULL DEFAULT (N''),
[newstitle] nvarchar(250) NULL DEFAULT (N''),
[issuedate] varchar(30) NULL DEFAULT (N''),
[scoreall] int NOT NULL DEFAULT (0)
);

CREATE TABLE [e_pageclass] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[classname] nvarchar(50) NULL DEFAULT (N''),
[classen] varchar(50) NULL DEFAULT (N''),
[classdes] nvarchar(200) NULL DEFAULT (N''),
[parentid] int NOT NULL DEFAULT (0),
[depth] int NOT NULL DEFAULT (0),
[parentpath] varchar(200) NULL DEFAULT (N''),
[sortid] int NOT NULL DEFAULT (0),
[isrefer] bit NOT NULL DEFAULT (0),
[referurl] varchar(200) NULL DEFAULT (N'')
);

CREATE TABLE [e_class] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[classname] nvarchar(50) NULL DEFAULT (N''),
[classen] varchar(50) NULL DEFAULT (N''),
[classdes] nvarchar(200) NULL DEFAULT (N''),
[parentid] int NOT NULL DEFAULT (0),
[depth] int NOT NULL DEFAULT (0),
[parentpath] varchar(200) NULL DEFAULT (N''),
[sortid] int NOT NULL DEFAULT (0),
[isrefer] bit NOT NULL DEFAULT (0),
[referurl] varchar(200) NULL DEFAULT (N'')
);

CREATE TABLE [e_qiclass] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[qiid] int NOT NULL DEFAULT (0),
[classname] nvarchar(50) NULL DEFAULT (N''),
[classen] varchar(50) NULL DEFAULT (N''),
[classdes] nvarchar(200) NULL DEFAULT (N''),
[parentid] int NOT NULL DEFAULT (0),
[depth] int NOT NULL DEFAULT (0),
[parentpath] varchar(200) NULL DEFAULT (N''),
[sortid] int NOT NULL DEFAULT (0),
[isrefer] bit NOT NULL DEFAULT (0),
[referurl] varchar(200) NULL DEFAULT (N'')
);

-- PDF text extraction results: the text pieces (E_pdfconbll.Insert) and page pictures
-- (E_pdfpicbll.Insert) that admin/jquery/pdfprocess takes from an uploaded PDF.
CREATE TABLE [e_pdfcon] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[pdfid] int NOT NULL DEFAULT (0),
[qiid] int NOT NULL DEFAULT (0),
[editionid] int NOT NULL DEFAULT (0),
[title] nvarchar(500) NULL DEFAULT (N''),
[content] ntext NULL DEFAULT (N''),
[state] int NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [e_pdfpic] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[pdfid] int NOT NULL DEFAULT (0),
[picpath] varchar(200) NULL DEFAULT (N''),
[picpath0] varchar(200) NULL DEFAULT (N''),
[state] int NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate())
);

-- Ratings: articles' average ratings (E_sconewsbll.addAverage_news, E_pinfonewsbll.GetNewsFen)
-- and readers' ratings of pages (E_scoeditionbll.Insert).
CREATE TABLE [e_sconews] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[newsid] int NOT NULL DEFAULT (0),
[scores] decimal(18,2) NOT NULL DEFAULT (0),
[nums] int NOT NULL DEFAULT (0),
[edittime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [e_scoedition] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[editionid] int NOT NULL DEFAULT (0),
[newsid] int NOT NULL DEFAULT (0),
[point] int NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate())
);

-- ===== C. Administration =====

CREATE TABLE [mvc_admin] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[adminuser] varchar(50) NULL DEFAULT (N''),
[adminname] nvarchar(50) NULL DEFAULT (N''),
[adminpass] varchar(50) NULL DEFAULT (N''),
[jbid] int NOT NULL DEFAULT (0),
[inputdate] datetime NULL DEFAULT (getdate()),
[editdate] datetime NULL DEFAULT (getdate()),
[lasttime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [mvc_adminjb] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[jbname] nvarchar(50) NULL DEFAULT (N''),
[haosee] bit NOT NULL DEFAULT (0),
[haoadd] bit NOT NULL DEFAULT (0),
[haoedit] bit NOT NULL DEFAULT (0),
[haomove] bit NOT NULL DEFAULT (0),
[haodel] bit NOT NULL DEFAULT (0),
[adminsee] bit NOT NULL DEFAULT (0),
[adminadd] bit NOT NULL DEFAULT (0),
[adminedit] bit NOT NULL DEFAULT (0),
[admindel] bit NOT NULL DEFAULT (0),
[ismanage] bit NOT NULL DEFAULT (0),
[menus] varchar(4000) NULL DEFAULT (N''),
[issafe] bit NOT NULL DEFAULT (0),
[islogsee] bit NOT NULL DEFAULT (0),
[islogdel] bit NOT NULL DEFAULT (0)
);

-- id is supplied by the code (Mvc_adminmenu.Maxid()+1), so it is not an identity.
CREATE TABLE [mvc_adminmenu] (
[id] int NOT NULL PRIMARY KEY,
[classname] nvarchar(50) NULL DEFAULT (N''),
[classen] varchar(50) NULL DEFAULT (N''),
[classdes] nvarchar(200) NULL DEFAULT (N''),
[parentid] int NOT NULL DEFAULT (0),
[depth] int NOT NULL DEFAULT (0),
[parentpath] varchar(200) NULL DEFAULT (N''),
[sortid] int NOT NULL DEFAULT (0),
[isrefer] bit NOT NULL DEFAULT (0),
[referurl] varchar(200) NULL DEFAULT (N'')
);

CREATE TABLE [mvc_log] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[logtype] tinyint NOT NULL DEFAULT (0),
[logjb] tinyint NOT NULL DEFAULT (0),
[username] varchar(50) NULL DEFAULT (N''),
[cururl] varchar(150) NULL DEFAULT (N''),
[fromurl] varchar(150) NULL DEFAULT (N''),
[logcon] ntext NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate()),
[logip] varchar(30) NULL DEFAULT (N'')
);

CREATE TABLE [mvc_excel] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[excelname] nvarchar(120) NULL DEFAULT (N''),
[excelfile] varchar(80) NULL DEFAULT (N''),
[tablename] varchar(50) NULL DEFAULT (N''),
[isdata] tinyint NOT NULL DEFAULT (0),
[isimport] tinyint NOT NULL DEFAULT (0),
[filedir] varchar(50) NULL DEFAULT (N''),
[exceltype] tinyint NOT NULL DEFAULT (0),
[exceleg] tinyint NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate()),
[typeid] int NOT NULL DEFAULT (0)
);

CREATE TABLE [mvc_exceltype] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[typename] nvarchar(50) NULL DEFAULT (N'')
);

-- IP list and request logs behind IpCachebll (StartIP / IpCachelistSet), IpLogbll and
-- IpLogMorebll in MvcApplication.
CREATE TABLE [mvc_ip] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[ip] varchar(50) NULL DEFAULT (N''),
[bak] nvarchar(200) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [mvc_iplog] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[ip] varchar(50) NULL DEFAULT (N''),
[url] varchar(500) NULL DEFAULT (N''),
[useragent] varchar(500) NULL DEFAULT (N''),
[referurl] varchar(500) NULL DEFAULT (N''),
[ipagent] varchar(200) NULL DEFAULT (N''),
[ipaddr] varchar(50) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

-- ===== D. Members, subscriptions, orders =====

CREATE TABLE [mvc_user] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[user_en] varchar(50) NULL DEFAULT (N''),
[user_pwd] varchar(50) NULL DEFAULT (N''),
[user_que] nvarchar(100) NULL DEFAULT (N''),
[user_ans] nvarchar(100) NULL DEFAULT (N''),
[user_type] int NOT NULL DEFAULT (0),
[user_state] int NOT NULL DEFAULT (0),
[jbid] int NOT NULL DEFAULT (0),
[lasttime] datetime NULL DEFAULT (getdate()),
[lastip] varchar(50) NULL DEFAULT (N''),
[logins] int NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [mvc_userjb] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[jbname] nvarchar(50) NULL DEFAULT (N''),
[haoadd] bit NOT NULL DEFAULT (0),
[haoedit] bit NOT NULL DEFAULT (0),
[haodel] bit NOT NULL DEFAULT (0),
[haomove] bit NOT NULL DEFAULT (0),
[haofp] bit NOT NULL DEFAULT (0),
[ismanage] bit NOT NULL DEFAULT (0),
[delmanage] bit NOT NULL DEFAULT (0)
);

CREATE TABLE [mvc_userreg] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[userid] int NOT NULL DEFAULT (0),
[userclass] int NOT NULL DEFAULT (0),
[usernick] nvarchar(50) NULL DEFAULT (N''),
[realname] nvarchar(50) NULL DEFAULT (N''),
[hits] int NOT NULL DEFAULT (0),
[contact] nvarchar(50) NULL DEFAULT (N''),
[email] varchar(50) NULL DEFAULT (N''),
[tel] varchar(50) NULL DEFAULT (N''),
[fax] varchar(50) NULL DEFAULT (N''),
[mobile] varchar(50) NULL DEFAULT (N''),
[address] nvarchar(200) NULL DEFAULT (N''),
[postcode] varchar(20) NULL DEFAULT (N''),
[userqq] varchar(50) NULL DEFAULT (N''),
[userweb] varchar(200) NULL DEFAULT (N''),
[userlogo] varchar(200) NULL DEFAULT (N''),
[usersfz] varchar(50) NULL DEFAULT (N''),
[cityid] int NOT NULL DEFAULT (0),
[cityname] nvarchar(100) NULL DEFAULT (N''),
[citypath] varchar(200) NULL DEFAULT (N''),
[birthday] datetime NULL,
[sex] tinyint NOT NULL DEFAULT (0),
[hangye] tinyint NOT NULL DEFAULT (0),
[zhiwu] nvarchar(50) NULL DEFAULT (N''),
[xueli] nvarchar(50) NULL DEFAULT (N''),
[packageid] varchar(120) NULL DEFAULT (N''),
[starttime] varchar(500) NULL DEFAULT (N''),
[endtime] varchar(500) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [mvc_userweixin] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[userid] int NOT NULL DEFAULT (0),
[openid] varchar(50) NULL DEFAULT (N''),
[nickname] nvarchar(50) NULL DEFAULT (N''),
[sex] tinyint NOT NULL DEFAULT (0),
[city] varchar(50) NULL DEFAULT (N''),
[province] varchar(50) NULL DEFAULT (N''),
[country] varchar(50) NULL DEFAULT (N''),
[headimgurl] varchar(200) NULL DEFAULT (N''),
[privilege] varchar(300) NULL DEFAULT (N''),
[unionid] varchar(50) NULL DEFAULT (N'')
);

CREATE TABLE [e_package] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[pname] nvarchar(100) NULL DEFAULT (N''),
[pfee] decimal(18,2) NOT NULL DEFAULT (0),
[pdes] nvarchar(500) NULL DEFAULT (N''),
[daypre] int NOT NULL DEFAULT (0),
[daypredes] nvarchar(100) NULL DEFAULT (N''),
[daynext] int NOT NULL DEFAULT (0),
[daynextdes] nvarchar(100) NULL DEFAULT (N''),
[pfixed] varchar(50) NULL DEFAULT (N''),
[sortid] int NOT NULL DEFAULT (0)
);

CREATE TABLE [e_order] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[ordernum] varchar(50) NULL DEFAULT (N''),
[userid] int NOT NULL DEFAULT (0),
[packageid] int NOT NULL DEFAULT (0),
[ptype] int NOT NULL DEFAULT (0),
[isfapiao] int NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate()),
[paytime] datetime NULL,
[status] tinyint NOT NULL DEFAULT (0),
[zonger] decimal(18,2) NOT NULL DEFAULT (0),
[payway] tinyint NOT NULL DEFAULT (0)
);

CREATE TABLE [e_card] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[cardnum] varchar(50) NULL DEFAULT (N''),
[cardfee] decimal(18,2) NOT NULL DEFAULT (0),
[orderid] int NOT NULL DEFAULT (0)
);

CREATE TABLE [e_fapiao] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[userid] int NOT NULL DEFAULT (0),
[orderid] int NOT NULL DEFAULT (0),
[companyname] nvarchar(100) NULL DEFAULT (N''),
[shuihao] varchar(32) NULL DEFAULT (N''),
[contact] nvarchar(50) NULL DEFAULT (N''),
[address] nvarchar(120) NULL DEFAULT (N''),
[mobile] varchar(50) NULL DEFAULT (N''),
[remark] nvarchar(500) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

-- ===== E. Content, ads, mail, messages =====

CREATE TABLE [mvc_corp] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[classname] nvarchar(50) NULL DEFAULT (N''),
[classen] varchar(50) NULL DEFAULT (N''),
[classkey] nvarchar(200) NULL DEFAULT (N''),
[classdes] nvarchar(500) NULL DEFAULT (N''),
[content] ntext NULL DEFAULT (N''),
[parentid] int NOT NULL DEFAULT (0),
[depth] int NOT NULL DEFAULT (0),
[parentpath] varchar(200) NULL DEFAULT (N''),
[sortid] int NOT NULL DEFAULT (0),
[isrefer] bit NOT NULL DEFAULT (0),
[referurl] varchar(200) NULL DEFAULT (N''),
[map1] varchar(200) NULL DEFAULT (N''),
[map2] varchar(200) NULL DEFAULT (N'')
);

CREATE TABLE [mvc_corppic] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[corpid] int NOT NULL DEFAULT (0),
[picurl] varchar(200) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [mvc_ad] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[typeid] int NOT NULL DEFAULT (0),
[adtitle] nvarchar(100) NULL DEFAULT (N''),
[adlink] varchar(200) NULL DEFAULT (N''),
[adfile] varchar(200) NULL DEFAULT (N''),
[adwidth] int NOT NULL DEFAULT (0),
[adheight] int NOT NULL DEFAULT (0),
[addes] nvarchar(200) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate()),
[hits] int NOT NULL DEFAULT (0)
);

CREATE TABLE [mvc_adtype] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[classname] nvarchar(50) NULL DEFAULT (N''),
[classen] varchar(50) NULL DEFAULT (N''),
[classdes] nvarchar(200) NULL DEFAULT (N''),
[adwidth] int NOT NULL DEFAULT (0),
[adheight] int NOT NULL DEFAULT (0),
[sortid] int NOT NULL DEFAULT (0)
);

-- Friend links; E_linkbll.Updatehits counts their clicks.
CREATE TABLE [e_link] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[linkname] nvarchar(100) NULL DEFAULT (N''),
[linkurl] varchar(200) NULL DEFAULT (N''),
[linkpic] varchar(200) NULL DEFAULT (N''),
[hits] int NOT NULL DEFAULT (0),
[sortid] int NOT NULL DEFAULT (0)
);

-- areaid is supplied by the code (Mvc_area.Maxareaid()+1), so it is not an identity.
CREATE TABLE [mvc_area] (
[areaid] int NOT NULL PRIMARY KEY,
[cnname] nvarchar(50) NULL DEFAULT (N''),
[pinyin] varchar(50) NULL DEFAULT (N''),
[parentid] int NOT NULL DEFAULT (0),
[depth] int NOT NULL DEFAULT (0),
[parentpath] varchar(200) NULL DEFAULT (N''),
[sortid] int NOT NULL DEFAULT (0)
);

CREATE TABLE [mvc_city] (
[areaid] int NOT NULL PRIMARY KEY,
[cnname] nvarchar(50) NULL DEFAULT (N''),
[pinyin] varchar(50) NULL DEFAULT (N''),
[parentid] int NOT NULL DEFAULT (0),
[depth] int NOT NULL DEFAULT (0),
[parentpath] varchar(200) NULL DEFAULT (N''),
[sortid] int NOT NULL DEFAULT (0)
);

CREATE TABLE [e_reader] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[chenname] nvarchar(50) NULL DEFAULT (N''),
[email] varchar(100) NULL DEFAULT (N''),
[issend] bit NOT NULL DEFAULT (0),
[isvalid] bit NOT NULL DEFAULT (0),
[isding] bit NOT NULL DEFAULT (0),
[isdui] bit NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [e_body] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[adminid] int NOT NULL DEFAULT (0),
[fromemail] varchar(100) NULL DEFAULT (N''),
[fromchen] nvarchar(50) NULL DEFAULT (N''),
[fromkey] varchar(100) NULL DEFAULT (N''),
[toemail] ntext NULL DEFAULT (N''),
[title] nvarchar(200) NULL DEFAULT (N''),
[bodystr] ntext NULL DEFAULT (N''),
[addfile] varchar(200) NULL DEFAULT (N''),
[bodycode] varchar(20) NULL DEFAULT (N''),
[htmltype] int NOT NULL DEFAULT (0),
[issend] bit NOT NULL DEFAULT (0),
[istxt] bit NOT NULL DEFAULT (0),
[emailnum] int NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [e_article] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[title] nvarchar(200) NULL DEFAULT (N''),
[content] ntext NULL DEFAULT (N''),
[fordoc] varchar(200) NULL DEFAULT (N''),
[contact] nvarchar(50) NULL DEFAULT (N''),
[tel] varchar(50) NULL DEFAULT (N''),
[email] varchar(100) NULL DEFAULT (N''),
[isread] bit NOT NULL DEFAULT (0),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [mvc_msg] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[contact] nvarchar(50) NULL DEFAULT (N''),
[email] varchar(100) NULL DEFAULT (N''),
[cityname] nvarchar(50) NULL DEFAULT (N''),
[company] nvarchar(100) NULL DEFAULT (N''),
[companyurl] varchar(200) NULL DEFAULT (N''),
[fromtxt] nvarchar(50) NULL DEFAULT (N''),
[tel] varchar(50) NULL DEFAULT (N''),
[des] ntext NULL DEFAULT (N''),
[userip] varchar(50) NULL DEFAULT (N''),
[isreply] bit NOT NULL DEFAULT (0),
[isshow] bit NOT NULL DEFAULT (0),
[sessionid] varchar(100) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

CREATE TABLE [mvc_msgreply] (
[id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
[msgid] int NOT NULL DEFAULT (0),
[reply] nvarchar(3000) NULL DEFAULT (N''),
[addtime] datetime NULL DEFAULT (getdate())
);

-- ===== Seed rows =====

-- The single settings row (id 1). mulattr is the "key:value" list, comma separated, that
-- admin/SiteSetting.aspx.cs writes and parses; every switch is off. defaultpage '' lets the
-- application fall back to its default route (Main).
INSERT INTO [e_setting] ([sitename],[sitedom],[e_type],[mwidth],[e_style],[m_style],[logo],[logotype],[issort],[icp],[declaration],[iscopy],[copytype],[isping],[isshen],[ismobile],[isfee],[pwidth],[pheight],[defaultpage],[editor],[qualitynum],[mulattr]) VALUES (N'数字报', N'127.0.0.1:8080', 0, 640, N'default', N'mobile', N'', 0, 0, N'', N'', 0, 0, 1, 0, 0, 0, 1000, 1400, N'', N'tinymce', 90, N'ispage:0,ismaster:0,isintime:0,iscms:0,isuserlogin:0,isuserstyle:0,isCC:0,isNoAgent:0,isAllowIP:0,isdatesort:0,isInserrpic:0,iskey:0,isgray:0,ispassdate:0');

-- The front-end template of each site type the settings page offers (0 newspaper, 1 magazine,
-- 8 multi-title portal), all on the default views; MvcApplication.AddEngine makes one view
-- engine per classen of the current e_type.
INSERT INTO [e_moban] ([typeid],[classname],[classen],[classdes],[sortid]) VALUES (0, N'默认模板', N'default', N'默认', 1);
INSERT INTO [e_moban] ([typeid],[classname],[classen],[classdes],[sortid]) VALUES (1, N'默认模板', N'default', N'默认', 1);
INSERT INTO [e_moban] ([typeid],[classname],[classen],[classdes],[sortid]) VALUES (8, N'默认模板', N'default', N'默认', 1);

-- SEO rows: classid 1 = home page (Mvc_seobll.Homeseo), 2 = inner pages (Mvc_seobll.Pageseo);
-- admin/Seomanage.aspx.cs names only these two.
INSERT INTO [mvc_seo] ([classid],[title],[keywords],[description]) VALUES (1, N'数字报', N'数字报', N'数字报');
INSERT INTO [mvc_seo] ([classid],[title],[keywords],[description]) VALUES (2, N'数字报', N'数字报', N'数字报');

-- Single rows that the admin pages only read and update.
INSERT INTO [mvc_companyinfo] ([companyname],[simname],[address],[postcode],[tel],[fax],[email]) VALUES (N'数字报', N'数字报', N'', N'', N'', N'', N'');
INSERT INTO [e_cmsset] ([cmstype],[cataurl],[cataurl2],[posturl]) VALUES (0, N'', N'', N'');
INSERT INTO [mvc_key] ([keyword]) VALUES (N'');

-- The mail server the site sends through: the mail stand-in on this machine (see README); the
-- guestbook mails each message to smtpemail. It is the seeded manager's (id 1), so 邮件服务器
-- (Dingyuesetup) shows and changes it.
INSERT INTO [e_smtp] ([adminid],[smtpchen],[smtpemail],[smtpserver],[smtppass]) VALUES (1, N'网站', N'webmaster@localhost', N'127.0.0.1', N'');

-- Member levels: registration (AccountController) and admin/Useradd use level id 2 by default,
-- so two rows are made so that id 2 exists.
INSERT INTO [mvc_userjb] ([jbname],[haoadd],[haoedit],[haodel],[haomove],[haofp],[ismanage],[delmanage]) VALUES (N'普通会员', 0, 0, 0, 0, 0, 0, 0);
INSERT INTO [mvc_userjb] ([jbname],[haoadd],[haoedit],[haodel],[haomove],[haofp],[ismanage],[delmanage]) VALUES (N'注册会员', 0, 0, 0, 0, 0, 0, 0);

-- Admin role 1 with every right; menus is the comma list of mvc_adminmenu ids the role sees
-- (the format admin/Adminjbmanage.aspx.cs writes: ids joined by ',' with no spaces).
INSERT INTO [mvc_adminjb] ([jbname],[haosee],[haoadd],[haoedit],[haomove],[haodel],[adminsee],[adminadd],[adminedit],[admindel],[ismanage],[issafe],[islogsee],[islogdel],[menus]) VALUES (N'超级管理员', 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, N'1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,32,33,34,35,36,37,38,39,40,41,42,43,44,45,46,47,48,49,50,51,52,53,54,55,56,57,58,59,60,61');

-- The admin account: user admin, initial password 123456 (adminpass is its stored hash).
INSERT INTO [mvc_admin] ([adminuser],[adminname],[adminpass],[jbid],[inputdate],[editdate],[lasttime]) VALUES (N'admin', N'管理员', N'14e1b600b1fd579f47433b88e8d85291', 1, getdate(), getdate(), getdate());

-- Back-office menu: top-level groups (parentid 0, depth 1, parentpath '0') and one entry per
-- management page (depth 2, parentpath '0,<parent id>'); referurl is the page address relative
-- to the admin folder and isrefer 1 marks an entry that links to it.
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (1, N'期刊版面', N'issue', N'期刊版面', 0, 1, N'0', 1, 0, N'');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (2, N'稿件管理', N'article', N'稿件管理', 0, 1, N'0', 2, 0, N'');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (3, N'读者订阅', N'reader', N'读者订阅', 0, 1, N'0', 3, 0, N'');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (4, N'评论留言', N'comment', N'评论留言', 0, 1, N'0', 4, 0, N'');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (5, N'广告关于', N'about', N'广告关于', 0, 1, N'0', 5, 0, N'');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (6, N'网站设置', N'setting', N'网站设置', 0, 1, N'0', 6, 0, N'');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (7, N'系统管理', N'system', N'系统管理', 0, 1, N'0', 7, 0, N'');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (8, N'添加期刊', N'Termadd', N'添加期刊', 1, 2, N'0,1', 1, 1, N'Termadd.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (9, N'期刊管理', N'Termmanage', N'期刊管理', 1, 2, N'0,1', 2, 1, N'Termmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (10, N'添加版面', N'Editionadd', N'添加版面', 1, 2, N'0,1', 3, 1, N'Editionadd.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (11, N'版面管理', N'Editionmanage', N'版面管理', 1, 2, N'0,1', 4, 1, N'Editionmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (12, N'版面分类', N'Pageclassmanage', N'版面分类', 1, 2, N'0,1', 5, 1, N'Pageclassmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (13, N'上传PDF', N'Pdfadd', N'上传PDF', 1, 2, N'0,1', 6, 1, N'Pdfadd.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (14, N'PDF管理', N'Pdfmanage', N'PDF管理', 1, 2, N'0,1', 7, 1, N'Pdfmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (15, N'年份管理', N'Yearmanage', N'年份管理', 1, 2, N'0,1', 8, 1, N'Yearmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (16, N'稿件管理', N'Newsmanage', N'稿件管理', 2, 2, N'0,2', 1, 1, N'Newsmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (17, N'稿件分类', N'Classmanage', N'稿件分类', 2, 2, N'0,2', 2, 1, N'Classmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (18, N'关键字替换', N'Keyword', N'关键字替换', 2, 2, N'0,2', 3, 1, N'Keyword.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (19, N'Excel数据导入', N'Excelmanage', N'Excel数据导入', 2, 2, N'0,2', 4, 1, N'Excelmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (20, N'期刊导出', N'Excelexport', N'期刊导出', 2, 2, N'0,2', 5, 1, N'Excelexport.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (21, N'CMS同步设置', N'CmsSetup', N'CMS同步设置', 2, 2, N'0,2', 6, 1, N'CmsSetup.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (22, N'会员管理', N'Usermanage', N'会员管理', 3, 2, N'0,3', 1, 1, N'Usermanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (23, N'添加会员', N'Useradd', N'添加会员', 3, 2, N'0,3', 2, 1, N'Useradd.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (24, N'会员级别', N'Userjbmanage', N'会员级别', 3, 2, N'0,3', 3, 1, N'Userjbmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (25, N'套餐管理', N'Packagemanage', N'套餐管理', 3, 2, N'0,3', 4, 1, N'Packagemanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (26, N'添加套餐', N'Packageadd', N'添加套餐', 3, 2, N'0,3', 5, 1, N'Packageadd.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (27, N'订单管理', N'Ordermanage', N'订单管理', 3, 2, N'0,3', 6, 1, N'Ordermanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (28, N'充值卡管理', N'Cardmanage', N'充值卡管理', 3, 2, N'0,3', 7, 1, N'Cardmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (29, N'生成充值卡', N'CardMake', N'生成充值卡', 3, 2, N'0,3', 8, 1, N'CardMake.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (30, N'订阅读者', N'Dingyuemanage', N'订阅读者', 3, 2, N'0,3', 9, 1, N'Dingyuemanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (31, N'邮件列表', N'Dingyueemailmanage', N'邮件列表', 3, 2, N'0,3', 10, 1, N'Dingyueemailmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (32, N'撰写邮件', N'Dingyueemail', N'撰写邮件', 3, 2, N'0,3', 11, 1, N'Dingyueemail.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (33, N'邮件服务器', N'Dingyuesetup', N'邮件服务器', 3, 2, N'0,3', 12, 1, N'Dingyuesetup.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (34, N'地区管理', N'Citymanage', N'地区管理', 3, 2, N'0,3', 13, 1, N'Citymanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (35, N'本地区域', N'LocalAreamanage', N'本地区域', 3, 2, N'0,3', 14, 1, N'LocalAreamanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (36, N'评论管理', N'Commentmanage', N'评论管理', 4, 2, N'0,4', 1, 1, N'Commentmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (37, N'留言管理', N'Msgmanage', N'留言管理', 4, 2, N'0,4', 2, 1, N'Msgmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (38, N'投稿管理', N'Tougaomanage', N'投稿管理', 4, 2, N'0,4', 3, 1, N'Tougaomanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (39, N'广告管理', N'ADmanage', N'广告管理', 5, 2, N'0,5', 1, 1, N'ADmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (40, N'添加广告', N'ADadd', N'添加广告', 5, 2, N'0,5', 2, 1, N'ADadd.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (41, N'广告位管理', N'Adtypemanage', N'广告位管理', 5, 2, N'0,5', 3, 1, N'Adtypemanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (42, N'添加广告位', N'Adtypeadd', N'添加广告位', 5, 2, N'0,5', 4, 1, N'Adtypeadd.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (43, N'关于栏目', N'Corpmanage', N'关于栏目', 5, 2, N'0,5', 5, 1, N'Corpmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (44, N'添加栏目', N'corpadd', N'添加栏目', 5, 2, N'0,5', 6, 1, N'corpadd.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (45, N'公司信息', N'companyinfo', N'公司信息', 5, 2, N'0,5', 7, 1, N'companyinfo.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (46, N'网站设置', N'SiteSetting', N'网站设置', 6, 2, N'0,6', 1, 1, N'SiteSetting.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (47, N'SEO设置', N'Seomanage', N'SEO设置', 6, 2, N'0,6', 2, 1, N'Seomanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (48, N'模板管理', N'Mobanmanage', N'模板管理', 6, 2, N'0,6', 3, 1, N'Mobanmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (49, N'添加模板', N'Mobanadd', N'添加模板', 6, 2, N'0,6', 4, 1, N'Mobanadd.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (50, N'单点登录', N'SSO', N'单点登录', 6, 2, N'0,6', 5, 1, N'SSO.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (51, N'重启应用', N'ResetApp', N'重启应用', 6, 2, N'0,6', 6, 1, N'ResetApp.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (52, N'管理员', N'Adminmanage', N'管理员', 7, 2, N'0,7', 1, 1, N'Adminmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (53, N'管理角色', N'Adminjbmanage', N'管理角色', 7, 2, N'0,7', 2, 1, N'Adminjbmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (54, N'后台菜单', N'Adminmenumanage', N'后台菜单', 7, 2, N'0,7', 3, 1, N'Adminmenumanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (55, N'添加菜单', N'Adminmenuadd', N'添加菜单', 7, 2, N'0,7', 4, 1, N'Adminmenuadd.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (56, N'修改密码', N'Adminpass', N'修改密码', 7, 2, N'0,7', 5, 1, N'Adminpass.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (57, N'操作日志', N'Logmanage', N'操作日志', 7, 2, N'0,7', 6, 1, N'Logmanage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (58, N'数据备份', N'databak', N'数据备份', 7, 2, N'0,7', 7, 1, N'databak.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (59, N'图片优化', N'Webimage', N'图片优化', 7, 2, N'0,7', 8, 1, N'Webimage.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (60, N'清理无用图片', N'delnousepic', N'清理无用图片', 7, 2, N'0,7', 9, 1, N'delnousepic.aspx');
INSERT INTO [mvc_adminmenu] ([id],[classname],[classen],[classdes],[parentid],[depth],[parentpath],[sortid],[isrefer],[referurl]) VALUES (61, N'添加稿件', N'Newsadd', N'添加稿件', 2, 2, N'0,2', 0, 1, N'Newsadd.aspx');
