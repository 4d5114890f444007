using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TALDANEX.Entities.Geometries;
using TALDANEX.Entities.FeatureEntity;
using Xunit;

namespace TALDANEX.Tests
{
    public class EntityBaseTests
    {
        // 服务端按元数据的列名写入：SetPropertyNames 声明自定义列，再逐列 SetAttrByName
        [Fact]
        public void AttributesByNameGoToFieldsOrCustomProperties()
        {
            Feature feature = new Feature();
            // Only "BZMC" is declared here, yet the undeclared "表名" also ends up in
            // CustomProperties, as the last asserts show.
            feature.CustomProperties.SetPropertyNames(new string[] { "BZMC" });
            // The name matches the ObjectID field whatever its case, and the decimal 42 is stored
            // as the string "42".
            feature.SetAttrByName("objectid", 42m);
            feature.SetAttrByName("BZMC", "标注");
            feature.SetAttrByName("表名", "T_ROAD");

            Assert.Equal("42", feature.ObjectID);
            Assert.Equal("标注", feature.GetAttrByName("bzmc"));
            Assert.Equal("T_ROAD", feature.CustomProperties.GetValueByName("表名"));
            // An unknown column name reads back as null rather than throwing.
            Assert.Null(feature.GetAttrByName("NOSUCH"));
        }

        // 要素集合存为字节再读回（几何图形与属性都在），并能按值经过 Remoting 的序列化
        [Fact]
        public void FeaturesRoundTripThroughBytesAndSerialization()
        {
            PolylineGeometry line = new PolylineGeometry();
            line.Vectors = new double[,] { { 1, 2, 0 }, { 3, 4, 0 } };
            Feature feature = new Feature();
            feature.ObjectID = "F1";
            feature.Geometry = line;
            feature.SetAttrByName("名称", "中山路");
            feature.SetAttrByName("LENGTH", 12.5);
            feature.SetAttrByName("DATA", new byte[] { 1, 2 });
            Features features = new Features();
            features.MetaClassName = "道路";
            features.Append(feature);

            MemoryStream stream = new MemoryStream();
            // Saving twice into one stream makes each load prove that it consumes exactly its own
            // bytes, so the second load starts where the second save began.
            features.SaveToStream(stream);
            features.SaveToStream(stream);
            stream.Position = 0;
            Features loaded = new Features();
            loaded.LoadFromStream(stream);
            // Loading the same features into one collection twice still leaves Count at 1.
            loaded.LoadFromStream(stream);
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream remoted = new MemoryStream();
            // This round trip through BinaryFormatter stands in for Remoting by value, so Features
            // and everything it holds must stay serializable.
            formatter.Serialize(remoted, loaded);
            remoted.Position = 0;
            loaded = (Features)formatter.Deserialize(remoted);

            Assert.Equal(1, loaded.Count);
            Assert.Equal("道路", loaded.MetaClassName);
            Feature back = (Feature)loaded["F1"];
            Assert.Equal("中山路", back.GetAttrByName("名称"));
            Assert.Equal(12.5, back.GetAttrByName("LENGTH"));
            Assert.Equal(new byte[] { 1, 2 }, back.GetAttrByName("DATA"));
            Assert.Equal(line.Vectors, ((PolylineGeometry)back.Geometry).Vectors);
        }
    }
}
