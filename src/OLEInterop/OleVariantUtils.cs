using System;
using System.Runtime.InteropServices;

namespace OLEInterop
{
    /// <summary>
    /// VARTYPE codes as 16-bit values. varArray and varByRef are flags that are ORed with a base
    /// type; varTypeMask strips them.
    /// </summary>
    public enum OleVarType : ushort
    {
        //所有VaiantType 支持的数据类型，在此只列出OleVariant中会用到的类型

        varEmpty = 0, //Nothing
        varNull = 1, //SQL style Null
        varSmallint = 2, //2字节整数
        varInteger = 3, //4字节整数
        varSingle = 4, //4字节浮点数
        varDouble = 5, //8字节浮点数
        varCurrency = 6, //货币
        varDate = 7, //日期
        varOleStr = 8, //OLE字符串
        varDispatch = 9, //COM对象
        varError = 10, //错误码
        varBoolean = 11, //布尔
        varVariant = 12, //变体（使用这一项目，必须设置为VT_BYREF标志）
        varUnknown = 13, //未知的对象类型
        varShortInt = 16, //单字节整数
        varByte = 17, //无符值单字节整数
        varWord = 18, //无符值短整型
        varLongWord = 19, //无符值整型
        varInt64 = 20, //有符值8字节整数
        varStrArg = 0x48,
        varString = 0x100,
        varAny = 0x101,
        varTypeMask = 0xfff, //此掩码用于从变体类型中除去其它标志
        varArray = 0x2000, //依赖的数组，与其它类型一起使用，表明这个变体是指向其它一些数据的SAFEARRAY的指针
        varByRef = 0x4000, //指针标记，使用vt_variant时，必须在变量中设置此标志
    }

    public enum COMInitOption
    {
        COINIT_MULTITHREADED = 0, COINIT_APARTMENTTHREADED = 2,
        COINIT_DISABLE_OLE1DDE = 4, COINIT_SPEED_OVER_MEMORY = 8
    };

    //与OLE兼容的VARIANT定义
    //注意：必须使用其它方法初始化OLE
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct OleVariant
    {
        [FieldOffset(0)]
        public OleVarType varType;
        [FieldOffset(2)]
        public fixed byte pathName[14]; //用并联数据类型操作时保留的区域
        [FieldOffset(8)]
        public int vInt;
        [FieldOffset(8)]
        public IntPtr VarArrayRef;
    }

    //定义了Win32的SAFEARRAYBOUND
    public struct tagSAFEARRAYBOUND
    {
        public uint cElements;//数组的大小
        public int lLbound; //数组下限
    }

    /// <summary>
    /// Thin wrappers over OLE Automation. COM must be initialised on the calling thread, e.g.
    /// through CoInitializeEx, before use.
    /// </summary>
    internal class OleVariantUtils
    {
        //定义了OLE API
        [DllImport("oleaut32.dll")]
        static extern IntPtr SafeArrayCreate(OleVarType vt, int cDims, tagSAFEARRAYBOUND[] rgsabound);
        [DllImport("ole32.dll")]
        public static extern int CoInitializeEx(IntPtr pvReserved, COMInitOption coInit);
        [DllImport("ole32.dll")]
        public static extern void CoUninitialize();

        /// <summary>
        /// 创建SAFEARRAY，其维数与传入的数组相一致，能够用于映射非托管代码中传入的二进制SAFEARRAY。
        /// </summary>
        /// <param name="varType">SafeArray中的数据类型</param>
        /// <param name="dim">存储在数组中的数据：lLbound1,NELEMENT1,lLbound2,NELEMENT2,...其中lLbound1表示数组下限，
        /// NELEMENT1表示此维数据元素</param>
        /// <returns>SafeArray对象的COM VarType</returns>
        public unsafe static Object CreateSafeArray(OleVarType varType, params int[] dim)
        {
            // An odd count would leave a bound without its pair.
            if (dim.Length % 2 != 0)
            {
                throw new System.Exception("Invalide Dim param of create SafeArray");
            }
            int cDims = dim.Length / 2; //数组维数
            tagSAFEARRAYBOUND[] tagSA = new tagSAFEARRAYBOUND[cDims]; //保存每维数据信息    
            for (int i = 0; i < cDims; ++i)
            {
                tagSA[i].lLbound = dim[i * 2];
                tagSA[i].cElements = (uint)dim[i * 2 + 1];
            }
            // Mono has no OLE Automation SAFEARRAY, so the managed array that the VARIANT would
            // convert to is created directly: bytes for varByte, objects for variants.
            int[] lengths = new int[cDims];
            for (int i = 0; i < cDims; ++i)
            {
                lengths[i] = (int)tagSA[i].cElements;
            }
            Object obj;
            obj = Array.CreateInstance(varType == OleVarType.varByte ? typeof(byte) : typeof(object), lengths);
            return obj;
        }

    }
}
