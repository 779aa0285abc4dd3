/*
 * Exposes the COM connection-point events of ICoObroTiaX2Events as add/remove pairs. Each add
 * creates a fresh ICoObroTiaX2Events_SinkHelper holding only that one handler, advises it on the
 * connection point and keeps it in a list. Each remove finds the first matching sink, unadvises it
 * by its cookie and drops it from the list. Init looks up the connection point lazily on the first
 * add, and the point is released once the last sink is removed; the code sets and clears
 * m_ConnectionPoint and m_aEventSinkHelpers together. Every add, remove, the finalizer and Dispose
 * lock on the provider instance, so these calls run one at a time, and Dispose runs the finalizer
 * body at once to unhook any sinks still advised.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Runtime.InteropServices.ComTypes;
using System.Collections;

namespace OBROTIA
{

	#region ICoObroTiaX2Events_EventProvider
	internal sealed partial class ICoObroTiaX2Events_EventProvider :
		ICoObroTiaX2Events_Event, IDisposable
	{
		/// <summary>
		/// Initialization
		/// </summary>
		private void Init()
		{
			//get event interface
			IConnectionPoint cp = null;
			// The GUID of the event interface selects which outgoing interface's connection point
			// the container returns.
			Guid guid = typeof(ICoObroTiaX2Events).GUID;
			// Nothing is subscribed yet. The connection point is only located here, and each
			// handler is subscribed separately through Advise.
			m_ConnectionPointContainer.FindConnectionPoint(ref guid, out cp);
			// Init also replaces the sink list with an empty one. That is why the add methods call
			// it only while m_ConnectionPoint is null: calling it with sinks still listed would
			// lose their cookies.
			m_ConnectionPoint = cp;
			//list of event sink helpers
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Every add_ method below follows this pattern and differs only in which delegate field of
		/// the new sink it fills, so each sink carries exactly one handler of one event kind.
		/// </summary>
		public void add_terminalDspEvent(ICoObroTiaX2Events_terminalDspEventEventHandler handler)
		{
			// Locks on the provider itself. The matching Monitor.Exit in finally releases the lock
			// even when Init or Advise throws.
			Monitor.Enter(this);
			try
			{
				// A null connection point means no sink is advised yet, either on first use or
				// after the last remove released it, so the lookup is done again.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				// A new sink is created per handler, even when the same handler is added twice.
				// Each sink gets its own cookie and must be removed separately.
				ICoObroTiaX2Events_SinkHelper sinkHelper = new
					ICoObroTiaX2Events_SinkHelper();
				int cookie = 0;
				// Advise hands the sink to the COM source and returns the cookie that later
				// identifies this subscription to Unadvise. If Advise throws, the sink is neither
				// stored nor listed.
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// The handler is stored after Advise returns. An event the source raises in
				// between reaches a sink whose field is still null, and that event is skipped.
				sinkHelper.m_terminalDspEventDelegate = handler;
				// The list keeps the sink reachable and holds its cookie for the remove methods
				// and for the finalizer.
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes one subscription: the first sink whose terminalDspEvent field equals handler.
		/// Delegate equality compares target and method, so passing the same method on the same
		/// object works even with a new delegate instance. Example: with sinks [info A, terminalDsp
		/// B] and count 2, B matches at index 1, is removed and unadvised, and the connection point
		/// stays; a later remove of A sees count 1 and releases everything.
		/// </summary>
		public void remove_terminalDspEvent(ICoObroTiaX2Events_terminalDspEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				// A null list means nothing was added or every sink was already removed, so the
				// call does nothing. When no sink matches, everything is also left as it is.
				if (m_aEventSinkHelpers != null)
				{
					int index, count;
					// count is read before RemoveAt, and the loop breaks right after removing, so
					// the shrinking list never shifts an index the loop still uses.
					count = m_aEventSinkHelpers.Count;
					for (index = 0; index < count; index++)
					{
						ICoObroTiaX2Events_SinkHelper sinkHelper = (ICoObroTiaX2Events_SinkHelper)
							m_aEventSinkHelpers[index];
						if (sinkHelper.m_terminalDspEventDelegate != null &&
							(sinkHelper.m_terminalDspEventDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							//unadvise
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// count is the list size before removal, so 1 means the removed sink
							// was the last one of any event kind. The connection point is then
							// released and both fields are cleared, and the next add runs Init
							// again.
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Identical to add_terminalDspEvent apart from filling m_infoEventDelegate.
		/// </summary>
		public void add_infoEvent(ICoObroTiaX2Events_infoEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ICoObroTiaX2Events_SinkHelper sinkHelper = new
					ICoObroTiaX2Events_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_infoEventDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches only on m_infoEventDelegate, so the same delegate added through another event's
		/// add_ method is not removed here.
		/// </summary>
		public void remove_infoEvent(ICoObroTiaX2Events_infoEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int index, count;
					count = m_aEventSinkHelpers.Count;
					for (index = 0; index < count; index++)
					{
						ICoObroTiaX2Events_SinkHelper sinkHelper = (ICoObroTiaX2Events_SinkHelper)
							m_aEventSinkHelpers[index];
						if (sinkHelper.m_infoEventDelegate != null &&
							(sinkHelper.m_infoEventDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							//unadvise
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_exceptionEvent(ICoObroTiaX2Events_exceptionEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ICoObroTiaX2Events_SinkHelper sinkHelper = new
					ICoObroTiaX2Events_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_exceptionEventDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_exceptionEvent(ICoObroTiaX2Events_exceptionEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int index, count;
					count = m_aEventSinkHelpers.Count;
					for (index = 0; index < count; index++)
					{
						ICoObroTiaX2Events_SinkHelper sinkHelper = (ICoObroTiaX2Events_SinkHelper)
							m_aEventSinkHelpers[index];
						if (sinkHelper.m_exceptionEventDelegate != null &&
							(sinkHelper.m_exceptionEventDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							//unadvise
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// The handler type here takes unitId as well as txnLog, matching the X2 sink's
		/// four-argument txnResultEvent.
		/// </summary>
		public void add_txnResultEvent(ICoObroTiaX2Events_txnResultEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ICoObroTiaX2Events_SinkHelper sinkHelper = new
					ICoObroTiaX2Events_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_txnResultEventDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_txnResultEvent(ICoObroTiaX2Events_txnResultEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int index, count;
					count = m_aEventSinkHelpers.Count;
					for (index = 0; index < count; index++)
					{
						ICoObroTiaX2Events_SinkHelper sinkHelper = (ICoObroTiaX2Events_SinkHelper)
							m_aEventSinkHelpers[index];
						if (sinkHelper.m_txnResultEventDelegate != null &&
							(sinkHelper.m_txnResultEventDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							//unadvise
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_referralEvent(ICoObroTiaX2Events_referralEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ICoObroTiaX2Events_SinkHelper sinkHelper = new
					ICoObroTiaX2Events_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_referralEventDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_referralEvent(ICoObroTiaX2Events_referralEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int index, count;
					count = m_aEventSinkHelpers.Count;
					for (index = 0; index < count; index++)
					{
						ICoObroTiaX2Events_SinkHelper sinkHelper = (ICoObroTiaX2Events_SinkHelper)
							m_aEventSinkHelpers[index];
						if (sinkHelper.m_referralEventDelegate != null &&
							(sinkHelper.m_referralEventDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							//unadvise
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_lppCmdFailedEvent(ICoObroTiaX2Events_lppCmdFailedEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ICoObroTiaX2Events_SinkHelper sinkHelper = new
					ICoObroTiaX2Events_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_lppCmdFailedEventDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_lppCmdFailedEvent(ICoObroTiaX2Events_lppCmdFailedEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int index, count;
					count = m_aEventSinkHelpers.Count;
					for (index = 0; index < count; index++)
					{
						ICoObroTiaX2Events_SinkHelper sinkHelper = (ICoObroTiaX2Events_SinkHelper)
							m_aEventSinkHelpers[index];
						if (sinkHelper.m_lppCmdFailedEventDelegate != null &&
							(sinkHelper.m_lppCmdFailedEventDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							//unadvise
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_cardDataEvent(ICoObroTiaX2Events_cardDataEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ICoObroTiaX2Events_SinkHelper sinkHelper = new
					ICoObroTiaX2Events_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_cardDataEventDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_cardDataEvent(ICoObroTiaX2Events_cardDataEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int index, count;
					count = m_aEventSinkHelpers.Count;
					for (index = 0; index < count; index++)
					{
						ICoObroTiaX2Events_SinkHelper sinkHelper = (ICoObroTiaX2Events_SinkHelper)
							m_aEventSinkHelpers[index];
						if (sinkHelper.m_cardDataEventDelegate != null &&
							(sinkHelper.m_cardDataEventDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							//unadvise
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_resultDataEvent(ICoObroTiaX2Events_resultDataEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ICoObroTiaX2Events_SinkHelper sinkHelper = new
					ICoObroTiaX2Events_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_resultDataEventDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Like every remove_ method, this one unadvises at most one sink per call, so a handler
		/// added twice needs two calls.
		/// </summary>
		public void remove_resultDataEvent(ICoObroTiaX2Events_resultDataEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int index, count;
					count = m_aEventSinkHelpers.Count;
					for (index = 0; index < count; index++)
					{
						ICoObroTiaX2Events_SinkHelper sinkHelper = (ICoObroTiaX2Events_SinkHelper)
							m_aEventSinkHelpers[index];
						if (sinkHelper.m_resultDataEventDelegate != null &&
							(sinkHelper.m_resultDataEventDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							//unadvise
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_statusChangeEvent(ICoObroTiaX2Events_statusChangeEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ICoObroTiaX2Events_SinkHelper sinkHelper = new
					ICoObroTiaX2Events_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_statusChangeEventDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_statusChangeEvent(ICoObroTiaX2Events_statusChangeEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int index, count;
					count = m_aEventSinkHelpers.Count;
					for (index = 0; index < count; index++)
					{
						ICoObroTiaX2Events_SinkHelper sinkHelper = (ICoObroTiaX2Events_SinkHelper)
							m_aEventSinkHelpers[index];
						if (sinkHelper.m_statusChangeEventDelegate != null &&
							(sinkHelper.m_statusChangeEventDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							//unadvise
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void add_paymentCodeEvent(ICoObroTiaX2Events_paymentCodeEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ICoObroTiaX2Events_SinkHelper sinkHelper = new
					ICoObroTiaX2Events_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_paymentCodeEventDelegate = handler;
				m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void remove_paymentCodeEvent(ICoObroTiaX2Events_paymentCodeEventEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int index, count;
					count = m_aEventSinkHelpers.Count;
					for (index = 0; index < count; index++)
					{
						ICoObroTiaX2Events_SinkHelper sinkHelper = (ICoObroTiaX2Events_SinkHelper)
							m_aEventSinkHelpers[index];
						if (sinkHelper.m_paymentCodeEventDelegate != null &&
							(sinkHelper.m_paymentCodeEventDelegate.Equals(handler)))
						{
							m_aEventSinkHelpers.RemoveAt(index);
							//unadvise
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count == 1)
							{
								// ReleaseComObject drops the wrapper's reference to the connection
								// point, so the field is cleared right after to keep the released
								// object from being used again.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		//source event interface
		private IConnectionPointContainer m_ConnectionPointContainer;
		//event sink container
		private ArrayList m_aEventSinkHelpers;
		//event connection point
		private IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Only casts the wrapper; the connection point is not looked up until the first add. An
		/// object that does not implement IConnectionPointContainer throws InvalidCastException
		/// here.
		/// </summary>
		public ICoObroTiaX2Events_EventProvider(object RCWObject)
		{
			this.m_ConnectionPointContainer = (IConnectionPointContainer)RCWObject;
		}

		#region IDisposable
		/// <summary>
		/// Unadvises every sink still advised and releases the connection point.
		/// </summary>
		~ICoObroTiaX2Events_EventProvider()
		{
			// m_ConnectionPoint is null when no sink was ever added or the last one was already
			// removed, and then there is nothing to unadvise. Otherwise every listed sink's cookie
			// is unadvised before the connection point is released.
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint != null)
				{
					foreach (ICoObroTiaX2Events_SinkHelper sinkHelper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		public void Dispose()
		{
			// object.Finalize is protected, so it is reached through reflection. Invoke dispatches
			// virtually and runs the finalizer above, doing the cleanup now.
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			// With the cleanup done, the runtime is told not to run the finalizer again. A second
			// Dispose finds m_ConnectionPoint null and does nothing.
			GC.SuppressFinalize(this);
		}
		#endregion

	}
	#endregion


}
