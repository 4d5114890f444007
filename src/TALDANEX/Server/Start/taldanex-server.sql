-- TALDANEX 服务器数据库：元数据、服务器直接使用的表和几行初始数据（SQLite）
-- 系统 '1' 是默认系统；各系统的数据都在服务器设置文件指定的同一个数据库文件中。

-- 各系统的连接数据（ObjectID 即 SystemID）
create table TALDANEX_DBSOURCE (OBJECTID text primary key, USERNAME text, USERPWD text, ISDEFAULT integer);
insert into TALDANEX_DBSOURCE values ('1', 'gisuser', '', 1);

-- 元数据类：CLASSTYPE / SIMPLETYPE 为枚举成员名
create table TALDANEX_METACLASS (OBJECTID text primary key, SYSID text, NAME text, TABLENAME text, CLASSTYPE text, SIMPLETYPE text);
-- 类定义：ATTRTYPE / REFCLASSTYPE 为枚举成员名，XSSX 为显示顺序
create table TALDANEX_CLASSDEF (CLASSID text, XSSX integer, ATTRNAME text, COLUMNNAME text, ATTRTYPE text, REFCLASSTYPE text, REFCLASSID text, ISCUSTOM integer);

-- 二进制字段所引用的简单类
insert into TALDANEX_METACLASS values ('GEOMETRY', '1', '几何', null, 'ImageFile', 'Geometry');
insert into TALDANEX_METACLASS values ('STYLE', '1', '样式', null, 'ImageFile', 'Style');
insert into TALDANEX_METACLASS values ('CONDITION', '1', '条件', null, 'ImageFile', 'Condition');
insert into TALDANEX_METACLASS values ('SYMBOLDATA', '1', '符号数据', null, 'ImageFile', 'Symbol');
insert into TALDANEX_METACLASS values ('ENUM', '1', '枚举', null, 'ctEnum', 'None');

-- 地图：图册、图、光栅层、矢量层、层项、标签、成图规则组
create table sjzz_tc00 (TCID text primary key, MC text, OWNERID text);
create table sjzz_t00 (TID text primary key, TCID text, MC text, XLOW real, YLOW real, XHIGH real, YHIGH real, BLC real, GUID text, ZBDLX integer, GROOM blob);
create table sjzz_gs00 (GSCID text primary key, MC text, SJLX integer, GUID text, KDW integer, KSJ integer);
create table sjzz_gx00 (TID text, GSCID text);
create table sjzz_gs01 (GSCXID text primary key, GSCID text, MC text, HS integer, LS integer, ZK integer, ZG integer, KK integer, KG integer, ZXBLC real, ZDBLC real, KDW integer);
create table sjzz_sl00 (SLCID text primary key, SLCMC text, KDW integer, KSJ integer, TSID text);
create table sjzz_gx01 (TID text, SLCID text);
create table sjzz_sl01 (SLCXID text primary key, SLCID text, MC text, TSID text, ZXBLC real, ZDBLC real, KSJ integer, ASBLXS integer, KDW integer, TZLID text, TJ blob, CTGZZID text, ENTRYLABELID text, TOOLTIPID text);
create table sjzz_bq00 (BQID text primary key, BDS text, KSJ integer, ASBLXS integer, ZXBLC real, ZDBLC real, STATICLABEL blob);
create table sjzz_ctgz00 (CTGZZID text primary key, TJ blob, YS blob, GLYS blob);

insert into TALDANEX_METACLASS values ('MC_MAPC', '1', '图册', 'sjzz_tc00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_MAPC', 1, 'OBJECTID', 'TCID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_MAPC', 2, 'NAME', 'MC', 'String', 'Normal', null, 1);
insert into TALDANEX_METACLASS values ('MC_MAP', '1', '图', 'sjzz_t00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_MAP', 1, 'OBJECTID', 'TID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_MAP', 2, 'NAME', 'MC', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_MAP', 3, 'XLOW', 'XLOW', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_MAP', 4, 'YLOW', 'YLOW', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_MAP', 5, 'XHIGH', 'XHIGH', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_MAP', 6, 'YHIGH', 'YHIGH', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_MAP', 7, 'SCALE', 'BLC', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_MAP', 8, 'COORDINATESYSID', 'GUID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_MAP', 9, 'COORDINATESYSTYPE', 'ZBDLX', 'atInteger', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_MAP', 10, 'GROOM', 'GROOM', 'atBlob', 'Association', 'GEOMETRY', 0);
insert into TALDANEX_METACLASS values ('MC_RSHEET', '1', '光栅层', 'sjzz_gs00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_RSHEET', 1, 'OBJECTID', 'GSCID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RSHEET', 2, 'NAME', 'MC', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RSHEET', 3, 'DATATYPE', 'SJLX', 'atInteger', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RSHEET', 4, 'COORDINATESYSID', 'GUID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RSHEET', 5, 'LOCATABLE', 'KDW', 'atBoolean', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RSHEET', 6, 'VISIBLE', 'KSJ', 'atBoolean', 'Normal', null, 0);
insert into TALDANEX_METACLASS values ('MC_RENTRY', '1', '光栅层项', 'sjzz_gs01', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 1, 'OBJECTID', 'GSCXID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 2, 'OWNERID', 'GSCID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 3, 'NAME', 'MC', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 4, 'LINENUMBER', 'HS', 'atInteger', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 5, 'COLNUMBER', 'LS', 'atInteger', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 6, 'TOTALWIDTH', 'ZK', 'atInteger', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 7, 'TOTALHEIGHT', 'ZG', 'atInteger', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 8, 'BLOCKWIDTH', 'KK', 'atInteger', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 9, 'BLOCKHEIGHT', 'KG', 'atInteger', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 10, 'MINSCALE', 'ZXBLC', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 11, 'MAXSCALE', 'ZDBLC', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RENTRY', 12, 'LOCATABLE', 'KDW', 'atBoolean', 'Normal', null, 0);
insert into TALDANEX_METACLASS values ('MC_RENTRIES', '1', '光栅层项集合', 'sjzz_gs01', 'CommonClass', 'None');
insert into TALDANEX_METACLASS values ('MC_VSHEET', '1', '矢量层', 'sjzz_sl00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_VSHEET', 1, 'OBJECTID', 'SLCID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VSHEET', 2, 'NAME', 'SLCMC', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VSHEET', 4, 'LOCATABLE', 'KDW', 'atBoolean', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VSHEET', 5, 'VISIBLE', 'KSJ', 'atBoolean', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VSHEET', 6, 'FEATURECLASSID', 'TSID', 'String', 'Normal', null, 0);
insert into TALDANEX_METACLASS values ('MC_VENTRY', '1', '矢量层项', 'sjzz_sl01', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 1, 'OBJECTID', 'SLCXID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 2, 'OWNERID', 'SLCID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 3, 'NAME', 'MC', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 4, 'FEATURECLASSID', 'TZLID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 5, 'MINSCALE', 'ZXBLC', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 6, 'MAXSCALE', 'ZDBLC', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 7, 'VISIBLE', 'KSJ', 'atBoolean', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 8, 'BYSCALE', 'ASBLXS', 'atBoolean', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 9, 'LOCATABLE', 'KDW', 'atBoolean', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 10, 'MAPRULEGROUPID', 'CTGZZID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 11, 'ENTRYLABELID', 'ENTRYLABELID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 12, 'TOOLTIPID', 'TOOLTIPID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_VENTRY', 13, 'CONDITION', 'TJ', 'atBlob', 'Association', 'CONDITION', 0);
insert into TALDANEX_METACLASS values ('MC_LABEL', '1', '层项标签', 'sjzz_bq00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_LABEL', 1, 'OBJECTID', 'BQID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_LABEL', 2, 'EXPRESSION', 'BDS', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_LABEL', 3, 'VISIBLE', 'KSJ', 'atBoolean', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_LABEL', 4, 'BYSCALE', 'ASBLXS', 'atBoolean', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_LABEL', 5, 'MINSCALE', 'ZXBLC', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_LABEL', 6, 'MAXSCALE', 'ZDBLC', 'atDouble', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_LABEL', 7, 'STATICLABEL', 'STATICLABEL', 'atBlob', 'Normal', null, 0);
insert into TALDANEX_METACLASS values ('MC_RULEGROUP', '1', '成图规则组', 'sjzz_ctgz00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_RULEGROUP', 1, 'OBJECTID', 'CTGZZID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_RULEGROUP', 2, 'CONDITION', 'TJ', 'atBlob', 'Association', 'CONDITION', 0);
insert into TALDANEX_CLASSDEF values ('MC_RULEGROUP', 3, 'STYLE', 'YS', 'atBlob', 'Association', 'STYLE', 0);
insert into TALDANEX_CLASSDEF values ('MC_RULEGROUP', 4, 'HIGHLIGHTSTYLE', 'GLYS', 'atBlob', 'Association', 'STYLE', 0);

-- 根图册的 OWNERID 是全零GUID
insert into sjzz_tc00 values ('{00000000-0000-0000-0000-000000000001}', '地图', '{00000000-0000-0000-0000-000000000000}');
insert into sjzz_tc00 values ('{C0000000-0000-0000-0000-000000000002}', '基础图册', '{00000000-0000-0000-0000-000000000001}');
insert into sjzz_t00 values ('{A0000000-0000-0000-0000-000000000001}', '{C0000000-0000-0000-0000-000000000002}', '基础地图', 15547400, 4851200, 15549600, 4853000, 10000, '{CA000000-0000-0000-0000-000000000001}', 0, null);
insert into sjzz_sl00 values ('{B0000000-0000-0000-0000-000000000001}', '道路', 1, 1, '');
insert into sjzz_gx01 values ('{A0000000-0000-0000-0000-000000000001}', '{B0000000-0000-0000-0000-000000000001}');
insert into sjzz_bq00 values ('{D0000000-0000-0000-0000-000000000001}', 'NAME', 1, 0, 0, 100000, null);
insert into sjzz_sl01 values ('{E0000000-0000-0000-0000-000000000001}', '{B0000000-0000-0000-0000-000000000001}', '道路中线', '', 0, 100000, 1, 0, 1, 'ROAD', null, '{C1000000-0000-0000-0000-000000000001}', '{D0000000-0000-0000-0000-000000000001}', '');
-- 层项的成图规则组：条件、样式（红线）、高亮样式（黄线）为本项目实体的字节形式
insert into sjzz_ctgz00 values ('{C1000000-0000-0000-0000-000000000001}', X'0000000000000000', X'02000000000000000000FFFFFFFFFFFF000000FFFFFFFFFF000000FF000000000200000000000000000000000000000000', X'020000000000000000FFFFFFFFFFFFFF000000FFFFFFFFFF000000FF000000000300000000000000000000000000000000');

-- 线型、划、划信息
create table xxgl_xx00 (XXID text primary key, XXMC text);
create table xxgl_xh00 (XHID text primary key, XHMC text, XHSJ blob);
create table xxgl_xx01 (XXID text, XHID text, PYL real);
insert into TALDANEX_METACLASS values ('MC_LINESTYLE', '1', '线型', 'xxgl_xx00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_LINESTYLE', 1, 'OBJECTID', 'XXID', 'String', 'PropertyClass', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_LINESTYLE', 2, 'NAME', 'XXMC', 'String', 'PropertyClass', null, 0);
insert into TALDANEX_METACLASS values ('MC_LINESTYLES', '1', '线型集合', 'xxgl_xx00', 'CommonClass', 'None');
insert into TALDANEX_METACLASS values ('MC_STROKE', '1', '划', 'xxgl_xh00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_STROKE', 1, 'OBJECTID', 'XHID', 'String', 'PropertyClass', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_STROKE', 2, 'NAME', 'XHMC', 'String', 'PropertyClass', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_STROKE', 3, 'DATA', 'XHSJ', 'atBlob', 'PropertyClass', null, 0);
insert into TALDANEX_METACLASS values ('MC_STROKEINFO', '1', '划信息', 'xxgl_xx01', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_STROKEINFO', 1, 'OWNERID', 'XXID', 'String', 'PropertyClass', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_STROKEINFO', 2, 'STROKEID', 'XHID', 'String', 'PropertyClass', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_STROKEINFO', 3, 'OFFSET', 'PYL', 'atDouble', 'PropertyClass', null, 0);
insert into xxgl_xx00 values ('{F0000000-0000-0000-0000-000000000001}', '实线');

-- 符号
create table fhgl_fh00 (FHID text primary key, FHMC text, FHLX integer, FHSJ blob);
insert into TALDANEX_METACLASS values ('MC_SYMBOL', '1', '符号', 'fhgl_fh00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_SYMBOL', 1, 'OBJECTID', 'FHID', 'String', 'Relation', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_SYMBOL', 2, 'NAME', 'FHMC', 'String', 'Relation', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_SYMBOL', 3, 'SYMBOLTYPE', 'FHLX', 'atInteger', 'Relation', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_SYMBOL', 4, 'DATA', 'FHSJ', 'atBlob', 'Complex', null, 0);
insert into TALDANEX_METACLASS values ('MC_SYMBOLS', '1', '符号集合', 'fhgl_fh00', 'CommonClass', 'None');

-- 应用功能：表别名、应用树、静态/动态地图、数据源、样式、坐标数据、叠加、网络追踪、报表
create table taldanex_metaalias (ALIASNAME text primary key, TABLENAME text);
insert into taldanex_metaalias values ('SDPGWAPP', 'SDPGWAPP');
insert into taldanex_metaalias values ('SDPGWSTATICMAP', 'SDPGWSTATICMAP');
insert into taldanex_metaalias values ('SDPGWDYNAMICMAP', 'SDPGWDYNAMICMAP');
insert into taldanex_metaalias values ('SDPGWDATASOURCE', 'SDPGWDATASOURCE');
insert into taldanex_metaalias values ('sdpgwdatasource', 'SDPGWDATASOURCE');
insert into taldanex_metaalias values ('SDPGWSTYLE', 'SDPGWSTYLE');
insert into taldanex_metaalias values ('COORDDATA', 'COORDDATA');
insert into taldanex_metaalias values ('OVERLAP', 'OVERLAP');
insert into taldanex_metaalias values ('NetWorkTrace', 'NETWORKTRACE');
insert into taldanex_metaalias values ('NETWORKTEMP', 'NETWORKTEMP');
insert into taldanex_metaalias values ('NetWork', 'NETWORK');
create table SDPGWAPP (ID integer primary key, PARENTID integer, CAPTION text, CONDITION text);
create table SDPGWSTATICMAP (APPID integer, MAPID text, DATASOURCEID text);
-- 动态地图按列的位置读取：NAME 为“层名/层项名”
create table SDPGWDYNAMICMAP (ID text, APPID integer, FEATURECLASS text, COORDINATESYSID text, QUERYSQL text, STYLEID text, ENTRYLABELID text, TOOLTIPID text, MINSCALE real, MAXSCALE real, VISIBLE integer, DATASOURCEID integer, NAME text);
create table SDPGWDATASOURCE (ID integer primary key, SERVERIP text, SERVERPORT text, USERNAME text, PASSWORD text, DATASOURCE text, SYSTEMID text);
create table SDPGWSTYLE (ID text primary key, NAME text, STYLETYPE integer, COLOR text, FILLCOLOR text, LINEWIDTH integer, LINESTYLENAME text, SYMBOLNAME text, SYMBOLSIZE real, XOFFSET real, YOFFSET real, LABELFONT text, LABELWIDTH real, LABELHEIGHT real);
create table COORDDATA (APPID integer, DATASOURCEID text, FEATURECLASS text, X real, Y real);
create table OVERLAP (APPID integer, DATASOURCEID text, FEATURECLASS text, QUERYSQL text);
create table NETWORKTRACE (APPID integer, DATASOURCEID text, QUERYSQL text, FEATURECLASS text);
create table NETWORK (APPID integer, DATASOURCEID text, OBJECTID text, FEATURECLASS text);
create table NETWORKTEMP (OBJECTID text, KEY text, FEATURECLASS text, DATA text);
create table SDPGWREPORT (APPID text, NAME text, URL text);
insert into SDPGWAPP values (1, -1, '地图浏览', '');
insert into SDPGWAPP values (2, 1, '基础地图', '');
insert into SDPGWAPP values (3, 1, '道路专题', 'DLDJ=1');
insert into SDPGWDYNAMICMAP values ('{E0000000-0000-0000-0000-000000000002}', 3, 'ROAD', '', 'select TID from sjzz_t00', '1', '{D0000000-0000-0000-0000-000000000001}', '', 0, 100000, 1, 1, '道路/道路中线');
-- DATASOURCE 是数据库文件（相对路径相对于服务器程序目录）
insert into SDPGWDATASOURCE values (1, '127.0.0.1', '', 'gisuser', '', 'taldanex-server.db', '1');
-- MAPID 列是在数据源上执行、返回图ID的SQL
insert into SDPGWSTATICMAP values (2, 'select TID from sjzz_t00 where MC=''基础地图''', 1);
insert into SDPGWSTYLE values ('1', '红线', 2, '255,0,0', '255,255,255', 2, '实线', '', 0, 0, 0, '', 0, 0);
insert into OVERLAP values (2, 1, 'ROAD', '');

-- 扩展服务：权限、用户环境、信息拾取、专业叠加、双击事件、功能查询、工具提示
create table sdpgwgroupuser (GROUPID text, USERNAME text);
create table RIGHT_PURVIEW (GROUPID text, FUNCTIONID text);
create table ENVIRONMENTINFO (USERNAME text primary key, ENVIRONMENTINFO text);
create table YYGL_SQ00 (OBJECTID text, CLASS_ID text, CURFEATURE text);
-- 功能查询：DATA 保存功能查询（含下级）；yygl_gn01 保存功能项的图片和资料
create table yygl_gn00 (CXID text primary key, CLASS_ID text, FUNTITLE text, OWNERID text, DATA blob);
create table yygl_gn01 (CXID text, TYMC text, WJBH text, GXDWMC text, CFLJ text, CFDZ blob, CFBM text, CFSJ text, YHM text, LRYY text);
create table sjgl_sp02 (SJY_ID text, CSMC text, CSZ text);
create table zygl_dj00 (DJID text primary key, SJDJID text, DJMC text, XSSX integer, ENTRYLABELID text);
create table yygl_sj00 (SJID text primary key, YSID text, CLASS_ID text, DZ text);
create table yygl_ts00 (GJTSID text primary key, BT text);
create table yygl_ts01 (TSXID text primary key, GJTSID text, SXM text, QZ text);
insert into sdpgwgroupuser values ('G1', 'admin');
insert into RIGHT_PURVIEW values ('G1', '1');
insert into RIGHT_PURVIEW values ('G1', '2');
insert into RIGHT_PURVIEW values ('G1', '3');
insert into ENVIRONMENTINFO values ('admin', '<Setting><Value Path="General\LocateTolerance">3</Value><Value Path="General\DataJingdu">2</Value><Value Path="Catch\AffirmRefer">false</Value><Value Path="Catch\DingSelect">true</Value><Value Path="Catch\ZhongSelect">true</Value><Value Path="Catch\JiaoSelect">true</Value><Value Path="Catch\YuanSelect">true</Value><Value Path="GraphicsShowing\StatusBarCoordSystem">&lt;CoordSystem Type="Projection" Name="坐标系统" Description="默认状态" GUID=""&gt;&lt;Projection Name="UTM"&gt;&lt;CenterLongitute&gt;87&lt;/CenterLongitute&gt;&lt;CenterLatitute&gt;0&lt;/CenterLatitute&gt;&lt;NorthDistance&gt;0&lt;/NorthDistance&gt;&lt;EastDistance&gt;500000&lt;/EastDistance&gt;&lt;Scale&gt;1&lt;/Scale&gt;&lt;ZoneAngle&gt;6&lt;/ZoneAngle&gt;&lt;Zone&gt;15&lt;/Zone&gt;&lt;/Projection&gt;&lt;Datum Name="Beijing1954"&gt;&lt;Spheroid Name="Krassovsky"&gt;&lt;Semimajor&gt;6378245&lt;/Semimajor&gt;&lt;Semiminor&gt;6356863.01877305&lt;/Semiminor&gt;&lt;/Spheroid&gt;&lt;/Datum&gt;&lt;GeographicSetting&gt;&lt;AngleType&gt;Degree&lt;/AngleType&gt;&lt;/GeographicSetting&gt;&lt;/CoordSystem&gt;</Value></Setting>');
insert into TALDANEX_METACLASS values ('156', '1', '专业叠加', 'zygl_dj00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('156', 1, 'OBJECTID', 'DJID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('156', 2, 'OWNERID', 'SJDJID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('156', 3, 'SPLICETITLE', 'DJMC', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('156', 4, 'ENTRYLABELID', 'ENTRYLABELID', 'String', 'ctLink', null, 0);
insert into zygl_dj00 values ('{90000000-0000-0000-0000-000000000001}', '{00000000-0000-0000-0000-000000000000}', '道路叠加', 1, '');
insert into TALDANEX_METACLASS values ('MC_TOOLTIP', '1', '工具提示', 'yygl_ts00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_TOOLTIP', 1, 'OBJECTID', 'GJTSID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_TOOLTIP', 2, 'TITLE', 'BT', 'String', 'ctLink', null, 0);
insert into TALDANEX_METACLASS values ('MC_TOOLTIPENTRY', '1', '工具提示项', 'yygl_ts01', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_TOOLTIPENTRY', 1, 'OBJECTID', 'TSXID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_TOOLTIPENTRY', 2, 'OWNERID', 'GJTSID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_TOOLTIPENTRY', 3, 'ATTRNAME', 'SXM', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_TOOLTIPENTRY', 4, 'PREFIX', 'QZ', 'String', 'ctLink', null, 0);
insert into yygl_ts00 values ('{80000000-0000-0000-0000-000000000001}', '道路');
insert into yygl_ts01 values ('{80000000-0000-0000-0000-000000000002}', '{80000000-0000-0000-0000-000000000001}', 'NAME', '名称：');
insert into TALDANEX_METACLASS values ('MC_ACTION', '1', '特征元素的双击事件', 'yygl_sj00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_ACTION', 1, 'OBJECTID', 'SJID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_ACTION', 2, 'ELEMENTID', 'YSID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_ACTION', 3, 'FEATURECLASSID', 'CLASS_ID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_ACTION', 4, 'ACTION', 'DZ', 'String', 'ctLink', null, 0);
insert into yygl_sj00 values ('{70000000-0000-0000-0000-000000000001}', 'R1', 'FC_ROAD', 'http://127.0.0.1/road?id=R1');
insert into TALDANEX_METACLASS values ('MC_FUNQUERY', '1', '功能查询', 'yygl_gn00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_FUNQUERY', 1, 'OBJECTID', 'CXID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_FUNQUERY', 2, 'FUNTITLE', 'FUNTITLE', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_FUNQUERY', 3, 'OWNERID', 'OWNERID', 'String', 'ctLink', null, 0);
insert into YYGL_SQ00 values ('{60000000-0000-0000-0000-000000000001}', 'FC_ROAD', 'R1');

-- 特征类
create table ROAD (OBJECTID text primary key, NAME text, DLDJ integer);
insert into TALDANEX_METACLASS values ('FC_ROAD', '1', 'ROAD', 'ROAD', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('FC_ROAD', 1, 'OBJECTID', 'OBJECTID', 'String', 'Normal', null, 0);
insert into TALDANEX_CLASSDEF values ('FC_ROAD', 2, 'NAME', 'NAME', 'String', 'Normal', null, 1);
insert into TALDANEX_CLASSDEF values ('FC_ROAD', 3, 'DLDJ', 'DLDJ', 'atInteger', 'Normal', null, 1);
insert into ROAD values ('R1', '中山路', 1);
insert into ROAD values ('R2', '人民路', 1);
insert into ROAD values ('R3', '解放路', 2);
insert into ROAD values ('R4', '建设路', 2);
-- 各特征类（表）的要素，与替身服务器的要素表相同（StandInStore）；DATA 为本项目要素的字节形式（名称、等级、系统ID、几何），
-- 坐标为系统坐标系（UTM，中央经线87，东坐标带带号）。构网的临时表各要素带“表名”
create table if not exists STANDIN_FEATURE (METACLASSNAME text, OBJECTID text, DATA blob, primary key (METACLASSNAME, OBJECTID));
insert into STANDIN_FEATURE values ('ROAD', 'R1', X'0000000002000000523104000000524F414403000000040000004E414D450800030000002D4E715CEF8D04000000444C444A0300010000000800000053797374656D49440800010000003100FFFFFFFF0100000001020000003D0AD7039FA76D4148E17A84698252410000000000000000F6285C8FC2669A40713D0AD7A3D046400000000000000000');
insert into STANDIN_FEATURE values ('ROAD', 'R2', X'0000000002000000523204000000524F414403000000040000004E414D45080003000000BA4E116CEF8D04000000444C444A0300010000000800000053797374656D49440800010000003100FFFFFFFF010000000102000000E17A143E09A86D4100000060C481524100000000000000000AD7A3703D0A41C0295C8FC2F55995400000000000000000');
insert into STANDIN_FEATURE values ('ROAD', 'R3', X'0000000002000000523304000000524F414403000000040000004E414D45080003000000E3893E65EF8D04000000444C444A0300020000000800000053797374656D49440800010000003100FFFFFFFF010000000103000000713D0A9FA9A76D41295C8FE2D0815241000000000000000066666666660679401F85EB51B88A714000000000000000005C8FC2F528809640F6285C8FC26492400000000000000000');
insert into STANDIN_FEATURE values ('ROAD', 'R4', X'0000000002000000523404000000524F414403000000040000004E414D45080003000000FA5EBE8BEF8D04000000444C444A0300020000000800000053797374656D49440800010000003100FFFFFFFF010000000102000000F6285CAFB2A76D41E17A14CEE68252410000000000000000D7A3703D0A6395409A999999994959C00000000000000000');
insert into STANDIN_FEATURE values ('MZ_油系统_井', 'W1', X'000000000200000057310C0000004D5A5FD3CDCFB5CDB35FBEAE03000000040000004E414D45080002000000954E31000800000053797374656D4944080001000000310004000000B1EDC3FB0800080000004D005A005F00B96CFB7CDF7E5F00954EFFFFFFFF00000000010100000085EB5180C7A76D41666666A6248252410000000000000000');
insert into STANDIN_FEATURE values ('MZ_油系统_井', 'W2', X'000000000200000057320C0000004D5A5FD3CDCFB5CDB35FBEAE03000000040000004E414D45080002000000954E32000800000053797374656D4944080001000000310004000000B1EDC3FB0800080000004D005A005F00B96CFB7CDF7E5F00954EFFFFFFFF0000000001010000009A999949EFA76D41AE47E13AA28252410000000000000000');
insert into STANDIN_FEATURE values ('MZ_油系统_井', 'W3', X'000000000200000057330C0000004D5A5FD3CDCFB5CDB35FBEAE03000000040000004E414D45080002000000954E33000800000053797374656D4944080001000000310004000000B1EDC3FB0800080000004D005A005F00B96CFB7CDF7E5F00954EFFFFFFFF000000000101000000A4703D4236A86D41AE47E17A0A8252410000000000000000');
insert into STANDIN_FEATURE values ('HH_油系统_JCDL06', 'L1', X'00000000020000004C311000000048485FD3CDCFB5CDB35F4A43444C303603000000040000004E414D45080004000000C696938FBF7E31000800000053797374656D4944080001000000310004000000B1EDC3FB08000D000000480048005F00B96CFB7CDF7E5F004A00430044004C0030003600FFFFFFFF01000000010200000085EB5180C7A76D41666666A6248252410000000000000000713D0AD7A3E4734085EB51B81E657F400000000000000000');
insert into STANDIN_FEATURE values ('HH_油系统_JCDL06', 'L2', X'00000000020000004C321000000048485FD3CDCFB5CDB35F4A43444C303603000000040000004E414D45080004000000C696938FBF7E32000800000053797374656D4944080001000000310004000000B1EDC3FB08000D000000480048005F00B96CFB7CDF7E5F004A00430044004C0030003600FFFFFFFF0100000001020000009A999949EFA76D41AE47E13AA282524100000000000000005C8FC2F528BE81400000000000F882C00000000000000000');

-- 数据源：SQL型数据源描述（扩展服务器执行的数据源）、数据库描述、存储过程数据源及其参数、专业统计
create table sjgl_sj01 (SJY_ID text primary key, SQL_SELECT text, SQL_FROM text, SQL_WHERE text, SQL_GROUP text, SQL_HAVING text, SQL_ORDERBY text);
insert into TALDANEX_METACLASS values ('MC_SQLDS', '1', 'SQL型数据源描述', 'sjgl_sj01', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_SQLDS', 1, 'OBJECTID', 'SJY_ID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_SQLDS', 2, 'SELECTSECT', 'SQL_SELECT', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_SQLDS', 3, 'FROMSECT', 'SQL_FROM', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_SQLDS', 4, 'WHERESECT', 'SQL_WHERE', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_SQLDS', 5, 'GROUPBYSECT', 'SQL_GROUP', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_SQLDS', 6, 'HAVINGSECT', 'SQL_HAVING', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_SQLDS', 7, 'ORDERBYSECT', 'SQL_ORDERBY', 'String', 'ctLink', null, 0);
insert into sjgl_sj01 values ('1', 'NAME', 'ROAD', 'DLDJ = 1', null, null, 'NAME');
insert into sjgl_sj01 values ('2', 'NAME', 'ROAD', 'OBJECTID = [OBJECTID]', null, null, null);
create table sjgl_sjk00 (SJK_ID text primary key, SJKMC text, YHMC text, YHMM text);
insert into TALDANEX_METACLASS values ('MC_DB', '1', '数据库描述', 'sjgl_sjk00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_DB', 1, 'OBJECTID', 'SJK_ID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_DB', 2, 'NAME', 'SJKMC', 'String', 'ctLink', null, 0);
create table sjgl_sp01 (SJY_ID text primary key, GCMC text);
insert into TALDANEX_METACLASS values ('MC_SPDS', '1', '存储过程数据源描述', 'sjgl_sp01', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_SPDS', 1, 'OBJECTID', 'SJY_ID', 'String', 'ctLink', null, 0);
insert into TALDANEX_METACLASS values ('MC_SPPARA', '1', '存储过程参数定义', 'sjgl_sp02', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_SPPARA', 1, 'OBJECTID', 'SJY_ID', 'String', 'ctLink', null, 0);
create table zygl_tj00 (TJID text primary key, TJMC text, TZLID text);
insert into TALDANEX_METACLASS values ('MC_STAT', '1', '专业统计', 'zygl_tj00', 'CommonClass', 'None');
insert into TALDANEX_CLASSDEF values ('MC_STAT', 1, 'OBJECTID', 'TJID', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_STAT', 2, 'STATNAME', 'TJMC', 'String', 'ctLink', null, 0);
insert into TALDANEX_CLASSDEF values ('MC_STAT', 3, 'STATFEATURE', 'TZLID', 'String', 'ctLink', null, 0);
insert into zygl_tj00 values ('{50000000-0000-0000-0000-000000000001}', '道路长度', 'FC_ROAD');
-- 坐标系统（坐标系统服务）：ID、名称、XML 数据；各系统的坐标系统
create table TALDANEX_COORDSYSTEM (ID text primary key, NAME text, DATA text);
create table TALDANEX_SYSCOORDSYSTEM (SYSTEMID text primary key, COORDSYSTEMID text);
insert into TALDANEX_COORDSYSTEM values ('{CA000000-0000-0000-0000-000000000001}', '平面坐标', '<?xml version="1.0" encoding="utf-8"?><CoordSystem Type="Projection" Name="平面坐标" Description="默认状态" GUID="{CA000000-0000-0000-0000-000000000001}"><Projection Name="UTM"><CenterLongitute>87</CenterLongitute><CenterLatitute>0</CenterLatitute><NorthDistance>0</NorthDistance><EastDistance>500000</EastDistance><Scale>1</Scale><ZoneAngle>6</ZoneAngle><Zone>15</Zone></Projection><Datum Name="Beijing1954"><Spheroid Name="Krassovsky"><Semimajor>6378245</Semimajor><Semiminor>6356863.01877305</Semiminor></Spheroid></Datum><GeographicSetting><AngleType>Degree</AngleType></GeographicSetting></CoordSystem>');
insert into TALDANEX_SYSCOORDSYSTEM values ('1', '{CA000000-0000-0000-0000-000000000001}');
-- 影像模型全局范围 "002"（全球大地）的坐标系
insert into TALDANEX_COORDSYSTEM values ('002', '全球大地', '<?xml version="1.0" encoding="utf-8"?><CoordSystem Type="Geographic" Name="全球大地" Description="默认状态" GUID="002"><Projection Name="UTM"><CenterLongitute>87</CenterLongitute><CenterLatitute>0</CenterLatitute><NorthDistance>0</NorthDistance><EastDistance>500000</EastDistance><Scale>1</Scale><ZoneAngle>6</ZoneAngle><Zone>15</Zone></Projection><Datum Name="Beijing1954"><Spheroid Name="Krassovsky"><Semimajor>6378245</Semimajor><Semiminor>6356863.01877305</Semiminor></Spheroid></Datum><GeographicSetting><AngleType>Degree</AngleType></GeographicSetting></CoordSystem>');
-- 用户（网络数据服务、登录服务）：用户名、口令、厂、二级单位、三级单位与另两项；“构网”用户作网络构建
create table TALDANEX_USER (YHM text primary key, MM text, CM text, EJDW text, SJDW text, ZD5 text, ZD6 text);
insert into TALDANEX_USER values ('构网', 'gw', '一厂', '一矿', '一队', '', '');
-- 类定义的显示标志：ISVISIBLE 在属性窗口中列出，ISDEFAULTDISPLAY 作要素的默认显示
alter table TALDANEX_CLASSDEF add column ISVISIBLE integer default 0;
alter table TALDANEX_CLASSDEF add column ISDEFAULTDISPLAY integer default 0;
update TALDANEX_CLASSDEF set ISVISIBLE = 1 where CLASSID = 'FC_ROAD' and ATTRNAME in ('NAME', 'DLDJ');
update TALDANEX_CLASSDEF set ISDEFAULTDISPLAY = 1 where CLASSID = 'FC_ROAD' and ATTRNAME = 'NAME';
