/*
 * Plain data holder pairing a field name with an export name and an action.
 */
using System;

namespace NewsletterAddIn.Classes
{
    public class FormFieldImportRule
    {
        public string FieldName { get; set; }
        public string ExportFieldName { get; set; }
        public string Action { get; set; }
    }
}
