using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SwishImpl = brileRix.Swish.SwishImpl;
using Swish;
using Xunit;
using ZENVORIX;

public class SwishTests
{
    class Till
    {
        public ObrotiaX2 X2;
        public List<StatusValues> Statuses = new List<StatusValues>();
        public List<string> Results = new List<string>(), Infos = new List<string>();
        public Dictionary<ReceiptItems, string> Receipt = new Dictionary<ReceiptItems, string>();

        public Till()
        {
            // Reading Host runs SwishFixture's static constructor first, so the host is up and the
            // client is pointed at it before InitSwish.
            var host = SwishFixture.Host;
            X2 = Ui.Run(() =>
            {
                var x2 = new ObrotiaX2();
                x2.OnStatusChange += (s, v) => Statuses.Add(v);
                x2.OnInfo += (s, t) => Infos.Add(t);
                x2.OnTxnResult += (s, type, code, text, clearing) => Results.Add(type + " " + code + " " + clearing);
                x2.OnResultData += (s, type, item, d, v) => Receipt[(ReceiptItems)item] = v;
                x2.InitLan("127.0.0.1", 2000);
                x2.InitSwish();
                x2.Open();
                return x2;
            });
            // Tests start selling only once Swish has reported ready.
            Assert.True(Ui.WaitFor(() => Statuses.Contains(StatusValues.svSwishReady)));
        }

        /// <summary>Starts a transaction, waits for Swish's status answer, then sends the amount.</summary>
        public void Sell(TransactionTypes type, int amount, string swishMessage)
        {
            // Counting earlier svSwishReady statuses lets the wait below see the new one that
            // follows Start; a plain Contains would already be true after the constructor's wait.
            int ready = Ui.Run(() => Statuses.Count(v => v == StatusValues.svSwishReady));
            Ui.Run(() => X2.Start(type));
            Assert.True(Ui.WaitFor(() => Statuses.Count(v => v == StatusValues.svSwishReady) > ready));
            // The fourth argument is the Swish message; for a refund the tests pass the original
            // transaction id in it.
            Ui.Run(() => X2.SendAmounts(amount, 0, 0, swishMessage));
        }

        /// <summary>
        /// count is the 1-based position of the wanted result; it waits up to 60 seconds for that
        /// many results.
        /// </summary>
        public string Result(int count)
        {
            Assert.True(Ui.WaitFor(() => Results.Count >= count, 60000));
            return Ui.Run(() => Results[count - 1]);
        }
    }

    [Fact]
    public void SwishPurchaseIsPaidByTheCustomerAndRefunded()
    {
        // A till that follows only the info texts still hears that Swish is ready.
        var infos = new List<string>();
        Ui.Run(() => { var bare = new ObrotiaX2(); bare.OnInfo += (s, t) => infos.Add(t); bare.InitSwish(); });
        Assert.True(Ui.WaitFor(() => infos.Contains("Swish payment possible")));

        var till = new Till();
        till.Sell(TransactionTypes.ttPURCHASE, 12500, "Order 17");
        Assert.True(Ui.WaitFor(() => till.Statuses.Contains(StatusValues.svSwishWaiting)));

        // The customer side pays with the same message, the amount written 125.00 where the till
        // sent 12500.
        SwishTestRequester customer = Ui.Run(() => new SwishTestRequester("Anna Berg", "0701234567"));
        Ui.Run(() => { customer.SetSwishNr(SwishFixture.SwishNr); customer.SetupPurchase("125.00", "Order 17"); });
        Assert.Equal("ttPURCHASE 0 SWISH", till.Result(1));
        Ui.Run(() => till.X2.CustomerReceipt());
        Assert.Equal("125,00", till.Receipt[ReceiptItems.riAmount]);
        // Only the last four digits of 0701234567 are shown, after six asterisks.
        Assert.Equal("******4567", till.Receipt[ReceiptItems.riCardNoMasked]);
        Assert.True(till.Receipt.ContainsKey(ReceiptItems.riEnd));
        // The receipt's auth info is "Txn-Id:" followed by the id; the bare id is the refund
        // reference.
        string txnId = till.Receipt[ReceiptItems.riAuthInfo].Replace("Txn-Id:", "");
        Ui.Run(() => till.X2.End());

        // Refunds of 100,00 and then 50,00 on the 125,00 payment: the first succeeds, while the
        // second, which would bring refunds to 150,00, ends with code 4002.
        till.Sell(TransactionTypes.ttREFUND, 10000, txnId);
        Assert.Equal("ttREFUND 0 SWISH", till.Result(2));
        Ui.Run(() => till.X2.End());
        till.Sell(TransactionTypes.ttREFUND, 5000, txnId);
        Assert.Equal("ttREFUND 4002 SWISH", till.Result(3));
    }

    [Fact]
    public void CardResultStopsTheSwishWaitAndItsReposts()
    {
        // Logging to a fresh file lets the test count the WAITPAYMENT requests sent to the host.
        OBROTIA.CoObroTiaX2Class.LogFile = Path.GetTempFileName();
        var till = new Till();
        till.Sell(TransactionTypes.ttPURCHASE, 4000, "Order 18");
        System.Func<int> waits = () => Regex.Matches(File.ReadAllText(OBROTIA.CoObroTiaX2Class.LogFile), "<SwishAction>WAITPAYMENT").Count;
        // No payment comes: the host answers 23 after SwishDelta and the wait is posted again.
        Assert.True(Ui.WaitFor(() => waits() >= 2, 30000));
        // The repost carries the date of the first wait, which identifies the payment to the host.
        Assert.Matches("<SwishDate>[0-9]{8} [0-9:]{8}</SwishDate>", File.ReadAllText(OBROTIA.CoObroTiaX2Class.LogFile));

        // Card data sent while Swish is waiting completes the sale as a card payment.
        Ui.Run(() => till.X2.SendCardData("4571999988887777", "2812", "123"));
        Assert.Equal("ttPURCHASE 0 CARD", till.Result(1));
        Assert.True(Ui.WaitFor(() => till.Infos.Contains("Not waiting."), 30000));
        // Still two: no wait was posted after the card result.
        Assert.Equal(2, waits());
    }

    [Fact]
    public void RefusedRefundAndWaitReportTheirCodes()
    {
        var host = SwishFixture.Host;
        var results = new List<string>();
        // SwishImpl is driven directly, with no till around it, and each outcome is recorded as
        // "type code".
        SwishImpl swish = Ui.Run(() => new SwishImpl());
        swish.OnResultEvent += (type, code, text) => results.Add(type + " " + code);
        // No status request was made, so no security code is known.
        Ui.Run(() => { swish.SetSwishNr(SwishFixture.SwishNr); swish.RefundPayment("10.00", "0000000001"); });
        Assert.True(Ui.WaitFor(() => results.Count == 1));
        Assert.Equal("Refund 31", results[0]);

        // A wait on a Swish number that is not the merchant's is refused at once.
        Ui.Run(() => { swish.SetSwishNr("1239999999"); swish.WaitForPayment("10.00", "Order 19"); });
        Assert.True(Ui.WaitFor(() => results.Count == 2));
        Assert.Equal("Purchase 30", results[1]);
    }

    [Fact]
    public void TestToolPaysAndInitiatesARefund()
    {
        var host = SwishFixture.Host;
        // The test tool form acts as the customer: it sends a purchase and then a refund, and its
        // trace box shows the messages as XML.
        Form form = Ui.Run(() => { var f = new SwishTestTool.SwishTestForm(); f.Show(); return f; });
        TextBox trace = Ui.Field<TextBox>(form, "m_Trace");
        Ui.Run(() =>
        {
            Ui.Field<TextBox>(form, "m_SwishNumber").Text = "1239999999";
            Ui.Field<TextBox>(form, "m_Amount").Text = "80.00";
            Ui.Field<TextBox>(form, "m_Message").Text = "";
            Ui.Field<Button>(form, "m_Purchase").PerformClick();
        });
        Assert.True(Ui.WaitFor(() => trace.Text.Contains("<SwishAction>PURCHASE</SwishAction>")));
        // A purchase without a message is still a purchase, made by the customer.
        Assert.Contains("<SwishCustomerMobile>0701234567</SwishCustomerMobile>", Ui.Run(() => trace.Text));
        // The purchase's transaction id is read from the trace for the refund.
        string txnId = Regex.Match(Ui.Run(() => trace.Text), "<SwishTransactionId>([0-9]+)</SwishTransactionId>").Groups[1].Value;

        Ui.Run(() =>
        {
            Ui.Field<TextBox>(form, "m_Amount").Text = "30.00";
            Ui.Field<TextBox>(form, "m_TransactionId").Text = txnId;
            Ui.Field<Button>(form, "m_Refund").PerformClick();
        });
        Assert.True(Ui.WaitFor(() => trace.Text.Contains("<SwishAction>REFUND</SwishAction>")));
        // The 30.00 refund shows as a negative amount.
        Assert.Contains("<SwishAmount>-30.00</SwishAmount>", Ui.Run(() => trace.Text));
        Ui.Run(() => form.Close());
    }
}
