/*
 * Wraps a single settable message string in an object.
 */
namespace DorriRo
{
    internal class SystemMessage
    {
        public string Message { get; set; }
    }
}
