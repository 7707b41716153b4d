/*
 * One delivery log row, with its result and time kept as text.
 */
namespace NewsletterAddIn.Classes
{
    public struct DeliveryLogItem
    {
        public string EmailAddress;
        public string DeliveryResult;
        public string ResultExplanation;
        public string TimeDate;
    }

}
