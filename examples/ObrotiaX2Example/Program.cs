// The till's part of a sale through ObrotiaX2: prints every event it gets.
// ObrotiaX2Example AMOUNT                    card purchase (AMOUNT in hundredths, 12500 = 125,00)
// ObrotiaX2Example AMOUNT MESSAGE            Swish purchase: waits for the customer to pay AMOUNT
// ObrotiaX2Example AMOUNT --refund TXNID     Swish refund of transaction TXNID
using System;
using System.Threading;
using ZENVORIX;

class Program
{
    static int Main(string[] args)
    {
        SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
        int amount = args.Length > 0 ? int.Parse(args[0]) : 12500;
        bool refund = args.Length > 2 && args[1] == "--refund";
        string swishMessage = refund ? args[2] : args.Length > 1 ? args[1] : "";
        ManualResetEvent result = new ManualResetEvent(false), swishReady = new ManualResetEvent(false), receiptDone = new ManualResetEvent(false);

        ObrotiaX2 till = new ObrotiaX2();
        till.OnStatusChange += (s, v) => { Console.WriteLine("Status: " + v); if (v == StatusValues.svSwishReady) swishReady.Set(); };
        till.OnTerminalDsp += (s, r1, r2, r3, r4) => Console.WriteLine("Display: " + r1 + " | " + r2);
        till.OnInfo += (s, t) => Console.WriteLine("Info: " + t);
        till.OnSwishNumber += (s, n) => Console.WriteLine("Swish number: " + n);
        till.OnCardData += (s, t, card, exp, track2) => Console.WriteLine("Card: " + t + " " + card);
        till.OnCmdFailedEvent += (s, cmd, code, t) => { Console.WriteLine("Command failed: " + cmd + " " + code + " " + t); result.Set(); };
        till.OnException += (s, t, code) => Console.WriteLine("Exception: " + t + " " + code);
        till.OnTxnResult += (s, type, code, t, clearing) => { Console.WriteLine("Result: " + type + " " + code + " " + t + " " + clearing); result.Set(); };
        till.OnResultData += (s, type, item, d, v) => { Console.WriteLine("Receipt: " + type + " " + (ReceiptItems)item + " " + d + v); if (item == (int)ReceiptItems.riEnd) receiptDone.Set(); };

        till.InitLan("127.0.0.1", 2000);
        if (swishMessage != "")
        {
            till.InitSwish();
            if (!swishReady.WaitOne(30000)) { Console.WriteLine("Swish not available"); return 1; }
        }
        till.Open();
        till.Start(refund ? TransactionTypes.ttREFUND : TransactionTypes.ttPURCHASE);
        swishReady.Reset();
        if (swishMessage != "") { swishReady.WaitOne(30000); }
        till.SendAmounts(amount, amount / 5, 0, swishMessage);
        if (swishMessage == "") { till.SendCardData("4571999988887777", "2812", "123"); }
        else { Console.WriteLine("Waiting for the Swish " + (refund ? "refund" : "payment") + " of " + amount + "..."); }
        result.WaitOne(600000);
        till.CustomerReceipt();
        receiptDone.WaitOne(5000);
        till.End();
        till.Close();
        till.Disconnect();
        till.Terminate();
        return 0;
    }
}
