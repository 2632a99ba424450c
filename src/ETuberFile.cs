/*
 * Saves a measurement DataTable, with its schema, to an XML file and reads it back. Extra data
 * travels alongside the table: series attributes on the root element, plus Statistics,
 * PeriodEvents and SingleEvents sections appended under it. CreateFile writes the table into
 * memory, loads it as an XmlDocument, lets the Insert methods add their nodes, then writes the
 * whole document to the path given to the constructor. ReadFile reads the table with
 * DataTable.ReadXml, loads the same file again as an XmlDocument and hands it to the Get methods.
 * Those methods rely on the prefix and namespace manager set up by the constructor. Both public
 * methods return false instead of throwing when an exception occurs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using Dorbevel.Logger.Objects;

namespace eTuber
{
  public class ETuberFile
  {
    /// <summary>
    /// The Get methods pass this to their XPath queries, so the prefix in each query resolves to
    /// the registered namespace.
    /// </summary>
    protected XmlNamespaceManager _manager;
    private string _filePath = string.Empty;
    protected string _namespacePrefix = string.Empty;
    /// <summary>
    /// Holds the prefix with a trailing colon, or an empty string, so XPath steps can be built as
    /// prefix plus name either way.
    /// </summary>
    protected string _prefix = string.Empty;
    protected string _namespace = null;

    /// <summary>
    /// namespacePrefix must not be null, since its Length is read at once. filePath is only stored;
    /// if it is empty, both CreateFile and ReadFile return false.
    /// </summary>
    public ETuberFile(string namespacePrefix, string filePath)
    {
      _namespacePrefix = namespacePrefix;
      _prefix = (_namespacePrefix.Length > 0) ? _namespacePrefix + ':' : string.Empty;
      
      // create the XmlNameTable
      var nameTable = new NameTable();

      // create the XmlNamespaceManager
      _manager = new XmlNamespaceManager(nameTable);
      
      // register the namespace
      _manager.AddNamespace(_namespacePrefix, "http://www.dorbevel.de");
      // Elements written with the prefix are in its namespace; without a prefix they have none.
      _namespace = (_namespacePrefix.Length > 0) ? _manager.LookupNamespace(_namespacePrefix) : null;

      _filePath = filePath;
    }

    /// <summary>
    /// Returns true only after the whole document is written. An empty path returns false without
    /// touching the disk. Any exception, including one from a null dictionary or an unwritable
    /// path, is swallowed and returns false.
    /// </summary>
    public bool CreateFile(DataTable measurementTable, string loggerName, string seriesIdentifier, DateTime seriesTimestamp, Dictionary<ushort, MeasurementStatistics> statistics, Dictionary<ushort, PeriodEvent> periodEvents, Dictionary<ushort, SingleEvent> singleEvents)
    {
      if (_filePath.Length > 0)
      {
        try
        {
          using (MemoryStream stream = new MemoryStream())
          {
            XmlTextWriter tableWriter = new XmlTextWriter(stream, Encoding.UTF8);
            // WriteSchema puts the schema inline, so ReadFile can rebuild the columns and their
            // types with ReadXml from the file alone.
            measurementTable.WriteXml(tableWriter, XmlWriteMode.WriteSchema);
            // Rewinds so the XmlDocument loads from the start of what the table writer produced.
            stream.Seek(0L, SeekOrigin.Begin);
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(stream);
            InsertMeasurementInfo(xmlDocument, loggerName, seriesIdentifier, seriesTimestamp);
            InsertStatisticsInfo(xmlDocument, statistics);
            InsertPeriodEvents(xmlDocument, periodEvents);
            InsertSingleEvents(xmlDocument, singleEvents);
            using (FileStream fileStream = new FileStream(_filePath, FileMode.Create))
            {
              XmlTextWriter fileWriter = new XmlTextWriter(fileStream, Encoding.UTF8);
              fileWriter.Formatting = Formatting.Indented;
              xmlDocument.WriteTo(fileWriter);
              fileWriter.Flush();
              fileWriter.Close();
            }
            tableWriter.Close();
            return true;
          }
        }
        catch (Exception)
        {
        }
      }
      return false;
    }

    /// <summary>
    /// Adds three plain attributes, in no namespace, to the root element; GetMeasurementInfo reads
    /// them back by these names. A document without a root element is left unchanged.
    /// </summary>
    private void InsertMeasurementInfo(XmlDocument xmlDoc, string loggerName, string seriesIdentifier, DateTime seriesTimestamp)
    {
      XmlNode node = xmlDoc.DocumentElement;

      if (node != null)
      {
        XmlAttribute loggerNameAttribute = xmlDoc.CreateAttribute("LoggerName");
        loggerNameAttribute.InnerText = loggerName;
        node.Attributes.Append(loggerNameAttribute);

        XmlAttribute seriesIdentifierAttribute = xmlDoc.CreateAttribute("MeasurementSeriesIdentifier");
        seriesIdentifierAttribute.InnerText = seriesIdentifier;
        node.Attributes.Append(seriesIdentifierAttribute);

        XmlAttribute seriesTimestampAttribute = xmlDoc.CreateAttribute("MeasurementSeriesTimestamp");
        // Uses second precision with no time zone marker. Fractions of a second are dropped, so
        // the value read back can be slightly earlier than the one written.
        seriesTimestampAttribute.InnerText = XmlConvert.ToString(seriesTimestamp, "yyyy-MM-ddTHH:mm:ss");
        node.Attributes.Append(seriesTimestampAttribute);
      }
    }

    /// <summary>
    /// Appends one Statistics element holding a StatisticsElement per entry. Each has index and
    /// name attributes and count, maximum and sum children. An empty dictionary still yields an
    /// empty Statistics element.
    /// </summary>
    private void InsertStatisticsInfo(XmlDocument xmlDoc, Dictionary<ushort, MeasurementStatistics> statistics)
    {
      XmlNode node = xmlDoc.DocumentElement;

      if (node != null)
      {
        XmlNode statisticsNode = xmlDoc.CreateElement(_namespacePrefix, "Statistics", _namespace);
        foreach (KeyValuePair<ushort, MeasurementStatistics> current in statistics)
        {
          XmlNode elementNode = xmlDoc.CreateElement(_namespacePrefix, "StatisticsElement", _namespace);
          XmlAttribute indexAttribute = xmlDoc.CreateAttribute("index");
          // The index attribute comes from the value's own Index, not from the dictionary key;
          // GetStatisticsInfo keys its result by this number.
          indexAttribute.InnerText = current.Value.Index.ToString();
          elementNode.Attributes.Append(indexAttribute);
          XmlAttribute nameAttribute = xmlDoc.CreateAttribute("name");
          nameAttribute.InnerText = current.Value.Identifier;
          elementNode.Attributes.Append(nameAttribute);
          XmlNode countNode = xmlDoc.CreateElement(_namespacePrefix, "CountOfMeasurements", _namespace);
          countNode.InnerText = current.Value.CountOfMeasurements.ToString();
          elementNode.AppendChild(countNode);
          // A fixed "." decimal separator keeps the doubles parseable by GetStatisticsInfo, which
          // uses the same format, whatever the machine's culture. For example, 12.5 is written as
          // 12.5 and not as 12,5.
          var numberFormat = new NumberFormatInfo {
            NumberDecimalSeparator = "."
          };
          XmlNode maxNode = xmlDoc.CreateElement(_namespacePrefix, "MaxMeasurement", _namespace);
          maxNode.InnerText = current.Value.MaxMeasurement.ToString(numberFormat);
          elementNode.AppendChild(maxNode);
          XmlNode sumNode = xmlDoc.CreateElement(_namespacePrefix, "SumOfMeasurements", _namespace);
          sumNode.InnerText = current.Value.SumOfMeasurements.ToString(numberFormat);
          elementNode.AppendChild(sumNode);
          statisticsNode.AppendChild(elementNode);
        }
        node.AppendChild(statisticsNode);
      }
    }

    /// <summary>
    /// Writes one Event per period, using the dictionary key as the index and millisecond-precision
    /// from and to values. GetPeriodEventsInfo skips any event whose index is 0.
    /// </summary>
    private void InsertPeriodEvents(XmlDocument xmlDoc, Dictionary<ushort, PeriodEvent> periodEvents)
    {
      XmlNode node = xmlDoc.DocumentElement;

      if (node != null)
      {
        XmlNode eventsNode = xmlDoc.CreateElement(_namespacePrefix, "PeriodEvents", _namespace);
        foreach (KeyValuePair<ushort, PeriodEvent> current in periodEvents)
        {
          XmlNode eventNode = xmlDoc.CreateElement(_namespacePrefix, "Event", _namespace);
          XmlAttribute indexAttribute = xmlDoc.CreateAttribute("index");
          indexAttribute.InnerText = current.Key.ToString();
          eventNode.Attributes.Append(indexAttribute);
          XmlAttribute fromAttribute = xmlDoc.CreateAttribute("from");
          fromAttribute.InnerText = XmlConvert.ToString(current.Value.From, "yyyy-MM-ddTHH:mm:ss.fff");
          eventNode.Attributes.Append(fromAttribute);
          XmlAttribute toAttribute = xmlDoc.CreateAttribute("to");
          toAttribute.InnerText = XmlConvert.ToString(current.Value.To, "yyyy-MM-ddTHH:mm:ss.fff");
          eventNode.Attributes.Append(toAttribute);
          eventsNode.AppendChild(eventNode);
        }
        node.AppendChild(eventsNode);
      }
    }

    /// <summary>
    /// Uses the same layout as the period events, with a single timestamp attribute instead of from
    /// and to.
    /// </summary>
    private void InsertSingleEvents(XmlDocument xmlDoc, Dictionary<ushort, SingleEvent> singleEvents)
    {
      XmlNode node = xmlDoc.DocumentElement;

      if (node != null)
      {
        XmlNode eventsNode = xmlDoc.CreateElement(_namespacePrefix, "SingleEvents", _namespace);
        foreach (KeyValuePair<ushort, SingleEvent> current in singleEvents)
        {
          XmlNode eventNode = xmlDoc.CreateElement(_namespacePrefix, "Event", _namespace);
          XmlAttribute indexAttribute = xmlDoc.CreateAttribute("index");
          indexAttribute.InnerText = current.Key.ToString();
          eventNode.Attributes.Append(indexAttribute);
          XmlAttribute timestampAttribute = xmlDoc.CreateAttribute("timestamp");
          timestampAttribute.InnerText = XmlConvert.ToString(current.Value.Timestamp, "yyyy-MM-ddTHH:mm:ss.fff");
          eventNode.Attributes.Append(timestampAttribute);
          eventsNode.AppendChild(eventNode);
        }
        node.AppendChild(eventsNode);
      }
    }

    /// <summary>
    /// Returns true when the file was read without an exception. Every out value is set first, so
    /// on false the caller gets an empty table, empty collections and DateTime.MinValue. If the
    /// failure came part way through, the table and the values already read are kept in the out
    /// parameters.
    /// </summary>
    public bool ReadFile(out DataTable measurementTable, out string loggerName, out string seriesIdentifier, out DateTime seriesTimestamp, out Dictionary<ushort, MeasurementStatistics> statistics, bool enablePeriodEvents, out Dictionary<ushort, PeriodEvent> periodEvents, bool enableSingleEvents, out Dictionary<ushort, SingleEvent> singleEvents, out DateTime from, out DateTime to)
    {
      measurementTable = new DataTable();
      loggerName = string.Empty;
      seriesIdentifier = string.Empty;
      seriesTimestamp = DateTime.MinValue;
      statistics = new Dictionary<ushort, MeasurementStatistics>();
      periodEvents = new Dictionary<ushort, PeriodEvent>();
      singleEvents = new Dictionary<ushort, SingleEvent>();
      from = DateTime.MinValue;
      to = DateTime.MinValue;
      if (_filePath.Length > 0 && File.Exists(_filePath))
      {
        try
        {
          // Rebuilds the columns from the inline schema written by CreateFile, then loads the
          // rows.
          measurementTable.ReadXml(_filePath);
          if (measurementTable.Rows.Count > 0)
          {
            // The span comes from column 4 of the first and last rows, parsed with the current
            // culture. It is the true span only when the rows are in time order. An unparseable
            // value throws, and ReadFile then returns false.
            from = DateTime.Parse(measurementTable.Rows[0].ItemArray[4].ToString());
            to = DateTime.Parse(measurementTable.Rows[measurementTable.Rows.Count - 1].ItemArray[4].ToString());
          }
          var xmlDocument = new XmlDocument();
          var xmlTextReader = new XmlTextReader(_filePath);
          try
          {
            // The file is parsed a second time as a plain document so the extra sections can be
            // queried. A DTD makes Load throw, and no external resources are fetched because the
            // resolver is null.
            xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
            xmlTextReader.XmlResolver = null;
            xmlDocument.Load(xmlTextReader);
          }
          finally
          {
            xmlTextReader.Close();
          }
          GetMeasurementInfo(xmlDocument, out loggerName, out seriesIdentifier, out seriesTimestamp);
          GetStatisticsInfo(xmlDocument, out statistics);
          if (enablePeriodEvents)
          {
            // If the table had no rows, from is still DateTime.MinValue here; the events then set
            // it.
            GetPeriodEventsInfo(xmlDocument, out periodEvents, ref from, ref to);
          }
          if (enableSingleEvents)
          {
            // Runs after the period events, so from and to end up covering the table rows and both
            // kinds of event. Apart from filling an unset start, each step only widens the span.
            GetSingleEventsInfo(xmlDocument, out singleEvents, ref from, ref to);
          }
          return true;
        }
        catch (Exception)
        {
        }
      }
      return false;
    }

    /// <summary>
    /// Each attribute is copied only if it is present and non-empty; otherwise the initial empty
    /// string or DateTime.MinValue stays.
    /// </summary>
    private void GetMeasurementInfo(XmlDocument xmlDoc, out string loggerName, out string seriesIdentifier, out DateTime seriesTimestamp)
    {
      loggerName = string.Empty;
      seriesIdentifier = string.Empty;
      seriesTimestamp = DateTime.MinValue;

      XmlNode node = xmlDoc.DocumentElement;

      if (node != null)
      {
        if (node.Attributes["LoggerName"] != null && node.Attributes["LoggerName"].Value.Length > 0)
        {
          loggerName = node.Attributes["LoggerName"].Value;
        }
        if (node.Attributes["MeasurementSeriesIdentifier"] != null && node.Attributes["MeasurementSeriesIdentifier"].Value.Length > 0)
        {
          seriesIdentifier = node.Attributes["MeasurementSeriesIdentifier"].Value;
        }
        if (node.Attributes["MeasurementSeriesTimestamp"] != null && node.Attributes["MeasurementSeriesTimestamp"].Value.Length > 0)
        {
          // The trimmed text is parsed with the current culture. If parsing fails, TryParse sets
          // seriesTimestamp to DateTime.MinValue, and its boolean result is not checked.
          DateTime.TryParse(node.Attributes["MeasurementSeriesTimestamp"].Value.Trim(new char[]
          {
            '\r',
            '\n',
            '\t',
            ' '
          }), out seriesTimestamp);
        }
      }
    }

    /// <summary>
    /// Builds one MeasurementStatistics per StatisticsElement that has non-empty index and name
    /// attributes. The XPath starts at a root named NewDataSet, so a document whose root has
    /// another name yields an empty dictionary.
    /// </summary>
    private void GetStatisticsInfo(XmlDocument xmlDoc, out Dictionary<ushort, MeasurementStatistics> statistics)
    {
      statistics = new Dictionary<ushort, MeasurementStatistics>();

      XmlNode node = xmlDoc.DocumentElement;

      if (node != null)
      {
        var numberFormat = new NumberFormatInfo {
          NumberDecimalSeparator = "."
        };
        XmlNodeList elementNodes = xmlDoc.SelectNodes("NewDataSet/" + _prefix + "Statistics/" + _prefix + "StatisticsElement", _manager);
        foreach (XmlNode elementNode in elementNodes)
        {
          if (elementNode.Attributes["index"] != null && elementNode.Attributes["index"].Value.Length > 0 && elementNode.Attributes["name"] != null && elementNode.Attributes["name"].Value.Length > 0)
          {
            ushort index = 0;
            try
            {
              // An unparseable or out-of-range index, such as 70000, is left at 0 rather than
              // skipping the element.
              index = ushort.Parse(elementNode.Attributes["index"].Value);
            }
            catch (Exception)
            {
            }
            MeasurementStatistics measurementStatistics = new MeasurementStatistics(index, elementNode.Attributes["name"].Value);
            // Count, maximum and sum are parsed independently. A missing or malformed child leaves
            // that value as the constructor set it, without affecting the others.
            XmlNode countNode = elementNode.SelectSingleNode(_prefix + "CountOfMeasurements", _manager);
            if (countNode != null)
            {
              try
              {
                measurementStatistics.CountOfMeasurements = ulong.Parse(countNode.InnerText.Trim(new char[]
                {
                  '\r',
                  '\n',
                  '\t',
                  ' '
                }));
              }
              catch (Exception)
              {
              }
            }
            XmlNode maxNode = elementNode.SelectSingleNode(_prefix + "MaxMeasurement", _manager);
            if (maxNode != null)
            {
              try
              {
                measurementStatistics.MaxMeasurement = double.Parse(maxNode.InnerText.Trim(new char[]
                {
                  '\r',
                  '\n',
                  '\t',
                  ' '
                }), numberFormat);
              }
              catch (Exception)
              {
              }
            }
            XmlNode sumNode = elementNode.SelectSingleNode(_prefix + "SumOfMeasurements", _manager);
            if (sumNode != null)
            {
              try
              {
                measurementStatistics.SumOfMeasurements = double.Parse(sumNode.InnerText.Trim(new char[]
                {
                  '\r',
                  '\n',
                  '\t',
                  ' '
                }), numberFormat);
              }
              catch (Exception)
              {
              }
            }
            // Add throws on a duplicate index, including two elements whose indexes both fell back
            // to 0. That exception is not caught here and makes ReadFile return false.
            statistics.Add(measurementStatistics.Index, measurementStatistics);
          }
        }
      }
    }

    /// <summary>
    /// Collects PeriodEvents/Event entries and widens minFrom and maxTo to cover them. A minFrom
    /// equal to DateTime.MinValue means no start is known yet, so the first valid event sets it.
    /// maxTo needs no such case, because any parsed time exceeds MinValue.
    /// </summary>
    private void GetPeriodEventsInfo(XmlDocument xmlDoc, out Dictionary<ushort, PeriodEvent> periodEvents, ref DateTime minFrom, ref DateTime maxTo)
    {
      periodEvents = new Dictionary<ushort, PeriodEvent>();

      XmlNode node = xmlDoc.DocumentElement;

      if (node != null)
      {
        XmlNodeList eventNodes = xmlDoc.SelectNodes("NewDataSet/" + _prefix + "PeriodEvents/" + _prefix + "Event", _manager);
        foreach (XmlNode eventNode in eventNodes)
        {
          if (eventNode.Attributes["index"] != null && eventNode.Attributes["index"].Value.Length > 0 && eventNode.Attributes["from"] != null && eventNode.Attributes["from"].Value.Length > 0 && eventNode.Attributes["to"] != null && eventNode.Attributes["to"].Value.Length > 0)
          {
            ushort index = 0;
            DateTime from = DateTime.MinValue;
            DateTime to = DateTime.MinValue;
            try
            {
              index = ushort.Parse(eventNode.Attributes["index"].Value);
            }
            catch (Exception)
            {
            }
            try
            {
              from = DateTime.Parse(eventNode.Attributes["from"].Value);
            }
            catch (Exception)
            {
            }
            try
            {
              to = DateTime.Parse(eventNode.Attributes["to"].Value);
            }
            catch (Exception)
            {
            }
            // An entry is kept only if its index is above 0 and both times parsed. A failed parse
            // leaves DateTime.MinValue, and the entry is dropped silently.
            if (index > 0 && from != DateTime.MinValue && to != DateTime.MinValue)
            {
              periodEvents.Add(index, new PeriodEvent(index, true, from, to));
              // Example: rows spanning 10:00 to 10:05 and an event from 09:58 to 10:07 give
              // minFrom 09:58 and maxTo 10:07. An event lying inside the rows changes neither
              // value.
              if (from < minFrom || minFrom == DateTime.MinValue)
              {
                minFrom = from;
              }
              if (to > maxTo)
              {
                maxTo = to;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Mirrors GetPeriodEventsInfo for SingleEvents/Event entries, using the one timestamp as both
    /// start and end when widening minFrom and maxTo.
    /// </summary>
    private void GetSingleEventsInfo(XmlDocument xmlDoc, out Dictionary<ushort, SingleEvent> singleEvents, ref DateTime minFrom, ref DateTime maxTo)
    {
      singleEvents = new Dictionary<ushort, SingleEvent>();

      XmlNode node = xmlDoc.DocumentElement;

      if (node != null)
      {
        XmlNodeList eventNodes = xmlDoc.SelectNodes("NewDataSet/" + _prefix + "SingleEvents/" + _prefix + "Event", _manager);
        foreach (XmlNode eventNode in eventNodes)
        {
          if (eventNode.Attributes["index"] != null && eventNode.Attributes["index"].Value.Length > 0 && eventNode.Attributes["timestamp"] != null && eventNode.Attributes["timestamp"].Value.Length > 0)
          {
            ushort index = 0;
            DateTime timestamp = DateTime.MinValue;
            try
            {
              index = ushort.Parse(eventNode.Attributes["index"].Value);
            }
            catch (Exception)
            {
            }
            try
            {
              timestamp = DateTime.Parse(eventNode.Attributes["timestamp"].Value);
            }
            catch (Exception)
            {
            }
            if (index > 0 && timestamp != DateTime.MinValue)
            {
              // As with period events, a repeated index makes Add throw, which ReadFile turns into
              // a false result.
              singleEvents.Add(index, new SingleEvent(index, true, timestamp));
              if (timestamp < minFrom || minFrom == DateTime.MinValue)
              {
                minFrom = timestamp;
              }
              if (timestamp > maxTo)
              {
                maxTo = timestamp;
              }
            }
          }
        }
      }
    }
  }
}
