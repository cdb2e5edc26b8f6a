using System;
using System.Collections.Generic;
using System.Linq;

using IPETRONIK.IPEmotion.Acquisition.MalApi;

namespace NIDAQmx
{
    /// <summary>
    /// Does the host program's part: it builds each device's node tree from the words given,
    /// lets the plug-in set it up as when a user adds it, and prints what the plug-in set.
    /// </summary>
    public static class Program
    {
        #region Methods

        /// <summary>
        /// Adds the devices named by the words, then prints each with its channels.
        /// </summary>
        public static int Main(string[] args)
        {
            MalNode configuration = new MalNode(null, null);
            List<MalNode> systems = new List<MalNode>();
            int start = 0;
            for (int i = 1; i <= args.Length; i++)
            {
                if (i == args.Length || !args[i].Contains(":"))
                {
                    MalNode system = AddDevice(configuration, args[start],
                        args.Skip(start + 1).Take(i - start - 1).ToArray());
                    if (system == null)
                    {
                        break;
                    }
                    systems.Add(system);
                    start = i;
                }
            }
            if (systems.Count == 0 || start < args.Length)
            {
                Console.WriteLine("usage: example SYSTEM_CLASS [DIO|ANALOG|COUNTER:N ...] ...");
                return 1;
            }
            foreach (MalNode system in systems)
            {
                Print(system);
                foreach (IMalNodeExtension module in system.ChildExtensionList)
                {
                    foreach (IMalNodeExtension channel in module.MalNode.ChildExtensionList)
                    {
                        Print((MalNode)channel.MalNode);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Adds a device as the host does when a user adds it: a system node with the named
        /// system driver, one module for each TYPE:N word with N channels of that type, then
        /// InitAfterUserCreate on every extension, the system's last. Only then is the system
        /// appended to the configuration. Gives back null for a word it does not know.
        /// </summary>
        public static MalNode AddDevice(MalNode configuration, string systemClass,
            params string[] modules)
        {
            Type type = typeof(NIDAQmxModule).Assembly.GetType("NIDAQmx." + systemClass);
            if (type == null || !typeof(IMalNodeExtension).IsAssignableFrom(type))
            {
                return null;
            }
            IMalNodeExtension extension = (IMalNodeExtension)Activator.CreateInstance(type);
            MalNode system = new MalNode(extension, configuration) { Name = systemClass };
            foreach (string word in modules)
            {
                string[] parts = word.Split(':');
                if (!Enum.TryParse(parts[0], out Channel_Type channelType)
                    || !int.TryParse(parts[1], out int count))
                {
                    return null;
                }
                MalNode module = system.AddChild(new NIDAQmxModule());
                for (int i = 0; i < count; i++)
                {
                    MalNode channel = module.AddChild(channelType switch
                    {
                        Channel_Type.DIO => new NIDAQmxPacketDio(),
                        Channel_Type.ANALOG => new NIDAQmxPacketAnalog(),
                        _ => (IMalNodeExtension)new NIDAQmxPacketCounter()
                    });
                    channel.Name = channelType + " " + i;
                    channel.SetParameter("channelType", (ushort)channelType);
                }
            }
            foreach (IMalNodeExtension module in system.ChildExtensionList)
            {
                module.MalNode.ChildExtensionList.ForEach(c => c.InitAfterUserCreate());
                module.InitAfterUserCreate();
            }
            extension.InitAfterUserCreate();
            configuration.ChildExtensionList.Add(extension);
            return system;
        }

        /// <summary>
        /// Prints a node's name and its parameters in the order they were set.
        /// </summary>
        private static void Print(MalNode node)
        {
            Console.WriteLine(node.Name + ": " +
                string.Join(", ", node.Parameters.Select(p => p.Key + "=" + p.Value)));
        }

        #endregion
    }
}
