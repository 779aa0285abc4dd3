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
        TransactionTypes resultType = TransactionTypes.ttVOID;
        int resultCode = -1;
        till.OnStatusChange += (s, v) => statuses.Add(v);
        till.OnTxnResult += (s, type, code, text, clearing) => { resultType = type; resultCode = code; };
        till.OnResultData += (s, type, item, d, v) => { Assert.Equal(ResultDataTypes.rdCUSTOMERRECEIPT, type); receipt[(ReceiptItems)item] = v; };

        till.InitLan("127.0.0.1", 2000);
        till.Open();
        till.Start(TransactionTypes.ttPURCHASE);
        till.SendAmounts(12500, 2500, 0);
        till.SendCardData("4571999988887777", "2812", "123");
        till.CustomerReceipt();
        till.End();
        till.Close();
        till.Disconnect();
        till.Terminate();

        Assert.Equal(TransactionTypes.ttPURCHASE, resultType);
        Assert.Equal(0, resultCode);
        Assert.Equal("125,00", receipt[ReceiptItems.riAmount]);
        Assert.True(receipt.ContainsKey(ReceiptItems.riEnd));
        Assert.Equal("svReady svOpened svTransactionStarted svReadyForNext svOpened svClosed svDisconnected svCommThreadTerminated", string.Join(" ", statuses));
    }
}
