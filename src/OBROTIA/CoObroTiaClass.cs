/*
 * Connects .NET code to the terminal's COM component in two ways: CoObroTiaClass passes each
 * command call straight to the COM object, and ICoObroTiaEvents_EventProvider turns .NET event
 * subscriptions into COM connection-point sinks. The provider is built around the COM object cast
 * as a connection-point container, and it finds the ICoObroTiaEvents connection point only when
 * the first add_ call arrives. Each add_ advises a new ICoObroTiaEvents_SinkHelper that holds one
 * handler and its cookie, and stores it in one list shared by every event type. Each remove_
 * unadvises the first matching helper, and when the list held exactly one helper it also releases
 * the connection point, so the next add_ starts over. All list and connection-point changes run
 * under a lock on the provider, and Dispose unadvises whatever helpers are left.
 */
namespace OBROTIA
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Wrapper for the terminal's COM class. ComImport with extern members means the runtime
    /// forwards each call to the COM object. ComSourceInterfaces exposes the terminal's
    /// ICoObroTiaEvents callbacks as the ICoObroTiaEvents_Event members.
    /// </summary>
    [ComImport()]
    [Guid("B58CC4FA-4DEA-4FD6-9044-38F05052D199")]
    [ComSourceInterfaces(typeof(ICoObroTiaEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CoObroTiaClass : IObroTia, CoObroTia, ICoObroTiaEvents_Event
    {
        /// <summary>
        /// None of the extern members below has a .NET body: the runtime sends each call to the COM
        /// object, each [In] string is marshaled as a BSTR, and each int is passed by value.
        /// initLan passes the address string and the port number on unchanged, and nothing on this
        /// side checks either of them.
        /// </summary>
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void initLan([In()] [MarshalAs(UnmanagedType.BStr)] string terminalAdr, [In()] int terminalPort);
        
        /// <summary>
        /// open, start, end, close, connect and disconnect take at most one int each. This wrapper
        /// enforces no order among them, so any required call order is up to the COM object.
        /// </summary>
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void open();
        
        /// <summary>
        /// lppType is a plain int, and no constants are defined for it here, so callers must supply
        /// values the COM object accepts.
        /// </summary>
        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void start([In()] int lppType);
        
        [DispId(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void end();
        
        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void close();
        
        [DispId(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void disconnect();
        
        [DispId(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void sendAmounts([In()] int amount, [In()] int VAT, [In()] int cashBack);
        
        /// <summary>
        /// The three card values are passed as separate BSTRs in the order pan, expDate, CVV. All
        /// three are strings, so passing them in the wrong order will still compile.
        /// </summary>
        [DispId(8)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void sendCardData([In()] [MarshalAs(UnmanagedType.BStr)] string pan, [In()] [MarshalAs(UnmanagedType.BStr)] string expDate, [In()] [MarshalAs(UnmanagedType.BStr)] string CVV);
        
        [DispId(10)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void cancel();
        
        [DispId(11)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void terminate();
        
        [DispId(12)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void connect();
        
        [DispId(13)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void sendApprovalCode([In()] [MarshalAs(UnmanagedType.BStr)] string approvalCode);
        
        /// <summary>
        /// DispId 9 is declared after DispId 13. The DispId values, not the position of a
        /// declaration, are what tie each member to the COM type, so the numbers must stay as they
        /// are even if declarations are moved.
        /// </summary>
        [DispId(9)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void bonusValidation([In()] int validity, [In()] [MarshalAs(UnmanagedType.BStr)] string description);
        
        [DispId(15)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void customerReceipt();
        
        [DispId(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void merchantReceipt();
        
        /// <summary>
        /// batchReport returns void, like the other report calls, so the call itself produces no
        /// result for the caller.
        /// </summary>
        [DispId(14)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void batchReport();
        
        /// <summary>
        /// comPort is an int and config is a single BSTR, and config is passed through without
        /// being parsed here.
        /// </summary>
        [DispId(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void initRs232([In()] int comPort, [In()] [MarshalAs(UnmanagedType.BStr)] string config);
        
        [DispId(18)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void terminalConfig();
        
        /// <summary>
        /// transLogByNbr and transLogByPeriod both take reportType as their first int. The first
        /// then takes the int nbr, and the second takes a from and to string pair whose format is
        /// not checked here.
        /// </summary>
        [DispId(19)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void transLogByNbr([In()] int reportType, [In()] int nbr);
        
        [DispId(20)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void transLogByPeriod([In()] int reportType, [In()] [MarshalAs(UnmanagedType.BStr)] string from, [In()] [MarshalAs(UnmanagedType.BStr)] string to);
        
        [DispId(21)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void unsentTransactions();
        
        [DispId(22)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void currentBatch();
        
        [DispId(24)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void testHostConnection();
        
        /// <summary>
        /// time is passed as a BSTR, and no format is enforced on this side.
        /// </summary>
        [DispId(25)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setCloseBatchTime([In()] [MarshalAs(UnmanagedType.BStr)] string time);
        
        /// <summary>
        /// The DispIds jump from 25 to 201 here. Members 201 to 206 are declared and called the
        /// same way as the ones above.
        /// </summary>
        [DispId(201)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void endTransaction();
        
        [DispId(202)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void sendPaymentCode([In()] [MarshalAs(UnmanagedType.BStr)] string paymentCode);
        
        [DispId(203)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void changeLanguage();
        
        [DispId(204)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setUniqueId([In()] [MarshalAs(UnmanagedType.BStr)] string id);
        
        [DispId(205)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void setCashier([In()] [MarshalAs(UnmanagedType.BStr)] string cashier);
        
        /// <summary>
        /// mccRef is an int passed by value, like every other int argument in this class.
        /// </summary>
        [DispId(206)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        public virtual extern void useMCC([In()] int mccRef);
    }
    
    internal sealed partial class ICoObroTiaEvents_EventProvider : ICoObroTiaEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor. Init asks this container for the event connection point
        /// each time the provider goes from no advised sinks back to one.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one ICoObroTiaEvents_SinkHelper per successful add_ call, for every event type
        /// together. It is null before the first Init, and null again after the last helper is
        /// removed or the finalizer body has run.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Set by Init and cleared together with the list. add_ tests this field to decide whether
        /// Init is needed, and remove_ tests the list instead, which works because the two are set
        /// and reset together.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point by the GUID of ICoObroTiaEvents and starts a new, empty
        /// sink list. Callers run it under the lock and only when m_ConnectionPoint is null. If
        /// FindConnectionPoint throws, neither field is assigned here, so the next add_ tries the
        /// lookup again.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // The GUID is read from the ICoObroTiaEvents type, which is the same interface named
            // as the event source on CoObroTiaClass, so the lookup matches that source.
            System.Guid g = typeof(ICoObroTiaEvents).GUID;
            this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            this.m_ConnectionPoint = pCP;
            // remove_ treats a null list as nothing being advised, so the list exists only from
            // Init until the last removal.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Subscribes Handler to terminalDspEvent. Every subscription advises its own sink, so two
        /// handlers mean two COM connections and two cookies, and adding the same handler twice
        /// also yields two helpers.
        /// </summary>
        public void add_terminalDspEvent(ICoObroTiaEvents_terminalDspEventEventHandler Handler)
        {
            // The lock keeps Init, Advise and the list update together, so two threads subscribing
            // at the same moment cannot both run Init or add to the list at once.
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                // Advise registers the new sink with the COM object and returns the cookie that
                // Unadvise needs later. If Advise throws, the helper is never stored, so the list
                // only ever holds sinks that were advised.
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                // The cookie is kept on the helper because remove_ first finds a helper by its
                // delegate and then needs that same helper's cookie to unadvise it.
                SinkHelper.m_dwCookie = cookie;
                // Only the terminalDspEvent delegate field is assigned here, which is the field
                // remove_terminalDspEvent later compares against.
                SinkHelper.m_terminalDspEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Walks the shared list looking for the first helper whose terminalDspEvent delegate
        /// equals Handler; helpers made for other events fail the null test and are skipped. A
        /// handler that was never added, or a list that is already null, leaves everything
        /// unchanged.
        /// </summary>
        public void remove_terminalDspEvent(ICoObroTiaEvents_terminalDspEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                // helperCount is read before anything is removed. It stays correct for the loop
                // because the loop breaks right after the single RemoveAt.
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    // Delegate Equals compares the target and the method, so a handler created
                    // again from the same instance method still matches. Example: with the list
                    // [infoEvent helper, terminalDspEvent helper], removing a terminalDsp handler
                    // skips index 0, whose terminalDspEvent delegate is null, and matches at index
                    // 1.
                    if (((SinkHelper.m_terminalDspEventDelegate != null) 
                                && SinkHelper.m_terminalDspEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        // Unadvise uses the cookie that add_ stored, which ends only this one
                        // helper's connection.
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        // helperCount is the size before the removal, so a value of 1 means the
                        // list is now empty. The connection point is then released and both fields
                        // are reset, so the next add_ runs Init again. In the two-helper example
                        // above, helperCount is 2, so the connection point is kept.
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        // Only the first match is removed, so a handler that was added twice needs
                        // two remove calls.
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Follows the same steps as add_terminalDspEvent, but stores Handler in the helper's
        /// infoEvent field. The helper joins the one list shared by every event type, and that
        /// list's total count is what decides when the connection point is released.
        /// </summary>
        public void add_infoEvent(ICoObroTiaEvents_infoEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                SinkHelper.m_dwCookie = cookie;
                SinkHelper.m_infoEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Matches only on the infoEvent delegate. Because the release test counts helpers of every
        /// event type, removing the last infoEvent handler keeps the connection point alive while,
        /// for example, a txnResultEvent helper is still in the list.
        /// </summary>
        public void remove_infoEvent(ICoObroTiaEvents_infoEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((SinkHelper.m_infoEventDelegate != null) 
                                && SinkHelper.m_infoEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Subscribes Handler to exceptionEvent with its own sink and cookie. Only the first add_
        /// of any event type pays for the Init lookup, and later calls reuse the connection point
        /// already found.
        /// </summary>
        public void add_exceptionEvent(ICoObroTiaEvents_exceptionEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                SinkHelper.m_dwCookie = cookie;
                SinkHelper.m_exceptionEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Unadvises the first helper whose exceptionEvent delegate equals Handler. A multicast
        /// delegate only equals one with the same invocation list, so removing a combined delegate
        /// finds nothing when its parts were added as separate handlers.
        /// </summary>
        public void remove_exceptionEvent(ICoObroTiaEvents_exceptionEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((SinkHelper.m_exceptionEventDelegate != null) 
                                && SinkHelper.m_exceptionEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Subscribes Handler to txnResultEvent. Handler is stored on the helper only after Advise
        /// has returned the cookie.
        /// </summary>
        public void add_txnResultEvent(ICoObroTiaEvents_txnResultEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                SinkHelper.m_dwCookie = cookie;
                SinkHelper.m_txnResultEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Unsubscribes from txnResultEvent. If the list holds a single helper, say one
        /// txnResultEvent helper, removing it sees helperCount 1, so Unadvise is followed by
        /// ReleaseComObject and both fields go back to null.
        /// </summary>
        public void remove_txnResultEvent(ICoObroTiaEvents_txnResultEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((SinkHelper.m_txnResultEventDelegate != null) 
                                && SinkHelper.m_txnResultEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Subscribes Handler to referralEvent through a new sink. The same lock guards this
        /// method, every other add_ and remove_, and the finalizer body, so none of them interleave
        /// on one provider.
        /// </summary>
        public void add_referralEvent(ICoObroTiaEvents_referralEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                SinkHelper.m_dwCookie = cookie;
                SinkHelper.m_referralEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Unsubscribes from referralEvent. If the list is null, because nothing is advised or
        /// Dispose has already run, it returns at once without touching m_ConnectionPoint.
        /// </summary>
        public void remove_referralEvent(ICoObroTiaEvents_referralEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((SinkHelper.m_referralEventDelegate != null) 
                                && SinkHelper.m_referralEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Subscribes Handler to lppCmdFailedEvent. It can still be called after Dispose, because
        /// the null connection point makes it run Init again on the container kept since
        /// construction.
        /// </summary>
        public void add_lppCmdFailedEvent(ICoObroTiaEvents_lppCmdFailedEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                SinkHelper.m_dwCookie = cookie;
                SinkHelper.m_lppCmdFailedEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Unsubscribes from lppCmdFailedEvent, comparing only that delegate field on each helper.
        /// </summary>
        public void remove_lppCmdFailedEvent(ICoObroTiaEvents_lppCmdFailedEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((SinkHelper.m_lppCmdFailedEventDelegate != null) 
                                && SinkHelper.m_lppCmdFailedEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Subscribes Handler to cardDataEvent with a new sink helper and its own cookie.
        /// </summary>
        public void add_cardDataEvent(ICoObroTiaEvents_cardDataEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                SinkHelper.m_dwCookie = cookie;
                SinkHelper.m_cardDataEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Unsubscribes from cardDataEvent. The search stops either at helperCount, the count taken
        /// before removal, or at the first match, whichever comes first.
        /// </summary>
        public void remove_cardDataEvent(ICoObroTiaEvents_cardDataEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((SinkHelper.m_cardDataEventDelegate != null) 
                                && SinkHelper.m_cardDataEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Subscribes Handler to resultDataEvent, running Init first if no connection point is
        /// held.
        /// </summary>
        public void add_resultDataEvent(ICoObroTiaEvents_resultDataEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                SinkHelper.m_dwCookie = cookie;
                SinkHelper.m_resultDataEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Unsubscribes from resultDataEvent, using the same first-match search and last-helper
        /// release as the other remove_ methods.
        /// </summary>
        public void remove_resultDataEvent(ICoObroTiaEvents_resultDataEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((SinkHelper.m_resultDataEventDelegate != null) 
                                && SinkHelper.m_resultDataEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Subscribes Handler to terminatedEvent. The new helper adds one to the shared count that
        /// remove_ uses to decide whether to release.
        /// </summary>
        public void add_terminatedEvent(ICoObroTiaEvents_terminatedEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                SinkHelper.m_dwCookie = cookie;
                SinkHelper.m_terminatedEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Unsubscribes from terminatedEvent. A handler that is not in the list leaves both fields
        /// unchanged.
        /// </summary>
        public void remove_terminatedEvent(ICoObroTiaEvents_terminatedEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((SinkHelper.m_terminatedEventDelegate != null) 
                                && SinkHelper.m_terminatedEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Subscribes Handler to statusChangeEvent with its own advised sink.
        /// </summary>
        public void add_statusChangeEvent(ICoObroTiaEvents_statusChangeEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                SinkHelper.m_dwCookie = cookie;
                SinkHelper.m_statusChangeEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Unsubscribes from statusChangeEvent. Helpers whose statusChangeEvent delegate is null
        /// are passed over without being compared.
        /// </summary>
        public void remove_statusChangeEvent(ICoObroTiaEvents_statusChangeEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((SinkHelper.m_statusChangeEventDelegate != null) 
                                && SinkHelper.m_statusChangeEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Subscribes Handler to paymentCodeEvent, the last event in this provider, using the same
        /// Init, Advise and store sequence.
        /// </summary>
        public void add_paymentCodeEvent(ICoObroTiaEvents_paymentCodeEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    this.Init();
                }
                ICoObroTiaEvents_SinkHelper SinkHelper = new ICoObroTiaEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(SinkHelper, out cookie);
                SinkHelper.m_dwCookie = cookie;
                SinkHelper.m_paymentCodeEventDelegate = Handler;
                this.m_aEventSinkHelpers.Add(SinkHelper);
            }
        }
        
        /// <summary>
        /// Unsubscribes from paymentCodeEvent, and releases the connection point if this was the
        /// only helper in the list.
        /// </summary>
        public void remove_paymentCodeEvent(ICoObroTiaEvents_paymentCodeEventEventHandler Handler)
        {
            lock (this)
            {
                if ((this.m_aEventSinkHelpers == null))
                {
                    return;
                }
                int helperCount = this.m_aEventSinkHelpers.Count;
                int index = 0;
                while ((index < helperCount))
                {
                    ICoObroTiaEvents_SinkHelper SinkHelper = ((ICoObroTiaEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                    if (((SinkHelper.m_paymentCodeEventDelegate != null) 
                                && SinkHelper.m_paymentCodeEventDelegate.Equals(Handler)))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(index);
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                        if ((helperCount == 1))
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                    index = (index + 1);
                }
            }
        }
        
        /// <summary>
        /// Keeps the COM object as a connection-point container. The cast throws
        /// InvalidCastException if the object does not implement IConnectionPointContainer. No
        /// connection point is looked up yet; that waits for the first add_.
        /// </summary>
        public ICoObroTiaEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Unadvises every sink still advised and releases the connection point. Dispose runs it
        /// through reflection, since C# cannot call Finalize directly.
        /// </summary>
        ~ICoObroTiaEvents_EventProvider()
        {
            // Taking the same lock as add_ and remove_ means this cleanup cannot run while a
            // subscription change is in progress.
            lock (this)
            {
                // A null connection point means nothing is advised, so a second run of this body,
                // for example from calling Dispose twice, does nothing.
                if ((this.m_ConnectionPoint != null))
                {
                    // Every remaining helper is unadvised by its own cookie, whatever event it
                    // serves, before the connection point itself is released.
                    foreach (ICoObroTiaEvents_SinkHelper SinkHelper in this.m_aEventSinkHelpers)
                    {
                        this.m_ConnectionPoint.Unadvise(SinkHelper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
        }
        
        public void Dispose()
        {
            // Invoke runs the finalizer body above on the calling thread, so the sinks are
            // unadvised right away rather than whenever the collector gets to this object.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // SuppressFinalize then stops the collector from running the same cleanup a second
            // time.
            GC.SuppressFinalize(this);
        }
    }
}
