/*
 * Numbers delivery outcomes from 0 to 10. ServerCommands copies each value into an int constant,
 * so renumbering here changes those too.
 */
namespace NewsletterAddIn.Classes
{
    public enum DeliveryResult
    {
        STATUS_SUCCESS = 0,
        STATUS_MAILBOXFULL = 1,
        STATUS_HOSTUNKNOWN = 2,
        STATUS_USERUNKNOWN = 3,
        STATUS_RELAYDENIED = 4,
        STATUS_ERRORUNKNOWN = 5,
        STATUS_DO_NOT_EMAIL = 6,
        STATUS_INVALID_ADDRESS = 7,
        STATUS_COMPLAINT = 8,
        STATUS_REMOVAL = 9,
        STATUS_TIMEOUT = 10
    }

}
