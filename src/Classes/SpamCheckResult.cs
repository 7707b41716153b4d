/*
 * Pairs a spam-check description with its rating, both held as strings.
 */
namespace NewsletterAddIn.Classes
{
    public struct SpamCheckResult
    {
        public string Description;
        public string Rating;
    }
}
