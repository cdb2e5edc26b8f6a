using IPETRONIK.IPEmotion.Acquisition.MalApi;

namespace NIDAQmx
{
    /// <summary>
    /// Module-level extension; the system drivers below cast every child extension of their node to
    /// this type when they walk the channels, so any other child type there throws
    /// InvalidCastException.
    /// </summary>
    public class NIDAQmxModule : IMalNodeExtension
    {
        #region Properties

        /// <value>
        /// Reference to the MAL node to which this extension is attached.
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
