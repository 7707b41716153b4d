/*
 * One do-not-email entry, with its type, time and job ID held as strings.
 */
using System;

namespace NewsletterAddIn.Classes
{
    public struct DoNotEmailListItem
    {
        public string EmailAddress;
        public string Type;
        public string TimeDate;
        public string JobID;
    }

}
