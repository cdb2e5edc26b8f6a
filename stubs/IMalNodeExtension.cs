// A plain stand-in for the host program's MAL API, holding only what the plug-in calls.

namespace IPETRONIK.IPEmotion.Acquisition.MalApi
{
    /// <summary>
    /// A plug-in class that the host attaches to a node of its hardware tree.
    /// </summary>
    public interface IMalNodeExtension
    {
        /// <summary>
        /// The node this extension is attached to.
        /// </summary>
        IMalNode MalNode { get; set; }

        /// <summary>
        /// Called when the user adds the hardware in the hardware editor.
        /// </summary>
        void InitAfterUserCreate();

        /// <summary>
        /// Called after a hardware configuration is loaded.
        /// </summary>
        void InitAfterLoad();

        /// <summary>
        /// Called before the user removes the hardware in the hardware editor.
        /// </summary>
        void CleanupBeforeUserDelete();
    }
}
