/*
 * Carries an integer status with an optional title and text. The one-argument constructor leaves
 * Title and Text null, so code that reads them must handle null.
 */
namespace DorriRo
{
    internal class UpdateStatusInformation
    {
        public UpdateStatusInformation(int iStatus)
        {
            Status = iStatus;
        }

        public UpdateStatusInformation(int iStatus, string sTitle, string sText)
        {
            Title = sTitle;
            Text = sText;
            Status = iStatus;
        }

        public string Title { get; set; }

        public string Text { get; set; }

        public int Status { get; set; }
    }
}
