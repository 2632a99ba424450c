// Stand-in for the maker's library (Dorbevel): a page of the settings dialog.
using System;
using System.Reflection;
using Dorbevel.Logger.Objects;

namespace Dorbevel.Controls
{
    /// <summary>
    /// A page of ConfigForm (a Control, shown by the form).
    /// </summary>
    public interface IConfigPage
    {
        /// <summary>
        /// Raised after the page stored its values.
        /// </summary>
        event EventHandler ChangesApplied;

        /// <summary>
        /// The resources the page reads its texts from.
        /// </summary>
        Pair<string, Assembly> ResourceKey { set; }

        /// <summary>
        /// The title shown in ConfigForm's page list.
        /// </summary>
        string Category { get; }

        /// <summary>
        /// (Re)loads the texts in the current UI culture.
        /// </summary>
        void Localize();

        /// <summary>
        /// Checks the values: on a wrong value shows its error and returns false without storing anything;
        /// else stores them, raises ChangesApplied and returns true.
        /// </summary>
        bool ApplyChanges();
    }
}
