/*
 * Stores a plotting layer on disk as a directory of .ele files, one per element. Each file holds a
 * BinaryFormatter-serialized two-slot array of payload and style. Read rebuilds a GraphLayer from
 * such a directory, the Append overloads write single elements, and the ReMove overloads delete
 * them. Geometry elements and features are filed under their ObjectID, while measurement elements
 * get a fresh GUID file name and are found again by content. A null path argument falls back to
 * the path given to the constructor.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TALDANEX.Entities.FeatureEntity;
using TALDANEX.Entities.Styles;
using TALDANEX.Map.Elements;
using TALDANEX.Map.Layers;

namespace TALDANEX.Serialize.LocalDataSerialize
{
    /// <summary>
    /// 标绘图层的本地缓存:图层是一个目录,每个图元是其中的一个文件(文件名为图元的 ObjectID)
    /// </summary>
    public class LocalDataSerialize
    {
        private string m_Path;
        private TALDANEX.Frame.Application m_Application;

        public LocalDataSerialize(string path, TALDANEX.Frame.Application application)
        {
            m_Path = path;
            m_Application = application;
        }

        /// <summary>
        /// 从目录读出图层
        /// </summary>
        public GraphLayer Read(DirectoryInfo directory)
        {
            GraphLayer layer = new GraphLayer();
            layer.Name = directory.Name;
            layer.ID = directory.Name;
            layer.Path = directory.FullName;
            // A missing directory yields an empty layer that already carries the name, ID and
            // path.
            if (!directory.Exists)
                return layer;
            FileInfo[] files = directory.GetFiles("*.ele");
            // Elements are appended in the order of their files' creation times.
            Array.Sort(files, delegate(FileInfo a, FileInfo b) { return a.CreationTimeUtc.CompareTo(b.CreationTimeUtc); });
            foreach (FileInfo file in files)
            {
                object[] item;
                using (FileStream stream = file.OpenRead())
                    item = (object[])new BinaryFormatter().Deserialize(stream);
                if (item[0] is TALDANEX.Map.Elements.MeasureLength)
                    layer.Append(item[0], null);
                else
                {
                    GeometryElement element = (GeometryElement)layer.Append(item[0], (Style)item[1]);
                    // The file name without .ele is the ObjectID, which restores the ID that
                    // Append used to name the file.
                    element.ObjectID = Path.GetFileNameWithoutExtension(file.Name);
                }
            }
            return layer;
        }

        public void Append(string path, TALDANEX.Map.Elements.MeasureLength element)
        {
            // Measurements carry no ID, so each call writes a new file, and the GUID is not stored
            // on the element.
            Write(path, Guid.NewGuid().ToString(), new object[] { element, null });
        }

        public void Append(string path, GeometryElement element)
        {
            // Assigns a GUID to the element itself when it has none, so that a later ReMove finds
            // the same file.
            if (string.IsNullOrEmpty(element.ObjectID))
                element.ObjectID = Guid.NewGuid().ToString();
            Feature feature = element.Feature;
            if (feature == null)
            {
                feature = new Feature();
                // An element without a Feature gets a new one that carries the element's custom
                // property data.
                feature.CustomProperties.PropertyData = element.CustomProperties.PropertyData;
            }
            feature.ObjectID = element.ObjectID;
            feature.Geometry = element.Geometry;
            feature.MetaClassName = element.MetaClassName;
            // File.Create overwrites, so appending an element whose ObjectID already has a file
            // replaces that file.
            Write(path, element.ObjectID, new object[] { feature, element.Style });
        }

        public void Append(string path, Feature feature, Style style)
        {
            if (string.IsNullOrEmpty(feature.ObjectID))
                feature.ObjectID = Guid.NewGuid().ToString();
            Write(path, feature.ObjectID, new object[] { feature, style });
        }

        public void ReMove(string path, Feature feature)
        {
            System.IO.File.Delete(FileName(path, feature.ObjectID));
        }

        public void ReMove(string path, GeometryElement element)
        {
            System.IO.File.Delete(FileName(path, element.ObjectID));
        }

        public void ReMove(string path, TALDANEX.Map.Elements.MeasureLength element)
        {
            // Deserializes each .ele file in turn. The first measurement with equal M_Coord and
            // equal geometry length is deleted, and the scan stops there.
            foreach (string file in Directory.GetFiles(path == null ? m_Path : path, "*.ele"))
            {
                object[] item;
                using (FileStream stream = System.IO.File.OpenRead(file))
                    item = (object[])new BinaryFormatter().Deserialize(stream);
                TALDANEX.Map.Elements.MeasureLength stored = item[0] as TALDANEX.Map.Elements.MeasureLength;
                if (stored != null && stored.M_Coord == element.M_Coord && stored.M_Geometry.Length == element.M_Geometry.Length)
                {
                    System.IO.File.Delete(file);
                    return;
                }
            }
        }

        private string FileName(string path, string id)
        {
            return Path.Combine(path == null ? m_Path : path, id + ".ele");
        }

        private void Write(string path, string id, object[] item)
        {
            string file = FileName(path, id);
            // CreateDirectory creates any missing parent directories and does nothing when the
            // directory already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (FileStream stream = System.IO.File.Create(file))
                new BinaryFormatter().Serialize(stream, item);
        }
    }
}
