namespace eTuber
{
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen lokalisierter Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder erstellen Sie Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppStrings
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppStrings()
        {
        }

        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("eTuber.AppStrings", typeof(AppStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle Ressourcensuchvorgänge,
        ///   die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string BluetoothConfigButtonRefreshDevicesToolTip
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigButtonRefreshDevicesToolTip", resourceCulture);
            }
        }

        internal static string BluetoothConfigCategory
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigCategory", resourceCulture);
            }
        }

        internal static string BluetoothConfigHeader
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigHeader", resourceCulture);
            }
        }

        internal static string BluetoothConfigLabel
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigLabel", resourceCulture);
            }
        }

        internal static string BluetoothConfigRadioName
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigRadioName", resourceCulture);
            }
        }

        internal static string BluetoothConfigRadioNameTooltip
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigRadioNameTooltip", resourceCulture);
            }
        }

        internal static string BluetoothConfigTooltip
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigTooltip", resourceCulture);
            }
        }

        internal static string BluetoothConfigUsePrimaryRadio
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigUsePrimaryRadio", resourceCulture);
            }
        }

        internal static string BluetoothConfigUsePrimaryRadioTooltip
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigUsePrimaryRadioTooltip", resourceCulture);
            }
        }

        internal static string BluetoothConfigVibrationThreshold
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigVibrationThreshold", resourceCulture);
            }
        }

        internal static string BluetoothConfigVibrationThresholdActivationByShakeTooltip
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigVibrationThresholdActivationByShakeTooltip", resourceCulture);
            }
        }

        internal static string BluetoothConfigVibrationThresholdAlwaysOffTooltip
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigVibrationThresholdAlwaysOffTooltip", resourceCulture);
            }
        }

        internal static string BluetoothConfigVibrationThresholdAlwaysOnTooltip
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigVibrationThresholdAlwaysOnTooltip", resourceCulture);
            }
        }

        internal static string BluetoothConfigVibrationThresholdTooltip
        {
            get
            {
                return ResourceManager.GetString("BluetoothConfigVibrationThresholdTooltip", resourceCulture);
            }
        }

        internal static string CommAkkuLevelError
        {
            get
            {
                return ResourceManager.GetString("CommAkkuLevelError", resourceCulture);
            }
        }

        internal static string CommAkkuLevelSuccess
        {
            get
            {
                return ResourceManager.GetString("CommAkkuLevelSuccess", resourceCulture);
            }
        }

        internal static string CommCalcLoadClassesError
        {
            get
            {
                return ResourceManager.GetString("CommCalcLoadClassesError", resourceCulture);
            }
        }

        internal static string CommCalcLoadClassesSuccess
        {
            get
            {
                return ResourceManager.GetString("CommCalcLoadClassesSuccess", resourceCulture);
            }
        }

        internal static string CommDateTimeError
        {
            get
            {
                return ResourceManager.GetString("CommDateTimeError", resourceCulture);
            }
        }

        internal static string CommDateTimeSuccess
        {
            get
            {
                return ResourceManager.GetString("CommDateTimeSuccess", resourceCulture);
            }
        }

        internal static string CommDeleteDataError
        {
            get
            {
                return ResourceManager.GetString("CommDeleteDataError", resourceCulture);
            }
        }

        internal static string CommDeleteDataPasswordInvalid
        {
            get
            {
                return ResourceManager.GetString("CommDeleteDataPasswordInvalid", resourceCulture);
            }
        }

        internal static string CommDeleteDataSuccess
        {
            get
            {
                return ResourceManager.GetString("CommDeleteDataSuccess", resourceCulture);
            }
        }

        internal static string CommFreetextCommandError
        {
            get
            {
                return ResourceManager.GetString("CommFreetextCommandError", resourceCulture);
            }
        }

        internal static string CommFreetextCommandSuccess
        {
            get
            {
                return ResourceManager.GetString("CommFreetextCommandSuccess", resourceCulture);
            }
        }

        internal static string CommMeasurementDurationError
        {
            get
            {
                return ResourceManager.GetString("CommMeasurementDurationError", resourceCulture);
            }
        }

        internal static string CommMeasurementDurationSuccess
        {
            get
            {
                return ResourceManager.GetString("CommMeasurementDurationSuccess", resourceCulture);
            }
        }

        internal static string CommMeasurementFinished
        {
            get
            {
                return ResourceManager.GetString("CommMeasurementFinished", resourceCulture);
            }
        }

        internal static string CommMeasurementSeriesListError
        {
            get
            {
                return ResourceManager.GetString("CommMeasurementSeriesListError", resourceCulture);
            }
        }

        internal static string CommMeasurementSeriesListSuccess
        {
            get
            {
                return ResourceManager.GetString("CommMeasurementSeriesListSuccess", resourceCulture);
            }
        }

        internal static string CommMemoryStatusError
        {
            get
            {
                return ResourceManager.GetString("CommMemoryStatusError", resourceCulture);
            }
        }

        internal static string CommMemoryStatusSuccess
        {
            get
            {
                return ResourceManager.GetString("CommMemoryStatusSuccess", resourceCulture);
            }
        }

        internal static string CommOnlineError
        {
            get
            {
                return ResourceManager.GetString("CommOnlineError", resourceCulture);
            }
        }

        internal static string CommOnlineSuccess
        {
            get
            {
                return ResourceManager.GetString("CommOnlineSuccess", resourceCulture);
            }
        }

        internal static string CommOperationModeError
        {
            get
            {
                return ResourceManager.GetString("CommOperationModeError", resourceCulture);
            }
        }

        internal static string CommOperationModeSuccess
        {
            get
            {
                return ResourceManager.GetString("CommOperationModeSuccess", resourceCulture);
            }
        }

        internal static string CommPairingError
        {
            get
            {
                return ResourceManager.GetString("CommPairingError", resourceCulture);
            }
        }

        internal static string CommPairingSuccess
        {
            get
            {
                return ResourceManager.GetString("CommPairingSuccess", resourceCulture);
            }
        }

        internal static string CommReadOutAbort
        {
            get
            {
                return ResourceManager.GetString("CommReadOutAbort", resourceCulture);
            }
        }

        internal static string CommReadOutDataIdentifier
        {
            get
            {
                return ResourceManager.GetString("CommReadOutDataIdentifier", resourceCulture);
            }
        }

        internal static string CommReadOutError
        {
            get
            {
                return ResourceManager.GetString("CommReadOutError", resourceCulture);
            }
        }

        internal static string CommReadOutFileCreateError
        {
            get
            {
                return ResourceManager.GetString("CommReadOutFileCreateError", resourceCulture);
            }
        }

        internal static string CommReadOutSuccess
        {
            get
            {
                return ResourceManager.GetString("CommReadOutSuccess", resourceCulture);
            }
        }

        internal static string CommReadOutSuccessEmptyTable
        {
            get
            {
                return ResourceManager.GetString("CommReadOutSuccessEmptyTable", resourceCulture);
            }
        }

        internal static string CommRssiError
        {
            get
            {
                return ResourceManager.GetString("CommRssiError", resourceCulture);
            }
        }

        internal static string CommRssiSuccess
        {
            get
            {
                return ResourceManager.GetString("CommRssiSuccess", resourceCulture);
            }
        }

        internal static string CommSerialDeviceChanged
        {
            get
            {
                return ResourceManager.GetString("CommSerialDeviceChanged", resourceCulture);
            }
        }

        internal static string CommSerialDeviceChangedCaption
        {
            get
            {
                return ResourceManager.GetString("CommSerialDeviceChangedCaption", resourceCulture);
            }
        }

        internal static string CommSerialError
        {
            get
            {
                return ResourceManager.GetString("CommSerialError", resourceCulture);
            }
        }

        internal static string CommSerialSuccess
        {
            get
            {
                return ResourceManager.GetString("CommSerialSuccess", resourceCulture);
            }
        }

        internal static string CommStartMeasurementError
        {
            get
            {
                return ResourceManager.GetString("CommStartMeasurementError", resourceCulture);
            }
        }

        internal static string CommStartMeasurementSuccess
        {
            get
            {
                return ResourceManager.GetString("CommStartMeasurementSuccess", resourceCulture);
            }
        }

        internal static string CommStartSequenceError
        {
            get
            {
                return ResourceManager.GetString("CommStartSequenceError", resourceCulture);
            }
        }

        internal static string CommStartSequenceSuccess
        {
            get
            {
                return ResourceManager.GetString("CommStartSequenceSuccess", resourceCulture);
            }
        }

        internal static string CommStopMeasurementError
        {
            get
            {
                return ResourceManager.GetString("CommStopMeasurementError", resourceCulture);
            }
        }

        internal static string CommStopMeasurementSuccess
        {
            get
            {
                return ResourceManager.GetString("CommStopMeasurementSuccess", resourceCulture);
            }
        }

        internal static string CommTestOutputError
        {
            get
            {
                return ResourceManager.GetString("CommTestOutputError", resourceCulture);
            }
        }

        internal static string CommTestOutputSuccess
        {
            get
            {
                return ResourceManager.GetString("CommTestOutputSuccess", resourceCulture);
            }
        }

        internal static string CommThresholdForSavingError
        {
            get
            {
                return ResourceManager.GetString("CommThresholdForSavingError", resourceCulture);
            }
        }

        internal static string CommThresholdForSavingSuccess
        {
            get
            {
                return ResourceManager.GetString("CommThresholdForSavingSuccess", resourceCulture);
            }
        }

        internal static string CommTypesConfigCategory
        {
            get
            {
                return ResourceManager.GetString("CommTypesConfigCategory", resourceCulture);
            }
        }

        internal static string CommTypesConfigCategoryBT
        {
            get
            {
                return ResourceManager.GetString("CommTypesConfigCategoryBT", resourceCulture);
            }
        }

        internal static string CommTypesConfigCategoryBT2
        {
            get
            {
                return ResourceManager.GetString("CommTypesConfigCategoryBT2", resourceCulture);
            }
        }

        internal static string CommTypesConfigCategoryCom
        {
            get
            {
                return ResourceManager.GetString("CommTypesConfigCategoryCom", resourceCulture);
            }
        }

        internal static string CommTypesConfigCategoryThesycon
        {
            get
            {
                return ResourceManager.GetString("CommTypesConfigCategoryThesycon", resourceCulture);
            }
        }

        internal static string CommTypesConfigHeader
        {
            get
            {
                return ResourceManager.GetString("CommTypesConfigHeader", resourceCulture);
            }
        }

        internal static string CommTypesConfigLabel
        {
            get
            {
                return ResourceManager.GetString("CommTypesConfigLabel", resourceCulture);
            }
        }

        internal static string CommTypesConfigLabelList
        {
            get
            {
                return ResourceManager.GetString("CommTypesConfigLabelList", resourceCulture);
            }
        }

        internal static string CommTypesConfigTooltip
        {
            get
            {
                return ResourceManager.GetString("CommTypesConfigTooltip", resourceCulture);
            }
        }

        internal static string CommTypesConfigTypeListTooltip
        {
            get
            {
                return ResourceManager.GetString("CommTypesConfigTypeListTooltip", resourceCulture);
            }
        }

        internal static string CommUnpairingError
        {
            get
            {
                return ResourceManager.GetString("CommUnpairingError", resourceCulture);
            }
        }

        internal static string CommUnpairingSuccess
        {
            get
            {
                return ResourceManager.GetString("CommUnpairingSuccess", resourceCulture);
            }
        }

        internal static string CommUpdMeasSeriesListError
        {
            get
            {
                return ResourceManager.GetString("CommUpdMeasSeriesListError", resourceCulture);
            }
        }

        internal static string CommUpdMeasSeriesListSuccess
        {
            get
            {
                return ResourceManager.GetString("CommUpdMeasSeriesListSuccess", resourceCulture);
            }
        }

        internal static string CommVibrationThresholdError
        {
            get
            {
                return ResourceManager.GetString("CommVibrationThresholdError", resourceCulture);
            }
        }

        internal static string CommVibrationThresholdSuccess
        {
            get
            {
                return ResourceManager.GetString("CommVibrationThresholdSuccess", resourceCulture);
            }
        }

        internal static string ConfigButtonAbort
        {
            get
            {
                return ResourceManager.GetString("ConfigButtonAbort", resourceCulture);
            }
        }

        internal static string ConfigButtonApply
        {
            get
            {
                return ResourceManager.GetString("ConfigButtonApply", resourceCulture);
            }
        }

        internal static string ConfigButtonExport
        {
            get
            {
                return ResourceManager.GetString("ConfigButtonExport", resourceCulture);
            }
        }

        internal static string ConfigButtonExportTooltip
        {
            get
            {
                return ResourceManager.GetString("ConfigButtonExportTooltip", resourceCulture);
            }
        }

        internal static string ConfigButtonImport
        {
            get
            {
                return ResourceManager.GetString("ConfigButtonImport", resourceCulture);
            }
        }

        internal static string ConfigButtonImportTooltip
        {
            get
            {
                return ResourceManager.GetString("ConfigButtonImportTooltip", resourceCulture);
            }
        }

        internal static string ConfigButtonOK
        {
            get
            {
                return ResourceManager.GetString("ConfigButtonOK", resourceCulture);
            }
        }

        internal static string ConfigFileFilter
        {
            get
            {
                return ResourceManager.GetString("ConfigFileFilter", resourceCulture);
            }
        }

        internal static string ConfigFormName
        {
            get
            {
                return ResourceManager.GetString("ConfigFormName", resourceCulture);
            }
        }

        internal static string ConfigFormNameExt
        {
            get
            {
                return ResourceManager.GetString("ConfigFormNameExt", resourceCulture);
            }
        }

        internal static string ConfigSettingsError
        {
            get
            {
                return ResourceManager.GetString("ConfigSettingsError", resourceCulture);
            }
        }

        internal static string ConfigSettingsErrorCaption
        {
            get
            {
                return ResourceManager.GetString("ConfigSettingsErrorCaption", resourceCulture);
            }
        }

        internal static string DateFormatCalendar
        {
            get
            {
                return ResourceManager.GetString("DateFormatCalendar", resourceCulture);
            }
        }

        internal static string DateTimeFormat
        {
            get
            {
                return ResourceManager.GetString("DateTimeFormat", resourceCulture);
            }
        }

        internal static string DefaultLoggerName
        {
            get
            {
                return ResourceManager.GetString("DefaultLoggerName", resourceCulture);
            }
        }

        internal static string DevComHandlerInitializationError
        {
            get
            {
                return ResourceManager.GetString("DevComHandlerInitializationError", resourceCulture);
            }
        }

        internal static string DeviceListHandlerFileIdentifier
        {
            get
            {
                return ResourceManager.GetString("DeviceListHandlerFileIdentifier", resourceCulture);
            }
        }

        internal static string DirLoggerData
        {
            get
            {
                return ResourceManager.GetString("DirLoggerData", resourceCulture);
            }
        }

        internal static string DiscoveryBluetoothError
        {
            get
            {
                return ResourceManager.GetString("DiscoveryBluetoothError", resourceCulture);
            }
        }

        internal static string DiscoveryBluetoothNotAvailable
        {
            get
            {
                return ResourceManager.GetString("DiscoveryBluetoothNotAvailable", resourceCulture);
            }
        }

        internal static string DiscoveryComError
        {
            get
            {
                return ResourceManager.GetString("DiscoveryComError", resourceCulture);
            }
        }

        internal static string DiscoveryFinished
        {
            get
            {
                return ResourceManager.GetString("DiscoveryFinished", resourceCulture);
            }
        }

        internal static string DiscoveryiWrapError
        {
            get
            {
                return ResourceManager.GetString("DiscoveryiWrapError", resourceCulture);
            }
        }

        internal static string DiscoveryReadingKnownDevices
        {
            get
            {
                return ResourceManager.GetString("DiscoveryReadingKnownDevices", resourceCulture);
            }
        }

        internal static string DiscoveryStarted
        {
            get
            {
                return ResourceManager.GetString("DiscoveryStarted", resourceCulture);
            }
        }

        internal static string DiscoveryThesyconError
        {
            get
            {
                return ResourceManager.GetString("DiscoveryThesyconError", resourceCulture);
            }
        }

        internal static string FileNameDateFormat
        {
            get
            {
                return ResourceManager.GetString("FileNameDateFormat", resourceCulture);
            }
        }

        internal static string GeneralConfigCategory
        {
            get
            {
                return ResourceManager.GetString("GeneralConfigCategory", resourceCulture);
            }
        }

        internal static string GeneralConfigHeader
        {
            get
            {
                return ResourceManager.GetString("GeneralConfigHeader", resourceCulture);
            }
        }

        internal static string GeneralConfigLabel
        {
            get
            {
                return ResourceManager.GetString("GeneralConfigLabel", resourceCulture);
            }
        }

        internal static string GeneralConfigLanguages
        {
            get
            {
                return ResourceManager.GetString("GeneralConfigLanguages", resourceCulture);
            }
        }

        internal static string GeneralConfigLanguagesTooltip
        {
            get
            {
                return ResourceManager.GetString("GeneralConfigLanguagesTooltip", resourceCulture);
            }
        }

        internal static string GeneralConfigTooltip
        {
            get
            {
                return ResourceManager.GetString("GeneralConfigTooltip", resourceCulture);
            }
        }

        internal static string GraphicBtnScale
        {
            get
            {
                return ResourceManager.GetString("GraphicBtnScale", resourceCulture);
            }
        }

        internal static string GraphicBtnShow
        {
            get
            {
                return ResourceManager.GetString("GraphicBtnShow", resourceCulture);
            }
        }

        internal static string GraphicBtnZoomIn
        {
            get
            {
                return ResourceManager.GetString("GraphicBtnZoomIn", resourceCulture);
            }
        }

        internal static string GraphicBtnZoomOut
        {
            get
            {
                return ResourceManager.GetString("GraphicBtnZoomOut", resourceCulture);
            }
        }

        internal static string GraphicContextAbsoluteTime
        {
            get
            {
                return ResourceManager.GetString("GraphicContextAbsoluteTime", resourceCulture);
            }
        }

        internal static string GraphicDefaultTitle
        {
            get
            {
                return ResourceManager.GetString("GraphicDefaultTitle", resourceCulture);
            }
        }

        internal static string GraphicLabelFrom
        {
            get
            {
                return ResourceManager.GetString("GraphicLabelFrom", resourceCulture);
            }
        }

        internal static string GraphicLabelTo
        {
            get
            {
                return ResourceManager.GetString("GraphicLabelTo", resourceCulture);
            }
        }

        internal static string GraphicPointDateFormat
        {
            get
            {
                return ResourceManager.GetString("GraphicPointDateFormat", resourceCulture);
            }
        }

        internal static string GraphicPointValueFormat
        {
            get
            {
                return ResourceManager.GetString("GraphicPointValueFormat", resourceCulture);
            }
        }

        internal static string GraphicTitle
        {
            get
            {
                return ResourceManager.GetString("GraphicTitle", resourceCulture);
            }
        }

        internal static string GraphicXAxisDefaultTitle
        {
            get
            {
                return ResourceManager.GetString("GraphicXAxisDefaultTitle", resourceCulture);
            }
        }

        internal static string GraphicXAxisFormat
        {
            get
            {
                return ResourceManager.GetString("GraphicXAxisFormat", resourceCulture);
            }
        }

        internal static string GraphicXAxisTitleFormat
        {
            get
            {
                return ResourceManager.GetString("GraphicXAxisTitleFormat", resourceCulture);
            }
        }

        internal static string iWrapConfigCategory
        {
            get
            {
                return ResourceManager.GetString("iWrapConfigCategory", resourceCulture);
            }
        }

        internal static string iWrapConfigComPort
        {
            get
            {
                return ResourceManager.GetString("iWrapConfigComPort", resourceCulture);
            }
        }

        internal static string iWrapConfigComPortTooltip
        {
            get
            {
                return ResourceManager.GetString("iWrapConfigComPortTooltip", resourceCulture);
            }
        }

        internal static string iWrapConfigHeader
        {
            get
            {
                return ResourceManager.GetString("iWrapConfigHeader", resourceCulture);
            }
        }

        internal static string iWrapConfigLabel
        {
            get
            {
                return ResourceManager.GetString("iWrapConfigLabel", resourceCulture);
            }
        }

        internal static string iWrapConfigRssiRequestInterval
        {
            get
            {
                return ResourceManager.GetString("iWrapConfigRssiRequestInterval", resourceCulture);
            }
        }

        internal static string iWrapConfigRssiRequestIntervalTooltip
        {
            get
            {
                return ResourceManager.GetString("iWrapConfigRssiRequestIntervalTooltip", resourceCulture);
            }
        }

        internal static string iWrapConfigSearchPortsToolTip
        {
            get
            {
                return ResourceManager.GetString("iWrapConfigSearchPortsToolTip", resourceCulture);
            }
        }

        internal static string iWrapConfigTooltip
        {
            get
            {
                return ResourceManager.GetString("iWrapConfigTooltip", resourceCulture);
            }
        }

        internal static string KnownDevicesXmlName
        {
            get
            {
                return ResourceManager.GetString("KnownDevicesXmlName", resourceCulture);
            }
        }

        internal static string LoadClassesConfigBtnAdd
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigBtnAdd", resourceCulture);
            }
        }

        internal static string LoadClassesConfigBtnColorTooltip
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigBtnColorTooltip", resourceCulture);
            }
        }

        internal static string LoadClassesConfigBtnRemove
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigBtnRemove", resourceCulture);
            }
        }

        internal static string LoadClassesConfigCategory
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigCategory", resourceCulture);
            }
        }

        internal static string LoadClassesConfigChckBxStatAccuracyTooltip
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigChckBxStatAccuracyTooltip", resourceCulture);
            }
        }

        internal static string LoadClassesConfigHeader
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigHeader", resourceCulture);
            }
        }

        internal static string LoadClassesConfigLabel
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigLabel", resourceCulture);
            }
        }

        internal static string LoadClassesConfigLblColor
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigLblColor", resourceCulture);
            }
        }

        internal static string LoadClassesConfigLblMax
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigLblMax", resourceCulture);
            }
        }

        internal static string LoadClassesConfigLblMin
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigLblMin", resourceCulture);
            }
        }

        internal static string LoadClassesConfigLblName
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigLblName", resourceCulture);
            }
        }

        internal static string LoadClassesConfigLblStatAccuracy
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigLblStatAccuracy", resourceCulture);
            }
        }

        internal static string LoadClassesConfigMaxError
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigMaxError", resourceCulture);
            }
        }

        internal static string LoadClassesConfigMinError
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigMinError", resourceCulture);
            }
        }

        internal static string LoadClassesConfigNameError
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigNameError", resourceCulture);
            }
        }

        internal static string LoadClassesConfigNewItemName
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigNewItemName", resourceCulture);
            }
        }

        internal static string LoadClassesConfigTooltip
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigTooltip", resourceCulture);
            }
        }

        internal static string LoadClassesConfigTxtBxMaxTooltip
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigTxtBxMaxTooltip", resourceCulture);
            }
        }

        internal static string LoadClassesConfigTxtBxMinTooltip
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigTxtBxMinTooltip", resourceCulture);
            }
        }

        internal static string LoadClassesConfigTxtBxNameTooltip
        {
            get
            {
                return ResourceManager.GetString("LoadClassesConfigTxtBxNameTooltip", resourceCulture);
            }
        }

        internal static string LoggerDataConfigBrowseBtnTooltip
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigBrowseBtnTooltip", resourceCulture);
            }
        }

        internal static string LoggerDataConfigCategory
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigCategory", resourceCulture);
            }
        }

        internal static string LoggerDataConfigColumnForStatisticalInfoTooltip
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigColumnForStatisticalInfoTooltip", resourceCulture);
            }
        }

        internal static string LoggerDataConfigDeletePasswordError
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigDeletePasswordError", resourceCulture);
            }
        }

        internal static string LoggerDataConfigDeletePasswordTooltip
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigDeletePasswordTooltip", resourceCulture);
            }
        }

        internal static string LoggerDataConfigForceStorageDeleteTooltip
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigForceStorageDeleteTooltip", resourceCulture);
            }
        }

        internal static string LoggerDataConfigHeader
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigHeader", resourceCulture);
            }
        }

        internal static string LoggerDataConfigLabel
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigLabel", resourceCulture);
            }
        }

        internal static string LoggerDataConfigLabelColumnForStatisticalInfo
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigLabelColumnForStatisticalInfo", resourceCulture);
            }
        }

        internal static string LoggerDataConfigLabelDeletePassword
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigLabelDeletePassword", resourceCulture);
            }
        }

        internal static string LoggerDataConfigLabelForceStorageDelete
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigLabelForceStorageDelete", resourceCulture);
            }
        }

        internal static string LoggerDataConfigLabelMaxCntOfMeasSeries
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigLabelMaxCntOfMeasSeries", resourceCulture);
            }
        }

        internal static string LoggerDataConfigLabelSaveReadOut
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigLabelSaveReadOut", resourceCulture);
            }
        }

        internal static string LoggerDataConfigLabelStandardSavePath
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigLabelStandardSavePath", resourceCulture);
            }
        }

        internal static string LoggerDataConfigLabelStorageLoadThatCausesDeletion
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigLabelStorageLoadThatCausesDeletion", resourceCulture);
            }
        }

        internal static string LoggerDataConfigMaxCntOfMeasSeriesTooltip
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigMaxCntOfMeasSeriesTooltip", resourceCulture);
            }
        }

        internal static string LoggerDataConfigSaveReadOutTooltip
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigSaveReadOutTooltip", resourceCulture);
            }
        }

        internal static string LoggerDataConfigStandardSavePathTooltip
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigStandardSavePathTooltip", resourceCulture);
            }
        }

        internal static string LoggerDataConfigStdSavePathError
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigStdSavePathError", resourceCulture);
            }
        }

        internal static string LoggerDataConfigStorageLoadThatCausesDeletionTooltip
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigStorageLoadThatCausesDeletionTooltip", resourceCulture);
            }
        }

        internal static string LoggerDataConfigTooltip
        {
            get
            {
                return ResourceManager.GetString("LoggerDataConfigTooltip", resourceCulture);
            }
        }

        internal static string LoggerListBtnSelect
        {
            get
            {
                return ResourceManager.GetString("LoggerListBtnSelect", resourceCulture);
            }
        }

        internal static string LoggerListBtnUpdate
        {
            get
            {
                return ResourceManager.GetString("LoggerListBtnUpdate", resourceCulture);
            }
        }

        internal static string LoggerListCaption
        {
            get
            {
                return ResourceManager.GetString("LoggerListCaption", resourceCulture);
            }
        }

        internal static string LoggerListColName
        {
            get
            {
                return ResourceManager.GetString("LoggerListColName", resourceCulture);
            }
        }

        internal static string LoggerListConnectable
        {
            get
            {
                return ResourceManager.GetString("LoggerListConnectable", resourceCulture);
            }
        }

        internal static string LoggerListConnectableUnknown
        {
            get
            {
                return ResourceManager.GetString("LoggerListConnectableUnknown", resourceCulture);
            }
        }

        internal static string LoggerListNotConnectable
        {
            get
            {
                return ResourceManager.GetString("LoggerListNotConnectable", resourceCulture);
            }
        }

        internal static string LoggerListSelectError
        {
            get
            {
                return ResourceManager.GetString("LoggerListSelectError", resourceCulture);
            }
        }

        internal static string LoggerListSelectInfo
        {
            get
            {
                return ResourceManager.GetString("LoggerListSelectInfo", resourceCulture);
            }
        }

        internal static string LoggerListUpdateInfo
        {
            get
            {
                return ResourceManager.GetString("LoggerListUpdateInfo", resourceCulture);
            }
        }

        internal static string LoggerSelectionSequenceError
        {
            get
            {
                return ResourceManager.GetString("LoggerSelectionSequenceError", resourceCulture);
            }
        }

        internal static string MainFormCaption
        {
            get
            {
                return ResourceManager.GetString("MainFormCaption", resourceCulture);
            }
        }

        internal static string MainFormInfoBox
        {
            get
            {
                return ResourceManager.GetString("MainFormInfoBox", resourceCulture);
            }
        }

        internal static string MeasRowsBtnSelect
        {
            get
            {
                return ResourceManager.GetString("MeasRowsBtnSelect", resourceCulture);
            }
        }

        internal static string MeasRowsBtnUpdate
        {
            get
            {
                return ResourceManager.GetString("MeasRowsBtnUpdate", resourceCulture);
            }
        }

        internal static string MeasRowsCaption
        {
            get
            {
                return ResourceManager.GetString("MeasRowsCaption", resourceCulture);
            }
        }

        internal static string MeasRowsListColDateTime
        {
            get
            {
                return ResourceManager.GetString("MeasRowsListColDateTime", resourceCulture);
            }
        }

        internal static string MeasRowsListColIndex
        {
            get
            {
                return ResourceManager.GetString("MeasRowsListColIndex", resourceCulture);
            }
        }

        internal static string MeasRowsListColName
        {
            get
            {
                return ResourceManager.GetString("MeasRowsListColName", resourceCulture);
            }
        }

        internal static string MeasRowsRowName
        {
            get
            {
                return ResourceManager.GetString("MeasRowsRowName", resourceCulture);
            }
        }

        internal static string MeasurementConfigCategory
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigCategory", resourceCulture);
            }
        }

        internal static string MeasurementConfigDateTimeOffsetTooltip
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigDateTimeOffsetTooltip", resourceCulture);
            }
        }

        internal static string MeasurementConfigDateTimeSyncTooltip
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigDateTimeSyncTooltip", resourceCulture);
            }
        }

        internal static string MeasurementConfigDefaultMeasDurationTooltip
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigDefaultMeasDurationTooltip", resourceCulture);
            }
        }

        internal static string MeasurementConfigDefaultThresholdTooltip
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigDefaultThresholdTooltip", resourceCulture);
            }
        }

        internal static string MeasurementConfigEnableIterationEventsTooltip
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigEnableIterationEventsTooltip", resourceCulture);
            }
        }

        internal static string MeasurementConfigEnableTimemarkerEventsTooltip
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigEnableTimemarkerEventsTooltip", resourceCulture);
            }
        }

        internal static string MeasurementConfigHeader
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigHeader", resourceCulture);
            }
        }

        internal static string MeasurementConfigLabel
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigLabel", resourceCulture);
            }
        }

        internal static string MeasurementConfigLabelDateTimeOffset
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigLabelDateTimeOffset", resourceCulture);
            }
        }

        internal static string MeasurementConfigLabelDateTimeSync
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigLabelDateTimeSync", resourceCulture);
            }
        }

        internal static string MeasurementConfigLabelDefaultMeasDuration
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigLabelDefaultMeasDuration", resourceCulture);
            }
        }

        internal static string MeasurementConfigLabelDefaultThreshold
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigLabelDefaultThreshold", resourceCulture);
            }
        }

        internal static string MeasurementConfigLabelEnableIterationEvents
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigLabelEnableIterationEvents", resourceCulture);
            }
        }

        internal static string MeasurementConfigLabelEnableTimemarkerEvents
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigLabelEnableTimemarkerEvents", resourceCulture);
            }
        }

        internal static string MeasurementConfigTooltip
        {
            get
            {
                return ResourceManager.GetString("MeasurementConfigTooltip", resourceCulture);
            }
        }

        internal static string MeasurementEventsFileFormat
        {
            get
            {
                return ResourceManager.GetString("MeasurementEventsFileFormat", resourceCulture);
            }
        }

        internal static string MeasurementIterationEventError
        {
            get
            {
                return ResourceManager.GetString("MeasurementIterationEventError", resourceCulture);
            }
        }

        internal static string MeasurementIterationEventSuccess
        {
            get
            {
                return ResourceManager.GetString("MeasurementIterationEventSuccess", resourceCulture);
            }
        }

        internal static string MeasurementsFileFormat
        {
            get
            {
                return ResourceManager.GetString("MeasurementsFileFormat", resourceCulture);
            }
        }

        internal static string MeasurementTimemarkerEventError
        {
            get
            {
                return ResourceManager.GetString("MeasurementTimemarkerEventError", resourceCulture);
            }
        }

        internal static string MeasurementTimemarkerEventSuccess
        {
            get
            {
                return ResourceManager.GetString("MeasurementTimemarkerEventSuccess", resourceCulture);
            }
        }

        internal static string NaviBtnIteration
        {
            get
            {
                return ResourceManager.GetString("NaviBtnIteration", resourceCulture);
            }
        }

        internal static string NaviBtnIterationTooltip
        {
            get
            {
                return ResourceManager.GetString("NaviBtnIterationTooltip", resourceCulture);
            }
        }

        internal static string NaviBtnOpen
        {
            get
            {
                return ResourceManager.GetString("NaviBtnOpen", resourceCulture);
            }
        }

        internal static string NaviBtnOpenTooltip
        {
            get
            {
                return ResourceManager.GetString("NaviBtnOpenTooltip", resourceCulture);
            }
        }

        internal static string NaviBtnRead1
        {
            get
            {
                return ResourceManager.GetString("NaviBtnRead1", resourceCulture);
            }
        }

        internal static string NaviBtnRead1Tooltip
        {
            get
            {
                return ResourceManager.GetString("NaviBtnRead1Tooltip", resourceCulture);
            }
        }

        internal static string NaviBtnRead2
        {
            get
            {
                return ResourceManager.GetString("NaviBtnRead2", resourceCulture);
            }
        }

        internal static string NaviBtnRead2Tooltip
        {
            get
            {
                return ResourceManager.GetString("NaviBtnRead2Tooltip", resourceCulture);
            }
        }

        internal static string NaviBtnSelect
        {
            get
            {
                return ResourceManager.GetString("NaviBtnSelect", resourceCulture);
            }
        }

        internal static string NaviBtnSelectTooltip
        {
            get
            {
                return ResourceManager.GetString("NaviBtnSelectTooltip", resourceCulture);
            }
        }

        internal static string NaviBtnSettings
        {
            get
            {
                return ResourceManager.GetString("NaviBtnSettings", resourceCulture);
            }
        }

        internal static string NaviBtnSettingsTooltip
        {
            get
            {
                return ResourceManager.GetString("NaviBtnSettingsTooltip", resourceCulture);
            }
        }

        internal static string NaviBtnStart1
        {
            get
            {
                return ResourceManager.GetString("NaviBtnStart1", resourceCulture);
            }
        }

        internal static string NaviBtnStart1Tooltip
        {
            get
            {
                return ResourceManager.GetString("NaviBtnStart1Tooltip", resourceCulture);
            }
        }

        internal static string NaviBtnStart2
        {
            get
            {
                return ResourceManager.GetString("NaviBtnStart2", resourceCulture);
            }
        }

        internal static string NaviBtnStart2Tooltip
        {
            get
            {
                return ResourceManager.GetString("NaviBtnStart2Tooltip", resourceCulture);
            }
        }

        internal static string NaviBtnTimemarker
        {
            get
            {
                return ResourceManager.GetString("NaviBtnTimemarker", resourceCulture);
            }
        }

        internal static string NaviBtnTimemarkerTooltip
        {
            get
            {
                return ResourceManager.GetString("NaviBtnTimemarkerTooltip", resourceCulture);
            }
        }

        internal static string NaviBtnView
        {
            get
            {
                return ResourceManager.GetString("NaviBtnView", resourceCulture);
            }
        }

        internal static string NaviBtnViewTooltip
        {
            get
            {
                return ResourceManager.GetString("NaviBtnViewTooltip", resourceCulture);
            }
        }

        internal static string NoDeviceSelectedError
        {
            get
            {
                return ResourceManager.GetString("NoDeviceSelectedError", resourceCulture);
            }
        }

        internal static string OnlineBarIdentifier
        {
            get
            {
                return ResourceManager.GetString("OnlineBarIdentifier", resourceCulture);
            }
        }

        internal static string OnlineBtnStart
        {
            get
            {
                return ResourceManager.GetString("OnlineBtnStart", resourceCulture);
            }
        }

        internal static string OnlineBtnStop
        {
            get
            {
                return ResourceManager.GetString("OnlineBtnStop", resourceCulture);
            }
        }

        internal static string OnlinePeriodicOnlineAbort
        {
            get
            {
                return ResourceManager.GetString("OnlinePeriodicOnlineAbort", resourceCulture);
            }
        }

        internal static string OnlinePeriodicOnlineError
        {
            get
            {
                return ResourceManager.GetString("OnlinePeriodicOnlineError", resourceCulture);
            }
        }

        internal static string OnlineUnit
        {
            get
            {
                return ResourceManager.GetString("OnlineUnit", resourceCulture);
            }
        }

        internal static string OpenFileDialogFilter
        {
            get
            {
                return ResourceManager.GetString("OpenFileDialogFilter", resourceCulture);
            }
        }

        internal static string OpenFileLoadError
        {
            get
            {
                return ResourceManager.GetString("OpenFileLoadError", resourceCulture);
            }
        }

        internal static string OpenFileLoadExtError
        {
            get
            {
                return ResourceManager.GetString("OpenFileLoadExtError", resourceCulture);
            }
        }

        internal static string PairingFormBtnCancel
        {
            get
            {
                return ResourceManager.GetString("PairingFormBtnCancel", resourceCulture);
            }
        }

        internal static string PairingFormBtnOk
        {
            get
            {
                return ResourceManager.GetString("PairingFormBtnOk", resourceCulture);
            }
        }

        internal static string PairingFormLabelInfo
        {
            get
            {
                return ResourceManager.GetString("PairingFormLabelInfo", resourceCulture);
            }
        }

        internal static string ProgramName
        {
            get
            {
                return ResourceManager.GetString("ProgramName", resourceCulture);
            }
        }

        internal static string ProgressCancel
        {
            get
            {
                return ResourceManager.GetString("ProgressCancel", resourceCulture);
            }
        }

        internal static string ProgressComTitle
        {
            get
            {
                return ResourceManager.GetString("ProgressComTitle", resourceCulture);
            }
        }

        internal static string ReadMeasRowsSelectInfo
        {
            get
            {
                return ResourceManager.GetString("ReadMeasRowsSelectInfo", resourceCulture);
            }
        }

        internal static string ReadMeasRowsUpdateInfo
        {
            get
            {
                return ResourceManager.GetString("ReadMeasRowsUpdateInfo", resourceCulture);
            }
        }

        internal static string ReadOutFileNameDateFormat
        {
            get
            {
                return ResourceManager.GetString("ReadOutFileNameDateFormat", resourceCulture);
            }
        }

        internal static string RssiBarIdentifier
        {
            get
            {
                return ResourceManager.GetString("RssiBarIdentifier", resourceCulture);
            }
        }

        internal static string RssiBtnStart
        {
            get
            {
                return ResourceManager.GetString("RssiBtnStart", resourceCulture);
            }
        }

        internal static string RssiBtnStop
        {
            get
            {
                return ResourceManager.GetString("RssiBtnStop", resourceCulture);
            }
        }

        internal static string RssiPeriodicRssiAbort
        {
            get
            {
                return ResourceManager.GetString("RssiPeriodicRssiAbort", resourceCulture);
            }
        }

        internal static string RssiPeriodicRssiError
        {
            get
            {
                return ResourceManager.GetString("RssiPeriodicRssiError", resourceCulture);
            }
        }

        internal static string RssiUnit
        {
            get
            {
                return ResourceManager.GetString("RssiUnit", resourceCulture);
            }
        }

        internal static string SaveCSVFileDialogFilter
        {
            get
            {
                return ResourceManager.GetString("SaveCSVFileDialogFilter", resourceCulture);
            }
        }

        internal static string SqlDateFormat
        {
            get
            {
                return ResourceManager.GetString("SqlDateFormat", resourceCulture);
            }
        }

        internal static string StartMeasBtnStart
        {
            get
            {
                return ResourceManager.GetString("StartMeasBtnStart", resourceCulture);
            }
        }

        internal static string StartMeasCaption
        {
            get
            {
                return ResourceManager.GetString("StartMeasCaption", resourceCulture);
            }
        }

        internal static string StartMeasCommentTooltip
        {
            get
            {
                return ResourceManager.GetString("StartMeasCommentTooltip", resourceCulture);
            }
        }

        internal static string StartMeasConversionError
        {
            get
            {
                return ResourceManager.GetString("StartMeasConversionError", resourceCulture);
            }
        }

        internal static string StartMeasDelete
        {
            get
            {
                return ResourceManager.GetString("StartMeasDelete", resourceCulture);
            }
        }

        internal static string StartMeasDeleteBoxCaption
        {
            get
            {
                return ResourceManager.GetString("StartMeasDeleteBoxCaption", resourceCulture);
            }
        }

        internal static string StartMeasDeleteBoxQuestion
        {
            get
            {
                return ResourceManager.GetString("StartMeasDeleteBoxQuestion", resourceCulture);
            }
        }

        internal static string StartMeasDurationError
        {
            get
            {
                return ResourceManager.GetString("StartMeasDurationError", resourceCulture);
            }
        }

        internal static string StartMeasDurationTooltip
        {
            get
            {
                return ResourceManager.GetString("StartMeasDurationTooltip", resourceCulture);
            }
        }

        internal static string StartMeasFreetextCmd
        {
            get
            {
                return ResourceManager.GetString("StartMeasFreetextCmd", resourceCulture);
            }
        }

        internal static string StartMeasLabelComment
        {
            get
            {
                return ResourceManager.GetString("StartMeasLabelComment", resourceCulture);
            }
        }

        internal static string StartMeasLabelDelete
        {
            get
            {
                return ResourceManager.GetString("StartMeasLabelDelete", resourceCulture);
            }
        }

        internal static string StartMeasLabelFreetextCmd
        {
            get
            {
                return ResourceManager.GetString("StartMeasLabelFreetextCmd", resourceCulture);
            }
        }

        internal static string StartMeasLabelInfoForcedDelete
        {
            get
            {
                return ResourceManager.GetString("StartMeasLabelInfoForcedDelete", resourceCulture);
            }
        }

        internal static string StartMeasLabelMeasDuration
        {
            get
            {
                return ResourceManager.GetString("StartMeasLabelMeasDuration", resourceCulture);
            }
        }

        internal static string StartMeasLabelThreshold
        {
            get
            {
                return ResourceManager.GetString("StartMeasLabelThreshold", resourceCulture);
            }
        }

        internal static string StartMeasThresholdError
        {
            get
            {
                return ResourceManager.GetString("StartMeasThresholdError", resourceCulture);
            }
        }

        internal static string StartMeasThresholdTooltip
        {
            get
            {
                return ResourceManager.GetString("StartMeasThresholdTooltip", resourceCulture);
            }
        }

        internal static string StartMeasurementDefaultName
        {
            get
            {
                return ResourceManager.GetString("StartMeasurementDefaultName", resourceCulture);
            }
        }

        internal static string StartMeasurementStartInfo
        {
            get
            {
                return ResourceManager.GetString("StartMeasurementStartInfo", resourceCulture);
            }
        }

        internal static string StateCtrlBatteryTooltip
        {
            get
            {
                return ResourceManager.GetString("StateCtrlBatteryTooltip", resourceCulture);
            }
        }

        internal static string StateCtrlDeviceTooltip
        {
            get
            {
                return ResourceManager.GetString("StateCtrlDeviceTooltip", resourceCulture);
            }
        }

        internal static string StateCtrlInfoTooltip
        {
            get
            {
                return ResourceManager.GetString("StateCtrlInfoTooltip", resourceCulture);
            }
        }

        internal static string StateCtrlLabel
        {
            get
            {
                return ResourceManager.GetString("StateCtrlLabel", resourceCulture);
            }
        }

        internal static string StateCtrlLabelBattery
        {
            get
            {
                return ResourceManager.GetString("StateCtrlLabelBattery", resourceCulture);
            }
        }

        internal static string StateCtrlLabelStorage
        {
            get
            {
                return ResourceManager.GetString("StateCtrlLabelStorage", resourceCulture);
            }
        }

        internal static string StateCtrlStorageTooltip
        {
            get
            {
                return ResourceManager.GetString("StateCtrlStorageTooltip", resourceCulture);
            }
        }

        internal static string StatisticsBarLabelFormat
        {
            get
            {
                return ResourceManager.GetString("StatisticsBarLabelFormat", resourceCulture);
            }
        }

        internal static string StatisticsBtnScale
        {
            get
            {
                return ResourceManager.GetString("StatisticsBtnScale", resourceCulture);
            }
        }

        internal static string StatisticsBtnZoomIn
        {
            get
            {
                return ResourceManager.GetString("StatisticsBtnZoomIn", resourceCulture);
            }
        }

        internal static string StatisticsBtnZoomOut
        {
            get
            {
                return ResourceManager.GetString("StatisticsBtnZoomOut", resourceCulture);
            }
        }

        internal static string StatisticsDefaultTitle
        {
            get
            {
                return ResourceManager.GetString("StatisticsDefaultTitle", resourceCulture);
            }
        }

        internal static string StatisticsPointValueFormat
        {
            get
            {
                return ResourceManager.GetString("StatisticsPointValueFormat", resourceCulture);
            }
        }

        internal static string StatisticsTitle
        {
            get
            {
                return ResourceManager.GetString("StatisticsTitle", resourceCulture);
            }
        }

        internal static string StatisticsXAxisTitle
        {
            get
            {
                return ResourceManager.GetString("StatisticsXAxisTitle", resourceCulture);
            }
        }

        internal static string StatisticsYAxisTitle
        {
            get
            {
                return ResourceManager.GetString("StatisticsYAxisTitle", resourceCulture);
            }
        }

        internal static string TableContextSaveSelection
        {
            get
            {
                return ResourceManager.GetString("TableContextSaveSelection", resourceCulture);
            }
        }

        internal static string TableSaveFileError
        {
            get
            {
                return ResourceManager.GetString("TableSaveFileError", resourceCulture);
            }
        }

        internal static string TableTitle
        {
            get
            {
                return ResourceManager.GetString("TableTitle", resourceCulture);
            }
        }

        internal static string UnknownLoggerName
        {
            get
            {
                return ResourceManager.GetString("UnknownLoggerName", resourceCulture);
            }
        }

        internal static string ViewStatisticalInfoFormat
        {
            get
            {
                return ResourceManager.GetString("ViewStatisticalInfoFormat", resourceCulture);
            }
        }
    }
}
