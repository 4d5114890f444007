/*
 * Calls the GPS web service over SOAP to fetch a vehicle's track as bytes, using the endpoint URL
 * read from application settings at construction. The three event-argument classes hold the result
 * array of a completed asynchronous call. Reading Result first calls RaiseExceptionIfNecessary,
 * which throws if the call failed or was cancelled, and only then returns the first element.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace TALDANEX.Server.Agent.GPSTracking
{
    /// <summary>
    /// GPS web service proxy (the wsdl.exe-generated class that Reference.cs belongs to; only the called method).
    /// </summary>
    [WebServiceBinding(Name = "GPSWebServiceImplSoapBinding", Namespace = "http://tempuri.org/")]
    public class GPSWebServiceImplService : SoapHttpClientProtocol
    {
        public GPSWebServiceImplService()
        {
            // The URL comes from application settings, so the endpoint can change without
            // recompiling.
            this.Url = global::TALDANEX.Server.Agent.Properties.Settings.Default.TALDANEX_Server_Agent_GPSTracking_GPSWebServiceImplService;
        }

        [SoapRpcMethod]
        public byte[] getGpsTrackData(long gpsId, string startTime, string endTime)
        {
            // Invoke sends the operation name with the arguments in parameter order, and startTime
            // and endTime go out as the strings given.
            object[] results = this.Invoke("getGpsTrackData", new object[] { gpsId, startTime, endTime });
            // The first element of the reply array is the return value, and a null element yields
            // null.
            return (byte[])results[0];
        }
    }

    public class getGpsTrackDataCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal getGpsTrackDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public byte[] Result
        {
            get
            {
                // Throws TargetInvocationException wrapping the error, or
                // InvalidOperationException when the call was cancelled, before the result is
                // read.
                this.RaiseExceptionIfNecessary();
                return (byte[])this.results[0];
            }
        }
    }

    public class getGpsInstantDataCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal getGpsInstantDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public object Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return this.results[0];
            }
        }
    }

    public class getConfigFileInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal getConfigFileInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public object Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return this.results[0];
            }
        }
    }
}
