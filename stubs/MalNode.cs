// A plain stand-in for the host program's MAL API, holding only what the plug-in calls.

using System.Collections.Generic;

namespace IPETRONIK.IPEmotion.Acquisition.MalApi
{
    /// <summary>
    /// The host's node: it keeps its parameters in the order they were set.
    /// </summary>
    public class MalNode : IMalNode
    {
        #region Fields

        private readonly List<KeyValuePair<string, object>> parameters =
            new List<KeyValuePair<string, object>>();

        #endregion

        #region Constructors

        /// <summary>
        /// Makes a node, attaching the extension (if any) to it; a node made with no
        /// configuration is a root node and its own configuration.
        /// </summary>
        public MalNode(IMalNodeExtension extension, IMalNode configuration)
        {
            Extension = extension;
            MalConfiguration = configuration ?? this;
            if (extension != null)
            {
                extension.MalNode = this;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The node's name as the hardware editor shows it.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The extension attached to this node.
        /// </summary>
        public IMalNodeExtension Extension { get; }

        /// <summary>
        /// The extensions of this node's child nodes, in the order they were added.
        /// </summary>
        public List<IMalNodeExtension> ChildExtensionList { get; } = new List<IMalNodeExtension>();

        /// <summary>
        /// The root node of the configuration this node belongs to.
        /// </summary>
        public IMalNode MalConfiguration { get; }

        /// <summary>
        /// All parameters, in the order they were first set.
        /// </summary>
        public IEnumerable<KeyValuePair<string, object>> Parameters
        {
            get { return parameters; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the named parameter; a name set before keeps its place.
        /// </summary>
        public void SetParameter(string name, object value)
        {
            int index = parameters.FindIndex(p => p.Key == name);
            KeyValuePair<string, object> parameter = new KeyValuePair<string, object>(name, value);
            if (index < 0)
            {
                parameters.Add(parameter);
            }
            else
            {
                parameters[index] = parameter;
            }
        }

        /// <summary>
        /// Gives back the very object the named parameter was set to, or null if it never was.
        /// </summary>
        public object GetParameter(string name)
        {
            int index = parameters.FindIndex(p => p.Key == name);
            return index < 0 ? null : parameters[index].Value;
        }

        /// <summary>
        /// Adds a child node in this node's configuration, attaches the extension to it and
        /// appends the extension to ChildExtensionList.
        /// </summary>
        public MalNode AddChild(IMalNodeExtension extension)
        {
            MalNode child = new MalNode(extension, MalConfiguration);
            ChildExtensionList.Add(extension);
            return child;
        }

        #endregion
    }
}
