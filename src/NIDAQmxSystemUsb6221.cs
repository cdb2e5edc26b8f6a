/*
 * Sets up a newly created USB-6221 system node. It stores the channel counts and product type,
 * adds a number to the node's name, then walks every packet under each module child and names and
 * configures it by channel type. The number is the configuration's extension count plus one, and
 * the same number begins every packet name. With a count of 2, for example, the system becomes
 * "<name> - 3" and its packets "3-ai0", "3-port1/line0" and so on. The port, line, analog and
 * counter counters are shared by all modules, so numbering carries on from one module to the next
 * in list order. MalNode must be set before InitAfterUserCreate runs, because every step goes
 * through it.
 */
using System;
using System.Collections.Generic;

using IPETRONIK.IPEmotion.Acquisition.MalApi;

namespace NIDAQmx
{
    public class NIDAQmxSystemUsb6221 : IMalNodeExtension
    {
        #region Methods

        /// <summary>
        /// Called after the driver is created by the user.
        /// </summary>
        public void InitAfterUserCreate()
        {
            // These counts are stored on the system node only; the naming loop below uses its own
            // literal limits and never reads them back.
            MalNode.SetParameter("aiChanCount", (ushort)8);
            MalNode.SetParameter("aoChanCount", (ushort)2);
            MalNode.SetParameter("dioChanCount", (ushort)16);
            MalNode.SetParameter("dioHwChanCount", (ushort)8);
            MalNode.SetParameter("ciChanCount", (ushort)2);

            // The extension count is read again for every packet name below, so the system name
            // and the packet prefixes agree as long as that count does not change during the loop.
            MalNode.Name = MalNode.Name + " - " +
                Convert.ToString(MalNode.MalConfiguration.ChildExtensionList.Count + 1);

            MalNode.SetParameter("productType", "USB-6221 (BNC)");

            List<IMalNodeExtension> childDriverList = MalNode.ChildExtensionList;

            ushort dioLine = 0;
            ushort dioPort = 1;
            ushort ciCtr = 0;
            // aiCtr counts every analog packet, inputs and outputs alike, while aoCtr counts only
            // the outputs.
            ushort aiCtr = 0;
            ushort aoCtr = 0;
            // The foreach casts each child to NIDAQmxModule, so a child of any other type throws
            // InvalidCastException.
            foreach (NIDAQmxModule module in childDriverList)
            {
                List<IMalNodeExtension> childPacketList = module.MalNode.ChildExtensionList;
                foreach (IMalNodeExtension child in childPacketList)
                {
                    ushort channelType = (ushort)child.MalNode
                        .GetParameter("channelType");

                    // A packet whose channelType matches none of the three cases is left
                    // unchanged.
                    switch (channelType)
                    {
                        case (ushort)Channel_Type.DIO:
                            child.MalNode.Name =
                                Convert.ToString(MalNode.MalConfiguration
                                .ChildExtensionList.Count + 1)
                                + "-port" + dioPort.ToString()
                                + "/line" + dioLine.ToString();

                            // Only lines on port 0 get software timing switched off; lines on
                            // ports 1 and 2 keep their existing useSWTiming value.
                            if (dioPort == 0)
                            {
                                child.MalNode.SetParameter("useSWTiming", (ushort)0);
                            }

                            // Each port takes eight lines and the ports cycle 1, 2, 0: the 9th DIO
                            // packet is port2/line0, the 17th is port0/line0, and the 25th starts
                            // again at port1/line0.
                            dioLine++;
                            if (dioLine == 8)
                            {
                                dioLine = 0;
                                dioPort++;
                                if (dioPort == 3)
                                {
                                    dioPort = 0;
                                }
                            }
                            break;

                        case (ushort)Channel_Type.ANALOG:
                            // The first 8 analog packets become inputs ai0 to ai7; every later one
                            // becomes an output, so the 9th analog packet is ao0 and the 10th is
                            // ao1.
                            if (aiCtr < 8)
                            {
                                child.MalNode.Name =
                                    Convert.ToString(MalNode.MalConfiguration
                                    .ChildExtensionList.Count + 1)
                                    + "-ai" + aiCtr.ToString();
                            }
                            else
                            {
                                child.MalNode.Name =
                                    Convert.ToString(MalNode.MalConfiguration
                                    .ChildExtensionList.Count + 1)
                                    + "-ao" + aoCtr.ToString();
                                aoCtr++;
                            }

                            // The counter also increments for outputs, so the aiCtr < 8 test holds
                            // only for the first eight analog packets.
                            aiCtr++;
                            break;

                        case (ushort)Channel_Type.COUNTER:
                            // Every counter packet gets hardware timing, a rising active edge and
                            // PWM mode.
                            child.MalNode.SetParameter("useSWTiming", (ushort)0);
                            child.MalNode.SetParameter("activeEdge",
                                (ushort)NDCounterPwmActiveEdge.Rising);
                            child.MalNode.SetParameter("counterMode",
                                (ushort)NDCounterPwmMode.PWM);

                            // Only the first counter packet visited uses the 1 kHz timing source;
                            // every later one uses AI_Aging.
                            if (ciCtr == 0)
                            {
                                child.MalNode.SetParameter("timingSource",
                                    (ushort)NDCounterTimingSource.OneKhzTimingSource);
                            }
                            else
                            {
                                child.MalNode.SetParameter("timingSource",
                                    (ushort)NDCounterTimingSource.AI_Aging);
                            }

                            child.MalNode.Name =
                                Convert.ToString(MalNode.MalConfiguration
                                .ChildExtensionList.Count + 1)
                                + "-ctr" + ciCtr.ToString();

                            // Counter names run ctr0, ctr1 and so on in visit order across all
                            // modules.
                            ciCtr++;
                            break;
                    }
                }
            }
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
        #endregion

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
    }
}
