/*
 * Sets up a newly created USB-6229 system node. It stores the channel counts and product type,
 * adds a number to the node's name, then names and configures every packet under each module child
 * by channel type. The name number is the configuration's extension count plus one, and every
 * packet name begins with it, as in "3-ai0". The DIO port and line counters, the analog counters
 * and the counter counter are shared by all modules, so numbering carries on across modules in
 * list order. MalNode must be set before InitAfterUserCreate runs. The only differences from the
 * USB-6221 setup are the counts, the 24-input analog limit and the 32-line port 0.
 */
using System;
using System.Collections.Generic;

using IPETRONIK.IPEmotion.Acquisition.MalApi;

namespace NIDAQmx
{
    public class NIDAQmxSystemUsb6229 : IMalNodeExtension
    {
        #region Methods

        /// <summary>
        /// Called after the driver is created by the user.
        /// </summary>
        public void InitAfterUserCreate()
        {
            // These counts are stored on the system node only; the loop below uses its own literal
            // limits and does not read them.
            MalNode.SetParameter("aiChanCount", (ushort)24);
            MalNode.SetParameter("aoChanCount", (ushort)4);
            MalNode.SetParameter("dioChanCount", (ushort)16);
            MalNode.SetParameter("dioHwChanCount", (ushort)32);
            MalNode.SetParameter("ciChanCount", (ushort)2);

            MalNode.Name = MalNode.Name + " - " +
                Convert.ToString(MalNode.MalConfiguration.ChildExtensionList.Count + 1);

            MalNode.SetParameter("productType", "USB-6229 (BNC)");

            List<IMalNodeExtension> childDriverList = MalNode.ChildExtensionList;

            ushort dioLine = 0;
            // DIO numbering starts at port 1; port 0 is used only after ports 1 and 2 are full.
            ushort dioPort = 1;
            ushort ciCtr = 0;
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

                    // A packet whose channelType matches no case is left unchanged.
                    switch (channelType)
                    {
                        case (ushort)Channel_Type.DIO:
                            child.MalNode.Name =
                                Convert.ToString(MalNode.MalConfiguration
                                .ChildExtensionList.Count + 1)
                                + "-port" + dioPort.ToString()
                                + "/line" + dioLine.ToString();

                            // Only lines on port 0 get software timing switched off.
                            if (dioPort == 0)
                            {
                                child.MalNode.SetParameter("useSWTiming", (ushort)0);
                            }

                            dioLine++;
                            // Port 0 holds 32 lines, while ports 1 and 2 hold 8 each. DIO packets
                            // 1 to 8 go to port1, 9 to 16 go to port2, 17 to 48 go to port0 line0
                            // to line31, and the 49th starts again at port1/line0.
                            if ((dioPort == 0 && dioLine == 32) ||
                                (dioPort > 0 && dioLine == 8))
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
                            // The first 24 analog packets become inputs ai0 to ai23; the 25th
                            // becomes ao0, the 26th ao1, and so on.
                            if (aiCtr < 24)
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

                            // The counter also increments for outputs, so the aiCtr < 24 test
                            // holds only for the first 24 analog packets.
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

                            // Counter names run ctr0, ctr1 and so on across all modules.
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
