/*
 * Declares managed mirrors of GDI structures and flag values, with P/Invoke entry points into
 * gdi32 and user32 for creating fonts and for measuring and drawing text on a device context. A
 * font handle from CreateFontIndirect only takes effect once SelectObject puts it into the device
 * context. SelectObject returns the object it replaced, and the font stays allocated until
 * DeleteObject frees it. The class holds no state.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace TALDANEX.Utilities
{
    /// <summary>
    /// GDI 文字输出所用的 Win32 结构和函数
    /// </summary>
    public class Win32Support
    {
        /// <summary>
        /// One-byte enum so that Italic, Underline and StrikeOut marshal as single bytes, matching
        /// the native LOGFONT layout; a bool field would marshal as a four-byte BOOL and shift
        /// every later field.
        /// </summary>
        public enum ByteBool : byte { False = 0, True = 1 }

        public enum CharacterSet : byte { ANSI_CHARSET = 0, DEFAULT_CHARSET = 1, GB2312_CHARSET = 134 }

        public enum OutPrecision : byte { OUT_DEFAULT_PRECIS = 0 }

        public enum ClipPrecision : byte { CLIP_DEFAULT_PRECIS = 0 }

        public enum LogFontQuality : byte { DEFAULT_QUALITY = 0, PROOF_QUALITY = 2 }

        public enum PitchAndFamily : byte { DEFAULT_PITCH = 0, VARIABLE_PITCH = 2 }

        /// <summary>
        /// Int-backed, unlike the byte enums above, because SetBkMode takes its mode as an int.
        /// </summary>
        public enum BackGroundColorMode { TRANSPARENTCOLOR = 1, OPAQUE = 2 }

        /// <summary>
        /// Every member is zero, so any combination of them yields 0: left and top alignment with
        /// the current position left unchanged.
        /// </summary>
        [Flags]
        public enum TextAlignmentOptions : uint { TA_NOUPDATECP = 0, TA_LEFT = 0, TA_TOP = 0 }

        [Flags]
        public enum DrawTextFormatFlags : uint { DT_SINGLELINE = 0x20, DT_NOCLIP = 0x100 }

        /// <summary>
        /// Unicode marshalling makes FaceName a fixed 32-character UTF-16 buffer, as
        /// CreateFontIndirectW expects; longer names are cut to 31 characters plus the terminating
        /// null.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public struct LOGFONT
        {
            public int Height;
            public int Width;
            public int Escapement;
            public int Orientation;
            public int Weight;
            public ByteBool Italic;
            public ByteBool Underline;
            public ByteBool StrikeOut;
            public CharacterSet CharSet;
            public OutPrecision OutPrecision;
            public ClipPrecision ClipPrecision;
            public LogFontQuality Quality;
            public PitchAndFamily PitchAndFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string FaceName;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SIZE
        {
            public int cx;
            public int cy;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("gdi32.dll", EntryPoint = "CreateFontIndirectW")]
        public static extern IntPtr CreateFontIndirect(ref LOGFONT lplf);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Takes the first character by reference so a caller can pass an element of a char array
        /// with its count, and no null terminator is needed; the width and height come back in
        /// lpSize in logical units.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetTextExtentPoint32W", CharSet = CharSet.Unicode)]
        public static extern bool GetTextExtentPoint32(IntPtr hdc, ref char lpString, int c, ref SIZE lpSize);

        [DllImport("gdi32.dll", EntryPoint = "SetTextColor")]
        private static extern uint SetTextColor(IntPtr hdc, uint crColor);

        /// <summary>
        /// Packs the colour into a COLORREF laid out as 0x00BBGGRR and drops alpha; for example,
        /// R=255, G=128, B=0 gives 0xFF | 0x8000 | 0 = 0x80FF. Returns the previous text colour.
        /// </summary>
        public static uint SetTextColor(IntPtr hdc, Color color)
        {
            return SetTextColor(hdc, (uint)(color.R | (color.G << 8) | (color.B << 16)));
        }

        [DllImport("gdi32.dll", EntryPoint = "SetBkMode")]
        private static extern int SetBkMode(IntPtr hdc, int iBkMode);

        public static int SetBkMode(IntPtr hdc, BackGroundColorMode mode)
        {
            return SetBkMode(hdc, (int)mode);
        }

        [DllImport("gdi32.dll")]
        public static extern uint SetTextAlign(IntPtr hdc, TextAlignmentOptions fMode);

        /// <summary>
        /// With DT_SINGLELINE | DT_NOCLIP the text stays on one line and may draw outside lpRect;
        /// an nCount of -1 makes DrawText measure the string up to its null.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "DrawTextW", CharSet = CharSet.Unicode)]
        public static extern int DrawText(IntPtr hdc, string lpString, int nCount, ref Rect lpRect, DrawTextFormatFlags uFormat);
    }
}
