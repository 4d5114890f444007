// Stand-in for the COM type library RDataStreamAdapter (RDataStreamReaderClass, the data stream that
// WebExServer passes to the COM extension), which can't be had here: no COM under Mono.
// A plain class over a memory stream that is also a ComTypes.IStream. Writes go to the end,
// reads go on from the read position; a variant or an entity is written behind a ResultDataTypeEnum tag.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Serialization.Formatters.Binary;

namespace RDataStreamAdapter
{
    public enum ResultDataTypeEnum
    {
        rdtNone = 0,
        rdtVariant = 1,
        rdtEntity = 2
    }

    /// <summary>
    /// 实体写入流、由流读出的对象（COM 实体的 SaveToStream / LoadFromStream 取用）
    /// </summary>
    public interface IRDataStreamReader
    {
        void WriteData(object Data);
        void WriteVariant(object Value);
        void WriteEntity(string TypeName, byte[] Data);
        ResultDataTypeEnum ReadType();
        void ReadVariant(out object Value);
        void ReadEntity(ref string TypeName, ref object Data);
        Stream BeginRead();
        void EndRead();
        Stream BeginWrite();
    }

    public interface RDataStreamReader : IRDataStreamReader
    {
    }

    public class RDataStreamReaderClass : RDataStreamReader, IStream
    {
        private MemoryStream m_Data = new MemoryStream();
        private long m_ReadPos;

        /// <summary>
        /// 字节原样写入；实体写出自身
        /// </summary>
        public void WriteData(object Data)
        {
            if (Data is byte[])
                BeginWrite().Write((byte[])Data, 0, ((byte[])Data).Length);
            else
                ((BaseEntityClass.IEntityObject)Data).SaveToStream(this);
        }

        public void WriteVariant(object Value)
        {
            BeginWrite().WriteByte((byte)ResultDataTypeEnum.rdtVariant);
            new BinaryFormatter().Serialize(m_Data, Value == null ? DBNull.Value : Value);
        }

        public void WriteEntity(string TypeName, byte[] Data)
        {
            BeginWrite().WriteByte((byte)ResultDataTypeEnum.rdtEntity);
            new BinaryFormatter().Serialize(m_Data, new object[] { TypeName, Data });
        }

        /// <summary>
        /// 流已读完时为 rdtNone
        /// </summary>
        public ResultDataTypeEnum ReadType()
        {
            int aType = BeginRead().ReadByte();
            EndRead();
            return aType < 0 ? ResultDataTypeEnum.rdtNone : (ResultDataTypeEnum)aType;
        }

        public void ReadVariant(out object Value)
        {
            Value = BeginRead().Position < m_Data.Length ? new BinaryFormatter().Deserialize(m_Data) : null;
            EndRead();
        }

        public void ReadEntity(ref string TypeName, ref object Data)
        {
            object[] entity = (object[])new BinaryFormatter().Deserialize(BeginRead());
            EndRead();
            TypeName = (string)entity[0];
            Data = entity[1];
        }

        public Stream BeginRead()
        {
            m_Data.Position = m_ReadPos;
            return m_Data;
        }

        public void EndRead()
        {
            m_ReadPos = m_Data.Position;
        }

        public Stream BeginWrite()
        {
            m_Data.Seek(0, SeekOrigin.End);
            return m_Data;
        }

        #region IStream
        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            int count = BeginRead().Read(pv, 0, Math.Min(cb, pv.Length));
            EndRead();
            if (pcbRead != IntPtr.Zero)
                Marshal.WriteInt32(pcbRead, count);
        }

        /// <summary>
        /// In this stub Write always appends at the end of the data and ignores the position set by
        /// Seek, whereas IStream::Write writes at the stream's one seek pointer.
        /// </summary>
        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            BeginWrite().Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
                Marshal.WriteInt32(pcbWritten, cb);
        }

        /// <summary>
        /// 移动读位置：dwOrigin 0 自开头，1 自当前，2 自末尾
        /// </summary>
        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // Only the read position moves here, so a later Write still goes to the end; in
            // IStream the same seek pointer serves both reading and writing.
            m_ReadPos = dlibMove + (dwOrigin == 0 ? 0 : dwOrigin == 1 ? m_ReadPos : m_Data.Length);
            if (plibNewPosition != IntPtr.Zero)
                Marshal.WriteInt64(plibNewPosition, m_ReadPos);
        }

        public void SetSize(long libNewSize)
        {
            m_Data.SetLength(libNewSize);
        }

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            throw new NotSupportedException();
        }

        public void Commit(int grfCommitFlags)
        {
        }

        public void Revert()
        {
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
        }

        /// <summary>
        /// Only cbSize is set and grfStatFlag is ignored, while IStream::Stat also fills the
        /// element type and the other fields of STATSTG.
        /// </summary>
        public void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
        {
            pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
            pstatstg.cbSize = m_Data.Length;
        }

        public void Clone(out IStream ppstm)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
