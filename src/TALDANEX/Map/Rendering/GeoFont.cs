/*
 * Draws map text through GDI on a device context. Initialize stores the HDC and view zoom and
 * resets the LOGFONT template. SetFontByStyle turns a TextStyle into a rotated GDI font and
 * measures one glyph. The two Draw overloads then place a string with one DrawText call or
 * character by character along the angle. Text boxes come from GetBorder/_Border, which use font
 * metrics and turn by -FAngle, or from GetTextBorder/_Border2, which use style sizes and turn by
 * +FAngle. The font handle is shared state: each SetFontByStyle deletes the previous handle and
 * Release deletes the last one.
 */
using System;
using System.Text;

using System.Drawing;
using System.Runtime.InteropServices;
using TALDANEX.Entities.Geometries;
using TALDANEX.Utilities;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Elements;
using TALDANEX.Types;

namespace TALDANEX.Map.Rendering
{
	[Serializable]
	public class GeoFont 
	{
		///<summary>
		///The SelectClipRgn (selected clipping region) function selects a region as the current clipping region for the specified device context.
		///</summary>
		///<param name="hdc">[in] Handle to the device context.</param>
		///<param name="hrgn">[in] Handle to the region to be selected.</param>
		[DllImport("gdi32.dll")]
		public static extern int SelectClipRgn(IntPtr hdc, IntPtr hrgn);

		/// <summary>
		/// Replaced on every SetFontByStyle, which deletes the old handle first, and freed by
		/// Release, which zeroes it so a later SetFontByStyle does not delete it again.
		/// </summary>
		private IntPtr FFontHandle;//GDI字体句柄
		private Style FPrevStyle;//保存上次样式
		/// <summary>
		/// Width and Height hold the zoomed sizes in device units; SetFontByStyle clamps both to at
		/// least 1.
		/// </summary>
		private Win32Support.LOGFONT FLogFont;
		/// <summary>
		/// In radians: SetFontByStyle converts it to tenths of a degree for GDI, and Draw passes it
		/// straight to Math.Sin and Math.Cos.
		/// </summary>
		private double FAngle;//字体的旋转角度
		private Color FBkColor;//背景颜色
		private double FChar_Space;//字符间距
		private Color FColor;//字体颜色
		private IntPtr FDeviceHandle;//绘图设备的句柄
		/// <summary>
		/// Extent of a single 'A' in the current font, measured in SetFontByStyle; its cx is the
		/// advance unit for every character in the character-by-character Draw.
		/// </summary>
		private Win32Support.SIZE FFontSize;//字体大小
		private double FHeight;//字体高度
		private double FLine_Space;//行间距
		private double FWidth;//字符宽度
		private double FoffsetX;//X的偏移量
		private double FoffsetY;//Y的偏移量

		private string FFontName;//字体名称
		/// <summary>
		/// View zoom set by Initialize; it multiplies font width, font height and character spacing
		/// to give device units.
		/// </summary>
		private double FZoom;
		/// <summary>
		/// Shared between methods: GetBorder writes Right and Bottom, and the three-argument Draw
		/// writes Left and Top before passing it to DrawText.
		/// </summary>
		private Win32Support.Rect lpRect;

		
		[DllImport("gdi32", EntryPoint="CreateRectRgn")]
        //第一个参数为左侧X坐标，第二个参数为上侧Y坐标，第三个参数为右侧X坐标，第四个参数为下侧Y坐标
		public static extern IntPtr CreateRectRgn(
			int X1,
			int Y1,
			int X2,
			int Y2
			);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(IntPtr hObject);

		/// <summary>
		/// Rounds each point to whole numbers and drops any point that rounds onto the point kept
		/// just before it, so (1.2,3.4),(0.8,2.6),(5,5) becomes (1,3),(5,5). GPoints must hold at
		/// least Count points. Math.Round rounds halves to even, so 2.5 becomes 2.
		/// </summary>
		public PointF[] GeoPoints_WindowPoints_E(PointF[] GPoints, int Count)
		{
			// Sized for the worst case and trimmed to the kept count k at the end; Count 0 returns
			// an empty array.
			PointF[] sPoints = new PointF[Count]; //计算后的屏幕点
			if (Count == 0) return sPoints;
			sPoints[0].X = (float)System.Math.Round(GPoints[0].X);
			sPoints[0].Y = (float)System.Math.Round(GPoints[0].Y);

			int k = 1;
			// After the decrement the loop covers indexes 1 to the original Count minus one.
			Count--;
			for (int i = 1; i <= Count; i++)
			{
				sPoints[k].X = (float)System.Math.Round(GPoints[i].X);
				sPoints[k].Y = (float)System.Math.Round(GPoints[i].Y);
				
				//去掉相邻重复点
				if (sPoints[k].X == sPoints[k - 1].X && (sPoints[k].Y == sPoints[k - 1].Y))
				{
					// k is not advanced, so the next point overwrites this duplicate slot.
					continue;
				}

				k++;
			}

			//清空多余
			Array.Resize<PointF>(ref sPoints, k);
			return sPoints;
		}

		public void DrawFontBk(PointF[] Border, Color BackGndColor)
		{
		}

		/// <summary>
		/// Rotates every point in place about Center by Angle radians with the standard 2D
		/// rotation; for example, (1,0) about (0,0) by π/2 becomes about (0,1). The cosine and sine
		/// are computed once for the whole array.
		/// </summary>
		public void GeoPoints_Rotate(ref PointF[] Points, PointF Center, double Angle)
		{
			PointF mPoint;
			mPoint = new PointF();
			double FCos = System.Math.Cos(Angle);
			double FSin = System.Math.Sin(Angle);
			for (int i = 0; i < Points.Length; i++)
			{
				mPoint.X = (float)(Points[i].X - Center.X);
				mPoint.Y = (float)(Points[i].Y - Center.Y);
				Points[i].X = (float)(mPoint.X * FCos - mPoint.Y * FSin + Center.X);
				Points[i].Y = (float)(mPoint.X * FSin + mPoint.Y * FCos + Center.Y);
			}
		}

		//求文本需要占据的区域
		//然后根据Alignment计算出区域的四个坐标点
		public PointF[] _Border(float dWidth ,float dHeight ,PointF Pos ,TextJustType Justification)
		{
			float aSinAngle,aCosAngle;

			PointF[] Result;
			Result = new PointF[4];

			// These are the sine and cosine of -FAngle, so the box below turns by -FAngle about
			// Pos.
			aSinAngle = (float)(System.Math.Sin(-this.FAngle));
    
            aCosAngle = (float)(System.Math.Cos(-this.FAngle));
    
            // Each case lays out four corners relative to the alignment point at (0,0). For Centre
            // with width 10 and height 4 they are (-5,-2),(5,-2),(5,2),(-5,2). At angle 0 with Pos
            // (100,50) the result is (95,48),(105,48),(105,52),(95,52).
            switch (Justification)
            {
                case  TextJustType.Centre:
                    
                    Result[0].X = -dWidth * 0.5F;
                    Result[0].Y = -dHeight * 0.5F;
                    
                    Result[1].X = dWidth * 0.5F;
                    Result[1].Y = -dHeight * 0.5F;
                    
                    Result[2].X = dWidth * 0.5F;
                    Result[2].Y = dHeight * 0.5F;
                    
                    Result[3].X = -dWidth * 0.5F;
                    Result[3].Y = dHeight * 0.5F;
                    
                    break;
    
                case TextJustType.CentreBottom:
                  
                    Result[0].X = -dWidth * 0.5F;
                    Result[0].Y = 0;
                    
                    Result[1].X = dWidth * 0.5F;
                    Result[1].Y = 0;
                    
                    Result[2].X = dWidth * 0.5F;
                    Result[2].Y = dHeight;
                    
                    Result[3].X = -dWidth * 0.5F;
                    Result[3].Y = dHeight;
                    
                    break;
    
   
                case TextJustType.CentreLeft:
                   
                    Result[0].X = 0;
                    Result[0].Y = 0;
                    
                    Result[1].X = dWidth;
                    Result[1].Y = 0;
                    
                    Result[2].X = dWidth;
                    Result[2].Y = dHeight;
                    
                    Result[3].X =0;
                    Result[3].Y = dHeight;
       
                    break;
    
   
                case  TextJustType.CentreRight:
                    
                    Result[0].X = -dWidth;
                    Result[0].Y = 0;
                    
                    Result[1].X = 0;
                    Result[1].Y = 0;
                    
                    Result[2].X = 0;
                    Result[2].Y = dHeight;
                    
                    Result[3].X = -dWidth;
                    Result[3].Y = dHeight;
                    
                    break;

   
                case TextJustType.CentreTop:
                    
                    Result[0].X = -dWidth * 0.5F;
                    Result[0].Y = -dHeight;
                    
                    Result[1].X = dWidth * 0.5F;
                    Result[1].Y = -dHeight;
                    
                    Result[2].X = dWidth * 0.5F;
                    Result[2].Y = 0;
                    
                    Result[3].X = -dWidth * 0.5F;
                    Result[3].Y = 0;
                    break;

   
                case TextJustType.LeftBottom:
                    
                    Result[0].X = 0;
                    Result[0].Y = -dHeight;
                    
                    Result[1].X = dWidth;
                    Result[1].Y = -dHeight;
                    
                    Result[2].X = dWidth;
                    Result[2].Y = 0;
                    
                    Result[3].X = 0;
                    Result[3].Y = 0;

                    break;
    
                
                case TextJustType.LeftTop:
                    
                    Result[0].X = -dWidth;
                    Result[0].Y = -dHeight;
                    
                    Result[1].X = 0;
                    Result[1].Y = -dHeight;
                    
                    Result[2].X = 0;
                    Result[2].Y = 0;
                    
                    Result[3].X = -dWidth;
                    Result[3].Y = 0;

                    break;
    

                case TextJustType.RightBottom:
                   
                    Result[0].X = 0;
                    Result[0].Y = -dHeight * 0.5F;
                    
                    Result[1].X = dWidth;
                    Result[1].Y = -dHeight * 0.5F;
                    
                    Result[2].X = dWidth;
                    Result[2].Y = dHeight * 0.5F;
                    
                    Result[3].X = 0;
                    Result[3].Y = dHeight * 0.5F;

                    break;
    
 
                case TextJustType.RightTop:
                   
                    Result[0].X = -dWidth;
                    Result[0].Y = -dHeight * 0.5F;
                    
                    Result[1].X = 0;
                    Result[1].Y = -dHeight * 0.5F;
                    
                    Result[2].X = 0;
                    Result[2].Y = dHeight * 0.5F;
                    
                    Result[3].X = -dWidth;
                    Result[3].Y = dHeight * 0.5F;
                    
                    break;
    
                // Any other justification gets the same centred box as Centre.
                default:
                                 
                    Result[0].X = -dWidth * 0.5F;
                    Result[0].Y = -dHeight * 0.5F;

                    Result[1].X = dWidth * 0.5F;
                    Result[1].Y = -dHeight * 0.5F;
                    
                    Result[2].X = dWidth * 0.5F;
                    Result[2].Y = dHeight * 0.5F;
                    
                    Result[3].X = -dWidth * 0.5F;
                    Result[3].Y = dHeight * 0.5F;
                    
                    break;
            }

			//根据角度和区域中心点求区域
			float tempx, tempy;
			// Each corner is rotated about the origin and then shifted by Pos, so the alignment
			// point stays at Pos whatever the angle.
			for (int i = 0; i < Result.Length; i++)
			{
				tempx = Result[i].X * aCosAngle - Result[i].Y * aSinAngle;
				tempy = Result[i].X * aSinAngle + Result[i].Y * aCosAngle;
				Result[i].X = tempx + Pos.X;
				Result[i].Y = tempy + Pos.Y;
			}
			return Result; //根据旋转重新对区域矩阵定位
		}

		/// <summary>
		/// Alternative to _Border that lets TGeoRange supply the corners; the box is shifted so its
		/// alignment point lies at Pos and, when FAngle is not zero, rotated by +FAngle about Pos.
		/// </summary>
		public PointF[] _Border2(float dWidth, float dHeight, PointF Pos, TextJustType Justification)
		{
			TGeoRange m_Range;
			PointF[] mPoints = new PointF[4];
			m_Range = new TGeoRange(dWidth, dHeight);
			PointF Org = Pos;
			PointF off = m_Range.GetAlignPoint(Justification);
			// NewOrg is computed from the alignment offset and the range below is shifted by
			// NewOrg.
			PointF NewOrg = new PointF(Org.X - off.X, Org.Y - off.Y);
			m_Range.xMin = m_Range.xMin + NewOrg.X;
			m_Range.yMin = m_Range.yMin + NewOrg.Y;
			m_Range.xMax = m_Range.xMax + NewOrg.X;
			m_Range.yMax = m_Range.yMax + NewOrg.Y;
			
			mPoints = m_Range.GetRangePoints();
			// At exactly zero the shifted corners are returned unchanged; otherwise they turn
			// about Pos, the alignment point, not about the box centre.
			if (FAngle != 0)
				GeoPoints_Rotate(ref mPoints, Pos, FAngle);
			return mPoints;
		}

		//计算文本需要占据的区域
		/// <param name="pStr">字符串</param>
		/// <param name="Pos">定位位置</param>
		/// <param name="Justification">文本的对齐方式</param>
		/// <returns>文本区域的四个角点</returns>
		private PointF[] GetBorder(string pStr, PointF Pos, TextJustType Justification)
		{
			int iLen, iLen2;
			// Returns null when there is no device context or the string is empty; the Draw
			// methods read Border[0] right after this call.
			if (this.FDeviceHandle == IntPtr.Zero || pStr.Length == 0) return null;

			iLen = pStr.Length;
			iLen2 = Encoding.Default.GetByteCount(pStr);

			// After this step iLen2 is always twice the character count, whatever the byte count
			// was, so a 3-character string adds 4 × FChar_Space × FZoom of spacing.
			if (iLen2 != 2 * iLen)
				iLen2 = 2 * iLen;
			// Width is the LOGFONT width times the default-encoding byte count, plus the spacing
			// term; height is the LOGFONT height plus one.
			lpRect.Right = (int)(this.FLogFont.Width*
				 System.Text.Encoding.Default.GetByteCount(pStr) + (iLen2 - 2) * (FChar_Space * FZoom));
			lpRect.Bottom = this.FLogFont.Height + 1;
			return _Border(			
				(float)(this.FLogFont.Width * 
					System.Text.Encoding.Default.GetByteCount(pStr) + (iLen2 - 2) * (FChar_Space * FZoom)),
				this.FLogFont.Height + 1, Pos, Justification);

		}
		/// <summary>
		/// Builds the box from the unzoomed style sizes rather than GDI metrics. Width is FWidth ×
		/// length + (length − 1) × FChar_Space, so 4 characters of width 6 with spacing 1 give 27.
		/// The box is placed at the element origin plus the style offsets.
		/// </summary>
		private PointF[] GetTextBorder(TextGeometry Text)
		{
			PointF[] Result = new PointF[4];

			PointF Org=new PointF((float)((SimpleGeometry)Text).Origin.X,(float)((SimpleGeometry)Text).Origin.Y);
			PointF offxy = new PointF((float)FoffsetX, (float)FoffsetY);

		
			if (FDeviceHandle == IntPtr.Zero || Text.TextLabel.Length == 0) return null;
			Result = _Border2(
			   (float)(FWidth * Text.TextLabel.Length + (Text.TextLabel.Length - 1) * FChar_Space),
			   (float)FHeight, new PointF(Org.X + offxy.X, Org.Y + offxy.Y), Text.Justification);
			return Result;
		}

		/// <summary>
		/// Only opaque white counts as transparent. Initialize sets FBkColor to exactly that value,
		/// so Draw enters the background branch only when a style supplies another colour.
		/// </summary>
		public bool IsColorTransparent(Color C)
		{
			return (C.A == 255) && (C.R == 255) && (C.G == 255) && (C.B == 255);
		}

		/// <summary>
		/// Call Initialize first, because this method uses FZoom and selects into FDeviceHandle. It
		/// copies the style into the fields, builds and creates the GDI font, and selects it only
		/// long enough to measure 'A' before restoring the previous font. Any exception is
		/// swallowed, and fields assigned before the failure keep their new values.
		/// </summary>
		public void SetFontByStyle(TextStyle aStyle, double dAngle)
		{
			try 
			{
				FColor = aStyle.GeneralStyleProperties.Color;
				//字体旋转角度=绕图元中心的旋转角度+自身旋转角度
				FAngle = dAngle + aStyle.textStyleProperties.Angle;
				FBkColor = aStyle.textStyleProperties.BKColor;
				FFontName = aStyle.textStyleProperties.TextFont;
				FWidth = aStyle.textStyleProperties.TextWidth;
				FHeight = aStyle.textStyleProperties.TextHeightg;
				FChar_Space = aStyle.textStyleProperties.CharSpacing;
				FLine_Space = aStyle.textStyleProperties.LineSpacing;
				// Negative spacings are clamped to 0, so spacing can only widen text, never narrow
				// it.
				if (FChar_Space < 0)
					FChar_Space = 0;
				if (FLine_Space < 0)
					FLine_Space = 0;

				FoffsetX = aStyle.textStyleProperties.XOffset;
				FoffsetY = aStyle.textStyleProperties.YOffset;

				// Sizes are zoomed and rounded with a floor of 1; for example, width 6 at zoom 0.1
				// gives 0.6, which rounds to 1.
				FLogFont.Width = (int)System.Math.Round(FWidth * FZoom);
				FLogFont.Height = (int)System.Math.Round(FHeight * FZoom);
				if (FLogFont.Height < 1)
				    FLogFont.Height =1;
				if (FLogFont.Width < 1)
				    FLogFont.Width =1;
				FLogFont.FaceName = FFontName;

				// GDI escapement is in tenths of a degree, so FAngle = π/6 gives 300. Orientation,
				// the per-glyph angle, gets the same value.
				FLogFont.Escapement = (int)System.Math.Round((double)(((10*FAngle * 180)) / System.Math.PI));
				FLogFont.Orientation = FLogFont.Escapement;
				// A new font handle is created on every call after the last one is deleted;
				// Release deletes the handle held at that time.
				if (FFontHandle != IntPtr.Zero)
					Win32Support.DeleteObject(FFontHandle);
				FFontHandle = Win32Support.CreateFontIndirect(ref FLogFont);
				// The new font is selected only for the measurement and is deselected right after,
				// so the DC does not hold it when the next call deletes it.
				IntPtr pOldFont = Win32Support.SelectObject(this.FDeviceHandle,
					this.FFontHandle);
				char c = 'A';
				Win32Support.GetTextExtentPoint32(this.FDeviceHandle, ref c, 1, ref FFontSize);
				Win32Support.SelectObject(this.FDeviceHandle,
					pOldFont);
			}
			catch { }
		}

		//根据渲染窗口比例来计算当前文字的大小
		public void SetFontByStyle(TextStyle aStyle, double dAngle,double Scale)
		{
			try
			{
				FColor = aStyle.GeneralStyleProperties.Color;
				//字体旋转角度=绕图元中心的旋转角度+自身旋转角度
				FAngle = dAngle + aStyle.textStyleProperties.Angle;
				FBkColor = aStyle.textStyleProperties.BKColor;
				FFontName = aStyle.textStyleProperties.TextFont;
				FWidth = aStyle.textStyleProperties.TextWidth;
				FHeight = aStyle.textStyleProperties.TextHeightg;
				FChar_Space = aStyle.textStyleProperties.CharSpacing;
				FLine_Space = aStyle.textStyleProperties.LineSpacing;
				if (FChar_Space < 0)
					FChar_Space = 0;
				if (FLine_Space < 0)
					FLine_Space = 0;

				FoffsetX = aStyle.textStyleProperties.XOffset;
				FoffsetY = aStyle.textStyleProperties.YOffset;

				// With ViewDependable set, the sizes follow Scale instead of FZoom: height 12 at
				// Scale 0.5 gives 6, where FZoom 2 would give 24. Character spacing elsewhere
				// still uses FZoom.
				if (aStyle.textStyleProperties.ViewDependable)//是否根据视图变化影响字体大小
				{
					FLogFont.Width = (int)System.Math.Round(FWidth * Scale);
					FLogFont.Height = (int)System.Math.Round(FHeight * Scale);
				}
				else
				{
					FLogFont.Width = (int)System.Math.Round(FWidth * FZoom);
					FLogFont.Height = (int)System.Math.Round(FHeight * FZoom);
				}
				if (FLogFont.Height < 1)
					FLogFont.Height = 1;
				if (FLogFont.Width < 1)
					FLogFont.Width = 1;
				FLogFont.FaceName = FFontName;

				FLogFont.Escapement = (int)System.Math.Round((double)(((10 * FAngle * 180)) / System.Math.PI));
				FLogFont.Orientation = FLogFont.Escapement;
				if (FFontHandle != IntPtr.Zero)
					Win32Support.DeleteObject(FFontHandle);
				FFontHandle = Win32Support.CreateFontIndirect(ref FLogFont);
				IntPtr pOldFont = Win32Support.SelectObject(this.FDeviceHandle,
					this.FFontHandle);
				char c = 'A';
				Win32Support.GetTextExtentPoint32(this.FDeviceHandle, ref c, 1, ref FFontSize);
				Win32Support.SelectObject(this.FDeviceHandle,
					pOldFont);
			}
			catch { }
		}
        /// <summary>
        /// Needs SetFontByStyle first, because FFontHandle and FFontSize come from it. Draws the
        /// string one character at a time along the rotated baseline, starting from corner 0 of
        /// GetBorder. It then writes bounding values into m_GraphText.TextRegion.
        /// </summary>
        public void Draw(string pStr, PointF Pos, TextJustType Justification, DrawArgs2D drawArgs, GraphText m_GraphText)
        {
			try
			{
				double X;
				double tsin, tcos, Rsin, Rcos;
				int EscChar;
				IntPtr pOldFont;
				char ch1;
				int DWith;
				Win32Support.Rect A;
				A = new Win32Support.Rect();

				int Count = pStr.Length;

				if (Count == 0) return;

				// With no device context GetBorder returns null, the Border[0] read throws, and
				// the empty catch ends the call with nothing drawn.
				PointF[] Border = GetBorder(pStr, Pos, Justification);

				double xl = Border[0].X;
				double yl = Border[0].Y;
				
				Rsin = System.Math.Sin(-this.FAngle);
				Rcos = System.Math.Cos(-this.FAngle);
				tcos = System.Math.Cos(this.FAngle);
				tsin = System.Math.Sin(this.FAngle);

				Win32Support.SetTextColor(this.FDeviceHandle, this.FColor);
				// Opaque mode is set only around DrawFontBk for a non-white background; the next
				// line switches to transparent mode in every case before any glyph is drawn.
				if (!IsColorTransparent(FBkColor))
				{
					Win32Support.SetBkMode(this.FDeviceHandle, Win32Support.BackGroundColorMode.OPAQUE);
					DrawFontBk(Border, FBkColor);
				}
				
				Win32Support.SetBkMode(this.FDeviceHandle, Win32Support.BackGroundColorMode.TRANSPARENTCOLOR);
				// SetFontByStyle clamps sizes to at least 1, so this check skips any text whose
				// zoomed height or width rounds to 1 or less; height 12 at zoom 0.1 gives 1 and is
				// skipped.
				if (this.FLogFont.Height <= 1 || this.FLogFont.Width <= 1)
				{//字符太小直接跳过，解决图纸比例过小对程序的影响
					Array.Resize<PointF>(ref Border, 0);
					return;
				}	
				
				pOldFont = Win32Support.SelectObject(this.FDeviceHandle,
						this.FFontHandle);
				EscChar = 0;
				int EscChart2 = 2;
				DWith = 0;
				while (EscChar < Count)
				{
					ch1 = pStr[EscChar];
					EscChart2 = 2;
					// Characters below code 1024 advance one FFontSize.cx and others advance two.
					// X is the sum of earlier advances plus index × FChar_Space × FZoom. With cx
					// 8, spacing 1, zoom 2 and "aB" followed by a character at or above 1024, X is
					// 0, 10 and 20, and DWith ends at 32.
					if (ch1 < 1024)
					{
						EscChart2 = 1;
					}

					if (EscChar == 0)
					{
						DWith = FFontSize.cx * EscChart2;
						X = 0 + (double)EscChar * FChar_Space * FZoom;
					}
					else
					{
						X = DWith + (double)EscChar * FChar_Space * FZoom;
						DWith = FFontSize.cx * EscChart2 + DWith;
					}


					// Y is subtracted because screen y grows downward, so a positive FAngle moves
					// later characters up the screen.
					A.Left = (int)System.Math.Round(xl + X * tcos);
					A.Top = (int)System.Math.Round(yl - X * tsin);
					EscChar++;
					Win32Support.DrawText(this.FDeviceHandle, ch1.ToString(), -1, ref A/*外接矩形*/,
						Win32Support.DrawTextFormatFlags.DT_NOCLIP);
				}  //绘制文本，带旋转角度，以左下角为起始位置

				// DWith2 is the total advance without spacing; together with the font height, used
				// for both corcx and corcy, it sets the extent of TextRegion.
				int DWith2;
				DWith2 = DWith;

				int corcx, corcy, corLeft, corTop, corRight;
				corcx = FLogFont.Height;
				corcy = FLogFont.Height;
				corLeft = A.Left;
				corTop = A.Top;
				corRight = A.Right;
				// The branch is chosen by the exact signs of the floating sine and cosine, and
				// only exact zeros reach the == 0 branches. For example, π gives a sine of about
				// 1.2e-16, so it takes the tsin > 0, tcos < 0 branch.
				if (tsin < 0)
				{
					if (tcos < 0)
					{
					    m_GraphText.TextRegion.XLow = (double)(xl + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YLow = (double)(yl + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin);
					    m_GraphText.TextRegion.XHigh = (double)(xl + (double)(DWith2 - corcx) * tcos + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YHigh = (double)(yl - (double)(DWith2 - corcx) * tsin + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin);
					}
					if (tcos > 0)
					{
					    m_GraphText.TextRegion.XLow = (double)(xl + (double)corcx / 2 * tsin - (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YLow = (double)(yl + (double)corcy / 2 * tcos + (double)corcx / 2 * tsin);
					    m_GraphText.TextRegion.XHigh = (double)(xl + (double)(DWith2 - corcx) * tcos + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YHigh = (double)(yl - (double)(DWith2 - corcx) * tsin + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin);

					}
					if (tcos == 0)
					{
					    m_GraphText.TextRegion.XLow = xl + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos;
					    m_GraphText.TextRegion.YLow = yl + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin;
					    m_GraphText.TextRegion.XHigh = (double)(xl + (double)(DWith2 - corcx) * tcos + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YHigh = (double)(yl - (double)(DWith2 - corcx) * tsin + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin - (double)corcy / 2 * tcos);
					}
				}
				if (tsin == 0)
				{
					if (tcos > 0)
					{
					    // At angle 0 with height 20, DWith2 100, xl 10 and yl 30, this gives XLow
					    // 20, YLow 40, XHigh 10 + (100 − 4 − 4) = 102 and YHigh 40; corcy / 5 and
					    // corcx / 5 use integer division.
					    m_GraphText.TextRegion.XLow = xl + (double)corcx / 2 * tcos;
					    m_GraphText.TextRegion.YLow = yl + (double)corcy / 2 * tcos;
					    m_GraphText.TextRegion.XHigh = xl + (double)((DWith2 - corcy / 5) - corcx / 5) * tcos;
					    m_GraphText.TextRegion.YHigh = yl + (double)corcy / 2 * tcos;
					}
					if (tcos < 0)
					{
					    m_GraphText.TextRegion.XLow = (double)(xl + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YLow = (double)(yl + (double)corcy / 2 * tcos + (double)corcx / 2 * tsin);
					    m_GraphText.TextRegion.XHigh = (double)(xl + (double)(DWith2 - corcx) * tcos + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YHigh = (double)(yl - (double)(DWith2 - corcx) * tsin + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin + (double)corcy / 2 * tsin);
					}
					if (tcos == 0)
					{
					    m_GraphText.TextRegion.XLow = (double)(xl + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YLow = (double)(yl + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin);
					    m_GraphText.TextRegion.XHigh = (double)(xl + (double)(DWith2 - corcx) * tcos + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YHigh = (double)(yl - (double)(DWith2 - corcx) * tsin + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin - (double)corcy / 2 * tcos);
					}
				}
				if (tsin > 0)
				{
					if (tcos > 0)
					{
					    m_GraphText.TextRegion.XLow = (double)(xl + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YLow = (double)(yl + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin);
					    m_GraphText.TextRegion.XHigh = (double)(xl + (double)(DWith2 - corcx) * tcos + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YHigh = (double)(yl - (double)(DWith2 - corcx) * tsin + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin);
					}
					if (tcos < 0)
					{
					    m_GraphText.TextRegion.XLow = (double)(xl + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YLow = (double)(yl + (double)corcy / 2 * tcos + (double)corcx / 2 * tsin);
					    m_GraphText.TextRegion.XHigh = (double)(xl + (double)(DWith2 - corcx) * tcos + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YHigh = (double)(yl - (double)(DWith2 - corcx) * tsin + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin - (double)corcy / 2 * tsin);
					}
					if (tcos == 0)
					{
					    m_GraphText.TextRegion.XLow = (double)(xl + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YLow = (double)(yl + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin);
					    m_GraphText.TextRegion.XHigh = (double)(xl + (double)(DWith2 - corcx) * tcos + (double)corcx / 2 * tsin + (double)corcy / 2 * tcos);
					    m_GraphText.TextRegion.YHigh = (double)(yl - (double)(DWith2 - corcx) * tsin + (double)corcy / 2 * tcos - (double)corcx / 2 * tsin - (double)corcy / 2 * tcos);
					}
				}
				
				// Puts back the font that was selected before the glyph loop.
				Win32Support.SelectObject(this.FDeviceHandle, pOldFont);
			}
			catch { }
		}
		
		
        /// <summary>
        /// 按对齐方式在指定位置绘制文本
        /// </summary>
        /// <param name="pStr">字符串</param>
        /// <param name="Pos">定位位置</param>
        /// <param name="Justification">文本的对齐方式</param>
		public void Draw(string pStr, PointF Pos, TextJustType Justification)
        {
			try
			{
				double tsin, tcos, Rsin, Rcos;
				IntPtr pOldFont;
				
				// lpRect is reset before GetBorder, so the Right and Bottom that GetBorder writes
				// reach DrawText together with the Left and Top set below.
				lpRect = new Win32Support.Rect();
				int Count = pStr.Length;

				if (Count == 0) return;
				
				PointF[] Border = GetBorder(pStr, Pos, Justification);
				double xl = Border[0].X;
				double yl = Border[0].Y;
				Rsin = System.Math.Sin(-this.FAngle);
				Rcos = System.Math.Cos(-this.FAngle);
				tcos = System.Math.Cos(this.FAngle);
				tsin = System.Math.Sin(this.FAngle);

				Win32Support.SetTextColor(this.FDeviceHandle, this.FColor);
				if (!IsColorTransparent(FBkColor))
				{
					Win32Support.SetBkMode(this.FDeviceHandle, Win32Support.BackGroundColorMode.OPAQUE);
					DrawFontBk(Border, FBkColor);
				}
				
				Win32Support.SetBkMode(this.FDeviceHandle, Win32Support.BackGroundColorMode.TRANSPARENTCOLOR);
				if (this.FLogFont.Height <= 1 || this.FLogFont.Width <= 1)
				{//字符太小直接跳过，解决图纸比例过小对程序的影响
					Array.Resize<PointF>(ref Border, 0);
					return;
				}

				pOldFont = Win32Support.SelectObject(this.FDeviceHandle,
						this.FFontHandle);
				lpRect.Left = (int)System.Math.Round(xl);
				lpRect.Top = (int)System.Math.Round(yl);//绘制文本，以文本区域的第一个角点为起始位置
				Win32Support.DrawTextFormatFlags t1;
				// DT_SINGLELINE keeps the string on one line and DT_NOCLIP lets it extend past
				// lpRect; rotation here comes only from the font's escapement.
				t1 = Win32Support.DrawTextFormatFlags.DT_SINGLELINE | Win32Support.DrawTextFormatFlags.DT_NOCLIP;
				Win32Support.DrawText(this.FDeviceHandle, pStr,
					Encoding.Default.GetByteCount(pStr), ref lpRect, t1);
				Win32Support.SelectObject(this.FDeviceHandle,
						pOldFont);
			}
			catch { }
		}
		/// <summary>
		/// Creates a rectangle region with YLow as top and YHigh as bottom and selects it as the
		/// clip region of FDeviceHandle. The handle is returned so the caller can free it with
		/// DeleteObject, since GDI uses its own copy once the region is selected.
		/// </summary>
		public IntPtr ClipText(int XLow, int YLow, int XHight, int YHigh)
		{
			Win32Support.Rect ClipBox;
			ClipBox = new Win32Support.Rect();
			ClipBox.Left = XLow;
			ClipBox.Right = XHight;
			ClipBox.Top = YLow;
			ClipBox.Bottom = YHigh;
			IntPtr rgn = GeoFont.CreateRectRgn(ClipBox.Left, ClipBox.Top,
				ClipBox.Right, ClipBox.Bottom);
			SelectClipRgn(FDeviceHandle, rgn);
			return rgn;
		}

	
		/// <summary>
		/// Rotates through polar form: (0,2) has length 2 and angle π/2, adding π/2 gives π, so the
		/// result is about (-2,0). Self is only read; the rotated vector is the return value.
		/// </summary>
		public PointF VectorRotate(ref PointF Self, double Angle)
		{
			double PolarLen, PolarAngle;
			PointF Result;
			Result = new PointF();
			PolarLen = (double)System.Math.Sqrt((System.Math.Pow(Self.X, 2) + System.Math.Pow(Self.Y, 2)));
			PolarAngle = (double)System.Math.Atan2(Self.Y, Self.X);
			PolarAngle += Angle;
			Result.X = (float)(PolarLen * System.Math.Cos(PolarAngle));
			Result.Y = (float)(PolarLen * System.Math.Sin(PolarAngle));
			return Result;
		}


		/// <summary>
		/// Single-point form of GeoPoints_Rotate: turns oldPoint about Center by Angle radians.
		/// </summary>
		private PointF RotatePoint(PointF oldPoint, float Angle, PointF Center)
		{
			PointF newPoint = new System.Drawing.PointF(0,0);
			float a = Angle;
			newPoint.X = (float)((oldPoint.X - Center.X) * System.Math.Cos(a) - (oldPoint.Y - Center.Y) * System.Math.Sin(a) + Center.X);
			newPoint.Y = (float)((oldPoint.X - Center.X) * System.Math.Sin(a) + (oldPoint.Y - Center.Y) * System.Math.Cos(a) + Center.Y);
			return newPoint;
		}
		#region 实际应用中未考虑的地方

		public void DrawList(string[] strings, PointF Pos, TextJustType Justification)
		{

		}
		#endregion
		

		#region 构造函数和析构函数

		public GeoFont(IntPtr HDC, double ViewZoom)
		{
		}

		public GeoFont()
		{

		}

		/// <summary>
		/// Must run before SetFontByStyle or either Draw, because both constructors leave
		/// FDeviceHandle and FZoom at their defaults. It resets the LOGFONT template (weight 0, no
		/// italic, underline or strikeout, GB2312 character set) and sets a 6 × 12 size, black text
		/// and an opaque white background, which IsColorTransparent treats as no background.
		/// </summary>
		public void Initialize(IntPtr HDC, double ViewZoom)
		{
			this.FPrevStyle = null;
			FLogFont = new Win32Support.LOGFONT();
			FLogFont.Weight = 0;
			FLogFont.Italic = Win32Support.ByteBool.False;
			FLogFont.Underline = Win32Support.ByteBool.False;
			FLogFont.StrikeOut = Win32Support.ByteBool.False;
			FLogFont.CharSet = Win32Support.CharacterSet.GB2312_CHARSET;
			FLogFont.OutPrecision = Win32Support.OutPrecision.OUT_DEFAULT_PRECIS;
			FLogFont.ClipPrecision = Win32Support.ClipPrecision.CLIP_DEFAULT_PRECIS;
			FLogFont.Quality = Win32Support.LogFontQuality.PROOF_QUALITY;
			FLogFont.PitchAndFamily = Win32Support.PitchAndFamily.VARIABLE_PITCH;

			FWidth = 6;
			FHeight = 12;
			FColor = Color.Black;
			FBkColor = Color.FromArgb(255, 255, 255, 255);
			FAngle = 0;
			FDeviceHandle = HDC;
			FFontName = "宋体";
			FZoom = ViewZoom;
			// Alignment is a device-context setting, not part of the font, so it stays in effect
			// for later draws on this HDC.
			Win32Support.SetTextAlign(this.FDeviceHandle, Win32Support.TextAlignmentOptions.TA_LEFT | Win32Support.TextAlignmentOptions.TA_TOP | Win32Support.TextAlignmentOptions.TA_NOUPDATECP);

		}

		/// <summary>
		/// Frees the current font and zeroes the field, so a later SetFontByStyle creates a new
		/// font without deleting anything first.
		/// </summary>
		public void Release()
		{
			Win32Support.DeleteObject(this.FFontHandle);
			this.FFontHandle = IntPtr.Zero;
		}
		#endregion

		private void ITest()
		{
			Win32Support.Rect A;
			A = new Win32Support.Rect();
		}
	}
}
