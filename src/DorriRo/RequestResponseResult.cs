using System.Xml.Linq;

namespace DorriRo
{
    /// <summary>
    /// One Function entry of a ClientRequestResponse: its name, its result and the echo data that
    /// Point P-KI sends back unchanged (MessageId and ApplicationEcho).
    /// </summary>
    public class RequestResponseResult
    {
        public XElement Function { get; private set; }
        public XElement Result { get; private set; }
        public string MessageId { get; private set; }
        public string ApplicationStringEcho { get; private set; }
        public XElement ApplicationFullEcho { get; private set; }

        public RequestResponseResult(XElement function, XElement result, XElement echoData)
        {
            Function = function;
            Result = result;
            MessageId = XElementHelper.GetElementValue(echoData, new System.Collections.Generic.List<string> { "MessageId" }, null);
            ApplicationFullEcho = echoData == null ? null : echoData.Element("ApplicationEcho");
            ApplicationStringEcho = ApplicationFullEcho == null ? "" : ApplicationFullEcho.Value;
        }
    }

    /// <summary>
    /// Receives what SimonCom reads from Point P-KI; every call comes from a socket thread.
    /// </summary>
    public interface IDataReceiver
    {
        void HandleNewMessage(RequestResponseResult message);
        void HandleLateResponse(RequestResponseResult message);
        void HandleNewError(string errorMessage);
        void RemoteHostClosedConnection();
    }
}
