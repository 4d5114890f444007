// Stand-in for the missing remote DEMDataServer (elevation tile pyramid, endpoint "DEMServer"): only the members
// that ServerCallAgent calls, kept like DOMDataServer's models and cells (with its helpers) in the server's database.
using System.IO;
using System.Xml.Serialization;
using TALDANEX.Entities.DataModel;

namespace TALDANEX.Server.SubServers
{
    public class DEMDataServer : SubServer, IDEMDataServer
    {
        private const string KIND_MODEL = "DEMModel";
        private const string KIND_CELL = "DEMCell";

        public string CreatModel(DEMModel demModel)
        {
            return DOMDataServer.CreatModel(KIND_MODEL, demModel);
        }

        public bool DeleteCells(DEMCell[] cells, string model)
        {
            return DOMDataServer.DeleteCells(KIND_CELL, cells, model);
        }

        public bool DeleteModel(string ID)
        {
            return DOMDataServer.DeleteModel(KIND_MODEL, KIND_CELL, ID);
        }

        public byte[] GetCellData(int Level, int Row, int Col, string ModelID)
        {
            DEMCell cell = QueryCell(ModelID, Level, Row, Col);
            return cell == null ? null : cell.Data;
        }

        public bool IsExistID(string id)
        {
            return StandInStore.Exists(KIND_MODEL, id);
        }

        public bool IsLeafNode(string id)
        {
            return StandInStore.List<DEMModel>(KIND_MODEL, "OWNERID", id).Count == 0;
        }

        public DEMCell QueryCell(string modelID, int level, int row, int col)
        {
            return StandInStore.Get<DEMCell>(KIND_CELL, DOMDataServer.CellID(modelID, level, row, col));
        }

        public DEMCell[] QueryCellByRange(string modelID, int level, int beginRow, int beginCol, int endRow, int endCol)
        {
            return DOMDataServer.QueryCellByRange<DEMCell>(KIND_CELL, modelID, level, beginRow, beginCol, endRow, endCol).ToArray();
        }

        public DEMModel QueryModel(string modelID)
        {
            return StandInStore.Get<DEMModel>(KIND_MODEL, modelID);
        }

        public DEMModel[] QueryModelByOwnerID(string ownerID)
        {
            return StandInStore.List<DEMModel>(KIND_MODEL, "OWNERID", ownerID).ToArray();
        }

        public bool UpdateCells(string modelID, DEMCell[] cell)
        {
            DOMDataServer.PutCells(KIND_CELL, modelID, cell);
            return true;
        }

        public bool UpdateModel(string DEMModelXml)
        {
            return DOMDataServer.UpdateModel(KIND_MODEL, (DEMModel)new XmlSerializer(typeof(DEMModel)).Deserialize(new StringReader(DEMModelXml)));
        }

        public string GetRasterModelInfo(string ModelID)
        {
            return DOMDataServer.ToXml(QueryModel(ModelID));
        }
    }
}
