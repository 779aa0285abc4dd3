/*
 * Tests the Swish payment client's request builder, response-code check, customer-data masking and
 * receipt events. The nested Probe subclass fixes the organisation number and register id, builds
 * a STATUS request and runs the response check for the wait-payment action. Failures are seen
 * through CommandFailedEvent, whose handlers collect codes and messages in the order they arrive.
 * One case also sends a bare request through MakeRequest to the shared host fixture on the UI
 * thread and waits for its callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using brileRix;
using brileRix.Swish;
using Xunit;

public class BrileRixTests
{
    /// <summary>
    /// Derives from SwishImpl so the tests can call BuildRequestMessage, BuildSwishRequest and
    /// CheckBrileRixRspCode on a client with known identity values.
    /// </summary>
    class Probe : SwishImpl
    {
        public Probe() { OrgNr = "5560001234"; RegisterId = "01"; }
        public XmlDocument StatusRequest()
        {
            // The envelope must exist first, because BuildSwishRequest adds the Swish service to
            // the document that BuildRequestMessage returned.
            XmlDocument doc = BuildRequestMessage(swishApp);
            BuildSwishRequest(doc, SwishActions.Status);
            return doc;
        }
        /// <summary>
        /// Returns the SwishResponse node found under the service data, or null after raising
        /// CommandFailedEvent.
        /// </summary>
        public XmlNode Check(XmlDocument doc) { return CheckBrileRixRspCode(doc, "SwishResponse", PCXActions.SwishWaitPayment); }
    }

    static XmlDocument Xml(string text) { var doc = new XmlDocument(); doc.LoadXml(text); return doc; }

    [Fact]
    public void RequestCarriesServiceDataAsBase64()
    {
        XmlDocument doc = new Probe().StatusRequest();
        Assert.Equal("5560001234", doc.SelectSingleNode("brileRixRequest/OrgNr").InnerText);
        Assert.Equal("01", doc.SelectSingleNode("brileRixRequest/RegisterId").InnerText);
        // ServiceData is the base64 form of UTF-8 XML, and the decoded text must match exactly:
        // element order, no declaration and no whitespace.
        XmlNode data = doc.SelectSingleNode("brileRixRequest/brileRixServiceList/brileRixService/ServiceData");
        Assert.Equal("<SwishRequest><SwishAction>STATUS</SwishAction><SwishOrgNr>5560001234</SwishOrgNr></SwishRequest>",
            Encoding.UTF8.GetString(Convert.FromBase64String(data.InnerText)));
    }

    [Fact]
    public void ResponseCodesAreCheckedAndRaisedByThousand()
    {
        var probe = new Probe();
        var failures = new List<CommandFailedArgs>();
        probe.CommandFailedEvent += (s, e) => failures.Add(e);

        // A SwishResponse inside ServiceData passes: the node comes back and no failure is raised.
        Assert.NotNull(probe.Check(Xml("<brileRixResponse><brileRixServiceList><brileRixService><ServiceData><SwishResponse/></ServiceData></brileRixService></brileRixServiceList></brileRixResponse>")));
        Assert.Empty(failures);

        // A service-level code of 7 with no ServiceData fails and is reported as 1007 with its
        // message.
        Assert.Null(probe.Check(Xml("<brileRixResponse><brileRixServiceList><brileRixService><ResponseCode>7</ResponseCode><ResponseMessage>service down</ResponseMessage></brileRixService></brileRixServiceList></brileRixResponse>")));
        Assert.Null(probe.Check(Xml("<brileRixResponse><ResponseCode>3</ResponseCode><ResponseMessage>bad request</ResponseMessage></brileRixResponse>")));
        // An empty response has no code at all and is reported as 1000 with an empty message, so
        // the missing code counts as zero.
        Assert.Null(probe.Check(Xml("<brileRixResponse/>")));
        Assert.Equal(new[] { 1007, 1003, 1000 }, failures.ConvertAll(f => f.errCode));
        Assert.Equal(new[] { "service down", "bad request", "" }, failures.ConvertAll(f => f.message));

        // The host's error reply to a request it cannot read has no ServiceData; its code still
        // reaches the caller.
        var host = SwishFixture.Host;
        // The probe is built and driven on the UI thread; the callback stores the reply, which the
        // test then polls for.
        probe = Ui.Run(() => new Probe());
        probe.CommandFailedEvent += (s, e) => failures.Add(e);
        ResponseCallBack reply = null;
        Ui.Run(() => probe.MakeRequest(Xml("<brileRixRequest/>"), r => reply = (ResponseCallBack)r));
        Assert.True(Ui.WaitFor(() => reply != null));
        Assert.Null(probe.Check(reply.xmlRsp));
        // The host's code comes back raised by a thousand, as in the cases above: 1000 + 1 = 1001,
        // the fourth failure in the list.
        Assert.Equal(1001, failures[3].errCode);
    }

    [Fact]
    public void CustomerDataIsMasked()
    {
        XmlNode payment = Xml("<SwishPayment><SwishCustomerMobile>0701234567</SwishCustomerMobile><SwishCustomerName>Anna Berg</SwishCustomerName></SwishPayment>").DocumentElement;
        // Ten digits keep their last four and the other six become stars.
        Assert.Equal("******4567", TxnResult.ObfuscateCustomerData(payment, "SwishCustomerMobile"));
        // Each word keeps its first two letters and the rest becomes stars, so a four-letter word
        // gives two letters and two stars.
        Assert.Equal("An** Be**", TxnResult.ObfuscateCustomerData(payment, "SwishCustomerName"));
        // An element that is absent gives an empty string rather than null.
        Assert.Equal("", TxnResult.ObfuscateCustomerData(payment, "SwishUserMessage"));
    }

    [Fact]
    public void ReceiptItemsFollowTheResult()
    {
        var data = new WaitPaymentData(SwishTxnTypes.Purchase, "1231181189", "5560001234", "01", "125.00", "Order 17");
        XmlNode payment = Xml("<SwishPayment><SwishAction>PURCHASE</SwishAction><SwishDate>20261213 10:00:00</SwishDate><SwishAmount>125.00</SwishAmount>"
            + "<SwishCustomerMobile>0701234567</SwishCustomerMobile><SwishCustomerName>Anna Berg</SwishCustomerName>"
            + "<SwishTransactionId>T1</SwishTransactionId><SwishReference>R1</SwishReference></SwishPayment>").DocumentElement;
        // A result code of 0 together with a payment node gives an approved result.
        var approved = new TxnResult(data, 0, payment);
        var items = new List<string>();
        approved.OnReceiptItemEvent += (type, item, text, value) => items.Add(item + "=" + value);
        approved.GetCustomerReceipt();
        Assert.Equal("", approved.Text);
        // Items arrive in this fixed order. PURCHASE is shown as KÖP, mobile and name are masked
        // as in the masking test, and the list ends with an empty SwishRcpEnd.
        Assert.Equal(new[] { "SwishOrgNr=5560001234", "SwishNr=1231181189", "SwishRegisterId=01", "SwishTime=20261213 10:00:00", "SwishTxnType=KÖP",
            "SwishTotal=125.00", "SwishCustMobile=******4567", "SwishCustName=An** Be**", "SwishProduct=SWISH", "SwishTxnId=T1", "SwishTxnRef=R1", "SwishRcpEnd=" }, items);

        // With code 5 and no payment node, the transaction id on the receipt comes from the last
        // WaitPaymentData argument.
        var refused = new TxnResult(new WaitPaymentData(SwishTxnTypes.Refund, "1231181189", "5560001234", "01", "10.00", "T1"), 5);
        items.Clear();
        refused.OnReceiptItemEvent += (type, item, text, value) => items.Add(item + "=" + value);
        refused.GetMerchantReceipt();
        Assert.Equal("EJ GENOMFÖRD", refused.Text);
        Assert.Contains("SwishTxnType=RETUR", items);
        Assert.Contains("SwishRspCode=5", items);
        Assert.Contains("SwishTxnId=T1", items);
    }
}
