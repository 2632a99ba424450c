using System;
using System.Windows.Forms;

using Dorbevel.Logger.Objects;


namespace eTuber.Configuration.Controls
{
    /// <summary>
    /// The comm types searched for loggers: Bluetooth, Thesycon, iWrap and Com, each enabled or not.
    /// </summary>
    public class CommTypesConfigPage : ConfigPageBase
    {
        /// <summary>
        /// Comm type names in list order, with the keys of their texts.
        /// </summary>
        private static readonly string[] _commTypeNames = { "Bluetooth", "Thesycon", "iWrap", "Com" };
        private static readonly string[] _commTypeKeys = { "CommTypesConfigCategoryBT", "CommTypesConfigCategoryThesycon", "CommTypesConfigCategoryBT2", "CommTypesConfigCategoryCom" };

        private Label _lblList = new Label();
        private CheckedListBox _chkLstBxTypes = new CheckedListBox();

        public CommTypesConfigPage() : base("CommTypes")
        {
            _chkLstBxTypes.CheckOnClick = true;
            _chkLstBxTypes.Name = "_chkLstBxTypes";
            _chkLstBxTypes.Height = 80;
            AddRow(_lblList, null);
            AddRow(null, _chkLstBxTypes);

            CommTypesConfiguration config = ConfigManager.GetSection<CommTypesConfiguration>("CommTypes");
            foreach (string name in _commTypeNames)
            {
                _chkLstBxTypes.Items.Add(name, config.CommTypes[name].Enabled);
            }
        }

        protected override void LocalizeControls()
        {
            _lblList.Text = GetString("CommTypesConfigLabelList");
            _toolTip.SetToolTip(_chkLstBxTypes, GetString("CommTypesConfigTypeListTooltip"));
            // The items keep their checks while their texts change.
            for (int loop = 0; loop < _commTypeNames.Length; loop++)
            {
                bool isChecked = _chkLstBxTypes.GetItemChecked(loop);
                _chkLstBxTypes.Items[loop] = GetString(_commTypeKeys[loop]);
                _chkLstBxTypes.SetItemChecked(loop, isChecked);
            }
        }

        protected override void Store()
        {
            CommTypesConfiguration config = ConfigManager.GetSection<CommTypesConfiguration>("CommTypes");
            for (int loop = 0; loop < _commTypeNames.Length; loop++)
            {
                string name = _commTypeNames[loop];
                // A comm type missing in the settings gets its entry here.
                if (!config.CommTypes.Exists(name))
                {
                    CommTypeElement element = new CommTypeElement();
                    element.Name = name;
                    config.CommTypes.Add(element);
                }
                config.CommTypes[name].Enabled = _chkLstBxTypes.GetItemChecked(loop);
            }
        }
    }
}
