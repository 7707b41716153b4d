/*
 * Holds the fields of a response and converts them to and from two text forms: an XML element
 * named RDC with one attribute per field, and a '?'-separated string starting with "<RDXML>".
 * CreateFromCrudeString parses that string back into the same fields by position. Both forms end
 * with "<FinishedXML>".
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace NewsletterAddIn.Classes
{
    class RDXMLResponse
    {
        /// <summary>
        /// Counters are kept as strings and start at "0"; the text fields start empty.
        /// </summary>
        public string MaxMails = "0";
        public string MaxSize = "0";
        public string EmailsSent = "0";
        public string RemainingMails = "0";
        public string ResponseString = "";
        public string Report = "";
        public string MessageToUser = "";
        public string UserName = "";
        public string UserEmail = "";
        public string JobID = "";
        public string IsTrialAccount = "";
        public string Logfile = "";
        public string Pwd = "";

        public string CreateXMLDoc()
        {

            string vResult = "";

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement objRDINode = xmlDoc.CreateElement("RDC");
            objRDINode.SetAttribute("MaxMails", this.MaxMails);
            objRDINode.SetAttribute("MaxSize", this.MaxSize);
            objRDINode.SetAttribute("EmailsSent", this.EmailsSent);
            objRDINode.SetAttribute("RemainingMails", this.RemainingMails);
            objRDINode.SetAttribute("ResponseString", this.ResponseString);
            // Only the length of Report goes into the attribute; the report text itself is
            // appended after the element below, and only when Logfile is non-empty.
            objRDINode.SetAttribute("Report", this.Report.Length.ToString());
            objRDINode.SetAttribute("MessageToUser", this.MessageToUser);
            objRDINode.SetAttribute("UserName", this.UserName);

            objRDINode.SetAttribute("JobID", this.JobID);
            objRDINode.SetAttribute("IsTrialAccount", this.IsTrialAccount);
            objRDINode.SetAttribute("Logfile", this.Logfile);
            objRDINode.SetAttribute("UserEmail", this.UserEmail);
            objRDINode.SetAttribute("Pwd", this.Pwd);

            vResult = objRDINode.OuterXml.Trim();

            if (!string.IsNullOrEmpty(Logfile))
            {
                // The report is appended raw after the closing tag, so the result is an element
                // followed by free text.
                vResult += Report;
            }

            return vResult + "<FinishedXML>";
        }

        public string ToCrudeString()
        {
            // Each field is written as a space, its value and a '?', in the fixed order
            // CreateFromCrudeString reads back; for example, MaxMails "5" gives "<RDXML> 5?".
            string vResult = "<RDXML>";
            vResult = vResult + " " + this.MaxMails + "?";
            vResult = vResult + " " + this.MaxSize + "?";
            vResult = vResult + " " + this.EmailsSent + "?";
            vResult = vResult + " " + this.RemainingMails + "?";
            vResult = vResult + " " + this.ResponseString + "?";
            // Free-text fields replace '?' with _mychr176_ so a value cannot add a separator; the
            // counters, ResponseString, JobID and IsTrialAccount are written unchanged.
            vResult = vResult + " " + this.Report.Replace("?", "_mychr176_") + "?";
            vResult = vResult + " " + this.MessageToUser.Replace("?", "_mychr176_") + "?";
            vResult = vResult + " " + this.UserName.Replace("?", "_mychr176_") + "?";

            vResult = vResult + " " + this.JobID + "?";
            vResult = vResult + " " + this.IsTrialAccount + "?";
            vResult = vResult + " " + this.Logfile.Replace("?", "_mychr176_") + "?";
            vResult = vResult + " " + this.UserEmail.Replace("?", "_mychr176_") + "?";

            vResult = vResult + " " + this.Pwd.Replace("?", "_mychr176_") + "?";

            return vResult + "<FinishedXML>";
        }

        public void CreateFromCrudeString(string aString)
        {

            // Null or empty input leaves every field as it was.
            if (string.IsNullOrEmpty(aString)) return;

            // Drops the seven characters of "<RDXML>"; at least 13 '?'-separated parts must
            // follow, or the indexing below throws.
            string vWorkString = aString.Substring(7);
            // Question marks inside encoded-word markers (=?UTF-8?B? ... ?=) are shielded as
            // _utfqm_ before splitting, so such text does not break into extra fields.
            vWorkString = vWorkString.Replace("=?UTF-8?B?", "=_utfqm_UTF-8_utfqm_B_utfqm_");
            vWorkString = vWorkString.Replace("=?=", "=_utfqm_=");

            string[] fields = vWorkString.Split('?');

            // Trim removes the space written before each value; the trailing "<FinishedXML>" ends
            // up in a later element that is not read.
            this.MaxMails = fields[0].Trim();
            this.MaxSize = fields[1].Trim();
            this.EmailsSent = fields[2].Trim();
            this.RemainingMails = fields[3].Trim();
            this.ResponseString = fields[4].Trim();
            this.Report = fields[5].Replace("_mychr176_", "?").Trim();
            this.MessageToUser = fields[6].Replace("_mychr176_", "?").Trim();
            this.UserName = fields[7].Replace("_mychr176_", "?").Trim();

            this.JobID = fields[8].Trim();
            this.IsTrialAccount = fields[9].Trim();
            this.Logfile = fields[10].Replace("_mychr176_", "?").Trim();
            this.UserEmail = fields[11].Replace("_mychr176_", "?").Trim();

            this.Pwd = fields[12].Replace("_mychr176_", "?").Trim();

            // Only these three fields turn their _utfqm_ markers back into '?'.
            this.ResponseString = this.ResponseString.Replace("_utfqm_", "?");
            this.Report = this.Report.Replace("_utfqm_", "?");
            this.MessageToUser = this.MessageToUser.Replace("_utfqm_", "?");
        }
    }
}
