/*
 * Builds the raw text of a MIME e-mail from a sender, subject, plain text and HTML or rich text,
 * unless a ready-made MIME text has been set, which GetMimeCode then returns instead.
 * AssembleMessageCode writes the headers, an outer multipart/related part and an inner
 * multipart/alternative part. Along the way it calls ConvertToBase64RFC for the subject and plain
 * text, ProcessHTMLImages to turn images from a local folder into inline parts, and
 * PrepareTracking to rewrite links and add a view pixel. The public fields and properties are the
 * shared state these steps read, so they must be set before GetMimeCode is called, and each call
 * rebuilds the text from scratch.
 */
using System;
using System.Linq;
using System.Text;

namespace NewsletterAddIn.Classes
{
    public class MessageDefinition
    {
        private string mFromAddress = "";
        private string mPlainText = "";
        private string mHTMLText = "";
        private string mRichText = "";
        private string FileAttachments = "";
        private string mSubjectLine = "";
        private bool mImportant = false;
        /// <summary>
        /// When true, a subject or plain text containing any non-ASCII character is base64-encoded;
        /// pure ASCII text is left as is.
        /// </summary>
        public bool EncodeBase64 = false;
        public bool TrackViews = true;
        public bool TrackClicks = true;
        public bool AnonymousTracking = false;
        public bool InsertRemovalLink = true;
        public string RemovalLinkText = "Click here to unsubscribe";
        private string mCustomMime = "";
        /// <summary>
        /// Local folder whose top-level files are matched against "folder/file" references in the
        /// HTML and attached inline; empty or missing means no image processing.
        /// </summary>
        public string HTMLImageLocationFolder = "";

        /// <summary>
        /// The literal "[Email]" goes into the To header unless ToLine is changed.
        /// </summary>
        private string mToLine = "[Email]";

        public string CustomMime
        {
            get { return mCustomMime; }
            set { mCustomMime = value; }
        }
        public string FromAddress
        {
            get { return mFromAddress; }
            set { mFromAddress = value; }
        }
        public string HtmlText
        {
            get { return mHTMLText; }
            set { mHTMLText = value; }
        }
        public bool Important
        {
            get { return mImportant; }
            set { mImportant = value; }
        }
        public string PlainText
        {
            get { return mPlainText; }
            set { mPlainText = value; }
        }

        public string RichText
        {
            get { return mRichText; }
            set { mRichText = value; }
        }
        public string SubjectLine
        {
            get { return mSubjectLine; }
            set { mSubjectLine = value; }
        }
        public string ToLine
        {
            get { return mToLine; }
            set { mToLine = value; }
        }

        /// <summary>
        /// A non-empty CustomMime takes precedence over every other setting and is returned
        /// unchanged; null or empty falls back to assembling the message.
        /// </summary>
        public string GetMimeCode()
        {
            if (!string.IsNullOrEmpty(mCustomMime))
            {
                return mCustomMime;
            }
            
            else
            {
                return AssembleMessageCode();
            }

        }

        /// <summary>
        /// Encodes only when EncodeBase64 is on and the UTF-8 byte count exceeds the character
        /// count, which happens only when a non-ASCII character is present. For example, "Hello"
        /// gives 5 bytes for 5 characters and comes back unchanged, while "Café" gives 5 bytes for
        /// 4 characters and is encoded. With includeISO set, the result gets the "=?UTF-8?B?"
        /// prefix.
        /// </summary>
        private string ConvertToBase64RFC(string aString, bool includeISO)
        {
            if (!EncodeBase64) return aString;
            byte[] b = Encoding.UTF8.GetBytes(aString);
            if (b.Length > aString.Length)
            {
                string s = Convert.ToBase64String(b);
                if (includeISO)
                {
                    return "=?UTF-8?B?" + s + "=?=";
                }
                else
                {
                    return s;
                }
            }
            return aString;
        }



        /// <summary>
        /// The HTML passes through image rewriting, then the removal link, then tracking, so the
        /// removal link itself also receives click tracking.
        /// </summary>
        private string AssembleMessageCode()
        {
            string s = "";
            string FromLine = "";
            string HtmlString = "";
            string PlainTextString = "";

            string sFileAttachments = "";

            s = ConvertToBase64RFC(SubjectLine, true);
            FromLine = FromAddress;
            HtmlString = HtmlText;
            PlainTextString = ConvertToBase64RFC(PlainText, false);


            // Rewrites folder references in HtmlString to cid: names and collects the image parts,
            // which are appended after the alternative part closes.
            ProcessHTMLImages(ref HtmlString, ref sFileAttachments);
            if (InsertRemovalLink)
            {
                // The same three casings of "</body>" as the view-tracking pixel further down.
                HtmlString = HtmlString.Replace("</body>", "<a href=\"http://www.mailing-host.example/removal.aspx\">" + RemovalLinkText + "</a></body>");
                HtmlString = HtmlString.Replace("</BODY>", "<a href=\"http://www.mailing-host.example/removal.aspx\">" + RemovalLinkText + "</a></BODY>");
                HtmlString = HtmlString.Replace("</Body>", "<a href=\"http://www.mailing-host.example/removal.aspx\">" + RemovalLinkText + "</a></Body>");
            }



            string code = "";
            code = code + "Reply-To: " + FromLine + Environment.NewLine;
            code = code + "From: " + FromLine + Environment.NewLine;
            code = code + "To: " + ToLine + Environment.NewLine;
            code = code + "Subject: " + s + Environment.NewLine;
            code = code + "MIME-Version: 1.0" + Environment.NewLine;
            code = code + "X-Mailer: AspQMail 2.0 4.03 (QSM260971F)" + Environment.NewLine;
            if (Important)
            {
                code = code + "Importance: High" + Environment.NewLine;
            }
            else
            {
                code = code + "Importance: Normal" + Environment.NewLine;

            }

            // Delimiter lines are "--" plus this boundary, so "----=_MSG_PART_1" appears as
            // "------=_MSG_PART_1", and the closing line adds a trailing "--".
            code = code + "Content-Type: multipart/related; boundary=\"----=_MSG_PART_1\"" + Environment.NewLine;
            code = code + Environment.NewLine;

            code = code + "------=_MSG_PART_1" + Environment.NewLine;
            code = code + "Content-Type: multipart/alternative; boundary=\"----=_MSG_PART_2\"" + Environment.NewLine;
            code = code + "Content-Transfer-Encoding: 8bit" + Environment.NewLine;

            code = code + Environment.NewLine;
            code = code + Environment.NewLine;



            // PlainTextString differs from PlainText only when ConvertToBase64RFC encoded it, so
            // this picks the 8bit branch whenever the lengths match.
            if (PlainTextString.Length == PlainText.Length)
            {
                // A text/plain part is written on both branches, so the message always has one,
                // even when PlainText is empty.
                code = code + "------=_MSG_PART_2" + Environment.NewLine;
                code = code + "Content-Type: text/plain" + Environment.NewLine;
                code = code + "Content-Transfer-Encoding: 8bit" + Environment.NewLine;
                code = code + Environment.NewLine;
                code = code + PlainText;
                code = code + Environment.NewLine;
            }
            else
            {
                code = code + "------=_MSG_PART_2" + Environment.NewLine;
                code = code + "Content-Type: text/plain" + Environment.NewLine;
                code = code + "Content-Transfer-Encoding: base64" + Environment.NewLine;
                code = code + Environment.NewLine;
                code = code + PlainTextString;
                code = code + Environment.NewLine;
            }

            // Tests the original HtmlText, not the rewritten HtmlString. HTML wins, and rich text
            // is used only when the HTML is blank, so at most one of the two parts is written.
            if (HtmlText.Trim().Length > 0)
            {
                code = code + "------=_MSG_PART_2" + Environment.NewLine;
                code = code + "Content-Type: text/html" + Environment.NewLine;
                code = code + "Content-Transfer-Encoding: 8bit" + Environment.NewLine;
                code = code + Environment.NewLine;
                code = code + PrepareTracking(HtmlString).Trim();
                code = code + Environment.NewLine;
            }
            else if (RichText.Trim().Length > 0)
            {
                code = code + "------=_MSG_PART_2" + Environment.NewLine;
                code = code + "Content-Type: text/richtext" + Environment.NewLine;
                code = code + "Content-Transfer-Encoding: 8bit" + Environment.NewLine;
                code = code + Environment.NewLine;
                code = code + RichText.Trim();
                code = code + Environment.NewLine;
            }



            // Closes the alternative part; any image parts follow it as siblings inside the
            // related part.
            code = code + "------=_MSG_PART_2--" + Environment.NewLine;
            code = code + Environment.NewLine;

            if (!string.IsNullOrEmpty(sFileAttachments))
            {
                code += sFileAttachments;
            }

            // Existing Environment.NewLine sequences are swapped for a marker string, any
            // remaining bare "\n" becomes Environment.NewLine, and the marker is then turned back.
            // Where Environment.NewLine is "\r\n", lone LFs become CRLF without doubling existing
            // CRLFs.
            code = code.Replace(Environment.NewLine, "<jnjnnjnjfefnjhebjgcgegf>");
            code = code.Replace("\n", Environment.NewLine);
            code = code.Replace("<jnjnnjnjfefnjhebjgcgegf>", Environment.NewLine);
            code = code + "------=_MSG_PART_1--" + Environment.NewLine;

            return code;
        }
        /// <summary>
        /// Returns false and leaves anAttachmentString untouched when the folder is unset or
        /// missing; otherwise it clears that string and walks the folder's top-level files.
        /// </summary>
        private bool ProcessHTMLImages(ref string anHTMLText, ref string anAttachmentString)
        {

            if (string.IsNullOrEmpty(HTMLImageLocationFolder)) return false;
            if (!System.IO.Directory.Exists(HTMLImageLocationFolder)) return false;

            anAttachmentString = "";

            string[] files = System.IO.Directory.GetFiles(HTMLImageLocationFolder);
            string wholeFile = null;
            string base64Attachment = null;
            string attachmentHeader = null;
            string fileNameOnly = null;
            string[] hLocSplit = HTMLImageLocationFolder.TrimEnd('\\').Split('\\');
            // Takes the last backslash segment, with or without a trailing backslash. For
            // "C:\mail\images\" the split gives "C:", "mail", "images", and "images" is the folder
            // name matched in the HTML.
            string realHTMLImageLocationFolder = hLocSplit[hLocSplit.Length - 1];

            foreach (string fileName in files)
            {
                wholeFile = fileName;
                fileNameOnly = System.IO.Path.GetFileName(wholeFile);
                // Every file's reference is rewritten, even for files that get no part below. With
                // folder "images", "images/logo.png" becomes "cid:logo.png", which matches the
                // Content-ID "<logo.png>" built by GetContentTypeInfo. The match is
                // case-sensitive.
                anHTMLText = anHTMLText.Replace(realHTMLImageLocationFolder + "/" + fileNameOnly, "cid:" + fileNameOnly);

                // Files that are not gif, jpg, jpeg, png or bmp get an empty header and are not
                // attached.
                attachmentHeader = GetContentTypeInfo(fileNameOnly);
                if (attachmentHeader == "") continue;
                base64Attachment = EncodeBase64File(wholeFile);
                // Each part is a PART_1 delimiter, the header block, the base64 data and a blank
                // line.
                anAttachmentString = anAttachmentString + "------=_MSG_PART_1" + Environment.NewLine;
                anAttachmentString = anAttachmentString + attachmentHeader;
                anAttachmentString = anAttachmentString + base64Attachment;
                anAttachmentString = anAttachmentString + Environment.NewLine + Environment.NewLine;
            }
            return true;
        }
        /// <summary>
        /// On any read failure, returns "Error: " plus the exception text instead of throwing, and
        /// that text is written where the base64 data would go.
        /// </summary>
        private string EncodeBase64File(string aFileName)
        {
            try
            {
                byte[] bytes = System.IO.File.ReadAllBytes(aFileName);
                return Convert.ToBase64String(bytes);
            }
            catch (Exception ex)
            {
                return "Error: " + ex.ToString();

            }
        }
        /// <summary>
        /// Chooses the type by finding an extension anywhere in the lowercased name, tried in the
        /// order gif, jpg/jpeg, png, bmp, and the first hit wins. The header block ends with a
        /// blank line so the base64 data follows directly. Unknown types give an empty string.
        /// </summary>
        private string GetContentTypeInfo(string aFileName)
        {
            string fileInfo = "";
            if (aFileName.ToLower().StartsWith("cid:"))
            {
                aFileName = aFileName.Substring(4);
            }

            if (aFileName.ToLower().IndexOf(".gif") > -1)
            {
                aFileName = "<" + aFileName + ">";
                fileInfo = fileInfo + "Content-Type: image/gif" + Environment.NewLine;
                fileInfo = fileInfo + "Content-Transfer-Encoding: base64" + Environment.NewLine;
                fileInfo = fileInfo + "Content-ID: " + aFileName + Environment.NewLine;
                fileInfo = fileInfo + Environment.NewLine;
            }
            else if (aFileName.ToLower().IndexOf(".jpg") > -1 | aFileName.ToLower().IndexOf(".jpeg") > -1)
            {
                aFileName = "<" + aFileName + ">";
                fileInfo = fileInfo + "Content-Type: image/jpg" + Environment.NewLine;
                fileInfo = fileInfo + "Content-Transfer-Encoding: base64" + Environment.NewLine;
                fileInfo = fileInfo + "Content-ID: " + aFileName + Environment.NewLine;
                fileInfo = fileInfo + Environment.NewLine;
            }
            else if (aFileName.ToLower().IndexOf(".png") > -1)
            {
                aFileName = "<" + aFileName + ">";
                fileInfo = fileInfo + "Content-Type: image/png" + Environment.NewLine;
                fileInfo = fileInfo + "Content-Transfer-Encoding: base64" + Environment.NewLine;
                fileInfo = fileInfo + "Content-ID: " + aFileName + Environment.NewLine;
                fileInfo = fileInfo + Environment.NewLine;
            }
            else if (aFileName.ToLower().IndexOf(".bmp") > -1)
            {
                aFileName = "<" + aFileName + ">";
                fileInfo = fileInfo + "Content-Type: image/bmp" + Environment.NewLine;
                fileInfo = fileInfo + "Content-Transfer-Encoding: base64" + Environment.NewLine;
                fileInfo = fileInfo + "Content-ID: " + aFileName + Environment.NewLine;
                fileInfo = fileInfo + Environment.NewLine;
            }
            if (aFileName.ToLower().StartsWith("file:\\\\"))
            {
                aFileName = aFileName.Substring(8);
                aFileName = aFileName.Replace("%20", " ");
            }
            return fileInfo;
        }


        private string PrepareTracking(string anHTMLText)
        {
            string trackingURL = "www.mailing-track.example";
            string s = anHTMLText;
            // The tracking URLs carry the literal "[Email]" token, or "Anonymous" when
            // AnonymousTracking is set.
            string LEA = "[Email]";
            if (AnonymousTracking) LEA = "Anonymous";
            if (TrackClicks)
            {
                s = s.Replace("href=h", "href=http://" + trackingURL + "/tu/tr.aspx?ID=[=RDJOBID]&LEA=" + LEA + "&T=h");
                s = s.Replace("href=\"", "href=\"http://" + trackingURL + "/tu/tr.aspx?ID=[=RDJOBID]&LEA=" + LEA + "&T=\"");
                s = s.Replace("&T=\"", "&T=");
            }

            // The pixel is skipped when the HTML already holds a t.aspx view URL; click links use
            // tr.aspx, which does not match this test.
            if (!s.Contains("http://" + trackingURL + "/tu/t.aspx") & TrackViews)
            {
                s = s.Replace("</body>", "<img border=0 src=\"http://" + trackingURL + "/tu/t.aspx?ID=[=RDJOBID]&LEA=" + LEA + "&T=V\" width=1 height=1></body>");
                s = s.Replace("</BODY>", "<img border=0 src=\"http://" + trackingURL + "/tu/t.aspx?ID=[=RDJOBID]&LEA=" + LEA + "&T=V\" width=1 height=1></BODY>");
                s = s.Replace("</Body>", "<img border=0 src=\"http://" + trackingURL + "/tu/t.aspx?ID=[=RDJOBID]&LEA=" + LEA + "&T=V\" width=1 height=1></Body>");
            }
            return s;
        }
    }


}
