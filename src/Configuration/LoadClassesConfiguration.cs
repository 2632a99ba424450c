/*
 * Maps the LoadClasses section onto a list of named value ranges, each with a colour.
 * LoadClassesConfiguration holds one LoadClassElementCollection, whose elements are keyed by Name
 * and read by position. Each LoadClassElement keeps Min, Max and its colour as text, and converts
 * the colour to and from a Color on every access. The property collections are static and built
 * once per type in the static constructors.
 */
using System;
using System.Configuration;
using System.Drawing;

namespace eTuber.Configuration
{
    /// <summary>
    /// The load classes of the statistics view (section "LoadClasses"), stored as
    /// LoadClasses/Classes/add[@Name, @Min, @Max, @Color] in the order shown.
    /// </summary>
    public class LoadClassesConfiguration : ConfigurationSection
    {
        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _loadClasses;

        static LoadClassesConfiguration()
        {
            _properties = new ConfigurationPropertyCollection();
            _properties.Add(_loadClasses = new ConfigurationProperty("Classes", typeof(LoadClassElementCollection), null));
        }

        public LoadClassesConfiguration()
        {
            // These settings allow the section in machine and user configuration files and let
            // code without configuration permission read it.
            SectionInformation.AllowDefinition = ConfigurationAllowDefinition.Everywhere;
            SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
            SectionInformation.RequirePermission = false;
        }

        protected override ConfigurationPropertyCollection Properties { get { return _properties; } }

        public LoadClassElementCollection LoadClasses { get { return (LoadClassElementCollection)base[_loadClasses]; } }
    }

    /// <summary>
    /// One load class: values from Min (inclusive) up to Max (exclusive).
    /// </summary>
    public class LoadClassElement : ConfigurationElement
    {
        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _name;
        private static ConfigurationProperty _min;
        private static ConfigurationProperty _max;
        private static ConfigurationProperty _color;

        static LoadClassElement()
        {
            _properties = new ConfigurationPropertyCollection();
            // Name is the collection key and must be present on each element.
            _properties.Add(_name = new ConfigurationProperty("Name", typeof(string), string.Empty, ConfigurationPropertyOptions.IsKey | ConfigurationPropertyOptions.IsRequired));
            // Min and Max default to 0.0, so an element without them covers the empty range [0,
            // 0).
            _properties.Add(_min = new ConfigurationProperty("Min", typeof(double), 0.0));
            _properties.Add(_max = new ConfigurationProperty("Max", typeof(double), 0.0));
            // The colour is kept as HTML text ("#RRGGBB" or a colour name).
            _properties.Add(_color = new ConfigurationProperty("Color", typeof(string), string.Empty));
        }

        protected override ConfigurationPropertyCollection Properties { get { return _properties; } }

        public string Name { get { return (string)base[_name]; } set { base[_name] = value; } }
        public double Min { get { return (double)base[_min]; } set { base[_min] = value; } }
        public double Max { get { return (double)base[_max]; } set { base[_max] = value; } }

        /// <summary>
        /// Color.Empty when nothing or no valid colour is stored.
        /// </summary>
        public Color Color
        {
            get
            {
                try
                {
                    // ColorTranslator.FromHtml throws on text it can't read, and the catch turns
                    // that into Color.Empty as well.
                    return string.IsNullOrEmpty((string)base[_color]) ? Color.Empty : ColorTranslator.FromHtml((string)base[_color]);
                }
                catch (Exception)
                {
                    return Color.Empty;
                }
            }
            set
            {
                // FromArgb drops the colour's name, so ToHtml writes hex: Color.Red is stored as
                // #FF0000 rather than Red, and alpha is not kept.
                base[_color] = (value == Color.Empty) ? string.Empty : ColorTranslator.ToHtml(Color.FromArgb(value.ToArgb()));
            }
        }
    }

    /// <summary>
    /// The load classes, keyed by Name, in the stored order.
    /// </summary>
    public class LoadClassElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new LoadClassElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((LoadClassElement)element).Name;
        }

        /// <summary>
        /// Access by position returns the elements in their stored order.
        /// </summary>
        public LoadClassElement this[int index]
        {
            get { return (LoadClassElement)BaseGet(index); }
        }

        public void Add(LoadClassElement element)
        {
            BaseAdd(element);
        }

        public void Clear()
        {
            BaseClear();
        }
    }
}
