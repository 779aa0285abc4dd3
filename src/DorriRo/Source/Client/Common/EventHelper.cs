using System;

namespace DorriRo.Source.Client.Common
{
    public static class EventHelper
    {
        /// <summary>
        /// Raises the event if anyone is subscribed; a null handler does nothing.
        /// </summary>
        public static void Raise(EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
