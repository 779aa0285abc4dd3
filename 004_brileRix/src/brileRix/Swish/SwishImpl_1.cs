using System.Xml;

namespace brileRix.Swish
{
    public class SwishImpl_1 : PcxImpl_1
    {
        public enum SwishActions { None, InitiatePayment };


        protected string swishNr;
        protected TxnData txnData;

        public SwishImpl_1()
        {
        }

        public string swishApp { get; set; }

        public void SetSwishNr(string nbr)
        {
            swishNr = nbr;
        }

        protected XmlDocument BuildSwishRequest(XmlDocument doc, SwishActions action)
        {
            XmlNode psid = doc.SelectSingleNode("brileRixRequest/brileRixServiceList");
            XmlNode service = doc.CreateElement("brileRixService");
            XmlNode node = doc.CreateElement("ServiceName");
            node.InnerText = "Swish";
            service.AppendChild(node);

            XmlNode srvData = doc.CreateElement("ServiceData");


            psid.AppendChild(service);


            XmlNode myData = BuildServiceData(action, doc, srvData);

            service.AppendChild(myData);

            return doc;
        }
        protected virtual XmlNode BuildServiceData(SwishActions action, XmlDocument doc, XmlNode serviceData)
        {
            return serviceData;
        }
    }
}
