/*
 * Builds and sends Swish payment initiation requests, for purchases or refunds, through the
 * inherited brileRix request pipeline. SetupPurchase or SetupRefund first stores the amount,
 * message and transaction id in an InitiatePaymentData held in reqData, and then builds the
 * request document. The overridden BuildServiceData writes reqData, together with the organisation
 * number, Swish number and customer details, into a SwishRequest element. The request is sent
 * asynchronously, and the response, if any, is only traced as incoming XML.
 */
using System;
using brileRix;
using System.Xml;

namespace Swish
{
    public class InitiatePaymentData
    {
        public string Message {get; }
        public string Amount {get; }
        public string TxnId {get; }
        public bool isPayment {get; }

        /// <summary>
        /// A non-empty txnId marks a refund, so isPayment is false. The default empty txnId gives a
        /// purchase, even when SetupRefund passes an empty id.
        /// </summary>
        public InitiatePaymentData(string amnt, string message, string txnId="")
        {
            Message = message;
            Amount = amnt;
            TxnId = txnId;
            // Only a refund names the transaction it pays back; a purchase may have no message.
            if (txnId!="")
            {
                isPayment= false;
                return;
            }
            isPayment = true;
        }

    }
    public class SwishTestRequester : brileRix.Swish.SwishImpl
    {
        string cname, cnbr;
        InitiatePaymentData reqData;

        public string customerName {
            get { return cname; }
            // An empty string is ignored and the previous value is kept; null is not equal to an
            // empty string, so it is stored.
            set { if (value !="") cname = value; }
        }
        public string customerNbr
        {
            get { return cnbr; }
            set { if (value != "") cnbr = value; }
        }

        public SwishTestRequester(string name, string number)
        {
            customerName = name;
            customerNbr = number;
        }


        public void SetupPurchase(string amnt, string message)
        {
            // reqData must be set before the request is built, because InitiatePaymentRequest
            // reads it while filling in the request body.
            reqData = new InitiatePaymentData(amnt, message);

            XmlDocument reqMsg = BuildRequestMessage(swishApp);

            BuildSwishRequest(reqMsg, SwishActions.InitiatePayment);
            MakeRequestAsync(reqMsg, SwishInitiatePaymentResponse);
        }
        public void SetupRefund(string amnt, string txnId)
        {
            // Refund amounts are sent negative: "100" becomes "-100", while "-100" is left as is
            // because it already contains a minus sign.
            if (amnt.IndexOf("-")==-1)
            {
                amnt = "-" + amnt;
            }
            reqData = new InitiatePaymentData(amnt, "",txnId);
            XmlDocument reqMsg = BuildRequestMessage(swishApp);
            BuildSwishRequest(reqMsg, SwishActions.InitiatePayment);
            MakeRequestAsync(reqMsg, SwishInitiatePaymentResponse);
        }
        void SwishInitiatePaymentResponse(Object obj)
        {
            ResponseCallBack callBack = obj as ResponseCallBack;
            // obj is null when MakeRequestAsync caught an exception, and xmlRsp is null when the
            // response body was empty; in both cases the method returns without tracing.
            if (callBack == null || callBack.xmlRsp == null)
                return;
            XmlDocument rsp = callBack.xmlRsp;
            OnTraceEvent(new TraceEventArgs(TraceTypes.XMLIn, rsp.OuterXml));
        }
        protected override XmlNode BuildServiceData(SwishActions action, XmlDocument doc, XmlNode serviceData)
        {
            XmlNode request = doc.CreateElement("SwishRequest");
            if (action == SwishActions.InitiatePayment)
            {
                InitiatePaymentRequest(doc, request);
                serviceData.AppendChild(request);
            }
            else
            {
                // Other actions fall back to the base class, and the node it returns replaces
                // serviceData.
                serviceData = base.BuildServiceData(action, doc, serviceData);
            }
            return serviceData;
        }
        void InitiatePaymentRequest(XmlDocument doc, XmlNode req)
        {
            XmlNode node;
           
            node = doc.CreateElement("SwishAction");
            node.InnerText = "INITIATEPAYMENT";
            req.AppendChild(node);
            node = doc.CreateElement("SwishOrgNr");
            node.InnerText = OrgNr;
            req.AppendChild(node);

            node = doc.CreateElement("SwishNumber");
            node.InnerText = swishNr;
            req.AppendChild(node);

            node = doc.CreateElement("SwishDate");
            // Local time, written as an eight-digit date, a space, then 24-hour time with seconds.
            node.InnerText = DateTime.Now.ToString("yyyyMMdd HH:mm:ss");
            req.AppendChild(node);
            
            node = doc.CreateElement("SwishAmount");
            node.InnerText = reqData.Amount;
            req.AppendChild(node);

            node = doc.CreateElement("SwishCustomerMobile");
            // The mobile, name and message elements are always written, but stay empty for a
            // refund.
            if (reqData.isPayment) node.InnerText = customerNbr;
            req.AppendChild(node);
            node = doc.CreateElement("SwishCustomerName");
            if (reqData.isPayment) node.InnerText = customerName;
            req.AppendChild(node);
           
            node = doc.CreateElement("SwishUserMessage");
            if (reqData.isPayment) node.InnerText = reqData.Message;
            req.AppendChild(node);

            if (!reqData.isPayment)
            {
                node = doc.CreateElement("SwishTransactionId");
                node.InnerText = reqData.TxnId;
                req.AppendChild(node);
            }
        }
    }
}
