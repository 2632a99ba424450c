/*
 * Declares two configuration sections whose settings are read from and written to .NET
 * configuration files. Each class builds its property list once in a static constructor, giving
 * each setting a name, a type and a default. The Properties override hands that list to the base
 * class. The typed properties then go through the base indexer, which returns the default when the
 * attribute is absent. Each instance constructor widens the configuration levels at which the
 * section may be defined.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Globalization;

namespace eTuber.Configuration
{
	public class MainFormConfiguration : ConfigurationSection
	{
		/// <summary>
		/// Built once per type by the static constructor and shared by every instance, so each
		/// section object exposes the same property definitions.
		/// </summary>
		private static ConfigurationPropertyCollection _properties;
		private static ConfigurationProperty _singleInstance;
		private static ConfigurationProperty _console;
		private static ConfigurationProperty _culture;
		private static ConfigurationProperty _windowBounds;

		static MainFormConfiguration()
		{
			_properties = new ConfigurationPropertyCollection();
			_properties.Add(_singleInstance = new ConfigurationProperty("SingleInstance", typeof(bool), false));
			_properties.Add(_console = new ConfigurationProperty("Console", typeof(bool), false));
			// The default is the UI culture of whichever thread first initializes this type. It
			// stays fixed for the life of the process, even if that thread's culture changes
			// later.
			_properties.Add(_culture = new ConfigurationProperty("Culture", typeof(CultureInfo), System.Threading.Thread.CurrentThread.CurrentUICulture));
			_properties.Add(_windowBounds = new ConfigurationProperty("WindowBounds", typeof(Rectangle), new Rectangle(0, 0, 800, 670)));
		}

		public MainFormConfiguration()
		{
			SectionInformation.AllowDefinition = ConfigurationAllowDefinition.Everywhere;
			// Lets the section appear in roaming and local user configuration files as well as in
			// machine and application files.
			SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
			SectionInformation.RequirePermission = false;
		}

		protected override ConfigurationPropertyCollection Properties { get { return _properties; } }

		public bool SingleInstance { get { return (bool)base[_singleInstance]; } set { base[_singleInstance] = value; } }
		public bool Console { get { return (bool)base[_console]; } set { base[_console] = value; } }
    public CultureInfo Culture { get { return (CultureInfo)base[_culture]; } set { base[_culture] = value; } }
    public Rectangle WindowBounds { get { return (Rectangle)base[_windowBounds]; } set { base[_windowBounds] = value; } }
	}

	public class iWrapConfiguration : ConfigurationSection
	{
		private static ConfigurationPropertyCollection _properties;
		private static ConfigurationProperty _comPort;
		private static ConfigurationProperty _rssiRequestInterval;

		static iWrapConfiguration()
		{
			_properties = new ConfigurationPropertyCollection();
			_properties.Add(_comPort = new ConfigurationProperty("ComPort", typeof(string), string.Empty));
			_properties.Add(_rssiRequestInterval = new ConfigurationProperty("RssiRequestInterval", typeof(TimeSpan), TimeSpan.MinValue));
		}

		public iWrapConfiguration()
		{
			SectionInformation.AllowDefinition = ConfigurationAllowDefinition.Everywhere;
			SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
			SectionInformation.RequirePermission = false;
		}

		protected override ConfigurationPropertyCollection Properties { get { return _properties; } }

		public TimeSpan RssiRequestInterval { get { return (TimeSpan)base[_rssiRequestInterval]; } set { base[_rssiRequestInterval] = value; } }
		public string ComPort { get { return (string)base[_comPort]; } set { base[_comPort] = value; } }
	}
}
