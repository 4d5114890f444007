using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using BitMiracle.LibTiff.Classic;
using TALDANEX.Build;
using TALDANEX.Entities.DataModel;
using TALDANEX.Server.Agent;
using TALDANEX.Types;
using Xunit;

namespace TALDANEX.Tests
{
    public class DomBuildTests
    {
        // 像元 90/256 度：第 4 级的一格 16 像元；影像 40×24 像元，不对齐格子
        const double Res = 90.0 / 256;
        static readonly Range ImageRange = new Range(-180 + 33 * 5.625 + 5 * Res, -90 + 19 * 5.625 + 3 * Res, -180 + 33 * 5.625 + 45 * Res, -90 + 19 * 5.625 + 27 * Res);

        static DOMModel Model()
        {
            return new DOMModel { ID = "dom1", CellSize = 16, GlobalRangeID = "002", TopLevelSize = 90, Scale = Res, Height = 24, ModelRange = ImageRange };
        }

        // 40×24 的 RGB 影像，像元 (x,y) 的颜色为 (6x, 10y, 128)，旁边写 TFW
        static string WriteImage()
        {
            string tif = Path.Combine(Path.GetTempPath(), "taldanex-dom-" + System.Guid.NewGuid().ToString("N") + ".tif");
            using (Tiff t = Tiff.Open(tif, "w"))
            {
                t.SetField(TiffTag.IMAGEWIDTH, 40);
                t.SetField(TiffTag.IMAGELENGTH, 24);
                t.SetField(TiffTag.SAMPLESPERPIXEL, 3);
                t.SetField(TiffTag.BITSPERSAMPLE, 8);
                t.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
                t.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                t.SetField(TiffTag.ROWSPERSTRIP, 24);
                byte[] row = new byte[40 * 3];
                for (int y = 0; y < 24; y++)
                {
                    for (int x = 0; x < 40; x++)
                    {
                        row[3 * x] = (byte)(6 * x);
                        row[3 * x + 1] = (byte)(10 * y);
                        row[3 * x + 2] = 128;
                    }
                    t.WriteScanline(row, y);
                }
            }
            double[] tfw = { Res, 0, 0, -Res, ImageRange.XLow + Res / 2, ImageRange.YHigh - Res / 2 };
            System.IO.File.WriteAllLines(Path.ChangeExtension(tif, ".tfw"), System.Array.ConvertAll(tfw, v => v.ToString("R", CultureInfo.InvariantCulture)));
            return tif;
        }

        class Recorder : IBlockReader, IBlockWriter, IProgress
        {
            public List<string> Reads = new List<string>(), Writes = new List<string>();
            public List<double> Percents = new List<double>();
            public double Percent { get { return Percents[Percents.Count - 1]; } set { Percents.Add(value); } }
            public string Name { get { return "dom"; } }
            public byte[] Read(int level, int row, int col, Range range)
            {
                Reads.Add(level + "/" + row + "/" + col + " " + range.XLow + "," + range.YLow + "," + range.XHigh + "," + range.YHigh);
                return new byte[] { (byte)level };
            }
            public bool Write(int level, int row, int col, Range range, byte[] data)
            {
                Writes.Add(level + "/" + row + "/" + col + " " + range.XLow + "," + range.YLow + "," + range.XHigh + "," + range.YHigh);
                return true;
            }
        }

        [Fact]
        public void ModelBuilderCutsEachCellLevelByLevelThenRepeatsTheLast()
        {
            Recorder r = new Recorder();
            new ModelBuilder(Model(), r, r, ImageRange, r).Excute();

            // 0..4 级：1 + 1 + 2 + 2×2 + 2×3 格，逐级、逐行、逐列
            Assert.Equal(14, r.Reads.Count);
            Assert.Equal("0/1/2 0,0,90,90", r.Reads[0]);
            Assert.Equal("2/4/8 0,0,22.5,22.5", r.Reads[2]);
            Assert.Equal("4/19/33 5.625,16.875,11.25,22.5", r.Reads[8]);
            Assert.Equal("4/20/35 16.875,22.5,22.5,28.125", r.Reads[13]);
            // 写入者收到每格，再收到最后一格的重复作为结束
            Assert.Equal(r.Reads, r.Writes.GetRange(0, 14));
            Assert.Equal(r.Reads[13], r.Writes[14]);
            Assert.Equal(0, r.Percents[0]);
            Assert.Equal(1, r.Percents[r.Percents.Count - 1]);
        }
    
        [Fact]
        public void TiffBuilderWritesEveryCellToTheDomServer()
        {
            ServerCallAgent agent = ServerTests.Agent();
            Recorder progress = new Recorder();
            new TiffBuilder(WriteImage(), agent.Connection, Model(), ImageRange, progress).Excute();

            Assert.Equal(14, agent.DOMCount("dom1"));
            Assert.Equal(1, progress.Percent);
            DOMCell[] cells = agent.DOMQueryCellByRange("dom1", 4, 19, 33, 20, 35);
            Assert.Equal(6, cells.Length);
            foreach (DOMCell cell in cells)
            {
                // 第 4 级一个格子像元即影像像元；影像外透明
                Bitmap png = new Bitmap(new MemoryStream(cell.Data));
                for (int j = 0; j < 16; j++)
                    for (int i = 0; i < 16; i++)
                    {
                        int x = (cell.Col - 33) * 16 + i - 5, y = (20 - cell.Row) * 16 + j - 5;
                        Color expected = x >= 0 && x < 40 && y >= 0 && y < 24 ? Color.FromArgb((byte)(6 * x), (byte)(10 * y), 128) : Color.FromArgb(0, 0, 0, 0);
                        Assert.Equal(expected.ToArgb(), png.GetPixel(i, j).ToArgb());
                    }
            }
            // 格子在影像边上时读取者算出的偏移随格子写入
            DOMCell corner = agent.DOMQueryCell("dom1", 4, 19, 33);
            Assert.Equal(3, corner.RowOffset);
            Assert.Equal(5, corner.ColOffset);
        }
    
        [Fact]
        public void WriterSendsOnlyTheStoredCellsWhenTheLastIsRepeated()
        {
            ServerCallAgent agent = ServerTests.Agent();
            DOMBlockServerWriter writer = new DOMBlockServerWriter(agent.Connection, "dom2", 16);
            for (int col = 0; col < 3; col++)
                Assert.True(writer.Write(1, 0, col, new Range(), new byte[] { 1 }));
            Assert.Equal(0, agent.DOMCount("dom2"));
            // 空位不随结束信号送出，服务器收下三格
            Assert.True(writer.Write(1, 0, 2, new Range(), new byte[] { 1 }));
            Assert.Equal(3, agent.DOMCount("dom2"));
            // 满 100 格时服务器不可达:这一批失败,以后的格子照常存下
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            writer = new DOMBlockServerWriter(new Connection("tcp://127.0.0.1:" + port + "/"), "dom3", 16);
            for (int col = 0; col < 99; col++)
                writer.Write(5, 0, col, new Range(), new byte[] { 1 });
            Assert.False(writer.Write(5, 0, 99, new Range(), new byte[] { 1 }));
            Assert.True(writer.Write(5, 0, 100, new Range(), new byte[] { 1 }));
        }
    }
}
