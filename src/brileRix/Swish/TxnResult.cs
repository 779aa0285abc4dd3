/*
 * Holds the outcome of one Swish purchase or refund and emits it as receipt lines. The first
 * constructor reads the result XML and masks the customer's mobile number and name at once, so
 * only masked values are kept; the second builds a failed result from request data alone.
 * GetCustomerReceipt and GetMerchantReceipt each wait about 350 ms, then raise OnReceiptItemEvent
 * once per line in a fixed order, using the result XML when code is 0 and WaitPaymentData
 * otherwise, and end with a SwishRcpEnd item.
 */
using System;
using System.Xml;
using System.Threading;

namespace brileRix.Swish
{
	public class TxnResult
	{

		XmlNode result { get; }
		WaitPaymentData Data { get; }
		/// <summary>
		/// Holds "KÖP" for PURCHASE, "RETUR" for REFUND, or the raw SwishAction text.
		/// </summary>
		string txnType;
		string customerMobile;
		string customerName;
		public int code { get; }
		public string Text { get; }
		public string txnId {get;}
		
		/// <summary>
		/// The handler gets the receipt kind, the line kind, a label and the value printed after
		/// it.
		/// </summary>
		public delegate void ReceiptItem(ReceiptTypes type, ReceiptItems item, string text, string value);
		public event ReceiptItem OnReceiptItemEvent;

		/// <summary>
		/// Text is "EJ GENOMFÖRD" for any non-zero code; with code 0 it becomes "" for PURCHASE,
		/// "RETUR GENOMFÖRD" for REFUND, and stays null for another or missing SwishAction.
		/// </summary>
		public TxnResult(WaitPaymentData data, int rspCode,  XmlNode swishResult)
		{
			result = swishResult;
			Data = data;
			code = rspCode;
			if (code != 0) { Text = "EJ GENOMFÖRD"; }

			XmlNode res = swishResult.SelectSingleNode("SwishAction");
			
			if (res != null)
			{
				if (res.InnerText == "PURCHASE") { 
					txnType = "KÖP";
					if (code == 0) { Text = ""; }
				}
				else if ( res.InnerText == "REFUND") { 
					txnType = "RETUR";
					if (code == 0) { Text = "RETUR GENOMFÖRD"; }
				}
				else { txnType = res.InnerText; }
			}

			customerMobile = ObfuscateCustomerData(swishResult, "SwishCustomerMobile");
			customerName = ObfuscateCustomerData(swishResult, "SwishCustomerName");


			res = swishResult.SelectSingleNode("SwishTransactionId");
			if (res != null) { txnId = res.InnerText; }

		}

		/// <summary>
		/// For when no result XML exists: result stays null, and txnType stays null for a type that
		/// is neither Purchase nor Refund.
		/// </summary>
		public TxnResult(WaitPaymentData data, int rspCode)
		{
			Data = data; 
			code = rspCode;
			Text = "EJ GENOMFÖRD";
			if (data.TxnType == SwishTxnTypes.Purchase) { txnType = "KÖP"; }
			else if (data.TxnType == SwishTxnTypes.Refund) { txnType = "RETUR"; }
		}

		// masks all but the last four digits of the mobile number and all but the first two letters of each name part
		public static String ObfuscateCustomerData(XmlNode swishResult, String elementName)
		{
			const string asterisks = "********************";
			string custData = "";
			if (elementName == "SwishCustomerMobile")
			{
				XmlNode mobileNode = swishResult.SelectSingleNode(elementName);
				if (mobileNode != null)
				{
					custData = mobileNode.InnerText;
					// "0701234567" (10 characters) gives len 6 and "******4567". The number needs
					// 5 to 24 characters: the mask is cut from a 20-asterisk string, and an empty
					// prefix makes Replace throw.
					int len = custData.Length - 4;
					string mask = asterisks.Substring(0, len);
					custData = custData.Replace(custData.Substring(0, len), mask);
				}
			}
			else if (elementName == "SwishCustomerName")
			{
				XmlNode nameNode = swishResult.SelectSingleNode(elementName);
				if (nameNode != null)
				{
					custData = nameNode.InnerText;
					int len = custData.Length;
					int lastEmpty = custData.LastIndexOf(' ');
					// "Abcd Efgh" gives lastEmpty 4 and "Ab** Ef**"; everything between the first
					// two characters and the last space is masked, so "Abc Def Ghij" becomes
					// "Ab***** Gh**". The last space must be at index 2 to 22 and the last part 2
					// to 22 characters long, or Substring throws.
					string lastName = custData.Substring(lastEmpty + 1, custData.Length - (lastEmpty + 1));
					custData = custData.Substring(0,2) + asterisks.Substring(0, lastEmpty - 2) + ' ' + lastName.Substring(0, 2) + asterisks.Substring(0, lastName.Length - 2);
				}
			}
			return custData;
		}

		public void GetCustomerReceipt() { DoReceipt(ReceiptTypes.SwishCustomerReceipt); }
		public void GetMerchantReceipt(){ DoReceipt(ReceiptTypes.SwishMerchantReceipt); }

		private void DoReceipt(ReceiptTypes type)
		{
			DeliverReceiptItems(type);
		}

		/// <summary>
		/// The helper thread only sleeps 350 ms and Join blocks until it ends, so the caller's
		/// thread is held for about that long before the first item.
		/// </summary>
		private void DeliverReceiptItems(ReceiptTypes type)
		{
			Thread delayer = new Thread(new ThreadStart(delayThread));
			delayer.Start();
			while (delayer.ThreadState == ThreadState.Unstarted) { Thread.Sleep(5); }
			delayer.Join();

			if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishOrgNr, "Org.nr: ", Data.OrgNr); }
			if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishNr, "Swish nr: ", Data.SwishNr); }
			if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishRegisterId, "Register-Id: ", Data.RegId); }
			// Success lines come from the result XML, so SwishDate, SwishAmount,
			// SwishTransactionId and SwishReference must all be present; only the first
			// constructor sets result.
			if (code == 0)
			{
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishTime, "", result.SelectSingleNode("SwishDate").InnerText); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishTxnType, "", txnType); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishTotal, "SEK:", result.SelectSingleNode("SwishAmount").InnerText); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishCustMobile, "", customerMobile); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishCustName, "", customerName); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishProduct, "", "SWISH"); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishTxnId, "Txn-Id:", result.SelectSingleNode("SwishTransactionId").InnerText); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishTxnRef, "Ref: ", result.SelectSingleNode("SwishReference").InnerText); }
			}
			else
			{
				// A failed transaction takes its time, amount and message from WaitPaymentData and
				// adds the response code.
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishTime, "", Data.SwishRequestTime); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishTxnType, "", txnType); }
                if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishTotal, "SEK:", Data.Amount); }
                if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishProduct, "", "SWISH"); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishTxnId, "Txn-Id:", Data.Message); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishRspCode, "Svarskod:", code.ToString()); }
				if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishText, "", "Ej genomförd"); }
			}
			// An empty SwishRcpEnd item ends the receipt in both branches.
			if (OnReceiptItemEvent != null) { OnReceiptItemEvent(type, ReceiptItems.SwishRcpEnd, "", ""); }
		}

		private void delayThread() { Thread.Sleep(350); }
	}
}
