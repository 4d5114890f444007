// Stand-in for the GPS web service GPSWebServiceImpl (a SOAP service on another machine that ServerCallAgent.GPSTracking
// calls through the GPSWebServiceImplService proxy), which can't be had here. Only the called operation,
// getGpsTrackData, answered over HTTP on this machine: the track of a vehicle is the GPS track points kept by
// GPSAutoServer (features of class "GPSTrack" with AUTONO and TIME) in the period, as the bytes of a feature set.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using TALDANEX.Entities.FeatureEntity;

namespace TALDANEX.Server.SubServers
{
    public static class GPSWebServiceImpl
    {
        private static HttpListener m_Listener;

        /// <summary>
        /// 在 Url（如 http://127.0.0.1:9080/GPSService/services/GPSWebServiceImpl）上应答 SOAP 请求
        /// </summary>
        public static void Start(string Url)
        {
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(Url.TrimEnd('/') + "/");
            m_Listener.Start();
            System.Threading.Thread thread = new System.Threading.Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        private static void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context = m_Listener.GetContext();
                string response;
                try
                {
                    XmlDocument request = new XmlDocument();
                    request.Load(context.Request.InputStream);
                    XmlNode call = request.DocumentElement["Body", request.DocumentElement.NamespaceURI].FirstChild;
                    XmlNodeList args = call.ChildNodes;
                    byte[] data = GetGpsTrackData(args[0].InnerText, DateTime.Parse(args[1].InnerText), DateTime.Parse(args[2].InnerText));
                    response = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                        "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                        "<soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><q1:" + call.LocalName + "Response xmlns:q1=\"" + call.NamespaceURI + "\">" +
                        "<" + call.LocalName + "Return xsi:type=\"xsd:base64Binary\">" + Convert.ToBase64String(data) + "</" + call.LocalName + "Return>" +
                        "</q1:" + call.LocalName + "Response></soap:Body></soap:Envelope>";
                }
                catch (Exception e)
                {
                    // 坏的请求(如时间为空或不是时间)只使这一个请求失败:应答 SOAP 错误,服务照常
                    context.Response.StatusCode = 500;
                    response = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                        "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>" +
                        SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(response);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// 该车在 [StartTime, EndTime] 内的轨迹点
        /// </summary>
        private static byte[] GetGpsTrackData(string GpsID, DateTime StartTime, DateTime EndTime)
        {
            return StandInStore.ToBytes(FeatureServer.Filter("GPSTrack", delegate(Feature f)
            {
                DateTime time = Convert.ToDateTime(f.GetAttrByName("TIME"));
                return Convert.ToString(f.GetAttrByName("AUTONO")) == GpsID && time >= StartTime && time <= EndTime;
            }));
        }
    }
}
