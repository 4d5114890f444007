/*
 * Loads a raster image together with its georeference and cuts resampled windows out of it for
 * display. FileName must be set before OpenDom runs. OpenDom must run before the other methods,
 * because it fills the TFW info and the pixel array that GetTillRange and GetTillData read;
 * without it they hit a null reference.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;
using TALDANEX.Types;

namespace TALDANEX.File
{
    /// <summary>
    /// 影像文件：像素由 LibTiff 读出，地理参考取自影像旁同名的 TFW 世界文件
    /// </summary>
    public class TiffFile
    {
        /// <summary>
        /// 影像信息：行列数，TFW 中的像元大小与左上像元中心
        /// </summary>
        public class TFW
        {
            public int Width;
            public int Height;
            public double XResolution;
            public double YResolution;
            public double XLeft;
            public double YTop;
        }

        private string m_FileName;

        private TFW m_TFW;

        /// <summary>
        /// 全部像元，自左上角逐行，LibTiff 的 ABGR 排列
        /// </summary>
        private int[] m_Raster;

        public string FileName
        {
            set { m_FileName = value; }
        }

        public TFW TifInfo
        {
            get { return m_TFW; }
        }

        /// <summary>
        /// 读入影像与 TFW 世界文件
        /// </summary>
        public void OpenDom()
        {
            m_TFW = new TFW();
            using (Tiff tiff = Tiff.Open(m_FileName, "r"))
            {
                m_TFW.Width = tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                m_TFW.Height = tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                m_Raster = new int[m_TFW.Width * m_TFW.Height];
                // TOPLEFT orientation puts the image's top row at index 0, so pixel (x, y) is
                // stored at y * Width + x.
                tiff.ReadRGBAImageOriented(m_TFW.Width, m_TFW.Height, m_Raster, Orientation.TOPLEFT);
            }

            // TFW 六行：x 像元大小、两个旋转项（不用）、y 像元大小（负）、左上像元中心 x、y
            string[] lines = System.IO.File.ReadAllLines(Path.ChangeExtension(m_FileName, ".tfw"));
            m_TFW.XResolution = double.Parse(lines[0], CultureInfo.InvariantCulture);
            // Negated so that YResolution is a positive size, which GetTillRange multiplies by the
            // row count when going down from the top.
            m_TFW.YResolution = -double.Parse(lines[3], CultureInfo.InvariantCulture);
            m_TFW.XLeft = double.Parse(lines[4], CultureInfo.InvariantCulture);
            m_TFW.YTop = double.Parse(lines[5], CultureInfo.InvariantCulture);
        }

        public TFW GetTillInfo()
        {
            return m_TFW;
        }

        /// <summary>
        /// 影像的地面范围（像元外边界）
        /// </summary>
        public Range GetTillRange()
        {
            // XLeft and YTop are pixel centres, so half a pixel is added outward. XLeft 100,
            // XResolution 2 and Width 10 give x from 99 to 119; YTop 200, YResolution 2 and Height
            // 5 give y from 191 to 201.
            double xLow = m_TFW.XLeft - m_TFW.XResolution / 2;
            double yHigh = m_TFW.YTop + m_TFW.YResolution / 2;
            return new Range(xLow, yHigh - m_TFW.Height * m_TFW.YResolution, xLow + m_TFW.Width * m_TFW.XResolution, yHigh);
        }

        /// <summary>
        /// 取像元窗口 [x1,x2)×[y1,y2)（行自上而下）重采样为 outW×outH 的图像，影像外为背景色
        /// </summary>
        public Image GetTillData(int x1, int y1, int x2, int y2, int outW, int outH, Color background)
        {
            int[] pixels = new int[outW * outH];
            // Source pixels per output pixel. Each output pixel takes the source pixel under its
            // centre: x1 0, x2 100 and outW 50 give sx 2, so column 0 samples x 1 and column 49
            // samples x 99.
            double sx = (double)(x2 - x1) / outW;
            double sy = (double)(y2 - y1) / outH;
            for (int j = 0; j < outH; j++)
            {
                int y = y1 + (int)System.Math.Floor((j + 0.5) * sy);
                for (int i = 0; i < outW; i++)
                {
                    int x = x1 + (int)System.Math.Floor((i + 0.5) * sx);
                    if (x < 0 || y < 0 || x >= m_TFW.Width || y >= m_TFW.Height)
                    {
                        pixels[j * outW + i] = background.ToArgb();
                        continue;
                    }
                    int abgr = m_Raster[y * m_TFW.Width + x];
                    // LibTiff packs pixels as ABGR; the channels are pulled apart and rebuilt as
                    // the ARGB ints that the bitmap uses.
                    pixels[j * outW + i] = Color.FromArgb(Tiff.GetA(abgr), Tiff.GetR(abgr), Tiff.GetG(abgr), Tiff.GetB(abgr)).ToArgb();
                }
            }

            Bitmap bitmap = new Bitmap(outW, outH, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, outW, outH), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            // Each 32bpp row is exactly outW × 4 bytes, so a single block copy lays the rows down
            // in order.
            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            bitmap.UnlockBits(data);
            return bitmap;
        }
    }
}
