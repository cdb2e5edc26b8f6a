/*
 * Sets up a newly created USB-6501 system node with DIO and counter counts and a product type, and
 * adds the configuration's extension count plus one to its name. It then names and configures
 * every DIO and counter packet under each module child, and every packet name begins with that
 * same number. Analog packets are left untouched, because the switch has no ANALOG case. MalNode
 * must be set before InitAfterUserCreate runs.
 */
using System;
using System.Collections.Generic;

using IPETRONIK.IPEmotion.Acquisition.MalApi;

namespace NIDAQmx
{
    public class NIDAQmxSystemUsb6501 : IMalNodeExtension
    {
        #region Methods

        /// <summary>
        /// Called after the driver is created by the user.
        /// </summary>
        public void InitAfterUserCreate()
        {
            MalNode.SetParameter("dioChanCount", (ushort)24);
            MalNode.SetParameter("ciChanCount", (ushort)1);

            MalNode.Name = MalNode.Name + " - " +
                Convert.ToString(MalNode.MalConfiguration.ChildExtensionList.Count + 1);

            MalNode.SetParameter("productType", "USB-6501");

            List<IMalNodeExtension> childDriverList = MalNode.ChildExtensionList;

            ushort dioLine = 0;
            // Ports start at 0 here and advance every 8 lines without wrapping: 24 DIO packets
            // land on port0 to port2, and a 25th would be named port3/line0.
            ushort dioPort = 0;
            ushort ciCtr = 0;
            // The foreach casts each child to NIDAQmxModule, so a child of any other type throws
            // InvalidCastException.
            foreach (NIDAQmxModule module in childDriverList)
            {
                List<IMalNodeExtension> childPacketList = module.MalNode.ChildExtensionList;
                foreach (IMalNodeExtension child in childPacketList)
                {
                    ushort channelType = (ushort)child.MalNode
                        .GetParameter("channelType");

                    switch (channelType)
                    {
                        case (ushort)Channel_Type.DIO:
                            child.MalNode.Name =
                                Convert.ToString(MalNode.MalConfiguration
                                .ChildExtensionList.Count + 1)
                                + "-port" + dioPort.ToString()
                                + "/line" + dioLine.ToString();

                            // Every DIO packet is marked as supporting output drive, whatever its
                            // port.
                            child.MalNode.SetParameter("outputDriveSupported", true);
                            dioLine++;
                            if (dioLine == 8)
                            {
                                dioLine = 0;
                                dioPort++;
                            }
                            break;

                        case (ushort)Channel_Type.COUNTER:
                            // Counter packets here use software timing, a falling edge, PWM mode
                            // and no timing source, unlike the hardware-timed, rising-edge setup
                            // of the USB-6221 and USB-6229.
                            child.MalNode.SetParameter("useSWTiming", (ushort)1);

                            child.MalNode.SetParameter("activeEdge",
                                (ushort)NDCounterPwmActiveEdge.Falling);
                            child.MalNode.SetParameter("counterMode",
                                (ushort)NDCounterPwmMode.PWM);
                            child.MalNode.SetParameter("timingSource",
                                (ushort)NDCounterTimingSource.None);
                            child.MalNode.Name =
                                Convert.ToString(MalNode.MalConfiguration
                                .ChildExtensionList.Count + 1)
                                + "-ctr" + ciCtr.ToString();

                            // ciCtr feeds only the counter name here, ctr0, ctr1 and so on across
                            // all modules; it does not choose a timing source.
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
