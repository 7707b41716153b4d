/*
 * Checks the MIME text that MessageDefinition.GetMimeCode builds from its properties. The cases
 * cover header order, the plain-text part, rewriting links to tracking URLs, the unsubscribe
 * footer and tracking pixel, and the nesting of part boundaries. Further cases switch the HTML
 * part to rich text, return custom MIME as is, base64-encode only text that is not ASCII, and
 * inline folder images as cid parts. Each case starts from a fresh Message() and changes only the
 * properties it tests.
 */
using System;
using System.IO;
using NewsletterAddIn.Classes;
using Xunit;

namespace NewsletterAddIn.Tests
{
    public class MessageDefinitionTests
    {
        /// <summary>
        /// Base message shared by the tests. Its HTML holds exactly one link, so the tracking
        /// rewrite can be checked against a single known href.
        /// </summary>
        private static MessageDefinition Message()
        {
            return new MessageDefinition
            {
                FromAddress = "info@example.com",
                SubjectLine = "Neuigkeiten",
                PlainText = "Hallo\nWelt",
                HtmlText = "<html><body><a href=\"http://www.example.com/a\">A</a></body></html>"
            };
        }

        [Fact]
        public void BuildsHeadersPartsRemovalLinkAndTracking()
        {
            string mime = Message().GetMimeCode();
            // The newlines are normalised to CRLF first, so the header prefix matches on any
            // platform. The To header carries the literal [Email] token, not a real address.
            Assert.StartsWith("Reply-To: info@example.com\r\nFrom: info@example.com\r\nTo: [Email]\r\nSubject: Neuigkeiten\r\n", mime.Replace(Environment.NewLine, "\r\n"));
            Assert.Contains("Content-Transfer-Encoding: 8bit" + Environment.NewLine + Environment.NewLine + "Hallo" + Environment.NewLine + "Welt", mime);
            // Each href is rewritten to the tracking URL. The original target is appended
            // unchanged as the T parameter, and the [=RDJOBID] and [Email] tokens are left for the
            // sender to fill in.
            Assert.Contains("<a href=\"http://www.mailing-track.example/tu/tr.aspx?ID=[=RDJOBID]&LEA=[Email]&T=http://www.example.com/a\">", mime);
            // The unsubscribe link and a 1x1 tracking image are inserted directly before the
            // closing body tag.
            Assert.Contains(">Click here to unsubscribe</a><img border=0 src=\"http://www.mailing-track.example/tu/t.aspx?ID=[=RDJOBID]&LEA=[Email]&T=V\" width=1 height=1></body>", mime);
            // The boundaries are nested: the inner PART_2 closes first, then the outer PART_1 ends
            // the message.
            Assert.EndsWith("------=_MSG_PART_2--" + Environment.NewLine + Environment.NewLine + "------=_MSG_PART_1--" + Environment.NewLine, mime);

            var upper = Message();
            // Upper-case HTML and BODY tags still get the footer, so the body tag is found
            // regardless of case.
            upper.HtmlText = "<HTML><BODY>Hallo</BODY></HTML>";
            Assert.Contains(">Click here to unsubscribe</a><img border=0", upper.GetMimeCode());

            var plain = Message();
            // Whitespace-only HTML counts as no HTML. With RichText set and click tracking off, a
            // text/richtext part replaces the html part.
            plain.HtmlText = " ";
            plain.RichText = "{\\rtf1 Hallo}";
            plain.TrackClicks = false;
            Assert.Contains("Content-Type: text/richtext", plain.GetMimeCode());
            Assert.DoesNotContain("text/html", plain.GetMimeCode());

            var custom = Message();
            // When CustomMime is set, it is returned exactly and everything else is ignored.
            custom.CustomMime = "X-Custom: 1";
            Assert.Equal("X-Custom: 1", custom.GetMimeCode());
        }

        [Fact]
        public void EncodesBase64OnlyForNonAsciiText()
        {
            var message = Message();
            message.EncodeBase64 = true;
            // EncodeBase64 alone changes nothing while the subject and text are plain ASCII.
            Assert.Contains("Subject: Neuigkeiten" + Environment.NewLine, message.GetMimeCode());
            Assert.DoesNotContain("base64", message.GetMimeCode());

            message.SubjectLine = "Grüße";
            message.PlainText = "Grüße";
            string mime = message.GetMimeCode();
            // The non-ASCII subject becomes an RFC 2047 UTF-8 B-encoded word. The plain text is
            // base64-encoded as its own part with the matching transfer encoding.
            Assert.Contains("Subject: =?UTF-8?B?R3LDvMOfZQ===?=", mime);
            Assert.Contains("Content-Transfer-Encoding: base64" + Environment.NewLine + Environment.NewLine + "R3LDvMOfZQ==", mime);
        }

        [Fact]
        public void InlinesTheImagesOfTheFolder()
        {
            // A unique temp directory with a "bilder" subfolder matches the relative src path used
            // in the HTML.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "bilder");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, "logo.png"), new byte[] { 1, 2, 3 });
            // A second file is written beside the image, so the folder holds a file that the HTML
            // does not reference.
            File.WriteAllBytes(Path.Combine(folder, "Thumbs.db"), new byte[] { 4, 5, 6 });
            var message = Message();
            message.HtmlText = "<html><body><img src=\"bilder/logo.png\"></body></html>";
            // The folder is given with backslash separators and a trailing backslash; Replace
            // converts the separators on systems that use '/'.
            message.HTMLImageLocationFolder = folder.Replace('/', '\\') + "\\";
            string mime = message.GetMimeCode();
            Assert.Contains("<img src=\"cid:logo.png\">", mime);
            // The image becomes a part under the outer PART_1 boundary. Its Content-ID equals the
            // file name used in the cid reference, and its content is base64-encoded.
            Assert.Contains("------=_MSG_PART_1" + Environment.NewLine + "Content-Type: image/png" + Environment.NewLine + "Content-Transfer-Encoding: base64" + Environment.NewLine + "Content-ID: <logo.png>" + Environment.NewLine + Environment.NewLine + "AQID", mime);
            Assert.DoesNotContain("BAUG", mime);

            // Without the trailing backslash, the same src is still resolved and replaced.
            message.HTMLImageLocationFolder = folder.Replace('/', '\\');
            Assert.Contains("<img src=\"cid:logo.png\">", message.GetMimeCode());
        }
    }
}
