// Stand-in for the missing remote DOMDataServer (orthophoto tile pyramid, endpoint "DOMServer"): only the members
// that ServerCallAgent calls. Models and cells are kept in the server's database (StandInStore): a cell by
// "model:level:row:col" with its model as owner, a model with its owner model. DEMDataServer uses the same helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TALDANEX.Entities.DataModel;

namespace TALDANEX.Server.SubServers
{
    public class DOMDataServer : SubServer, IDOMDataServer
    {
        public const string KIND_MODEL = "DOMModel";
        public const string KIND_CELL = "DOMCell";

        #region 影像与高程共用
        internal static string CreatModel(string Kind, DGModel Model)
        {
            if (string.IsNullOrEmpty(Model.ID))
                Model.ID = Guid.NewGuid().ToString("B");
            StandInStore.Put(Kind, Model.ID, Model.OwnerID, Model.Alias, Model);
            return Model.ID;
        }

        internal static string CellID(string ModelID, int Level, int Row, int Col)
        {
            return ModelID + ":" + Level + ":" + Row + ":" + Col;
        }

        internal static void PutCells(string Kind, string ModelID, DOMCell[] Cells)
        {
            foreach (DOMCell cell in Cells)
            {
                cell.ModelID = ModelID;
                StandInStore.Put(Kind, CellID(ModelID, cell.Level, cell.Row, cell.Col), ModelID, null, cell);
            }
        }

        internal static bool DeleteCells(string Kind, DOMCell[] Cells, string ModelID)
        {
            bool deleted = false;
            foreach (DOMCell cell in Cells)
                deleted |= StandInStore.Remove(Kind, "ID", CellID(ModelID, cell.Level, cell.Row, cell.Col));
            return deleted;
        }

        /// <summary>
        /// 删除模型及其各块
        /// </summary>
        internal static bool DeleteModel(string KindModel, string KindCell, string ModelID)
        {
            StandInStore.Remove(KindCell, "OWNERID", ModelID);
            return StandInStore.Remove(KindModel, "ID", ModelID);
        }

        /// <summary>
        /// 一级中行、列都在给定范围（含两端）内的块
        /// </summary>
        internal static List<T> QueryCellByRange<T>(string Kind, string ModelID, int Level, int BeginRow, int BeginCol, int EndRow, int EndCol) where T : DOMCell
        {
            return StandInStore.List<T>(Kind, "OWNERID", ModelID).FindAll(delegate(T cell)
            {
                return cell.Level == Level && cell.Row >= BeginRow && cell.Row <= EndRow && cell.Col >= BeginCol && cell.Col <= EndCol;
            });
        }

        /// <summary>
        /// 模型的 XML 形式（XmlSerializer）
        /// </summary>
        internal static string ToXml(object Model)
        {
            if (Model == null)
                return null;
            StringWriter writer = new StringWriter();
            new XmlSerializer(Model.GetType()).Serialize(writer, Model);
            return writer.ToString();
        }

        internal static bool UpdateModel(string Kind, DGModel Model)
        {
            if (!StandInStore.Exists(Kind, Model.ID))
                return false;
            StandInStore.Put(Kind, Model.ID, Model.OwnerID, Model.Alias, Model);
            return true;
        }
        #endregion

        public int Count(string ModelId)
        {
            return StandInStore.List<DOMCell>(KIND_CELL, "OWNERID", ModelId).Count;
        }

        public string CreatModel(DOMModel domModel)
        {
            return CreatModel(KIND_MODEL, domModel);
        }

        public bool DeleteCells(DOMCell[] cells, string modelID)
        {
            return DeleteCells(KIND_CELL, cells, modelID);
        }

        public bool DeleteModel(string ModelID)
        {
            return DeleteModel(KIND_MODEL, KIND_CELL, ModelID);
        }

        public DOMCell GetCellData(int Level, int Row, int Col, string ModelID)
        {
            return QueryCell(ModelID, Level, Row, Col);
        }

        public string GetRasterModelInfo(string ModelID)
        {
            return ToXml(QueryModel(ModelID));
        }

        public bool IsExistID(string id)
        {
            return StandInStore.Exists(KIND_MODEL, id);
        }

        public bool IsLeafNode(string id)
        {
            return StandInStore.List<DOMModel>(KIND_MODEL, "OWNERID", id).Count == 0;
        }

        /// <summary>
        /// isAddGridData 为假时不带图像数据
        /// </summary>
        public DOMCell QueryCell(string modelID, int level, int row, int col, bool isAddGridData)
        {
            DOMCell cell = QueryCell(modelID, level, row, col);
            if (cell != null && !isAddGridData)
                cell.Data = null;
            return cell;
        }

        public DOMCell QueryCell(string modelID, int level, int row, int col)
        {
            return StandInStore.Get<DOMCell>(KIND_CELL, CellID(modelID, level, row, col));
        }

        public DOMCell[] QueryCellByRange(string modelID, int level, int beginRow, int beginCol, int endRow, int endCol)
        {
            return QueryCellByRange<DOMCell>(KIND_CELL, modelID, level, beginRow, beginCol, endRow, endCol).ToArray();
        }

        public byte[] QueryCellDDS(string modelID, int level, int row, int col)
        {
            DOMCell cell = QueryCell(modelID, level, row, col);
            return cell == null ? null : cell.Data;
        }

        /// <summary>
        /// 全部模型的ID
        /// </summary>
        public string[] QueryModel()
        {
            return StandInStore.List<DOMModel>(KIND_MODEL, null, null).ConvertAll(delegate(DOMModel m) { return m.ID; }).ToArray();
        }

        public DOMModel QueryModel(string modelID)
        {
            return StandInStore.Get<DOMModel>(KIND_MODEL, modelID);
        }

        public DOMModel[] QueryModelByOwnerID(string ownerID)
        {
            return StandInStore.List<DOMModel>(KIND_MODEL, "OWNERID", ownerID).ToArray();
        }

        public bool UpdateCell(string modelID, byte[] idata, int Level, int Row, int Col, int width, int height, float rowoffset, float coloffset)
        {
            DOMCell cell = new DOMCell();
            cell.Level = Level;
            cell.Row = Row;
            cell.Col = Col;
            cell.Data = idata;
            cell.DataWidth = width;
            cell.DataHeight = height;
            cell.RowOffset = rowoffset;
            cell.ColOffset = coloffset;
            return UpdateCells(modelID, new DOMCell[] { cell });
        }

        public bool UpdateCells(string modelID, DOMCell[] cells)
        {
            PutCells(KIND_CELL, modelID, cells);
            return true;
        }

        /// <summary>
        /// model 为模型的 XML 形式（与 GetRasterModelInfo 相同）
        /// </summary>
        public bool UpdateModel(string model)
        {
            return UpdateModel(KIND_MODEL, (DOMModel)new XmlSerializer(typeof(DOMModel)).Deserialize(new StringReader(model)));
        }
    }
}
