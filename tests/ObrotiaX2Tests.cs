/*
 * Runs one card purchase on an ObrotiaX2 over LAN, then a batch report and a full shutdown. It
 * checks the result, the customer receipt, the info text, the report lines and the exact status
 * order. The asserts come straight after the calls, so each event must already have been raised
 * when its call returns.
 */
using System.Collections.Generic;
using Xunit;
using ZENVORIX;

public class ObrotiaX2Tests
{
    [Fact]
    public void CardPurchaseReportsResultAndReceipt()
    {
        var till = new ObrotiaX2();
        var statuses = new List<StatusValues>();
        var receipt = new Dictionary<ReceiptItems, string>();
        // Start values that no real result would give, so the asserts prove OnTxnResult fired.
        TransactionTypes resultType = TransactionTypes.ttVOID;
        int resultCode = -1;
        till.OnStatusChange += (s, v) => statuses.Add(v);
        till.OnTxnResult += (s, type, code, text, clearing) => { resultType = type; resultCode = code; };
        var reports = new List<string>();
        var infos = new List<string>();
        till.OnInfo += (s, text) => infos.Add(text);
        till.OnResultData += (s, type, item, d, v) =>
        {
            // Customer receipt items go into the dictionary by item; every other data item except
            // riEnd becomes one text line of its type, d and v.
            if (type == ResultDataTypes.rdCUSTOMERRECEIPT) receipt[(ReceiptItems)item] = v;
            else if (item != (int)ReceiptItems.riEnd) reports.Add(type + " " + d + v);
        };

        till.InitLan("127.0.0.1", 2000);
        till.Open();
        till.Start(TransactionTypes.ttPURCHASE);
        // 12500 appears on the receipt as "125,00" and in the closed batch as SEK:125,00.
        till.SendAmounts(12500, 2500, 0);
        till.SendCardData("4571999988887777", "2812", "123");
        till.CustomerReceipt();
        till.End();
        till.SetCashier("Anna");
        till.BatchReport();
        till.CurrentBatch();
        till.Close();
        till.Disconnect();
        till.Terminate();

        Assert.Equal(TransactionTypes.ttPURCHASE, resultType);
        Assert.Equal(0, resultCode);
        Assert.Equal("125,00", receipt[ReceiptItems.riAmount]);
        Assert.True(receipt.ContainsKey(ReceiptItems.riEnd));
        Assert.Contains("Cashier set to Anna", infos);
        Assert.Equal(new[] { "rdCLOSEBATCH 1 txn, SEK:125,00", "rdCURRENTBATCH 0 txn, SEK:0,00" }, reports);
        Assert.Equal("svReady svOpened svTransactionStarted svReadyForNext svOpened svClosed svDisconnected svCommThreadTerminated", string.Join(" ", statuses));
    }
}
