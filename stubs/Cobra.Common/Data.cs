// Stand-in for the CRM host's data objects (Cobra.Common.Database.Data): one row of ADDRESSES, of the
// ADDRESSVIEW view that shows addresses as the CRM does, of CONTACTS, or of any table.
using Cobra.Common.Database.Schema;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace Cobra.Common.Database.Data
{
    public class CobraRecord : XPBaseObject
    {
        public CobraRecord(Session aSession, XPClassInfo aClassInfo) : base(aSession, aClassInfo)
        {
        }

        public object GetValue(FieldInfo aField)
        {
            return GetMemberValue(aField.LogicalName);
        }

        public void SetValue(FieldInfo aField, object aValue)
        {
            SetMemberValue(aField.LogicalName, aValue);
        }

        public void SetValue(string aFieldName, object aValue)
        {
            SetMemberValue(aFieldName, aValue);
        }
    }

    public class Address : CobraRecord
    {
        public Address(Session aSession) : base(aSession, new XPClassInfo("ADDRESSES"))
        {
        }
    }

    public class AddressView : CobraRecord
    {
        public AddressView(Session aSession) : base(aSession, new XPClassInfo("ADDRESSVIEW"))
        {
        }
    }

    public class Contact : CobraRecord
    {
        public Contact(Session aSession) : base(aSession, new XPClassInfo("CONTACTS"))
        {
        }
    }
}

namespace Cobra.Common.Database.Classes
{
    public class ReadOnlyDynamicClass : Data.CobraRecord
    {
        public ReadOnlyDynamicClass(Session aSession, XPClassInfo aClassInfo) : base(aSession, aClassInfo)
        {
        }
    }
}
