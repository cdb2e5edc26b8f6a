using IPETRONIK.IPEmotion.Acquisition.MalApi;

namespace NIDAQmx
{
    /// <summary>
    /// Digital I/O channel packet extension; the owning system driver sets its port and line name
    /// when the device is added.
    /// </summary>
    public class NIDAQmxPacketDio : IMalNodeExtension
    {
        #region Properties

        /// <value>
        /// Reference to the MAL node to which this driver is attached.
        /// </value>
        public IMalNode MalNode
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Called if the hardware is added in the hardware editor instead
        /// of loading an existing configuration.
        /// </summary>
        public void InitAfterUserCreate()
        {
        }

        /// <summary>
        /// Called after the hardware configuration is loaded.
        /// </summary>
        public void InitAfterLoad()
        {
        }

        /// <summary>
        /// Called before the driver is removed in the hardware editor.
        /// </summary>
        public void CleanupBeforeUserDelete()
        {
        }
    }
}
