using System.Configuration;

namespace NewsletterAddIn.Properties {

    internal sealed partial class Settings {

        /// <summary>
        /// Mono's settings provider writes an empty value for every setting still at its default, which would
        /// replace the default for good; setting each one to its own value first keeps it.
        /// </summary>
        public Settings() {
            SettingsSaving += (sender, e) => {
                foreach (SettingsProperty property in Properties) {
                    this[property.Name] = this[property.Name];
                }
            };
        }
    }
}
