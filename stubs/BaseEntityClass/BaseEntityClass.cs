// Stand-in for the COM type library BaseEntityClass (IEntityObject, IGeneralObject), which can't be had here:
// no COM under Mono. A COM entity is a plain class around the managed entity of the same stream format.
using System.IO;
using RDataStreamAdapter;

namespace BaseEntityClass
{
    public interface IEntityObject
    {
        void SaveToStream(object AStream);
        void LoadFromStream(object AStream);
    }

    public interface IGeneralObject : IEntityObject
    {
    }

    /// <summary>
    /// COM 实体：托管实体写入数据流、由数据流或字节读出
    /// </summary>
    public class EntityObjectClass : IGeneralObject
    {
        protected TALDANEX.Entities.BaseEntityClass.EntityObject m_Entity;

        public EntityObjectClass(TALDANEX.Entities.BaseEntityClass.EntityObject Entity)
        {
            m_Entity = Entity;
        }

        public TALDANEX.Entities.BaseEntityClass.EntityObject Entity
        {
            get { return m_Entity; }
        }

        public void SaveToStream(object AStream)
        {
            m_Entity.SaveToStream(((IRDataStreamReader)AStream).BeginWrite());
        }

        public void LoadFromStream(object AStream)
        {
            if (AStream is byte[])
            {
                m_Entity.LoadFromStream(new MemoryStream((byte[])AStream));
                return;
            }
            IRDataStreamReader reader = (IRDataStreamReader)AStream;
            m_Entity.LoadFromStream(reader.BeginRead());
            reader.EndRead();
        }
    }
}
