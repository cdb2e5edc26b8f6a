// A plain stand-in for the host program's MAL API, holding only what the plug-in calls.

using System.Collections.Generic;

namespace IPETRONIK.IPEmotion.Acquisition.MalApi
{
    /// <summary>
    /// A node of the host's hardware tree: a system, a module or a channel.
    /// </summary>
    public interface IMalNode
    {
        /// <summary>
        /// The node's name as the hardware editor shows it.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The extension attached to this node.
        /// </summary>
        IMalNodeExtension Extension { get; }

        /// <summary>
        /// The extensions of this node's child nodes, in the order they were added.
        /// </summary>
        List<IMalNodeExtension> ChildExtensionList { get; }

        /// <summary>
        /// The root node of the configuration; its children are the systems already in it.
        /// </summary>
        IMalNode MalConfiguration { get; }

        /// <summary>
        /// Sets the named parameter to the given object.
        /// </summary>
        void SetParameter(string name, object value);

        /// <summary>
        /// Gives back the very object the named parameter was set to, or null if it never was.
        /// </summary>
        object GetParameter(string name);
    }
}
