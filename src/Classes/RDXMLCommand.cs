/*
 * Holds the string fields of one command, fills them from an XML node's attributes, and writes
 * them back as one delimited string between "<RDCMD>" and "<FinishedXMLStream>" markers.
 * CreateFromNode and ToXMLString share only the public fields.
 */
using System;

namespace NewsletterAddIn.Classes
{
    class RDXMLCommand
    {
        /// <summary>
        /// Every field starts empty, so ToXMLString can call Replace on it without a prior
        /// CreateFromNode.
        /// </summary>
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
        /// Reads the attributes in the order listed. A missing attribute makes the indexer return
        /// null, the .Value access then throws, and the empty catch swallows that. Fields read
        /// before that point keep their new values, the rest keep what they held, and no error
        /// reaches the caller.
        /// </summary>
        public void CreateFromNode(System.Xml.XmlNode aCommand)
        {
            try
            {
                Command = aCommand.Attributes["CMD"].Value;
                UserName = aCommand.Attributes["User"].Value;
                Password = aCommand.Attributes["UserPassword"].Value;
                UserEmailAddress = aCommand.Attributes["UserAddress"].Value;
                Fields = aCommand.Attributes["Fields"].Value;
                Logfile = aCommand.Attributes["Log"].Value;
                Message = aCommand.Attributes["Message"].Value;
                MacAddress = aCommand.Attributes["Mac"].Value;
                Name = aCommand.Attributes["Name"].Value;
                SenderIP = aCommand.Attributes["SenderIP"].Value;
                NewPassword = aCommand.Attributes["NewPassword"].Value;
                JobID = aCommand.Attributes["JobID"].Value;
                RecipientCount = aCommand.Attributes["RecipientCount"].Value;
                RecipientList = aCommand.Attributes["RecipientList"].Value;
                EUVersion = aCommand.Attributes["EUVersion"].Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each field has any "°" replaced by "_mychr176_", so a value cannot add a delimiter. It
        /// is then trimmed and followed by "°", and every field after Command is preceded by a
        /// space. For Command "A" and UserName "b", the text starts "A° b°". A null field throws
        /// inside the try, and the method returns an empty string.
        /// </summary>
        public string ToXMLString()
        {
            try
            {
                string s = "";
                string delimiter = "°";

                s = Command.Replace(delimiter, "_mychr176_").Trim() + delimiter;

                s = s + " " + UserName.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + Password.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + UserEmailAddress.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + Fields.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + Logfile.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + Message.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + MacAddress.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + Name.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + NewPassword.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + JobID.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + RecipientCount.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + RecipientList.Replace(delimiter, "_mychr176_").Trim() + delimiter;
                s = s + " " + EUVersion.Replace(delimiter, "_mychr176_").Trim() + delimiter;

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
