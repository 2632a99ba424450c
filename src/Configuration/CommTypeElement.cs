/*
 * Defines a configuration element with a required key attribute Name (default empty string) and an
 * optional Enabled flag (default false), both held in one static property collection that the
 * configuration system reads through Properties.
 */
using System.Configuration;


namespace eTuber.Configuration
{
    public class CommTypeElement : ConfigurationElement
    {       
        /// <summary>
        /// Static field initializers run before this body, so _properties already exists when both
        /// properties are added; every instance shares that one collection.
        /// </summary>
        static CommTypeElement()
        {
            _properties.Add(_name = new ConfigurationProperty("Name", typeof(string), string.Empty, ConfigurationPropertyOptions.IsKey | ConfigurationPropertyOptions.IsRequired));
            _properties.Add(_enabled = new ConfigurationProperty("Enabled", typeof(bool), false));
        }
 
        private static ConfigurationPropertyCollection _properties = new ConfigurationPropertyCollection(); 
        private static ConfigurationProperty _name;
        private static ConfigurationProperty _enabled;

        protected override ConfigurationPropertyCollection Properties
        {
            get
            {
                return _properties;
            }
        }

        public string Name
        {
            get
            {
                return (string)this[_name];
            }
            set
            {
                this[_name] = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return (bool)this[_enabled];
            }
            set
            {
                this[_enabled] = value;
            }
        }
    }
}
