using System.Collections.Generic;

namespace NewsletterAddIn.Classes
{
    /// <summary>
    /// The import rules of one web form and the logical name of the table its entries go to ("ADDRESSES"
    /// for addresses).
    /// </summary>
    public class FormImportSettings
    {
        public string FormID { get; set; }
        public string FormName { get; set; }
        public string FormType { get; set; }
        public string TargetTable { get; set; }
        public List<FormFieldImportRule> Rules { get; set; } = new List<FormFieldImportRule>();
    }
}
