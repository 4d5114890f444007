// 地图工具的文件 using 了这些命名空间,但不使用其中的类型
namespace AxInterop.MyDataInPut
{
}
namespace AxMyDataInPutLib
{
}
namespace CommonFunction
{
}
namespace DataInPut
{
}
namespace SD.Tools.AlgorithmX.Forms
{
}
namespace SD.Tools.DataInput
{
}
namespace SpatialAnalysis.Buffer
{
}
namespace SpatialAnalysis.LineProfile
{
}
namespace TALDANEX.Controls.ElementLocate
{
}
namespace TALDANEX.CrossSection
{
}
namespace TALDANEX.DataStructure
{
}
namespace TALDANEX.Entities.EntityClass
{
}
namespace TALDANEX.Entities.Serialize.CommonClass
{
}
namespace TALDANEX.Entities.SpatialIndex
{
}
namespace TALDANEX.Environment
{
}
namespace TALDANEX.Frame.ArgEventArgs
{
}
namespace TALDANEX.Frame.Extension.Tools
{
}
namespace TALDANEX.Frame.Utility
{
}
namespace TALDANEX.Map.GeometryVisit
{
}
namespace TALDANEX.Map.GraphDrawEdit
{
}
namespace TALDANEX.Map.Layers.Types
{
}
namespace TALDANEX.Map.LegendControl
{
}
namespace TALDANEX.Map.MapToolBase
{
}
namespace TALDANEX.Map.SelectObject
{
}
namespace TALDANEX.Map.SpatialOperate
{
}
namespace TALDANEX.Map.SymbolForms
{
}
namespace TALDANEX.Map.UserManage
{
}
namespace TALDANEX.Math.Geometries
{
}
namespace TALDANEX.Serialize.SpatialDataBase
{
}
namespace TALDANEX.Server.Agent.Integrate
{
}
namespace TALDANEX.Server.AgentCallTransform
{
}
namespace TALDANEX.Server.Sockets.Client
{
}
namespace TALDANEX.SystemMessage
{
}
namespace TALDANEX.Utilities.Control
{
}
namespace TALDANEX.Wrapper.SpatialWrapper
{
}
