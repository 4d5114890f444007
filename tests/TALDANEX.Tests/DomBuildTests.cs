using System.Collections.Generic;
using TALDANEX.Build;
using TALDANEX.Entities.DataModel;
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
    }
}
