/*
 * Each system driver is run through Program.AddDevice, which builds a system with its modules and
 * channels and calls InitAfterUserCreate as the host does; the tests then read back the names and
 * parameters the driver set. Channels flattens the modules in creation order, so a test can index
 * a channel by the position AddDevice gave it. Expected values are cast to ushort because
 * GetParameter returns the stored object and Assert.Equal compares objects with Equals, where a
 * boxed int never equals a boxed ushort.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IPETRONIK.IPEmotion.Acquisition.MalApi;
using Xunit;

namespace NIDAQmx.Tests
{
    /// <summary>
    /// Adds devices as the host does, through the example's host part, and checks what the
    /// system drivers named and preset.
    /// </summary>
    public class SystemDriverTests
    {
        #region Helpers

        /// <summary>
        /// The channel nodes of a system, in the order the driver walks them.
        /// </summary>
        private static List<IMalNode> Channels(MalNode system)
        {
            // Channels are taken module by module, in the order they were added, so with modules
            // DIO:24, ANALOG:10 and COUNTER:2 the indices run 0-23, 24-33 and 34-35.
            return system.ChildExtensionList
                .SelectMany(module => module.MalNode.ChildExtensionList)
                .Select(channel => channel.MalNode).ToList();
        }

        /// <summary>
        /// The names the drivers give DIO lines, port by port.
        /// </summary>
        private static IEnumerable<string> Lines(string prefix,
            params (int Port, int Lines)[] ports)
        {
            // For example, Lines("3", (1, 2), (0, 1)) gives 3-port1/line0, 3-port1/line1 and
            // 3-port0/line0, keeping the port order given.
            return ports.SelectMany(p =>
                Enumerable.Range(0, p.Lines).Select(l => prefix + "-port" + p.Port + "/line" + l));
        }

        /// <summary>
        /// Checks a 6221 or 6229 counter channel's name and presets.
        /// </summary>
        private static void AssertCounter(IMalNode channel, string name,
            NDCounterTimingSource timingSource)
        {
            Assert.Equal(name, channel.Name);
            // Each expected value is a ushort literal so that the boxed comparison can match the
            // stored parameter.
            Assert.Equal((ushort)0, channel.GetParameter("useSWTiming"));
            Assert.Equal((ushort)NDCounterPwmActiveEdge.Rising,
                channel.GetParameter("activeEdge"));
            Assert.Equal((ushort)NDCounterPwmMode.PWM, channel.GetParameter("counterMode"));
            Assert.Equal((ushort)timingSource, channel.GetParameter("timingSource"));
        }

        #endregion

        #region Tests

        [Fact]
        public void Usb6221IsNamedAfterTheExistingSystemsAndPreset()
        {
            MalNode configuration = new MalNode(null, null);
            // These two extensions are added straight to the root's list to stand for systems
            // already configured. AddDevice appends the new system only after its
            // InitAfterUserCreate, so the new system is expected to be numbered 3.
            configuration.ChildExtensionList.Add(new NIDAQmxSystem());
            configuration.ChildExtensionList.Add(new NIDAQmxSystem());

            MalNode system = Program.AddDevice(configuration, "NIDAQmxSystemUsb6221",
                "DIO:24", "ANALOG:10", "COUNTER:2");

            Assert.Equal("NIDAQmxSystemUsb6221 - 3", system.Name);
            // The values and keys are compared in the order they were first set, because MalNode
            // keeps that order. The set of parameters alone would not pass.
            Assert.Equal(new object[] { (ushort)8, (ushort)2, (ushort)16, (ushort)8, (ushort)2,
                "USB-6221 (BNC)" }, system.Parameters.Select(p => p.Value));
            Assert.Equal(new[] { "aiChanCount", "aoChanCount", "dioChanCount", "dioHwChanCount",
                "ciChanCount", "productType" }, system.Parameters.Select(p => p.Key));
            List<IMalNode> channels = Channels(system);
            // The ports are expected in the order 1, 2, 0: the first 16 lines fall on ports 1 and
            // 2, and the last 8 on port 0.
            Assert.Equal(Lines("3", (1, 8), (2, 8), (0, 8)),
                channels.Take(24).Select(c => c.Name));
            // Lines that never had useSWTiming set read back as null, so only the eight port 0
            // lines carry the 0.
            Assert.Equal(Enumerable.Repeat((object)null, 16).Concat(
                Enumerable.Repeat((object)(ushort)0, 8)),
                channels.Take(24).Select(c => c.GetParameter("useSWTiming")));
            Assert.Equal(Enumerable.Range(0, 8).Select(i => "3-ai" + i).Concat(
                new[] { "3-ao0", "3-ao1" }), channels.Skip(24).Take(10).Select(c => c.Name));
            // The 24 DIO channels and the 10 analog channels come first, so the counters sit at
            // indices 34 and 35.
            AssertCounter(channels[34], "3-ctr0", NDCounterTimingSource.OneKhzTimingSource);
            AssertCounter(channels[35], "3-ctr1", NDCounterTimingSource.AI_Aging);
        }

        [Fact]
        public void Usb6229HasA32LinePort0And24AnalogInputs()
        {
            MalNode system = Program.AddDevice(new MalNode(null, null), "NIDAQmxSystemUsb6229",
                "DIO:48", "ANALOG:28", "COUNTER:2");

            Assert.Equal("NIDAQmxSystemUsb6229 - 1", system.Name);
            Assert.Equal("USB-6229 (BNC)", system.GetParameter("productType"));
            Assert.Equal((ushort)24, system.GetParameter("aiChanCount"));
            Assert.Equal((ushort)4, system.GetParameter("aoChanCount"));
            Assert.Equal((ushort)32, system.GetParameter("dioHwChanCount"));
            List<IMalNode> channels = Channels(system);
            // Port 0 is expected to take all 32 remaining lines, from 48 minus the 8 on each of
            // ports 1 and 2, which matches dioHwChanCount.
            Assert.Equal(Lines("1", (1, 8), (2, 8), (0, 32)),
                channels.Take(48).Select(c => c.Name));
            Assert.Equal((ushort)0, channels[47].GetParameter("useSWTiming"));
            Assert.Equal(Enumerable.Range(0, 24).Select(i => "1-ai" + i).Concat(
                Enumerable.Range(0, 4).Select(i => "1-ao" + i)),
                channels.Skip(48).Take(28).Select(c => c.Name));
            // The counters follow 48 DIO and 28 analog channels, so they sit at indices 76 and 77.
            AssertCounter(channels[76], "1-ctr0", NDCounterTimingSource.OneKhzTimingSource);
            AssertCounter(channels[77], "1-ctr1", NDCounterTimingSource.AI_Aging);
        }

        [Fact]
        public void Usb6501PresetsDioAndCounterAndLeavesAnalogAlone()
        {
            MalNode system = Program.AddDevice(new MalNode(null, null), "NIDAQmxSystemUsb6501",
                "DIO:24", "COUNTER:1", "ANALOG:1");

            Assert.Equal("NIDAQmxSystemUsb6501 - 1", system.Name);
            Assert.Equal(new[] { "dioChanCount", "ciChanCount", "productType" },
                system.Parameters.Select(p => p.Key));
            Assert.Equal((ushort)24, system.GetParameter("dioChanCount"));
            Assert.Equal((ushort)1, system.GetParameter("ciChanCount"));
            Assert.Equal("USB-6501", system.GetParameter("productType"));
            List<IMalNode> channels = Channels(system);
            // Unlike the 6221 and 6229, this device is expected to number its ports in the order
            // 0, 1, 2.
            Assert.Equal(Lines("1", (0, 8), (1, 8), (2, 8)),
                channels.Take(24).Select(c => c.Name));
            Assert.All(channels.Take(24), c => Assert.Equal(true,
                c.GetParameter("outputDriveSupported")));
            Assert.Equal("1-ctr0", channels[24].Name);
            Assert.Equal((ushort)1, channels[24].GetParameter("useSWTiming"));
            Assert.Equal((ushort)NDCounterPwmActiveEdge.Falling,
                channels[24].GetParameter("activeEdge"));
            Assert.Equal((ushort)NDCounterPwmMode.PWM, channels[24].GetParameter("counterMode"));
            // Stored values are read back by number: None must stay 0.
            Assert.Equal((ushort)0, channels[24].GetParameter("timingSource"));
            Assert.Equal("ANALOG 0", channels[25].Name);
            // The only parameter left is the channelType that AddDevice set, so the driver must
            // neither rename nor preset an analog channel on this device.
            Assert.Single(((MalNode)channels[25]).Parameters);
        }

        [Fact]
        public void NumberingGoesOnAcrossModules()
        {
            MalNode system = Program.AddDevice(new MalNode(null, null), "NIDAQmxSystemUsb6221",
                "DIO:6", "ANALOG:5", "DIO:4", "ANALOG:5", "COUNTER:1", "COUNTER:1");

            // Counting carries over from one module to the next. The second DIO module starts at
            // port1/line6, and the second analog module continues at ai5; after eight inputs it
            // switches to ao0.
            Assert.Equal(new[] { "1-port1/line0", "1-port1/line1", "1-port1/line2",
                "1-port1/line3", "1-port1/line4", "1-port1/line5", "1-ai0", "1-ai1", "1-ai2",
                "1-ai3", "1-ai4", "1-port1/line6", "1-port1/line7", "1-port2/line0",
                "1-port2/line1", "1-ai5", "1-ai6", "1-ai7", "1-ao0", "1-ao1", "1-ctr0",
                "1-ctr1" }, Channels(system).Select(c => c.Name));
        }

        [Theory]
        [InlineData(typeof(NIDAQmxSystemUsb6221))]
        [InlineData(typeof(NIDAQmxSystemUsb6229))]
        [InlineData(typeof(NIDAQmxSystemUsb6501))]
        public void ASystemChildThatIsNoModuleThrows(Type driver)
        {
            // The driver is built here without AddDevice, so a DIO channel can sit directly under
            // the system with no module in between.
            MalNode system = new MalNode((IMalNodeExtension)Activator.CreateInstance(driver),
                new MalNode(null, null));
            system.AddChild(new NIDAQmxPacketDio());

            // The call is expected to fail with InvalidCastException when the driver meets a child
            // that is not a module.
            Assert.Throws<InvalidCastException>(() => system.Extension.InitAfterUserCreate());
        }

        #endregion
    }
}
