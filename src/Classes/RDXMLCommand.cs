using System;

namespace NewsletterAddIn.Classes
{
    /// <summary>
    /// One command record sent to the delivery server, built from an XML node's attributes or
    /// written as a "°"-delimited string.
    /// </summary>
    class RDXMLCommand
    {
        public string Command = "";
        public string UserName = "";
        public string Password = "";
        public string UserEmailAddress = "";
        public string Fields = "";
        public string Logfile = "";
        public string Message = "";
        public string MacAddress = "";
        public string Name = "";
        public string SenderIP = "";
        public string NewPassword = "";
        public string JobID = "";
        public string RecipientCount = "";
        public string RecipientList = "";
        public string EUVersion = "";

        /// <summary>
        /// Attributes are read in order. The first missing one throws, and the empty catch keeps
        /// every field read before it while the rest stay at their previous values.
        /// </summary>
        public void CreateFromNode(System.Xml.XmlNode aCommand)
        {
            try
            {
                Command = aCommand.Attributes["CMD"].Value.ToString();
                UserName = aCommand.Attributes["User"].Value.ToString();
                Password = aCommand.Attributes["UserPassword"].Value.ToString();
                UserEmailAddress = aCommand.Attributes["UserAddress"].Value.ToString();
                Fields = aCommand.Attributes["Fields"].Value.ToString();
                Logfile = aCommand.Attributes["Log"].Value.ToString();
                Message = aCommand.Attributes["Message"].Value.ToString();
                MacAddress = aCommand.Attributes["Mac"].Value.ToString();
                Name = aCommand.Attributes["Name"].Value.ToString();
                SenderIP = aCommand.Attributes["SenderIP"].Value.ToString();
                NewPassword = aCommand.Attributes["NewPassword"].Value.ToString();
                JobID = aCommand.Attributes["JobID"].Value.ToString();
                RecipientCount = aCommand.Attributes["RecipientCount"].Value.ToString();
                RecipientList = aCommand.Attributes["RecipientList"].Value.ToString();
                EUVersion = aCommand.Attributes["EUVersion"].Value.ToString();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each field is trimmed and ends with "°", and every field after the first is preceded by
        /// a space. A "°" inside a value is written as "_mychr176_" so it cannot be taken for a
        /// delimiter.
        /// </summary>
        public string ToXMLString()
        {
            try
            {
                string s = "";
                string d_blank = "°";

                s = Command.Replace(d_blank, "_mychr176_").Trim() + d_blank;

                s = s + " " + UserName.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + Password.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + UserEmailAddress.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + Fields.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + Logfile.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + Message.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + MacAddress.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + Name.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + NewPassword.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + JobID.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + RecipientCount.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + RecipientList.Replace(d_blank, "_mychr176_").Trim() + d_blank;
                s = s + " " + EUVersion.Replace(d_blank, "_mychr176_").Trim() + d_blank;

                // The record is framed by "<RDCMD>" in front and "<FinishedXMLStream>" behind,
                // with no closing tag. Any exception returns an empty string.
                return @"<RDCMD>" + s + "<FinishedXMLStream>";
            }
            catch (Exception)
            {
                return "";
            }
        }
        private void LogCall(string aParameter)
        {
        }
    }
}
