/*
 * Hooks an upgrade handler into the logger library's configuration manager and declares the
 * measurement settings section. MeasurementConfiguration follows the same pattern as the other
 * sections. A static constructor registers each setting with its type and default in one shared
 * collection, and the Properties override returns it. The typed properties read and write through
 * the base indexer, so an absent attribute yields its default.
 */
using System;
using System.Configuration;

namespace eTuber.Configuration
{
  public static class ConfigurationUpgrade
  {
    /// <summary>
    /// Each call adds another subscription with +=, so calling this more than once makes the
    /// handler run once per call.
    /// </summary>
    public static void Register()
    {
      Dorbevel.Logger.Objects.ConfigManager.UpgradePrevious += UpgradeTest;
    }

    private static void UpgradeTest(ref System.Xml.XmlDocument previousXml)
    {
    }
  }

  public class MeasurementConfiguration : ConfigurationSection
  {
    private static ConfigurationPropertyCollection _properties;
    private static ConfigurationProperty _defaultMeasurementDuration;
    private static ConfigurationProperty _defaultMeasurementThreshold;
    private static ConfigurationProperty _forceDateTimeSync;
    private static ConfigurationProperty _dateTimeSyncDiff;
    private static ConfigurationProperty _minThreshold;
    private static ConfigurationProperty _enableIterationEvents;
    private static ConfigurationProperty _enableTimemarkerEvents;

    static MeasurementConfiguration()
    {
      _properties = new ConfigurationPropertyCollection();
      // An absent DefaultMeasurementDuration reads back as TimeSpan.MinValue, which differs from
      // an explicitly configured zero duration.
      _properties.Add(_defaultMeasurementDuration = new ConfigurationProperty("DefaultMeasurementDuration", typeof(TimeSpan), TimeSpan.MinValue));
      // There are two separate thresholds: the default one is 20.0 and MinThreshold is 10.0.
      // Nothing in this class checks that one stays above the other.
      _properties.Add(_defaultMeasurementThreshold = new ConfigurationProperty("DefaultMeasurementThreshold", typeof(double), 20.0));
      _properties.Add(_forceDateTimeSync = new ConfigurationProperty("ForceDateTimeSync", typeof(bool), true));
      _properties.Add(_dateTimeSyncDiff = new ConfigurationProperty("DateTimeSyncDiff", typeof(TimeSpan), new TimeSpan(0, 0, 30)));
      _properties.Add(_minThreshold = new ConfigurationProperty("MinThreshold", typeof(double), 10.0));
      _properties.Add(_enableIterationEvents = new ConfigurationProperty("EnableIterationEvents", typeof(bool), true));
      _properties.Add(_enableTimemarkerEvents = new ConfigurationProperty("EnableTimemarkerEvents", typeof(bool), true));
    }

    /// <summary>
    /// Allows the section at any configuration file level, including roaming and local user files,
    /// and lets code read it without a configuration permission demand.
    /// </summary>
    public MeasurementConfiguration()
    {
      SectionInformation.AllowDefinition = ConfigurationAllowDefinition.Everywhere;
      SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
      SectionInformation.RequirePermission = false;
    }

    protected override ConfigurationPropertyCollection Properties { get { return _properties; } }

    public TimeSpan DefaultMeasurementDuration { get { return (TimeSpan)base[_defaultMeasurementDuration]; } set { base[_defaultMeasurementDuration] = value; } }
    public double DefaultMeasurementThreshold { get { return (double)base[_defaultMeasurementThreshold]; } set { base[_defaultMeasurementThreshold] = value; } }
    public bool ForceDateTimeSync { get { return (bool)base[_forceDateTimeSync]; } set { base[_forceDateTimeSync] = value; } }
    public TimeSpan DateTimeSyncDiff { get { return (TimeSpan)base[_dateTimeSyncDiff]; } set { base[_dateTimeSyncDiff] = value; } }
    public double MinThreshold { get { return (double)base[_minThreshold]; } set { base[_minThreshold] = value; } }
    public bool EnableIterationEvents { get { return (bool)base[_enableIterationEvents]; } set { base[_enableIterationEvents] = value; } }
    public bool EnableTimemarkerEvents { get { return (bool)base[_enableTimemarkerEvents]; } set { base[_enableTimemarkerEvents] = value; } }
  }
}
