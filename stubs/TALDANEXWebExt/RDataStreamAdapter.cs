// Stand-in for the product's COM type library RDataStreamAdapter (the data stream that carries
// values and entities between the server and its COM libraries). Only the members WebExServer calls:
// a stream of values in memory; byte arrays written to it are also its IStream content.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace RDataStreamAdapter
{
    public enum ResultDataTypeEnum
    {
        rdtNone,
        rdtVariant
    }

    public interface IRDataStreamReader
    {
        ResultDataTypeEnum ReadType();
        void ReadVariant(out object Value);
        void WriteData(object Value);
        void ReadEntity(ref string ClassName, ref object Data);
    }

    public interface RDataStreamReader : IRDataStreamReader
    {
    }

    public class RDataStreamReaderClass : RDataStreamReader, IStream
    {
        private Queue<object> m_Values = new Queue<object>();
        private MemoryStream m_Bytes = new MemoryStream();

        public ResultDataTypeEnum ReadType()
        {
            return m_Values.Count > 0 ? ResultDataTypeEnum.rdtVariant : ResultDataTypeEnum.rdtNone;
        }

        public void ReadVariant(out object Value)
        {
            Value = m_Values.Count > 0 ? m_Values.Dequeue() : DBNull.Value;
        }

        public void WriteData(object Value)
        {
            m_Values.Enqueue(Value);
            byte[] bytes = Value as byte[];
            if (bytes != null)
                m_Bytes.Write(bytes, 0, bytes.Length);
        }

        public void ReadEntity(ref string ClassName, ref object Data)
        {
            ReadVariant(out Data);
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int n = m_Bytes.Read(pv, 0, Math.Min(cb, pv.Length));
            if (pcbRead != IntPtr.Zero)
                Marshal.WriteInt32(pcbRead, n);
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            byte[] bytes = new byte[cb];
            Array.Copy(pv, bytes, cb);
            WriteData(bytes);
            if (pcbWritten != IntPtr.Zero)
                Marshal.WriteInt32(pcbWritten, cb);
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            long pos = m_Bytes.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
                Marshal.WriteInt64(plibNewPosition, pos);
        }

        public void SetSize(long libNewSize) { m_Bytes.SetLength(libNewSize); }
        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
        public void Commit(int grfCommitFlags) { }
        public void Revert() { throw new NotSupportedException(); }
        public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
        public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag) { throw new NotSupportedException(); }
        public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
    }
}
