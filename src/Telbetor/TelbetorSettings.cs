using UnityEngine;

namespace Telbetor
{
    /// <summary>
    /// Adds a create entry under Telbetor in the asset menu.
    /// </summary>
    [CreateAssetMenu(fileName = "TelbetorSettings", menuName = "Telbetor/TelbetorSDKSettings", order = 0)]
    public class TelbetorSettings : ScriptableObject
    {

        /// <summary>
        /// Defaults to DEBUG on new assets.
        /// </summary>
        public LogLevel logLevel = LogLevel.DEBUG;
    }
}
