/*
 * Builds XML requests for a brileRix server, posts them over HTTPS from a worker thread with a
 * client certificate, and hands the parsed reply back through a SynchronizationContext. The
 * constructor reads connection settings from the current user's registry and captures the context
 * that traces and reply callbacks are posted to. A caller builds a request with
 * BuildRequestMessage, fills it with AppendServiceData, then calls MakeRequest, which stores the
 * document and callback in shared fields and starts DoRequest on a new thread. DoRequest decodes
 * the reply's base64 ServiceData in place, so CheckBrileRixRspCode can then find the …Rsp node or
 * raise CommandFailedEvent.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;

using System.Threading;

namespace brileRix
{
	/// <summary>
	/// Trace message with a type; the one-argument constructor marks it as TraceTypes.Text.
	/// </summary>
	public class TraceEventArgs : EventArgs 
	{
		public TraceEventArgs(string msg)
		{
			type = TraceTypes.Text;
			this.traceMsg = msg;
		}

        public TraceEventArgs(TraceTypes t, string msg)
		{
			this.type = t;
			this.traceMsg = msg;
		}

		private string traceMsg; 
		public string TraceMsg {get{return traceMsg;}}

        private TraceTypes type;
        public TraceTypes traceType { get { return type; } }
	}


	/// <summary>
	/// Payload of CommandFailedEvent; CheckBrileRixRspCode fills errCode with the server's response
	/// code plus 1000.
	/// </summary>
	public class CommandFailedArgs : EventArgs
	{
		public PCXActions command { get; }

		public int errCode { get; }

		public string message { get; }

		public CommandFailedArgs(PCXActions cmd, int code, string msg)
		{
            command = cmd;
			errCode = code;
			message = msg;
		}
	}
	
	public class StatusArgs : EventArgs
	{
		public PCXStatuses Status { get; }
		public String Text { get; }
		public StatusArgs(PCXStatuses status, String text)
		{
			Status = status;
			Text = text;		
		}
	}

	/// <summary>
	/// Object posted to the callback given to MakeRequest: the HTTP status, its description and the
	/// parsed reply, or NoContent, the exception message and a null document when no reply was
	/// read.
	/// </summary>
	public class ResponseCallBack
	{
		public HttpStatusCode code { get; set; }
		public string message { get; set; }
		public XmlDocument xmlRsp { get; set; }

		public ResponseCallBack() { }

		public ResponseCallBack(HttpStatusCode c, string m, XmlDocument doc)
		{
			code = c;
			message = m;
			xmlRsp = doc;
		}
	}

	public partial class PcxImpl
	{
		protected String OrgNr { get; set; }
		protected string regId;
		public String RegisterId { get { return regId; } protected set { regId = value; } }
		protected string RequestId { get; set; }
		/// <summary>
		/// A folder path: both the client certificate file and CA_certificates\CaCCU.cer are read
		/// from under it.
		/// </summary>
		protected string CertStore { get; set; }
        protected string CertName { get; set; }
        protected string Url { get; set; }
        /// <summary>
        /// Set when MakeRequest starts a request; DoRequest clears it only after a non-empty reply
        /// body has been parsed.
        /// </summary>
        protected bool requestInProgress;
        /// <summary>
        /// Captured at construction; traces and reply callbacks from the worker thread are posted
        /// to it, so the object must be created on the thread that should receive them.
        /// </summary>
        SynchronizationContext _synchContext;

        /// <summary>
        /// Last parsed reply, with ServiceData already decoded; DoRequest resets it to null before
        /// each send.
        /// </summary>
        protected XmlDocument xmlRsp;
		
		public event EventHandler<TraceEventArgs> TraceEvent;
		public event EventHandler<CommandFailedArgs> CommandFailedEvent;
		public event EventHandler<StatusArgs> StatusEvent;

		/// <summary>
		/// A missing key or value leaves CertStore, CertName or Url null; DoRequest then fails when
		/// it loads the certificate or creates the request, and reports that through the callback.
		/// </summary>
		public PcxImpl()
		{
			_synchContext = SynchronizationContext.Current;
			RegistryKey regKey = Registry.CurrentUser.OpenSubKey(@"Software\Nortalor Pelleto\BrileRix");
			if (regKey != null)
			{
				Object o = regKey.GetValue("Certificates");
				if (o != null) { CertStore = o.ToString(); }
                o = regKey.GetValue("CertName");
                if (o != null) { CertName = o.ToString(); }
                o = regKey.GetValue("Url");
                if (o != null) { Url = o.ToString(); }
			}
		}

		public void Init() {}

        /// <summary>
        /// SendOrPostCallback target: the state object is the TraceEventArgs passed to Post, so the
        /// event fires on the context's thread rather than the worker thread.
        /// </summary>
        void SynchedTraceData(object rsp) { TraceEvent?.Invoke(this, (TraceEventArgs)rsp); }

        /// <summary>
        /// Raises TraceEvent on the calling thread, unlike the posted SynchedTraceData.
        /// </summary>
        protected virtual void OnTraceEvent(TraceEventArgs args)
		{
			if ( TraceEvent != null ) { TraceEvent(this, args); }
		}

		protected virtual void OnCommandFailedEvent(CommandFailedArgs args)
		{
			if (CommandFailedEvent != null) { CommandFailedEvent(this, args); }
		}

		protected virtual void OnStatusEvent(StatusArgs args)
		{ 
			if (StatusEvent != null) { StatusEvent(this, args); }
		}

		/// <summary>
		/// A fresh GUID string per message, so no two requests built by BuildRequestMessage share a
		/// RequestID.
		/// </summary>
		protected void SetNewRequestId() { RequestId = Guid.NewGuid().ToString(); }
		#region MessageBuilding
			
		/// <summary>
		/// The header uses the stored OrgNr and RegisterId, a new RequestId and local time, and the
		/// service list is left empty. AppendServiceData needs a brileRixService with a ServiceData
		/// child inside that list, which this method does not create.
		/// </summary>
		protected XmlDocument BuildRequestMessage(String appName)
		{
			SetNewRequestId();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<brileRixRequest/>");
			XmlNode root = doc.DocumentElement;
			
			XmlNode eNode = doc.CreateElement("ApplicationID");
			eNode.InnerText = appName;
			root.AppendChild(eNode);
			
			eNode = doc.CreateElement("RequestID");
			eNode.InnerText = RequestId;
			root.AppendChild(eNode);
			
			eNode = doc.CreateElement("OrgNr");
			eNode.InnerText = OrgNr;
			root.AppendChild(eNode);

			eNode = doc.CreateElement("RegisterId");
			eNode.InnerText = RegisterId;
			root.AppendChild(eNode);
			
			eNode = doc.CreateElement("DateTime");
			DateTime dt = DateTime.Now;
			// Local time as eight date digits, a space, then 24-hour time with seconds.
			eNode.InnerText = dt.ToString("yyyyMMdd HH:mm:ss");
			root.AppendChild(eNode);
			
			XmlNode serviceDataNode = doc.CreateElement("brileRixServiceList");
			root.AppendChild(serviceDataNode);	// tjänsteinformationen får en egen nod

			return doc;
		}

		/// <summary>
		/// Replaces the first service's ServiceData with the base64 of serviceData's UTF-8 inner
		/// XML. It throws if the document holds no brileRixService element.
		/// </summary>
		protected void AppendServiceData(XmlDocument doc, XmlNode serviceData)
		{
			XmlNode nService = doc.SelectSingleNode("brileRixRequest/brileRixServiceList/brileRixService");
			XmlNode nServData = nService.SelectSingleNode("ServiceData");
			XmlNode xmlService = doc.CreateElement("ServiceData");
			// InnerXml drops serviceData's own tag, so for <X><A>1</A></X> only "<A>1</A>" is
			// encoded.
			byte[] byteServ = Encoding.UTF8.GetBytes(serviceData.InnerXml);
			string textServ = System.Convert.ToBase64String(byteServ);
            //Be aware at this point all '\r' have been stripped
            xmlService.InnerText = textServ;
			nService.ReplaceChild(xmlService, nServData);
        }
		
		
		/// <summary>
		/// Returns the node named by serviceDataRspName from the decoded ServiceData when it
		/// exists. Otherwise it takes ResponseCode and ResponseMessage from the service element, or
		/// from the response root if the service has none, raises CommandFailedEvent and returns
		/// null. Callers therefore treat null as a failure that has already been reported.
		/// </summary>
		protected XmlNode CheckBrileRixRspCode(XmlDocument doc, string serviceDataRspName, PCXActions cmd)
		{
			XmlNode xmlServResult = null;
			int iErrCode = 0;
			string strErrMsg = "";

			// If it's a pure brileRix error there's no <ServiceData> element with <…Rsp> child
			// check if so
			XmlNode xmlErrCodeNode = doc.SelectSingleNode("brileRixResponse / brileRixServiceList / brileRixService / ServiceData /" + serviceDataRspName);
			if ( xmlErrCodeNode == null)	// It's a "pure" pcx error message
			{
				xmlErrCodeNode = doc.SelectSingleNode("brileRixResponse / brileRixServiceList / brileRixService / ResponseCode");
				if ( xmlErrCodeNode == null)	
				{
					xmlErrCodeNode = doc.SelectSingleNode("brileRixResponse / ResponseCode");
					xmlServResult = doc.SelectSingleNode("brileRixResponse / ResponseMessage"); 
				}
				else
				{
					xmlServResult = doc.SelectSingleNode("brileRixResponse / brileRixServiceList / brileRixService / ResponseMessage");
				}
	
				// A missing code leaves 0, so the event carries 1000; a code of 5 gives 1005. A
				// non-numeric code makes int.Parse throw FormatException.
				if ( xmlErrCodeNode != null) { iErrCode = int.Parse(xmlErrCodeNode.InnerText); }
				if ( xmlServResult != null) { strErrMsg = xmlServResult.InnerText; }

				OnCommandFailedEvent(new CommandFailedArgs(cmd, iErrCode + 1000, strErrMsg)); //1000 is ReplyCode lower limit
				xmlErrCodeNode = null;
			}
			return xmlErrCodeNode;
		}

		protected String _exceptionMessage;

        #endregion
        #region MessageData exchange

        /// <summary>
        /// One shared slot for the document and callback: MakeRequest writes them and the new
        /// thread reads them, so one request at a time per instance.
        /// </summary>
        private XmlDocument _request;
        private SendOrPostCallback _request_callback;

        public void MakeRequest(XmlDocument requestMsg, SendOrPostCallback callBack)
		{
            _synchContext.Post(SynchedTraceData, new TraceEventArgs(TraceTypes.Text, "::MakeRequest()"));
			try
			{
				requestInProgress = true;
				requestMsg.CreateProcessingInstruction("Encoding", "utf-8");
				Thread thr = new Thread(new ThreadStart(DoRequest));
				// Both fields are set before Start, so the new thread reads this request's
				// document and callback.
				_request = requestMsg;
				_request_callback = callBack;
                thr.Start();
			}
			catch (Exception e)
			{
				OnTraceEvent(new TraceEventArgs("PcxImpl::MakeRequest" + e.Message));
			}
		}

		/// <summary>
		/// Runs on the worker thread: posts _request as UTF-8 XML to Url, reads the whole reply and
		/// posts a ResponseCallBack to the captured context. The success path and both catch blocks
		/// each post one callback.
		/// </summary>
		public void DoRequest()
		{
            _synchContext.Post(SynchedTraceData, new TraceEventArgs(TraceTypes.Text, "::DoRequest()"));
			try
			{
				// SecurityProtocol and the validation callback are process-wide
				// ServicePointManager settings, so they also apply to other HTTP requests in the
				// process.
				ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
				ServicePointManager.ServerCertificateValidationCallback += CertificateValidator;
				HttpWebRequest httpWebReq = (HttpWebRequest)WebRequest.Create(Url);
                // A null Proxy sends the request straight to Url, bypassing the system proxy.
                httpWebReq.Proxy = null;
				httpWebReq.Method = "POST";
				httpWebReq.ContentType = "application/xml";
				httpWebReq.UserAgent = "PCX CLIENT";

                // The certificate file is CertStore\CertName, opened with OrgNr followed by
                // RegisterId as its password, so both must be set before a request.
                httpWebReq.ClientCertificates.Add(new X509Certificate2(CertStore + "\\" + CertName, OrgNr + RegisterId));
				byte[] request = Encoding.UTF8.GetBytes(_request.OuterXml);
                //Be aware, there are no '\r' characters left at this point...
                httpWebReq.ContentLength = request.Length;
				string retMessage = null;
				xmlRsp = null;
				HttpWebResponse httpWebRsp = null;
				
				using (Stream requestStream = httpWebReq.GetRequestStream())
				{
					requestStream.Write(request, 0, request.Length);
					requestStream.Close();
				}

				// Error statuses also return a response here, so a 4xx or 5xx body is parsed and
				// its status passed to the callback just like a success.
				httpWebRsp = GetHttpWebResponse(httpWebReq);
				// Closing the body frees the connection for the next request.
				using (StreamReader reader = new StreamReader(httpWebRsp.GetResponseStream(), Encoding.UTF8)) { retMessage = reader.ReadToEnd(); }

                // An empty body leaves xmlRsp null, so the callback gets a null document together
                // with the server status.
                if ( retMessage.Length > 0)
                {
                    xmlRsp = new XmlDocument();
                    xmlRsp.LoadXml(retMessage);

                    XmlNode parentNode = xmlRsp.SelectSingleNode("brileRixResponse/brileRixServiceList/brileRixService");
                    // An error reply may lack the service or its ServiceData. It is then passed on
                    // as it is, so CheckBrileRixRspCode finds its ResponseCode.
                    XmlNode dataNode = parentNode?.SelectSingleNode("ServiceData");
                    if (dataNode != null)
                    {
                        // The reply's ServiceData is base64 of UTF-8 XML. It is decoded and put back
                        // as real child elements, so later XPath such as CheckBrileRixRspCode can
                        // reach the …Rsp node.
                        byte[] rspArray = Convert.FromBase64String( dataNode.InnerText );
                        string rspServiceData = Encoding.UTF8.GetString(rspArray);

                        // Drops the XML declaration, which an element's InnerXml cannot take:
                        // "<?xml version="1.0"?><XRsp/>" becomes "<XRsp/>". All text up to the
                        // first "?>" is cut.
                        if (rspServiceData.Contains("?>"))
                        {
                            Int32 pos = rspServiceData.IndexOf("?>");
                            rspServiceData = rspServiceData.Substring(pos + 2);
                        }

                        XmlNode newNode = xmlRsp.CreateElement("ServiceData");
                        newNode.InnerXml = rspServiceData;
                        parentNode.ReplaceChild(newNode, dataNode);
                    }
                    requestInProgress = false;
                }

                _synchContext.Post(_request_callback, new ResponseCallBack(httpWebRsp.StatusCode, httpWebRsp.StatusDescription, xmlRsp));
            }
			catch (WebException we)
			{
				// Reached when no HTTP response exists, such as a failed connection or request
				// stream; the callback gets NoContent and the exception message.
				HttpWebResponse rsp = (HttpWebResponse)we.Response;

				_synchContext.Post(SynchedTraceData, new TraceEventArgs(TraceTypes.Text, "::DoRequest() exception: " + we.Message));

                _synchContext.Post(_request_callback, new ResponseCallBack(HttpStatusCode.NoContent, we.Message, null));
            }
			catch (Exception e)
			{
				// Other failures, such as a missing certificate file, a null URL, unparsable XML
				// or invalid base64, are kept in _exceptionMessage and reported the same way.
				_exceptionMessage = e.Message;
				_synchContext.Post(_request_callback, new ResponseCallBack(HttpStatusCode.NoContent, e.Message, null));
			}
		}
		
		/// <summary>
		/// Turns a WebException that carries an HTTP response into that response, so error statuses
		/// are handled as replies; without a response the exception is rethrown to DoRequest.
		/// </summary>
		private HttpWebResponse GetHttpWebResponse(HttpWebRequest req)
        {
			try
			{
				return (HttpWebResponse)req.GetResponse();
			}
			catch (WebException we)
			{
				var httpResponse = we.Response as HttpWebResponse;
				if (httpResponse == null) { throw ; }
				return httpResponse;
			}	
		}

		/// <summary>
		/// Accepts a server certificate with no policy errors. For a chain error only, it rebuilds
		/// the chain against the local CA file and accepts only if the root of that chain is that
		/// same certificate. Any other combination, such as a name mismatch or a missing
		/// certificate, is rejected.
		/// </summary>
		private bool CertificateValidator(Object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
            _synchContext.Post(SynchedTraceData, new TraceEventArgs(TraceTypes.Text, "::CertificateValidator()"));
			if (SslPolicyErrors.None == sslPolicyErrors) { return true; }
			
			// A name mismatch is refused: only a chain error is checked against the local CA.
			if (SslPolicyErrors.RemoteCertificateChainErrors == sslPolicyErrors)
				{
					X509Chain newChain = new X509Chain();
					X509Certificate2 caCert = new X509Certificate2(CertStore + @"\CA_certificates\CaCCU.cer");
					// Revocation is not checked, and AllowUnknownCertificateAuthority lets Build
					// succeed even with an untrusted root, so the thumbprint test below is what
					// limits acceptance to the local CA.
					newChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
					newChain.ChainPolicy.ExtraStore.Add(caCert);
					newChain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
					bool isChainValid = newChain.Build((X509Certificate2)cert);
					if (isChainValid)
					{
						// The last chain element is the root; it must match the local CA's
						// thumbprint, compared without case.
						X509ChainElement rootElement = newChain.ChainElements[newChain.ChainElements.Count - 1];
						bool isPinnedRoot = string.Equals(rootElement.Certificate.Thumbprint, caCert.Thumbprint, StringComparison.OrdinalIgnoreCase);
						if (!isPinnedRoot) { isChainValid = false; }
					}
					if (!(isChainValid)) { _synchContext.Post(SynchedTraceData, new TraceEventArgs(TraceTypes.Text, "CertificateValidator returns false after X509Chain.Build()")); }
					return isChainValid;
				}
			return false;
		}
		#endregion
	}
}
