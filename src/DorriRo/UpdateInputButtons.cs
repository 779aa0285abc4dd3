/*
 * Carries two settable flags, one for the OK input and one for Cancel.
 */
namespace DorriRo
{
    internal class UpdateInputButtons
    {
        public bool ActivateOk { get; set; }

        public bool ActivateCancel { get; set; }
    }
}
