using IPETRONIK.IPEmotion.Acquisition.MalApi;

namespace NIDAQmx
{
    /// <summary>
    /// Analog channel packet extension; it holds no state beyond its node, and the system driver
    /// that owns it sets its name and parameters.
    /// </summary>
    public class NIDAQmxPacketAnalog : IMalNodeExtension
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
