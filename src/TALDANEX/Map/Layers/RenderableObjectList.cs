/*
 * Keeps a named, ordered list of arbitrary objects and forwards updating, drawing and locating to
 * each of them. An object takes part only if it is a BaseExtension whose GetExtension returns the
 * wanted interface; any other object stays in the list but is passed over. Each pass walks a
 * ToArray snapshot, so the list can change during a pass without the enumeration throwing.
 */
using System.Collections.Generic;
using TALDANEX.Frame;
using TALDANEX.Map.Rendering;
using RenderStyle = TALDANEX.Map.Rendering.RenderStyle;

namespace TALDANEX.Map.Layers
{
    /// <summary>
    /// 有名称的图层列表:按次序绘制其中的图层,并在其中定位
    /// </summary>
    public class RenderableObjectList : BaseExtension, IRenderable2D, ILocate2D
    {
        private string m_Name;
        /// <summary>
        /// Held as plain object, so Add accepts anything, null and duplicates included; a duplicate
        /// is drawn and located twice.
        /// </summary>
        private List<object> m_ObjectList = new List<object>();
        private RenderStyle m_RenderStyle = RenderStyle.General;
        private bool m_IsInitialized;
        private bool m_Locateable = true;

        public RenderableObjectList(string name)
        {
            m_Name = name;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public List<object> ObjectList
        {
            get { return m_ObjectList; }
        }

        public int Count
        {
            get { return m_ObjectList.Count; }
        }

        public object this[int index]
        {
            get { return m_ObjectList[index]; }
        }

        public void Add(object obj)
        {
            m_ObjectList.Add(obj);
        }

        public void Remove(object obj)
        {
            // List.Remove drops only the first equal entry and does nothing when the object is
            // absent.
            m_ObjectList.Remove(obj);
        }

        public RenderStyle RenderStyle
        {
            get { return m_RenderStyle; }
            set { m_RenderStyle = value; }
        }

        public bool IsInitialized
        {
            get { return m_IsInitialized; }
            set { m_IsInitialized = value; }
        }

        public bool Locateable
        {
            get { return m_Locateable; }
            set { m_Locateable = value; }
        }

        /// <summary>
        /// Only raises the flag; the listed objects are not initialized here.
        /// </summary>
        public void Initialize(DrawArgs2D drawArgs)
        {
            m_IsInitialized = true;
        }

        public void Update(DrawArgs2D drawArgs)
        {
            foreach (object obj in m_ObjectList.ToArray())
            {
                IRenderable2D renderable = Extension(obj, typeof(IRenderable2D)) as IRenderable2D;
                if (renderable != null)
                    renderable.Update(drawArgs);
            }
        }

        public void Render(DrawArgs2D drawArgs)
        {
            foreach (object obj in m_ObjectList.ToArray())
            {
                IRenderable2D renderable = Extension(obj, typeof(IRenderable2D)) as IRenderable2D;
                if (renderable != null)
                    renderable.Render(drawArgs);
            }
        }

        public List<LocateInfo> Locate(DrawArgs2D drawArgs, LocateArgs locateArgs)
        {
            List<LocateInfo> ret = new List<LocateInfo>();
            foreach (object obj in m_ObjectList.ToArray())
            {
                ILocate2D locate = Extension(obj, typeof(ILocate2D)) as ILocate2D;
                // Objects whose Locateable is false are skipped, and the results are appended in
                // list order.
                if (locate != null && locate.Locateable)
                    ret.AddRange(locate.Locate(drawArgs, locateArgs));
            }
            return ret;
        }

        private static object Extension(object obj, System.Type type)
        {
            BaseExtension extension = obj as BaseExtension;
            return extension == null ? null : extension.GetExtension(type);
        }
    }
}
