/*
 * One tracking log entry: an address, a type and a time, all strings.
 */
using System;

namespace NewsletterAddIn.Classes
{
    public struct TrackingLogItem
    {
        public string EmailAddress;
        public string Type;
        public string TimeDate;
    }

}
