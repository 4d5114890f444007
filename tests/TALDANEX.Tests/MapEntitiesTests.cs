/*
 * Round-trip tests for the map configuration entities. Each test builds an object graph, writes it
 * with SaveToStream and reads it back into a new instance through RoundTrip. It then checks that
 * nested children, the concrete classes of polymorphic members and lookups by ObjectID all come
 * back. RoundTrip also asserts that loading read exactly the bytes that were saved, so a reader
 * that stops short or reads too far fails even when every checked field matches. Other tests cover
 * attribute access by name in any letter case, the DSFactory error paths, Delete, and copying
 * entities with BinaryFormatter.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TALDANEX.Entities.BaseEntityClass;
using TALDANEX.Entities.ConditionEntity;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.Styles;
using TALDANEX.Entities.MapEntities;
using TALDANEX.Entities.GeoIssueEntity;
using Xunit;

namespace TALDANEX.Tests
{
    using Map = TALDANEX.Entities.MapEntities.Map;

    public class MapEntitiesTests
    {
        /// <summary>
        /// Saves o to a memory stream, rewinds to position zero so loading starts at the first
        /// byte, and loads into a new T. The new() constraint lets the copy be built without
        /// knowing T's constructor. The length check afterwards fails when LoadFromStream reads
        /// fewer or more bytes than SaveToStream wrote, for example a field that is written but
        /// never read back.
        /// </summary>
        static T RoundTrip<T>(T o) where T : EntityObject, new()
        {
            MemoryStream s = new MemoryStream();
            o.SaveToStream(s);
            s.Position = 0;
            T r = new T();
            r.LoadFromStream(s);
            Assert.Equal(s.Length, s.Position);
            return r;
        }

        [Fact]
        public void MapRoundTripsWithSheetsEntriesLabelsAndRules()
        {
            // Groom is given a PolygonGeometry, so the load has to restore the concrete geometry
            // class, which IsType checks below. The non-ASCII name checks that string encoding
            // survives the round trip.
            Map m = new Map { Name = "城区", XHigh = 10, Scale = 500, CoordinateSysID = "cs", SimpleMap = "s", Groom = new PolygonGeometry() };
            SheetEntry e = new SheetEntry { ObjectID = "e1", MinScale = 1, MaxScale = 9 };
            // EntryLabel, MapRuleGroup and ToolTip are used without being assigned, so a new
            // SheetEntry already holds instances of them.
            e.EntryLabel.MinScale = 2;
            e.EntryLabel.MaxScale = 8;
            e.EntryLabel.Style = new TextStyle();
            e.EntryLabel.StaticLabel = new PointGeometry();
            e.MapRuleGroup.Style = new AreaStyle();
            // The first rule carries a condition and a style. The second is left bare, and the
            // count of 2 checked later shows that a rule with unset members is still saved and
            // loaded.
            e.MapRuleGroup.MapRules.Append(new MapRule { ObjectID = "r1", Condition = new Condition { WhereClause = "A=1" }, Style = new PointStyle() });
            e.MapRuleGroup.MapRules.Append(new MapRule { ObjectID = "r2" });
            e.ToolTip.Title = "t";
            SpatialSheet ss = new SpatialSheet { ObjectID = "s1", FeatureClassID = "fc" };
            ss.SheetEntries.Append(e);
            // A raster sheet next to the spatial one makes Sheets hold two different subclasses,
            // and the load must restore each one in its original position.
            RasterSheet rs = new RasterSheet { ObjectID = "rs" };
            rs.RasterEntries.Append(new RasterEntry { LineNumber = 3, OwnerID = "o" });
            m.Sheets.Append(ss);
            m.Sheets.Append(rs);
            m.SheetGroups.Append(new SheetGroup { Name = "g" });

            Map r = RoundTrip(m);
            Assert.Equal("城区", r.Name);
            Assert.Equal(500, r.Scale);
            Assert.Equal("s", r.SimpleMap);
            Assert.IsType<PolygonGeometry>(r.Groom);
            // Children come back typed as their base class. Indexing by position and then casting
            // checks both the order and the concrete class.
            SheetEntry re = (SheetEntry)((SpatialSheet)r.Sheets[0]).SheetEntries[0];
            Assert.Equal("fc", ((SpatialSheet)r.Sheets[0]).FeatureClassID);
            Assert.Equal(new[] { 2.0, 8.0 }, new[] { re.EntryLabel.MinScale, re.EntryLabel.MaxScale });
            Assert.Equal(2, re.MapRuleGroup.MapRules.Count);
            MapRule rule = (MapRule)re.MapRuleGroup.MapRules[0];
            Assert.Equal("A=1", rule.Condition.WhereClause);
            Assert.IsType<PointStyle>(rule.Style);
            Assert.IsType<AreaStyle>(re.MapRuleGroup.Style);
            Assert.IsType<TextStyle>(re.EntryLabel.Style);
            Assert.IsType<PointGeometry>(re.EntryLabel.StaticLabel);
            // MapRules can also be indexed by an ObjectID string, so the keyed lookup has to work
            // on the loaded collection as well as the positional one.
            Assert.Equal("r2", re.MapRuleGroup.MapRules["r2"].ObjectID);
            Assert.Equal("t", re.ToolTip.Title);
            RasterEntry ra = (RasterEntry)((RasterSheet)r.Sheets[1]).RasterEntries[0];
            Assert.Equal(3, ra.LineNumber);
            Assert.Equal("o", ra.OwnerID);
            Assert.Equal("g", ((SheetGroup)r.SheetGroups[0]).Name);
        }

        [Fact]
        public void MapAttributesByName()
        {
            Map m = new Map();
            // The names are written as "name" and "Owner" and read back as "NAME" and "OWNER", so
            // attribute lookup by name ignores case.
            m.SetAttrByName("name", "m");
            m.SetAttrByName("Owner", 7);
            m.Sheets.Append(new SpatialSheet { ObjectID = "s1" });
            Assert.Equal("m", m.GetAttrByName("NAME"));
            Assert.Equal(7, m.GetAttrByName("OWNER"));

            Map copy = new Map();
            // SHEETS is read as a whole collection from one map and set on another map, which then
            // holds the sheet s1.
            copy.SetAttrByName("SHEETS", m.GetAttrByName("SHEETS"));
            Assert.Equal("s1", copy.Sheets[0].ObjectID);

            SheetEntry e = new SheetEntry { Condition = new Condition { WhereClause = "B>2" } }, e2 = new SheetEntry();
            e2.SetAttrByName("CONDITION", e.GetAttrByName("CONDITION"));
            Assert.Equal("B>2", e2.Condition.WhereClause);
            // CLIPRANGE takes a raw byte array. Assert.Equal compares arrays element by element,
            // so the bytes 1 and 2 must come back in that order.
            e2.SetAttrByName("CLIPRANGE", new byte[] { 1, 2 });
            Assert.Equal(new byte[] { 1, 2 }, e2.GetAttrByName("CLIPRANGE"));

            EntryLabel l = new EntryLabel { Style = new TextStyle() }, l2 = new EntryLabel();
            l2.SetAttrByName("STYLE", l.GetAttrByName("STYLE"));
            Assert.IsType<TextStyle>(l2.Style);
        }

        [Fact]
        public void MapCatalogRoundTrips()
        {
            MapCatalog c = new MapCatalog { ObjectID = "c" };
            // Catalogs nest: Maps holds maps and MapCatalogs holds sub-catalogs, so one save
            // writes the whole tree.
            c.Maps.Append(new Map { Name = "m" });
            c.MapCatalogs.Append(new MapCatalog { ObjectID = "sub" });
            MapCatalog r = RoundTrip(c);
            Assert.Equal("m", ((Map)r.Maps[0]).Name);
            Assert.Equal("sub", r.MapCatalogs[0].ObjectID);
        }

        [Fact]
        public void ToolTipRoundTrips()
        {
            TALDANEX.Entities.MapEntities.ToolTip t = new TALDANEX.Entities.MapEntities.ToolTip { Title = "提示" };
            ToolTipEntry e = new ToolTipEntry();
            e.SetAttrByName("AttrName", "NAME");
            e.SetAttrByName("Prefix", "名称");
            // 自定义属性按名称存取
            e.SetAttrByName("Unit", "米");
            // Unit is checked on the original entry before the round trip. Only AttrName and
            // Prefix are checked after it.
            Assert.Equal("米", e.GetAttrByName("Unit"));
            t.ToolTipEntries.Append(e);
            var r = RoundTrip(t);
            e = (ToolTipEntry)r.ToolTipEntries[0];
            // The three values are joined with a bar so that one assertion reports all of them.
            // ATTRNAME and PREFIX are read back in upper case, although they were set in mixed
            // case.
            Assert.Equal("提示|NAME|名称", r.Title + "|" + e.GetAttrByName("ATTRNAME") + "|" + e.GetAttrByName("PREFIX"));
        }

        [Fact]
        public void DataSourcesRoundTripThroughDSFactory()
        {
            // DBKey is a nested entity, so its DBName and Password must be saved along with the
            // query sections.
            SQLDS q = new SQLDS { ObjectID = "q", SelectSect = "*", FromSect = "T", WhereSect = "A=1", DBKey = new DBKey { DBName = "db", Password = "pw" } };
            SPDS p = new SPDS { ObjectID = "p", SPName = "sp", SSPParas = new SPParas() };
            p.SSPParas.Append(new SPPara { ParaName = "a", ParaType = "int", ParaDirection = "in", ParaSize = 4 });
            DSkeys keys = new DSkeys();
            keys.Append(q);
            keys.Append(p);

            DSkeys r = RoundTrip(keys);
            // DSkeys holds an SQLDS and an SPDS. Casting r[0] and r[1] checks that each one came
            // back as its own class, in the order it was appended.
            SQLDS rq = (SQLDS)r[0];
            Assert.Equal("* T A=1 db pw", string.Join(" ", rq.SelectSect, rq.FromSect, rq.WhereSect, rq.DBKey.DBName, rq.DBKey.Password));
            SPDS rp = (SPDS)r[1];
            SPPara a = (SPPara)rp.SSPParas[0];
            Assert.Equal("sp a int in 4", string.Join(" ", rp.SPName, a.ParaName, a.ParaType, a.ParaDirection, a.ParaSize));

            // LoadDS gets eight zero bytes, which it does not accept as a saved data source.
            Assert.Throws<Exception>(() => new DSFactory().LoadDS(new MemoryStream(new byte[8])));
            // 结果码如 HRESULT:0 成功,负数失败
            new DSFactory().OleCheck(0);
            // Assert.Throws<Exception> requires exactly System.Exception, so OleCheck must throw
            // that type itself for -1, not a derived exception.
            Assert.Throws<Exception>(() => new DSFactory().OleCheck(-1));
            // 按所列的属性名 IsEntirety 读回
            IssueElement element = new IssueElement();
            // An enum value is stored by attribute name and read back with its type intact, so
            // Assert.Equal matches it against the enum member.
            element.SetAttrByName("IsEntirety", EntiretyTypeEnum.etPolyLine);
            Assert.Equal(EntiretyTypeEnum.etPolyLine, element.GetAttrByName("IsEntirety"));
        }

        [Fact]
        public void FunQueriesRoundTripAndDeleteByID()
        {
            FunQueries qs = new FunQueries();
            // A FunQuery holds its own FunQueries and parameters, so saving the list goes one
            // level deeper here. The child query c is later found by key.
            FunQuery q = new FunQuery { ObjectID = "a", FunTitle = "查询", QueryMenuCondition = new Condition { WhereClause = "C" }, Parameters = new FunQueryParams(), FunQueries = new FunQueries() };
            q.Parameters.Append(new FunQueryParam { ObjectID = "p", ParamName = "n" });
            q.FunQueries.Append(new FunQuery { ObjectID = "c" });
            qs.Append(q);
            qs.Append(new FunQuery { ObjectID = "b", FunctionID = 5 });
            FunQueries r = RoundTrip(qs);
            // r["a"] looks a query up by ObjectID, while r[1] looks one up by position, which
            // follows the order of Append.
            q = (FunQuery)r["a"];
            Assert.Equal("查询 C n c", string.Join(" ", q.FunTitle, q.QueryMenuCondition.WhereClause, ((FunQueryParam)q.Parameters[0]).ParamName, q.FunQueries["c"].ObjectID));
            Assert.Equal(5, ((FunQuery)r[1]).FunctionID);
            // After a is deleted, the remaining query b moves to index 0.
            r.Delete("a");
            Assert.Equal("b", r[0].ObjectID);
        }

        [Fact]
        public void ElementActionsRoundTrip()
        {
            ElementActions a = new ElementActions();
            // (OpenType)1 casts a raw number, so the check compares the integer 1 rather than a
            // named member.
            a.Append(new ElementAction { ObjectID = "x", Action = "open", ElementID = "e", mOpenType = (OpenType)1 });
            ElementAction r = (ElementAction)RoundTrip(a)["x"];
            Assert.Equal("open e 1", string.Join(" ", r.Action, r.ElementID, (int)r.mOpenType));
        }

        [Fact]
        public void InfoGainsRoundTrip()
        {
            InfoGains g = new InfoGains();
            // InfoDocket holds an SQLDS here and an SPDS in the remoting test, so its declared
            // type accepts both, and the load must restore the concrete class. InfoConverge is
            // never set and must load back as null.
            g.Append(new InfoGain { ObjectID = "i", CurFeature = "f", InfoDocket = new SQLDS { FromSect = "T" } });
            InfoGain r = (InfoGain)RoundTrip(g)["i"];
            Assert.Equal("f", r.CurFeature);
            Assert.Equal("T", ((SQLDS)r.InfoDocket).FromSect);
            Assert.Null(r.InfoConverge);
        }

        [Fact]
        public void SpecialtySplicesAndStatsRoundTrip()
        {
            SpecialtySplice s = new SpecialtySplice { ObjectID = "s", SpliceTitle = "叠加", RankOrder = 2, DSKey = new SPDS { SPName = "sp" }, EntryLabel = new EntryLabel { Expression = "x" }, OwnerID = "o" };
            s.Condition = new Condition { WhereClause = "D" };
            s.Style = new LinearStyle();
            s.SpecialtySplices = new SpecialtySplices();
            s.SpecialtySplices.Append(new SpecialtySplice { ObjectID = "c" });
            SpecialtySplice r = RoundTrip(s);
            // Style.GetType().Name places the concrete style class among the joined values, so one
            // string check covers the class as well as the scalar fields.
            Assert.Equal("叠加 D LinearStyle 2 sp x o c", string.Join(" ", r.SpliceTitle, r.Condition.WhereClause, r.Style.GetType().Name, r.RankOrder, ((SPDS)r.DSKey).SPName, r.EntryLabel.Expression, r.OwnerID, r.SpecialtySplices[0].ObjectID));

            SpecialtyStats st = new SpecialtyStats();
            st.Append(new SpecialtyStat { ObjectID = "t", StatName = "统计", IsRandom = true, AliasNameEx = "a" });
            SpecialtyStat rt = (SpecialtyStat)RoundTrip(st)[0];
            Assert.Equal("统计 True a", string.Join(" ", rt.StatName, rt.IsRandom, rt.AliasNameEx));
        }

        [Fact]
        public void HelpTreeRoundTrips()
        {
            HelpTreeNodes n = new HelpTreeNodes();
            // HelpHyperLink is a nested entity, so its URL and IsUse must be saved with the node.
            n.Append(new HelpTreeNode { ObjectID = "h", Title = "帮助", DisplayOrder = 3, HelpHyperLink = new HelpHyperLink { URL = "u", IsUse = true } });
            HelpTreeNode r = (HelpTreeNode)RoundTrip(n)["h"];
            Assert.Equal("帮助 3 u True", string.Join(" ", r.Title, r.DisplayOrder, r.HelpHyperLink.URL, r.HelpHyperLink.IsUse));
        }

        [Fact]
        public void IssuePagesRoundTrip()
        {
            IssuePages p = new IssuePages();
            p.Append(new IssuePage { ObjectID = "p", MetaClassName = "页" });
            // The first round trip holds a single page with only MetaClassName set. The second
            // appends page q and checks the rest of IssuePage's fields together with its Elements
            // collection.
            Assert.Equal("页", RoundTrip(p)["p"].MetaClassName);

            IssuePage page = new IssuePage { ObjectID = "q", PageTitle = "标题", RankOrder = 4, CanUse = true, mDSKey = new SQLDS { FromSect = "T" }, PageName = "n" };
            page.Elements.Append(new IssueElement { ObjectID = "e" });
            p.Append(page);
            IssuePage r = (IssuePage)RoundTrip(p)["q"];
            Assert.Equal("标题 4 True T n e", string.Join(" ", r.PageTitle, r.RankOrder, r.CanUse, ((SQLDS)r.mDSKey).FromSect, r.PageName, r.Elements["e"].ObjectID));
        }

        [Fact]
        public void SJJFieldDefsRoundTripAndIndexByID()
        {
            SJJFieldDefs d = new SJJFieldDefs();
            d.Append(new SJJFieldDef { ObjectID = "f", SJXMC = "名称" });
            Assert.Equal("名称", ((SJJFieldDef)RoundTrip(d)["f"]).SJXMC);
        }

        [Fact]
        public void EntitiesCrossRemotingByValue()
        {
            InfoGain g = new InfoGain { ObjectID = "i", InfoDocket = new SPDS { SPName = "sp" } };
            SpatialSheet ss = new SpatialSheet();
            ss.SheetEntries.Append(new SheetEntry { ObjectID = "e" });
            Map m = new Map();
            m.Sheets.Append(ss);
            MemoryStream s = new MemoryStream();
            // Both objects go into one array in a single Serialize call, so BinaryFormatter needs
            // every type reachable from them, including the nested SPDS and sheet entries, to be
            // serializable. The copies are then checked through those nested values.
            new BinaryFormatter().Serialize(s, new object[] { g, m });
            s.Position = 0;
            object[] r = (object[])new BinaryFormatter().Deserialize(s);
            Assert.Equal("sp", ((SPDS)((InfoGain)r[0]).InfoDocket).SPName);
            Assert.Equal("e", ((SpatialSheet)((Map)r[1]).Sheets[0]).SheetEntries[0].ObjectID);
        }
    }
}
