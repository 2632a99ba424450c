using System.Reflection;
using System.Drawing;
using Dorbevel.Logger.Objects;


namespace eTuber
{
    /// <summary>
    /// Interface for update application's info.
    /// </summary>
    public interface IAppInfo
    {
        /// <summary>
        /// Sets state.
        /// </summary>
        /// <param name="stateInfo">State information.</param>
        /// <param name="stateInfoClr">State information color.</param>
        /// <param name="batteryState">Battery state value.</param>
        /// <param name="storageState">Storage state value.</param>
        /// <param name="loggerState">Logger state value.</param>
        void SetState(string stateInfo, Color stateInfoClr, float batteryState, float storageState, ushort loggerState);

        /// <summary>
        /// Sets state.
        /// </summary>
        /// <param name="stateInfo">State information.</param>
        /// <param name="stateInfoClr">State information color.</param>
        /// <param name="loggerState">Logger state value.</param>
        void SetState(string stateInfo, Color stateInfoClr, ushort loggerState);

        /// <summary>
        /// Sets state.
        /// </summary>
        /// <param name="stateInfo">State information.</param>
        /// <param name="stateInfoClr">State information color.</param>
        void SetState(string stateInfo, Color stateInfoClr);

        /// <summary>
        /// Gets resource key.
        /// </summary>
        Pair<string, Assembly> ResourceKey { get; }


        /// <summary>
        /// Sets battery state.
        /// </summary>
        float BatteryState { set; }


        /// <summary>
        /// Sets storage state.
        /// </summary>
        float StorageState { set; }


        /// <summary>
        /// Sets logger state.
        /// </summary>
        ushort LoggerState { set; }
    }
}
