/*
 * Holds account email-credit totals and a maximum email size as integers.
 */
namespace NewsletterAddIn.Classes
{
    public struct AccountStatus
    {
        public int TotalEmailCredits;
        public int EmailCreditsLeft;
        public int EmailCreditsUsed;
        public int MaximumEmailSize;
    }

}
