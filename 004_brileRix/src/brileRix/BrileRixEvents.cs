using System;
using System.Net.Http;
using System.Security;
using System.Net.Http.Headers;

namespace brileRix
{
	// defining the event details
    public class TraceEventArgs : EventArgs
    {
		string traceMsg;
		TraceTypes type;

		public TraceEventArgs(string msg)
		{
			type = TraceTypes.Text;
			traceMsg = msg;
		}
		public TraceEventArgs(TraceTypes t, string msg)
		{
			type = t;
			traceMsg = msg;
		}

		public string TraceMsg
		{
			get { return traceMsg; }
		}
		public TraceTypes traceType
		{
			get { return type; }
		}
	}

    public class CommandFailedArgs : EventArgs
    {
        public PCXActions command { get; }
        public int errCode { get; }
        public string message { get; }
        public CommandFailedArgs(PCXActions Commands, int code, string msg)
        {
            command = Commands;
            errCode = code;
            message = msg;
        }
    }
    public class StatusArgs : EventArgs
    {
        public PCXStatuses Status { get; }
        public string Text { get; }
        public StatusArgs(PCXStatuses status, string text)
        {
            Status = status;
            Text = text;
        }
    }
}
