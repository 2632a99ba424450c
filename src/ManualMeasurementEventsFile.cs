using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Dorbevel.Logger.Objects;

namespace eTuber
{
    /// <summary>
    /// File of the events the user sets by hand during a measurement (start, iterations, time
    /// markers, end). Each event is one element with its type and timestamp:
    /// &lt;ManualMeasurementEvents&gt;&lt;Event Type="Iteration" Timestamp="2009-11-23T13:01:38.000"/&gt;...
    /// </summary>
    /// <remarks>
    /// Start and Iteration each open an iteration (a period event) which the next Iteration or
    /// End closes; a TimeMarker is a single event.
    /// </remarks>
    public class ManualMeasurementEventsFile
    {
        /// <summary>
        /// Kinds of manual measurement events
        /// </summary>
        public enum ManualMeasurementEvent
        {
            StartMeasurement,
            EndMeasurement,
            Iteration,
            TimeMarker
        }

        private const string RootElement = "ManualMeasurementEvents";
        private const string EventElement = "Event";
        private const string TimestampFormat = "yyyy-MM-ddTHH:mm:ss.fff";

        private string _filePath = String.Empty;
        private string _fileName = String.Empty;
        private bool _enablePeriodEvents = true;
        private bool _enableSingleEvents = true;
        private int _periodCnt = 1;
        private int _singleCnt = 0;
        private DateTime _minTimestamp = DateTime.MaxValue;
        private DateTime _maxTimestamp = DateTime.MinValue;

        /// <summary>
        /// Creates the events file handler
        /// </summary>
        /// <param name="filePath">Folder of the events files</param>
        public ManualMeasurementEventsFile(string filePath)
        {
            _filePath = filePath;
        }

        /// <summary>
        /// Writes one event into the file. StartMeasurement begins a new file.
        /// </summary>
        /// <param name="measurementEvent">The event</param>
        /// <param name="timestamp">Time of the event</param>
        public void SetEvent(ManualMeasurementEvent measurementEvent, DateTime timestamp)
        {
            if (String.IsNullOrEmpty(_fileName))
            {
                throw new InvalidOperationException("No measurement events file selected");
            }

            XmlDocument doc = new XmlDocument();
            if ((measurementEvent != ManualMeasurementEvent.StartMeasurement) && File.Exists(FullName))
            {
                doc.Load(FullName);
            }
            else
            {
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                doc.AppendChild(doc.CreateElement(RootElement));
            }

            XmlElement element = doc.CreateElement(EventElement);
            element.SetAttribute("Type", measurementEvent.ToString());
            element.SetAttribute("Timestamp", timestamp.ToString(TimestampFormat, CultureInfo.InvariantCulture));
            doc.DocumentElement.AppendChild(element);
            doc.Save(FullName);

            switch (measurementEvent)
            {
                case ManualMeasurementEvent.StartMeasurement:
                    _periodCnt = 1;
                    _singleCnt = 0;
                    break;
                case ManualMeasurementEvent.Iteration:
                    _periodCnt++;
                    break;
                case ManualMeasurementEvent.TimeMarker:
                    _singleCnt++;
                    break;
            }
        }

        /// <summary>
        /// Reads the events of the file (indexes from 1, in time order). A missing file gives no
        /// events. MinTimestamp and MaxTimestamp span the events returned.
        /// </summary>
        /// <param name="periodEvents">Iterations (empty unless EnablePeriodEvents)</param>
        /// <param name="singleEvents">Time markers (empty unless EnableSingleEvents)</param>
        public void GetEvents(out Dictionary<ushort, PeriodEvent> periodEvents, out Dictionary<ushort, SingleEvent> singleEvents)
        {
            periodEvents = new Dictionary<ushort, PeriodEvent>();
            singleEvents = new Dictionary<ushort, SingleEvent>();
            _minTimestamp = DateTime.MaxValue;
            _maxTimestamp = DateTime.MinValue;

            if (String.IsNullOrEmpty(_fileName) || !File.Exists(FullName))
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(FullName);

            DateTime periodStart = DateTime.MinValue;
            DateTime lastTimestamp = DateTime.MinValue;
            foreach (XmlNode node in doc.DocumentElement.SelectNodes(EventElement))
            {
                ManualMeasurementEvent measurementEvent = (ManualMeasurementEvent)Enum.Parse(typeof(ManualMeasurementEvent), node.Attributes["Type"].Value);
                DateTime timestamp = DateTime.ParseExact(node.Attributes["Timestamp"].Value, TimestampFormat, CultureInfo.InvariantCulture);
                lastTimestamp = timestamp;

                switch (measurementEvent)
                {
                    case ManualMeasurementEvent.StartMeasurement:
                    case ManualMeasurementEvent.Iteration:
                    case ManualMeasurementEvent.EndMeasurement:
                        // the running iteration ends where the next one starts
                        if (periodStart != DateTime.MinValue)
                        {
                            AddPeriodEvent(periodEvents, periodStart, timestamp);
                        }
                        periodStart = (measurementEvent == ManualMeasurementEvent.EndMeasurement) ? DateTime.MinValue : timestamp;
                        break;
                    case ManualMeasurementEvent.TimeMarker:
                        if (_enableSingleEvents)
                        {
                            singleEvents.Add((ushort)(singleEvents.Count + 1), new SingleEvent((ushort)(singleEvents.Count + 1), true, timestamp));
                            Span(timestamp, timestamp);
                        }
                        break;
                }
            }

            // an iteration without end (measurement not ended by the program) ends at the last event
            if (periodStart != DateTime.MinValue)
            {
                AddPeriodEvent(periodEvents, periodStart, lastTimestamp);
            }
        }

        private void AddPeriodEvent(Dictionary<ushort, PeriodEvent> periodEvents, DateTime from, DateTime to)
        {
            if (_enablePeriodEvents)
            {
                periodEvents.Add((ushort)(periodEvents.Count + 1), new PeriodEvent((ushort)(periodEvents.Count + 1), true, from, to));
                Span(from, to);
            }
        }

        private void Span(DateTime from, DateTime to)
        {
            if (from < _minTimestamp)
            {
                _minTimestamp = from;
            }
            if (to > _maxTimestamp)
            {
                _maxTimestamp = to;
            }
        }

        private string FullName
        {
            get { return Path.Combine(_filePath, _fileName); }
        }

        /// <summary>
        /// Folder of the events files
        /// </summary>
        public string FilePath
        {
            set { _filePath = value; }
        }

        /// <summary>
        /// Name of the events file; empty means no file selected
        /// </summary>
        public string FileName
        {
            set { _fileName = value; }
        }

        /// <summary>
        /// GetEvents returns iterations
        /// </summary>
        public bool EnablePeriodEvents
        {
            set { _enablePeriodEvents = value; }
        }

        /// <summary>
        /// GetEvents returns time markers
        /// </summary>
        public bool EnableSingleEvents
        {
            set { _enableSingleEvents = value; }
        }

        /// <summary>
        /// Number of the running iteration (from 1)
        /// </summary>
        public int PeriodCnt
        {
            get { return _periodCnt; }
        }

        /// <summary>
        /// Count of time markers set (from 0)
        /// </summary>
        public int SingleCnt
        {
            get { return _singleCnt; }
        }

        /// <summary>
        /// Earliest event of the last GetEvents, DateTime.MaxValue without events
        /// </summary>
        public DateTime MinTimestamp
        {
            get { return _minTimestamp; }
        }

        /// <summary>
        /// Latest event of the last GetEvents, DateTime.MinValue without events
        /// </summary>
        public DateTime MaxTimestamp
        {
            get { return _maxTimestamp; }
        }
    }
}
