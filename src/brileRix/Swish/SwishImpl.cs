/*
 * Drives Swish payments for a till over a brileRix XML service. Each public call checks that no
 * request is in progress, fills paymentData, builds the request through BuildSwishRequest and
 * BuildServiceData, and hands it to MakeRequest with a reply callback. The status reply is where
 * swishNr and swishSecCode are read from the service; later wait, refund and confirm requests send
 * them. A wait reply either reposts the same wait, ends with a failure result, or stores a
 * TxnResult and sends a confirmation that reads its transaction id. Results, statuses and receipt
 * lines reach the caller through events, and customer data and the security code are masked in
 * trace output.
 */
using System;
using System.Xml;
using System.Text.RegularExpressions;
using System.Threading;

namespace brileRix.Swish
{
    /// <summary>
    /// Swish payment client for the till. Public calls build a brileRix XML request and send it
    /// through MakeRequest. Replies arrive in the Swish*Response callbacks, which report back
    /// through OnResultEvent, OnStatusEvent, OnCommandFailedEvent and the receipt events.
    /// </summary>
    public partial class SwishImpl : PcxImpl
    {
        public SwishImpl()
        {
            // Reads the organisation number and register id from a per-user registry key opened
            // read-only. A missing key or a missing value leaves the matching property as it was.
            // SwishStatus later sends a request only when both OrgNr and RegisterId differ from
            // "".
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Nortalor Pelleto\\BrileRix", false);
            if (key != null)
            {
                object ret = key.GetValue("OrgNr");
                if (ret != null)
                {
                    this.OrgNr = ret.ToString();
                }
                ret = key.GetValue("RegId");
                if (ret != null)
                {
                    this.RegisterId = ret.ToString();
                }
                key.Close();
            }
        }

        /// <summary>
        /// Filled from the SwishNumber element of a status reply, then sent in wait, refund and
        /// confirm requests.
        /// </summary>
        protected string swishNr;
        /// <summary>
        /// Taken from a status reply and sent in refund requests; maskSecurityCode hides it in
        /// every trace of an outgoing request and of a status reply.
        /// </summary>
        private string swishSecCode;
        /// <summary>
        /// Passed to BuildRequestMessage for every request this class builds.
        /// </summary>
        protected string swishApp = "ACME POS v1.0";

        /// <summary>
        /// Result of the latest wait or refund reply. CustomerReceipt and MerchantReceipt read it,
        /// and ConfirmPaymentRequest takes its txnId, so it must be set before a confirmation is
        /// built.
        /// </summary>
        protected internal TxnResult txnResult;
        /// <summary>
        /// Data of the current purchase or refund, replaced by each WaitForPayment or RefundPayment
        /// call. Reposts reuse it, including its SwishRequestTime.
        /// </summary>
        protected WaitPaymentData paymentData;
        /// <summary>
        /// Sent as SwishDelta in every wait and repost request.
        /// </summary>
        private string waitPaymentTimer = "15";
        /// <summary>
        /// Cleared by StopWaiting and set again by WaitForPayment; RepostWaitPaymentData reposts
        /// only while it is true.
        /// </summary>
        protected bool keepWaiting = true;


        public delegate void SwishResult(SwishTxnTypes type, int code, string text);      // Swish Result event
        public delegate void ReceiptItem(ReceiptTypes type, ReceiptItems item, string text, String value); // Receipt callback
        // Additional callbacks
        public delegate void SwishNrUpdate(string swishNr);

        public event SwishResult OnResultEvent;
        public event ReceiptItem OnReceiptItemEvent;
        public event SwishNrUpdate OnSwishNrEvent;

        /// <summary>
        /// Actions that BuildServiceData maps to request content. Register, Unregister and
        /// ListActions have no case there and, like ListPayments, ListConfirmed and
        /// InitiatePayment, yield a SwishRequest element with no children.
        /// </summary>
        public enum SwishActions
        {
            Status,
            Register,
            Unregister,
            ListActions,
            WaitPayment,
            ListPayments,
            ListConfirmed,
            ConfirmedPayment,
            InitiatePayment,
            RepostWaitPayment,
            RefundPayment
        }

        public void SwishStatus()
        {
            // One request at a time: while requestInProgress is set, the call is refused with
            // OtherRequestInProgress and is not queued.
            if (requestInProgress == false)
            {
                if ((OrgNr != "") && (RegisterId != ""))
                {
                    XmlDocument doc = BuildRequestMessage(swishApp);
                    BuildSwishRequest(doc, SwishActions.Status);

                    // The reply comes to SwishStatusResponse as a ResponseCallBack object.
                    MakeRequest(doc, new SendOrPostCallback(SwishStatusResponse));
                }
                else
                {
                    OnStatusEvent(new StatusArgs(PCXStatuses.SwishNotAvailable, "Swish not configured."));
                }
            }
            else
            {
                base.OnCommandFailedEvent(new CommandFailedArgs(PCXActions.SwishStatus, (int)SwishErrCodes.OtherRequestInProgress, "Swish request in progress, wait."));
            }
        }


        private void SwishStatusResponse(object obj)
        {
            OnTraceEvent(new TraceEventArgs(this.GetType().Name + "::SwishStatusResponse()"));
            try
            {
                ResponseCallBack response = (ResponseCallBack)obj;

                // A null xmlRsp means no XML reply came back; the code and message from the
                // ResponseCallBack go into the failure text.
                if (response.xmlRsp != null)
                {
                    XmlDocument xmlRsp = response.xmlRsp;
                    OnTraceEvent(new TraceEventArgs(TraceTypes.XMLIn, maskSecurityCode(xmlRsp.OuterXml)));

                    // XPath allows whitespace around each slash, so this reads as a plain child
                    // path. If SwishResponse is missing, the method raises no event at all.
                    XmlNode ndResponse = xmlRsp.SelectSingleNode("brileRixResponse / brileRixServiceList / brileRixService / ServiceData / SwishResponse");
                    if (ndResponse != null)
                    {
                        XmlNode ndValue = ndResponse.SelectSingleNode("SwishNumber");
                        if (ndValue != null)
                        {
                            // OnSwishNrEvent fires only when the number changes. A first reply
                            // carrying a number while swishNr is null fires it; a reply repeating
                            // the same number does not.
                            if (swishNr != ndValue.InnerText)
                            {
                                swishNr = ndValue.InnerText;
                                if (null != OnSwishNrEvent)
                                    OnSwishNrEvent(swishNr);
                            }
                        }
                        ndValue = ndResponse.SelectSingleNode("SwishSecurityCode");
                        if (ndValue != null)
                        {
                            swishSecCode = ndValue.InnerText;
                        }

                        // Availability is reported whenever SwishResponse exists, even if neither
                        // the number nor the security code was in it.
                        OnStatusEvent(new StatusArgs(PCXStatuses.SwishAvailable, "Swish payment possible"));
                    }
                }
                else
                {
                    OnCommandFailedEvent(new CommandFailedArgs(PCXActions.SwishStatus, (int)SwishErrCodes.NoResultAvailable, "Swish unavailable, code:" + response.code + " msg: " + response.message));
                }
            }
            catch (Exception)
            {
                // Any exception, including a failed cast of obj, clears requestInProgress so the
                // next call is not refused. It is then reported as ServiceUnavailable with Url and
                // _exceptionMessage.
                requestInProgress = false;
                OnCommandFailedEvent(new CommandFailedArgs(PCXActions.SwishStatus, (int)SwishErrCodes.ServiceUnavailable, "Swish unavailable. " + Url + " Message: " + _exceptionMessage));
            }
        }

        protected override void OnTraceEvent(TraceEventArgs args)
        {
            base.OnTraceEvent(args);
        }
        protected override void OnCommandFailedEvent(CommandFailedArgs args)
        {
            base.OnCommandFailedEvent(args);
        }
        protected override void OnStatusEvent(StatusArgs args)
        {
            base.OnStatusEvent(args);
        }

        public void WaitForPayment(string amount, string userMsg)
        {
            if (requestInProgress == false)
            {
                // Reset here so that a StopWaiting from an earlier purchase does not stop reposts
                // for this one.
                keepWaiting = true;

                // The user message goes in the WaitPaymentData message slot, which
                // WaitPaymentRequest sends as SwishUserMessage.
                paymentData = new WaitPaymentData(SwishTxnTypes.Purchase, swishNr, OrgNr, RegisterId, amount, userMsg);
                XmlDocument doc = BuildRequestMessage(swishApp);
                BuildSwishRequest(doc, SwishActions.WaitPayment);

                MakeRequest(doc, new SendOrPostCallback(SwishWaitForPaymentResponse));

                // Blocks the calling thread for one second, then raises SwishWaiting only if
                // requestInProgress is still true. If the flag was cleared within that second, no
                // waiting status is raised.
                Thread.Sleep(1000);
                if (requestInProgress == true)
                {
                    OnStatusEvent(new StatusArgs(PCXStatuses.SwishWaiting, "Waiting for Swish payment"));
                }
            }
            else
            {
                base.OnCommandFailedEvent(new CommandFailedArgs(PCXActions.SwishWaitPayment, (int)SwishErrCodes.OtherRequestInProgress, "Swish request in progress, wait."));
            }
        }

        public void RefundPayment(string amount, string transactionid)
        {
            if (requestInProgress == false)
            {
                // For refunds the message slot carries the transaction id. RefundPaymentRequest
                // sends paymentData.Message as SwishTransactionId and paymentData.Amount as
                // RefundAmount.
                paymentData = new WaitPaymentData(SwishTxnTypes.Refund, swishNr, OrgNr, RegisterId, amount, transactionid);
                XmlDocument doc = BuildRequestMessage(swishApp);
                BuildSwishRequest(doc, SwishActions.RefundPayment);

                MakeRequest(doc, new SendOrPostCallback(SwishRefundResponse));

                // Same check as in WaitForPayment, after a 1.5 second pause.
                Thread.Sleep(1500);
                if (requestInProgress == true)
                {
                    OnStatusEvent(new StatusArgs(PCXStatuses.SwishWaiting, "Waiting for Swish refund response"));
                }
            }
            else
            {
                base.OnCommandFailedEvent(new CommandFailedArgs(PCXActions.SwishRefund, (int)SwishErrCodes.OtherRequestInProgress, "Swish request in progress, wait."));
            }
        }

        public void CustomerReceipt()
        {
            // The reply handlers attach TxnResult_OnReceiptItemEvent to each TxnResult they
            // create, so whatever it raises on its OnReceiptItemEvent is forwarded to this class's
            // OnReceiptItemEvent.
            if (txnResult != null)
            {
                txnResult.GetCustomerReceipt();
            }
            else
            {
                // The failure is tagged SwishWaitPayment for both receipt kinds, even when the
                // last result was a refund.
                base.OnCommandFailedEvent(new CommandFailedArgs(PCXActions.SwishWaitPayment, (int)SwishErrCodes.NoResultAvailable, "No SwishResult available"));
            }
        }
        public void MerchantReceipt()
        {
            if (txnResult != null)
            {
                txnResult.GetMerchantReceipt();
            }
            else
            {
                base.OnCommandFailedEvent(new CommandFailedArgs(PCXActions.SwishWaitPayment, (int)SwishErrCodes.NoResultAvailable, "No SwishResult available"));
            }
        }


        private void RepostWaitPaymentData()
        {
            if (keepWaiting == true)
            {
                XmlDocument doc = BuildRequestMessage(swishApp);
                // Called from SwishWaitForPaymentResponse on code 23. The RepostWaitPayment action
                // makes WaitPaymentRequest reuse paymentData.SwishRequestTime, and the reply
                // returns to SwishWaitForPaymentResponse, so each code 23 reply triggers one more
                // wait request.
                BuildSwishRequest(doc, SwishActions.RepostWaitPayment);

                MakeRequest(doc, new SendOrPostCallback(SwishWaitForPaymentResponse));
            }
            else
            {
                // After StopWaiting the loop ends here with SwishNotWaiting and sends no new
                // request.
                OnStatusEvent(new StatusArgs(PCXStatuses.SwishNotWaiting, "Not waiting."));
            }

        }

        public void StopWaiting()
        {
            // SwishNotExpectingResult is raised only if a request was pending, but both flags are
            // cleared either way, so a new request can start at once. A reply that still arrives
            // is handled as usual, and a code 23 reply then ends the loop in
            // RepostWaitPaymentData.
            if (requestInProgress == true)
            {
                OnStatusEvent(new StatusArgs(PCXStatuses.SwishNotExpectingResult, "Will not respost wait."));
            }
            requestInProgress = false;
            keepWaiting = false;
        }

        protected void SwishWaitForPaymentResponse(object obj)
        {
            OnTraceEvent(new TraceEventArgs(this.GetType().Name + "::SwishWaitForPaymentResponse()"));
            try
            {
                ResponseCallBack response = (ResponseCallBack)obj;

                XmlDocument xmlRsp = response.xmlRsp;

                // A null xmlRsp makes this line throw, and the catch reports it as
                // ResponseNotAsExpected.
                string xmlData = xmlRsp.OuterXml;
                // Customer mobile and name are masked only in the text sent to the trace; the
                // parsed xmlRsp, which the code below reads, is unchanged.
                xmlData = obfuscateCustomerData(xmlData);

                OnTraceEvent(new TraceEventArgs(TraceTypes.XMLIn, xmlData));

                // Check response code
                XmlNode ndResponse = CheckBrileRixRspCode(xmlRsp, "SwishResponse", PCXActions.SwishWaitPayment);
                // When CheckBrileRixRspCode returns null, the handler ends without raising a
                // result.
                if (ndResponse != null)
                {
                    Int32 rspCode = 0;
                    XmlNode nd = ndResponse.SelectSingleNode("ResponseCode");
                    if (nd != null)
                    {
                        // A missing ResponseCode counts as 0. Text that is not an integer makes
                        // Int32.Parse throw into the catch.
                        rspCode = Int32.Parse(nd.InnerText);
                    }
                    else
                    {
                        rspCode = 0;
                    }

                    if (rspCode == 0)
                    {
                        // XPath ignores the leading space. With code 0 but no SwishPayment
                        // element, no result, confirmation or event follows.
                        XmlNode ndList = ndResponse.SelectSingleNode(" SwishPaymentList / SwishPayment");
                        if (ndList != null)
                        {

                            // txnResult is assigned before the confirmation is built, because
                            // ConfirmPaymentRequest reads txnResult.txnId.
                            txnResult = new TxnResult(paymentData, 0, ndList);
                            txnResult.OnReceiptItemEvent += new TxnResult.ReceiptItem(this.TxnResult_OnReceiptItemEvent);
                            XmlDocument doc = BuildRequestMessage(swishApp);
                            BuildSwishRequest(doc, SwishActions.ConfirmedPayment);
                            MakeRequest(doc, new SendOrPostCallback(SwishConfirmedResponse));
                            // The purchase result is raised right after the confirmation is sent,
                            // not after its reply; SwishConfirmedResponse only traces that reply.
                            if (null != OnResultEvent) OnResultEvent(SwishTxnTypes.Purchase, 0, "Godkänd Swish betalning");
                        }
                    }
                    else if (rspCode == 23)
                    {
                        RepostWaitPaymentData();
                    }
                    else
                    {
                        // Any other code ends the wait: the till is told the payment failed.
                        txnResult = new TxnResult(paymentData, rspCode);
                        txnResult.OnReceiptItemEvent += new TxnResult.ReceiptItem(this.TxnResult_OnReceiptItemEvent);
                        if (null != OnResultEvent) OnResultEvent(SwishTxnTypes.Purchase, txnResult.code, txnResult.Text);
                    }
                }
            }
            catch (Exception)
            {
                requestInProgress = false;
                OnCommandFailedEvent(new CommandFailedArgs(PCXActions.SwishWaitPayment, (int)SwishErrCodes.ResponseNotAsExpected, Url + " Message: " + _exceptionMessage));
            }
        }


        private void SwishRefundResponse(object obj)
        {
            OnTraceEvent(new TraceEventArgs(this.GetType().Name + "::SwishRefundResponse()"));
            try
            {
                ResponseCallBack response = (ResponseCallBack)obj;

                XmlDocument xmlRsp = response.xmlRsp;

                OnTraceEvent(new TraceEventArgs(TraceTypes.XMLIn, xmlRsp.OuterXml));

                // Check response code
                XmlNode ndResponse = CheckBrileRixRspCode(xmlRsp, "SwishResponse", PCXActions.SwishRefund);
                if (ndResponse != null)
                {
                    Int32 rspCode = 0;
                    XmlNode nd = ndResponse.SelectSingleNode("ResponseCode");
                    if (nd != null)
                    {
                        // As in the wait reply, a missing ResponseCode counts as 0 and non-numeric
                        // text throws into the catch.
                        rspCode = Int32.Parse(nd.InnerText);
                    }
                    else
                    {
                        rspCode = 0;
                    }
                    XmlNode ndList = ndResponse.SelectSingleNode(" SwishPaymentList / SwishPayment");
                    if (rspCode == 0)
                    {
                        if (ndList != null)
                        {
                            txnResult = new TxnResult(paymentData, 0, ndList);
                        }
                        else
                        {
                            // Without its payment element the refund is not confirmed, and no
                            // earlier result may stand in for it: it is reported as failure 24.
                            txnResult = new TxnResult(paymentData, (int)SwishErrCodes.ResponseNotAsExpected);
                        }
                    }
                    else
                    {
                        // A nonzero code builds a failure TxnResult from that code; its code and
                        // Text are what OnResultEvent reports.
                        txnResult = new TxnResult(paymentData, rspCode);
                    }
                    // Runs for every refund reply, whatever its code, on the result made above.
                    txnResult.OnReceiptItemEvent += new TxnResult.ReceiptItem(this.TxnResult_OnReceiptItemEvent);

                    // Refund results are reported as SwishTxnTypes.Refund, and no confirmation
                    // request follows a refund.
                    if (null != OnResultEvent) OnResultEvent(SwishTxnTypes.Refund, txnResult.code, txnResult.Text);
                }
            }
            catch (Exception)
            {
                requestInProgress = false;
                OnCommandFailedEvent(new CommandFailedArgs(PCXActions.SwishRefund, (int)SwishErrCodes.ResponseNotAsExpected, Url + " Message: " + _exceptionMessage));
            }
        }

        private void SwishConfirmedResponse(object obj)
        {
            OnTraceEvent(new TraceEventArgs(this.GetType().Name + "::SwishConfirmedResponse()"));
            try
            {
                ResponseCallBack response = (ResponseCallBack)obj;
                // The confirm reply changes no state and raises no result. It is only traced, as
                // XML or, when no XML came back, as code and message.
                if (response.xmlRsp != null)
                {
                    XmlDocument xmlRsp = response.xmlRsp;
                    OnTraceEvent(new TraceEventArgs(TraceTypes.XMLIn, xmlRsp.OuterXml));
                }

                else
                {
                    OnTraceEvent(new TraceEventArgs("Confirm response: " + response.code + " " + response.message));
                }
            }
            catch (Exception)
            {
                // This failure is tagged SwishListConfirmed.
                requestInProgress = false;
                OnCommandFailedEvent(new CommandFailedArgs(PCXActions.SwishListConfirmed, (int)SwishErrCodes.ResponseNotAsExpected, Url + " Message: " + _exceptionMessage));
            }
        }

        private void TxnResult_OnReceiptItemEvent(ReceiptTypes type, ReceiptItems item, string text, string value)
        {
            // With no subscriber, the receipt item is dropped.
            if (null != OnReceiptItemEvent)
            {
                OnReceiptItemEvent(type, item, text, value);
            }
        }

        /// <summary>
        /// Masks the security code in xml data written to the trace.
        /// </summary>
        private static string maskSecurityCode(string xmlData)
        {
            // Null or empty input is returned as it is, so Regex.Replace never receives null.
            if (string.IsNullOrEmpty(xmlData))
                return xmlData;
            // The content of every SwishSecurityCode element whose text holds no '<' is replaced
            // by four asterisks, so <SwishSecurityCode>abc</SwishSecurityCode> becomes
            // <SwishSecurityCode>****</SwishSecurityCode>. An opening tag with attributes does not
            // match.
            return Regex.Replace(xmlData, "<SwishSecurityCode>[^<]*</SwishSecurityCode>", "<SwishSecurityCode>****</SwishSecurityCode>");
        }

        /// <summary>
        /// Partial obfuscation of xmldata.
        /// returns a partially obfuscated xml document
        /// </summary>
        /// <returns></returns>
        string obfuscateCustomerData(string xmlResponse)
        {
            string XmlSwishCustomerMobile = "<SwishCustomerMobile>";
            string XmlSwishCustomerName = "<SwishCustomerName>";
            // read xmlData

            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws on text that is not well-formed; in SwishWaitForPaymentResponse that
            // lands in its catch.
            xmlDoc.LoadXml(xmlResponse);
            string value, xmlData;
            xmlData = xmlResponse;

            // Masking happens only when the reply holds a SwishPayment element at this path.
            XmlNode nd = xmlDoc.SelectSingleNode("brileRixResponse / brileRixServiceList / brileRixService / ServiceData / SwishResponse / SwishPaymentList / SwishPayment ");
            if (nd != null)
            {

                value = TxnResult.ObfuscateCustomerData(nd, "SwishCustomerMobile");
                int indexOf=xmlResponse.IndexOf(XmlSwishCustomerMobile);
                if (indexOf != -1)
                {
                    xmlData = xmlResponse.Replace(xmlResponse.Substring(indexOf + XmlSwishCustomerMobile.Length, value.Length), value);
                }
                value = TxnResult.ObfuscateCustomerData(nd, "SwishCustomerName");
                 // The name step searches xmlData, which already holds the masked mobile, so both
                 // changes end up in the returned string.
                 indexOf=xmlData.IndexOf(XmlSwishCustomerName);
                if (indexOf != -1)
                {
                    xmlData = xmlData.Replace(xmlData.Substring(indexOf + XmlSwishCustomerName.Length, value.Length), value);
                }
               
            }
            // With no SwishPayment element, the input text comes back unchanged.
            return xmlData;
        }

        /// <summary>
        /// General purpose routine to Build an xml Swish request based upon some or all of 
        /// the parameters begin available.
        /// Adds a service block and delegates data part to a virtual BuildServiceData
        /// which implementors can override.
        /// </summary>
        /// <returns></returns>
        protected XmlNode BuildSwishRequest(XmlDocument doc, SwishActions action)
        {
            // Relies on BuildRequestMessage having created
            // brileRixRequest/brileRixServiceList. Without it, AppendChild is called on
            // null and throws.
            XmlNode ndServiceList = doc.SelectSingleNode("brileRixRequest/brileRixServiceList");

            // Each call appends one new brileRixService element; callers in this class make one
            // call per new document.
            XmlNode ndElem = doc.CreateElement("brileRixService");	// Service
            ndServiceList.AppendChild(ndElem);

            XmlNode ndMsg = doc.CreateElement("ServiceID");
            ndMsg.InnerText = "SWISHC";
            ndElem.AppendChild(ndMsg);
            ndMsg = doc.CreateElement("ServiceVersion");
            ndMsg.InnerText = "1.0";
            ndElem.AppendChild(ndMsg);
            ndMsg = doc.CreateElement("ServiceFormat");
            ndMsg.InnerText = "application/xml";
            ndElem.AppendChild(ndMsg);
            ndMsg = doc.CreateElement("ServiceEncoding");
            ndMsg.InnerText = "base64";
            ndElem.AppendChild(ndMsg);

            XmlNode ndServiceData = doc.CreateElement("ServiceData");
            // BuildServiceData returns the ServiceData element with SwishRequest inside, and that
            // element is appended to the service.
            XmlNode ndSwish = BuildServiceData(action, doc, ndServiceData);
            ndElem.AppendChild(ndSwish);
            // The trace is taken before AppendServiceData runs, so it shows the document as it
            // stands at this point, with the security code masked.
            OnTraceEvent(new TraceEventArgs(TraceTypes.XMLOut, maskSecurityCode(doc.OuterXml)));

            AppendServiceData(doc, ndSwish);

            // Callers in this class ignore the returned root and send doc itself.
            return doc.DocumentElement;
        }

        /// <summary>
        /// Virtual that builds the SwishRequest element for the given action
        /// and appends it to the service data element.
        /// Can be overridden by individual implementors
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        protected virtual XmlNode BuildServiceData(SwishActions action, XmlDocument doc, XmlNode serviceData)
        {
            XmlNode ndSwish = doc.CreateElement("SwishRequest");

            switch (action)
            {
                case SwishActions.Status:
                    StatusRequest(doc, ndSwish);
                    break;
                case SwishActions.WaitPayment:
                    WaitPaymentRequest(doc, ndSwish);
                    break;
                case SwishActions.RepostWaitPayment:
                    WaitPaymentRequest(doc, ndSwish, true);
                    break;
                case SwishActions.RefundPayment:
                    RefundPaymentRequest(doc, ndSwish);
                    break;
                case SwishActions.ConfirmedPayment:
                    ConfirmPaymentRequest(doc, ndSwish);
                    break;
                case SwishActions.ListPayments:
                    break;
                case SwishActions.ListConfirmed:
                    break;
                case SwishActions.InitiatePayment:
                    break;
            }
            // The SwishRequest element is appended whether or not a case filled it.
            serviceData.AppendChild(ndSwish);
            return serviceData;
        }

        private void StatusRequest(XmlDocument doc, XmlNode req)
        {
            XmlNode ndMsg = doc.CreateElement("SwishAction");
            ndMsg.InnerText = "STATUS";
            req.AppendChild(ndMsg);
            ndMsg = doc.CreateElement("SwishOrgNr");
            ndMsg.InnerText = OrgNr;
            req.AppendChild(ndMsg);
        }

        private void WaitPaymentRequest(XmlDocument doc, XmlNode req, Boolean repost = false)
        {
            XmlNode ndMsg = doc.CreateElement("SwishAction");
            ndMsg.InnerText = "WAITPAYMENT";
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishOrgNr");
            ndMsg.InnerText = OrgNr;
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishNumber");
            ndMsg.InnerText = swishNr;
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishDate");

            // For reposts we must use the same date
            // since we use SwishOrgNr + SwishDate + SweshNumber as identity identifier  
            // in the Host ( req.SwishOrgNr + req.SwishDate + req.SwishNumber)  
            if (repost == true)
            {
                // Reuse initial paymentdata request time
                ndMsg.InnerText = paymentData.SwishRequestTime;
            }
            // On a first wait, SwishDate is appended with no text; only a repost fills it.
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishDelta");
            ndMsg.InnerText = waitPaymentTimer;
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishUserMessage");
            // For purchases this is the userMsg given to WaitForPayment.
            ndMsg.InnerText = paymentData.Message;
            req.AppendChild(ndMsg);
        }
        private void RefundPaymentRequest(XmlDocument doc, XmlNode req)
        {
            XmlNode ndMsg = doc.CreateElement("SwishAction");
            ndMsg.InnerText = "REFUNDPAYMENT";
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishOrgNr");
            ndMsg.InnerText = OrgNr;
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishNumber");
            ndMsg.InnerText = swishNr;
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishSecurityCode");
            ndMsg.InnerText = swishSecCode;
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishTransactionId");
            ndMsg.InnerText = paymentData.Message;
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("RefundAmount");
            ndMsg.InnerText = paymentData.Amount;
            req.AppendChild(ndMsg);
        }

        private void ConfirmPaymentRequest(XmlDocument doc, XmlNode req)
        {
            XmlNode ndMsg = doc.CreateElement("SwishAction");
            ndMsg.InnerText = "CONFIRMPAYMENT";
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishOrgNr");
            ndMsg.InnerText = OrgNr;
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishNumber");
            ndMsg.InnerText = swishNr;
            req.AppendChild(ndMsg);

            ndMsg = doc.CreateElement("SwishTransactionId");
            // Reads txnResult, so this must run only after a wait reply has stored its result.
            ndMsg.InnerText = txnResult.txnId;
            req.AppendChild(ndMsg);
        }
    }
}
