/*
 * Tracks one named request at a time: SetRequestInProgress records the name and raises the flag,
 * and ClearRequest resets both.
 */
namespace DorriRo
{
    class RequestHandler
    {
        public bool RequestInProgress { get;  private set; }
        public string RequestName { get;  private set; }

        public void SetRequestInProgress(string name)
        {
            RequestName = name;
            RequestInProgress = true;
        }

        public void ClearRequest()
        {
            RequestName = "";
            RequestInProgress = false;
        }

    }
}
