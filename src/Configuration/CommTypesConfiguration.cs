using System;
using System.Configuration;

namespace eTuber.Configuration
{
    /// <summary>
    /// The comm types searched for loggers (section "CommTypes"), stored as
    /// CommTypes/Types/add[@Name, @Enabled].
    /// </summary>
    public class CommTypesConfiguration : ConfigurationSection
    {
        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _commTypes;

        static CommTypesConfiguration()
        {
            _properties = new ConfigurationPropertyCollection();
            _properties.Add(_commTypes = new ConfigurationProperty("Types", typeof(CommTypeElementCollection), null));
        }

        public CommTypesConfiguration()
        {
            SectionInformation.AllowDefinition = ConfigurationAllowDefinition.Everywhere;
            SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
            SectionInformation.RequirePermission = false;
        }

        protected override ConfigurationPropertyCollection Properties { get { return _properties; } }

        public CommTypeElementCollection CommTypes { get { return (CommTypeElementCollection)base[_commTypes]; } }
    }

    /// <summary>
    /// The entries of CommTypes, keyed by Name.
    /// </summary>
    public class CommTypeElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new CommTypeElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((CommTypeElement)element).Name;
        }

        /// <summary>
        /// The entry of that name; a name without an entry reads as a disabled entry that is not
        /// part of the collection, so callers can index without Exists.
        /// </summary>
        public new CommTypeElement this[string name]
        {
            get
            {
                CommTypeElement element = (CommTypeElement)BaseGet(name);
                if (element == null)
                {
                    element = new CommTypeElement();
                    element.Name = name;
                }
                return element;
            }
        }

        public bool Exists(string name)
        {
            return BaseGet(name) != null;
        }

        public void Add(CommTypeElement element)
        {
            BaseAdd(element);
        }
    }
}
