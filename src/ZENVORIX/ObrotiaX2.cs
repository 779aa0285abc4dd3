/*
 * Adapts a COM payment terminal object and an optional Swish client to one set of .NET events for
 * the caller. Terminal callbacks arrive through the ICoObroTiaX2Events methods once
 * CreateOBROTIAObj has advised this instance, and are raised again as typed events; Swish
 * callbacks are wired in InitSwish and translated onto the same events, with Swish receipt items
 * renumbered through ReceiptItemsMap. Commands go to the terminal, while Start, SendAmounts, the
 * receipt methods and the closing calls also drive Swish through shared state: txnStarted,
 * SwishTxnData, currentStatus, currentSwishStatus and resultTypeAvailable. InitLan or InitRs232
 * must run before terminal commands, or they are skipped by the null checks on api; InitSwish must
 * run before Swish works; Start must come before SendAmounts, which reads what StartSwish
 * recorded.
 */
using System;
using Microsoft.Win32;
using System.Reflection;
using System.Diagnostics;
using brileRix;
using brileRix.Swish;
using OBROTIA;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections.Generic;


namespace ZENVORIX
{
	/// <summary>
	/// Wraps the COM payment terminal object and an optional Swish client behind one set of events;
	/// it implements the COM event interface itself and is advised as the sink in CreateOBROTIAObj.
	/// </summary>
	public class ObrotiaX2 : ICoObroTiaX2Events, IDisposable
	{
		private string thisFileVersion;
		private string thisFilename;
		private string thisTargetFw;
		private CoObroTiaX2 api;
		/// <summary>
		/// Advise token from CreateOBROTIAObj; RemoveOBROTIA hands it back to Unadvise on icp.
		/// </summary>
		private int cookie;
		private IConnectionPoint icp;
		private SwishImpl swish;
		/// <summary>
		/// Last terminal status from statusChangeEvent, read by SendAmounts and Swish_StatusEvent;
		/// Swish statuses raised through OnStatusChange do not change it.
		/// </summary>
		private StatusValues currentStatus;
		/// <summary>
		/// Starts as SwishNotAvailable or SwishAvailable from the constructor and then follows
		/// Swish_StatusEvent; SwishWaiting can only be set there, so swish is assigned whenever
		/// that value is seen.
		/// </summary>
		private PCXStatuses currentSwishStatus;
		private bool terminateCalled;
		private bool objCreated;
		/// <summary>
		/// Set by StartSwish for purchases and refunds only; any other type leaves the previous
		/// value in place.
		/// </summary>
		private TransactionTypes txnStarted;
		/// <summary>
		/// Direction of the pending Swish payment, set in StartSwish; left at its default it reads
		/// as Purchase, because Purchase is 0.
		/// </summary>
		private TxnData SwishTxnData;

		private enum ResultTypes
        {
			Void,
			TerminalResult,
			SwishResult
        }
		/// <summary>
		/// Records which side produced the latest result so that CustomerReceipt and
		/// MerchantReceipt ask the terminal or Swish; End and EndTransaction reset it to Void.
		/// </summary>
		private ResultTypes resultTypeAvailable;

		/// <summary>
		/// Swish items with no entry, such as SwishCustName and SwishUserMsg, are dropped by
		/// Swish_OnReceiptItemEvent.
		/// </summary>
		private Dictionary<brileRix.Swish.ReceiptItems, ReceiptItems> ReceiptItemsMap;

		public event StringEvent OnInfo;
		public delegate void StringEvent(ObrotiaX2 sender, string text);
		public delegate void ExceptionEvent(ObrotiaX2 sender, string text, int code);
		public delegate void IntegerEvent(ObrotiaX2 sender, int value);
		public delegate void TerminalDspEvent(ObrotiaX2 sender, string row1, string row2, string row3, string row4);
		public delegate void TxnResultEvent(ObrotiaX2 sender, TransactionTypes txnType, int resultCode, string text, string clearingCompany);
		public delegate void CardDataEvent(ObrotiaX2 sender, string text, string cardNo, string expDate, string track2);
		public delegate void ResultDataEvent(ObrotiaX2 sender, ResultDataTypes resultType, int item, string description, string Value);
		public delegate void StatusChangeEvent(ObrotiaX2 sender, StatusValues value);
		public delegate void LppCmdFailedEvent(ObrotiaX2 sender, int cmd, int code, string text);

		public event TerminalDspEvent OnTerminalDsp;
		public event TxnResultEvent OnTxnResult;
		public event CardDataEvent OnCardData;
		public event ResultDataEvent OnResultData;
		public event StatusChangeEvent OnStatusChange;
		public event LppCmdFailedEvent OnCmdFailedEvent;
		public event StringEvent OnReferral;
		public event StringEvent OnPaymentCode;
		public event ExceptionEvent OnException;
		public event StringEvent OnSwishNumber;

		private bool disposedValue;

		/// <summary>
		/// Swish counts as available only when both OrgNr and RegId exist under the BrileRix
		/// registry key; otherwise it stays SwishNotAvailable and InitSwish does nothing.
		/// </summary>
		public ObrotiaX2 () : base()
		{
			terminateCalled = false;
			objCreated = false;
			resultTypeAvailable = ResultTypes.Void;
			thisFileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
			thisFilename = Assembly.GetCallingAssembly().Location;
			RegistryKey obrotiaKey = Registry.CurrentUser.OpenSubKey("Software\\Babs Paylink", false);
			if (obrotiaKey != null)
			{
				object terminalTypeObj = obrotiaKey.GetValue("Terminal type");
				obrotiaKey.Close();
			}

			currentSwishStatus = PCXStatuses.SwishNotAvailable;
			obrotiaKey = Registry.CurrentUser.OpenSubKey("Software\\Nortalor Pelleto\\BrileRix", false);
			if (obrotiaKey != null)
			{
				object OrgNrObj = obrotiaKey.GetValue("OrgNr");
				if (OrgNrObj != null)
				{
					var RegIdObj = obrotiaKey.GetValue("RegId");
					if (RegIdObj != null)
					{
						currentSwishStatus = PCXStatuses.SwishAvailable;
						string RegId = (string)RegIdObj;
					}
				}
				obrotiaKey.Close();
			}

			ReceiptItemsMap = new Dictionary<brileRix.Swish.ReceiptItems, ReceiptItems>();
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishOrgNr] = ReceiptItems.riOrgNbr;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishCustMobile] = ReceiptItems.riCardNoMasked;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishNr] = ReceiptItems.riMerchantNbr;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishTime] = ReceiptItems.riTime;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishTotal] = ReceiptItems.riAmount;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishRegisterId] = ReceiptItems.riTrmId;
			// SwishTxnId and SwishRspCode are separate keys that both map to riAuthInfo, so
			// callers receive both under the same item number.
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishTxnId] = ReceiptItems.riAuthInfo;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishTxnRef] = ReceiptItems.riReferenceNo;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishTxnType] = ReceiptItems.riTxnType;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishProduct] = ReceiptItems.riCardProduct;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishText] = ReceiptItems.riDenial;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishRspCode] = ReceiptItems.riAuthInfo;
			ReceiptItemsMap[brileRix.Swish.ReceiptItems.SwishRcpEnd] = ReceiptItems.riEnd;
		}

		public void terminalDspEvent(ref string row1, ref string row2, ref string row3, ref string row4)
		{
			if (OnTerminalDsp != null)
			{
				OnTerminalDsp(this, row1, row2, row3, row4);
			}
		}

		public void infoEvent(ref string text)
		{
			if (OnInfo != null)
			{
				OnInfo(this, text);
			}
		}

		public void exceptionEvent(ref string text, int code)
		{
			if (OnException != null)
			{
				OnException(this, text, code);
			}
		}

		public void txnResultEvent(int txnType, int resultCode, ref string text, ref string clearingCompany)
		{
			// The result kind is stored before OnTxnResult is raised, so a handler that asks for a
			// receipt from inside the event reaches the terminal; afterwards any pending Swish
			// wait is stopped.
			resultTypeAvailable = ResultTypes.TerminalResult;
			if (OnTxnResult != null)
			{
				OnTxnResult(this, (TransactionTypes)txnType, resultCode, text, clearingCompany);
			}

			if (currentSwishStatus == PCXStatuses.SwishWaiting)
			{
				swish.StopWaiting();
			}
		}

		public void referralEvent(ref string text)
		{
			if (OnReferral != null)
			{
				OnReferral(this, text);
			}
		}

		public void lppCmdFailedEvent(int cmd, int code, ref string text)
		{
			if (OnCmdFailedEvent != null)
			{
				OnCmdFailedEvent(this, cmd, code, text);
			}
		}

		public void cardDataEvent(ref string text, ref string cardNo, ref string expDate, ref string track2)
		{
			if (OnCardData != null)
			{
				OnCardData(this, text, cardNo, expDate, track2);
			}
		}

		public void resultDataEvent(int resultType, int item, ref string description, ref string Value)
		{
			if (OnResultData != null)
			{
				OnResultData(this, (ResultDataTypes)resultType, item, description, Value);
			}
		}

		public void statusChangeEvent(int newStatus)
		{
			// The status is stored before the event is raised, so handlers and later SendAmounts
			// calls see the new value; the integer is cast as it is.
			currentStatus = (StatusValues) newStatus;
			if (OnStatusChange !=  null)
			{
				OnStatusChange(this, currentStatus);
			}
		}

		public void paymentCodeEvent(ref string text)
		{
			if (OnPaymentCode != null)
			{
				OnPaymentCode(this, text);
			}
		}

		/// <summary>
		/// Creates the COM object and subscribes this instance to its event connection point; the
		/// cookie is kept for Unadvise in RemoveOBROTIA.
		/// </summary>
		public bool CreateOBROTIAObj()
		{
			// Each call creates and advises a new COM object; the Init methods store the returned
			// true in objCreated.
			api = new CoObroTiaX2Class();
			IConnectionPointContainer icpc = (IConnectionPointContainer)api;
			var guid = typeof(ICoObroTiaX2Events).GUID;
			// Finds the connection point by the GUID of ICoObroTiaX2Events, which this class
			// implements, so the Advise below makes this instance the receiver of terminal
			// callbacks.
			icpc.FindConnectionPoint(ref guid, out icp);
			icp.Advise(this, out cookie);
			return true;
		}

		public void InitLan(string ip, int port)
		{
			// A failure while creating or initialising the object is reported through OnException
			// with code -1 and is not rethrown.
			try
			{
				objCreated = CreateOBROTIAObj();
				api?.initLan(ip, port);
				api?.logMessage("ZENVORIX: " + thisFileVersion + " " + thisTargetFw);
			}
			catch (Exception ex)
			{
				OnException?.Invoke(this, ex.Message, -1);
			}
		}

		public void InitRs232(int comport, string config)
		{
			try
			{
				objCreated = CreateOBROTIAObj();
				api?.initRs232(comport, config);
			}
			catch (Exception ex)
			{
				OnException?.Invoke(this, ex.Message, -1);
			}
		}

		public void InitSwish()
		{
			api?.logMessage("InitSwish()");
			// Does nothing when the constructor found no Swish registry settings; otherwise
			// creates the client, wires its six events and asks for its status, whose answer comes
			// back through Swish_StatusEvent.
			if (currentSwishStatus != PCXStatuses.SwishNotAvailable)
			{
				swish = new SwishImpl();
				swish.OnReceiptItemEvent += new SwishImpl.ReceiptItem(Swish_OnReceiptItemEvent);
				swish.OnResultEvent += new SwishImpl.SwishResult(Swish_OnResultEvent);
				swish.OnSwishNrEvent += new SwishImpl.SwishNrUpdate(Swish_OnSwishNrEvent);
				swish.StatusEvent += new EventHandler<StatusArgs>(Swish_StatusEvent);
				swish.TraceEvent += new EventHandler<TraceEventArgs>(Swish_TraceEvent);
				swish.CommandFailedEvent += new EventHandler<CommandFailedArgs>(Swish_CommandFailedEvent);

				swish.SwishStatus();
			}
		}

		private void Swish_CommandFailedEvent(object sender, CommandFailedArgs e)
		{
			api?.logMessage("CmdFailedEvent( " + ToString() + ", " + e.command.ToString() + ", " + e.errCode.ToString() + ", " + e.message + ")");
			// Swish error codes are reported plus 5000, e.g. errCode 12 arrives as 5012.
			OnCmdFailedEvent?.Invoke(this, (int)e.command, e.errCode + 5000, e.message);
		}

		private void Swish_TraceEvent(object sender, TraceEventArgs e)
		{
			api?.logMessage(e.TraceMsg);
		}

		private void Swish_StatusEvent(object sender, StatusArgs e)
		{
			api?.logMessage("Swish_StatusEvent(x , e= " + e.Status.ToString());
			// SwishNotExpectingResult reports svReadyForNext only while no terminal transaction is
			// started, and SwishNotWaiting raises nothing; the new Swish status is stored after
			// the event, so handlers still see the previous currentSwishStatus.
			switch (e.Status)
			{
				case PCXStatuses.SwishAvailable:
					OnStatusChange?.Invoke(this, StatusValues.svSwishReady);
					break;
				case PCXStatuses.SwishWaiting:
					OnStatusChange?.Invoke(this, StatusValues.svSwishWaiting);
					break;
				case PCXStatuses.SwishNotExpectingResult:
					if (currentStatus != StatusValues.svTransactionStarted)
					{
						OnStatusChange?.Invoke(this, StatusValues.svReadyForNext);
					}
					break;
				case PCXStatuses.SwishNotWaiting:
					break;
			}
			currentSwishStatus = e.Status;
			if (OnInfo != null)
			{
				OnInfo.Invoke(this, e.Text);
			}
		}

		private void Swish_OnSwishNrEvent(string swishNr)
		{
			api?.logMessage("Swish_OnSwishNrEvent( " + swishNr + " )");
			if (OnSwishNumber != null)
			{
				OnSwishNumber.Invoke(this, swishNr);
			}
		}

		private void Swish_OnResultEvent(SwishTxnTypes type, int code, string text)
		{
			TransactionTypes txnType = TransactionTypes.ttVOID;
			// Set before OnTxnResult is raised, so receipt calls made from the handler go to
			// Swish.
			resultTypeAvailable = ResultTypes.SwishResult;
			if (type == SwishTxnTypes.Purchase)
				txnType = TransactionTypes.ttPURCHASE;
			else if (type == SwishTxnTypes.Refund)
				txnType = TransactionTypes.ttREFUND;
			int resultCode = code;
			// Every nonzero Swish code becomes 4002, so callers see only 0 or 4002, with any
			// detail in text; clearingCompany is always "SWISH".
			if (code != 0)
				resultCode = 4002;

			api?.logMessage("OnTxnResult( " + ToString() + ", " + txnType.ToString() + ", " + resultCode.ToString() + ", " + text + ", SWISH");
			OnTxnResult?.Invoke(this, txnType, resultCode, text, "SWISH");
		}

		private void Swish_OnReceiptItemEvent(ReceiptTypes type, brileRix.Swish.ReceiptItems item, string text, string value)
		{
			api?.logMessage("Swish_OnReceiptItemEvent(" + ((int) type).ToString() + ", " + ((int) item).ToString() + ", " + text + ", " + value + " )");
			if (ReceiptItemsMap.ContainsKey(item))
			{
				ReceiptItems mappedItem = ReceiptItemsMap[item];
				string val = value;
				// Swish sends the amount with a decimal point, which is replaced by a comma, e.g.
				// "125.00" becomes "125,00".
				if (mappedItem == ReceiptItems.riAmount)
					val = value.Replace('.', ',');

				// Any receipt type other than the customer receipt is reported as merchant receipt
				// data.
				ResultDataTypes dataType = ResultDataTypes.rdMERCHANTRECEIPT;
				if (type == ReceiptTypes.SwishCustomerReceipt)
					dataType = ResultDataTypes.rdCUSTOMERRECEIPT;

				api?.logMessage("OnResultData.Invoke(" + ToString() + ", " + ((int)dataType).ToString() + ", " + ((int)mappedItem).ToString() + ", " + text + ", " + val + " )");
				OnResultData?.Invoke(this, dataType, (int)mappedItem, text, val);
			}
		}

		public void Connect()
		{
			api?.connect();
		}

		public void Disconnect()
		{
			api?.disconnect();
			if (currentSwishStatus == PCXStatuses.SwishWaiting)
			{
				swish.StopWaiting();
			}
		}

		/// <summary>
		/// Only the first call is passed on; RemoveOBROTIA also checks this flag before terminating.
		/// </summary>
		public void Terminate()
		{
			if (!terminateCalled)
			{
				terminateCalled = true;
				api?.terminate();
				if (currentSwishStatus == PCXStatuses.SwishWaiting)
				{
					swish.StopWaiting();
				}
			}
		}

		public void Start(TransactionTypes type)
		{
			// The terminal is started first, then StartSwish prepares the Swish side, so a
			// transaction can still be paid either way.
			api?.start((int) type);
			StartSwish(type);
		}

		public void StartSwish(TransactionTypes type)
		{
			// Only purchases and refunds update txnStarted and SwishTxnData; a refund selects
			// SwishTxnTypes.Refund, and a purchase selects Purchase.
			if (type == TransactionTypes.ttPURCHASE || type == TransactionTypes.ttREFUND)
			{
				txnStarted = type;
				if (currentSwishStatus != PCXStatuses.SwishNotAvailable)
				{
					SwishTxnTypes txnType = SwishTxnTypes.Purchase;
					if (type == TransactionTypes.ttREFUND)
						txnType = SwishTxnTypes.Refund;
					SwishTxnData = new TxnData(txnType);
					api?.logMessage("swish.SwishStatus()");
					// The refreshed status comes back through Swish_StatusEvent, and SendAmounts
					// starts a Swish payment only if it is SwishAvailable.
					swish?.SwishStatus();
				}
			}
		}

		public void Open()
		{
			api?.open();
		}

		public void Close()
		{
			api?.close();
			if (currentSwishStatus == PCXStatuses.SwishWaiting)
            {
				api?.logMessage("swish.SwishStatus()");
				swish.StopWaiting();
			}
		}

		public void End()
		{
			// With resultTypeAvailable back at Void, receipt requests do nothing until a new
			// result arrives.
			resultTypeAvailable = ResultTypes.Void;
			api?.end();
			if (currentSwishStatus == PCXStatuses.SwishWaiting)
            {
				api?.logMessage("swish.StopWaiting()");
				swish.StopWaiting();
			}
		}

		public void EndTransaction()
		{
			resultTypeAvailable = ResultTypes.Void;
			api?.endTransaction();
			if (currentSwishStatus == PCXStatuses.SwishWaiting)
			{
				api?.logMessage("swish.StopWaiting()");
				swish.StopWaiting();
			}
		}

		public void Cancel()
		{
			api?.cancel();
		}

		public void CustomerReceipt()
		{
			// When no result has arrived yet (Void), neither side is asked for a receipt.
			if (resultTypeAvailable == ResultTypes.TerminalResult)
			{
				api?.customerReceipt();
			}
			else if (resultTypeAvailable == ResultTypes.SwishResult)
			{
				api?.logMessage("swish.CustomerReceipt()");
				swish?.CustomerReceipt();
			}
		}

		public void MerchantReceipt()
		{
			if (resultTypeAvailable == ResultTypes.TerminalResult)
			{
				api?.merchantReceipt();
			}
			else if (resultTypeAvailable == ResultTypes.SwishResult)
			{
				api?.logMessage("swish.MerchantReceipt()");
				swish?.MerchantReceipt();
			}
		}

		public void BatchReport()
		{
			api?.batchReport();
		}

		public void BonusValidation(int validity, string description)
		{
			api?.bonusValidation(validity, description);
		}

		public void SendAmounts(int amount, int VAT, int cashBack)
		{
			api?.sendAmounts(amount, VAT, cashBack);
		}

		public void SendAmounts(int amount, int VAT, int cashBack, string swishMessage)
		{
			// swishMessage is read through Length, so it must not be null; an empty message means
			// no Swish payment.
			api?.logMessage("SendAmounts( " + amount.ToString() + ", " + VAT.ToString() + ", " + cashBack.ToString() + ", " + swishMessage);
			// Amounts go to the terminal only while a terminal transaction is started or starting;
			// for a refund that carries a Swish message the terminal is skipped and only Swish is
			// used.
			if (currentStatus == StatusValues.svTransactionStarted || currentStatus == StatusValues.svTransStartInProgress)
            {
				if (txnStarted == TransactionTypes.ttPURCHASE || swishMessage.Length == 0)
					api?.sendAmounts(amount, VAT, cashBack);
				else
					api?.logMessage("Don't use terminal for refund");
			}

			// The amount is in hundredths, so 12500 becomes "125.00". It is padded to three digits,
			// so 5 becomes "0.05".
			if (swish != null && currentSwishStatus == PCXStatuses.SwishAvailable && swishMessage.Length > 0)
			{
				// Reached only when the client exists, reports SwishAvailable and a message is
				// given; WaitForPayment or RefundPayment is chosen from SwishTxnData as set in
				// StartSwish.
				string sAmount = amount.ToString().PadLeft(3, '0');
				int len = sAmount.Length;
				sAmount = sAmount.Insert(len - 2, ".");

				if (SwishTxnData.txnType == SwishTxnTypes.Purchase)
				{
					api?.logMessage("swish.WaitForPayment(" + sAmount + ", " + swishMessage + " )");
					swish.WaitForPayment(sAmount, swishMessage);
				}
				else
				{
					api?.logMessage("swish.RefundPayment(" + sAmount + ", " + swishMessage + " )");
					swish.RefundPayment(sAmount, swishMessage);
				}
			}
			else
			{
				// When Swish cannot be used, a refund is answered with OnCmdFailedEvent, code 1002
				// and the refund type as cmd, while a purchase simply stays on the terminal.
				if (txnStarted == TransactionTypes.ttREFUND)
				{
					OnCmdFailedEvent?.Invoke(this, (int) TransactionTypes.ttREFUND, 1002, "Swish retur ej möjlig");
				}
			}
		}

		public void SendCardData(string pan, string expDate, string CVV)
		{
			api?.sendCardData(pan, expDate, CVV);
		}

		public void SendApprovalCode(string code)
		{
			api?.sendApprovalCode(code);
		}

		public void SetCloseBatchTime(string HHMM)
		{
			api?.setCloseBatchTime(HHMM);
		}

		public void CurrentBatch()
		{
			api?.currentBatch();
		}

		public void TerminalConfig()
		{
			api?.terminalConfig();
		}

		public void TransLogByNbr(int reportType, int reportNbr)
		{
			api?.transLogByNbr(reportType, reportNbr);
		}

		public void TransLogByPeriod(int reportType, string from, string to)
		{
			api?.transLogByPeriod(reportType, from, to);
		}

		public void UnsentTransactions()
		{
			api?.unsentTransactions();
		}

		public void TestHostConnection()
		{
			api?.testHostConnection();
		}

		public void ChangeLanguage()
		{
			api?.changeLanguage();
		}

		public void SendPaymentCode(string code)
		{
			api?.sendPaymentCode(code);
		}

		public void SetUniqueId(string id)
		{
			api?.setUniqueId(id);
		}

		public void SetCashier(string cashier)
		{
			api?.setCashier(cashier);
		}

		public void UseMCC(int mcc)
		{
			api?.useMCC(mcc);
		}


		protected void RemoveOBROTIA()
		{
			// Undoes CreateOBROTIAObj only if an object exists: terminates it unless Terminate
			// already did, unadvises with the saved cookie, releases the COM reference and clears
			// api and objCreated, so a second call does nothing.
			if (objCreated)
			{
				if (!terminateCalled)
				{
					api?.terminate();
				}
				icp.Unadvise(cookie);
				Marshal.ReleaseComObject(api);
				api = null;
				objCreated = false;
			}
		}
		#region IDisposable Support

		protected virtual void Dispose(bool disposing)
		{
			// disposedValue makes repeated calls do nothing, and RemoveOBROTIA runs only on the
			// disposing path; with no finalizer, the COM object is released only through
			// Dispose().
			if (!disposedValue)
			{
				if (disposing)
                {
					RemoveOBROTIA();
				}
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		#endregion

	}
}
