using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using Diagnostics.Logging.Applet;
using Xunit;

namespace CommandInterfaceConexIOD.Tests
{
    /// <summary>
    /// Each group of controller commands through ConexIOD, VCPWrap and a pseudo-terminal to the
    /// controller stand-in, then the branches that they rest on.
    /// </summary>
    public class ControllerTests : IDisposable
    {
        /// <summary>
        /// These match the double setters and getters, so CalibrationSettings can pair their method
        /// groups in one table.
        /// </summary>
        private delegate int SetDouble(int controllerAddress, double value, out string errstring);
        private delegate int GetDouble(int controllerAddress, out double value, out string errstring);

        /// <summary>
        /// Field initializers run before the constructor, so the pseudo-terminal and its PortName
        /// exist before OpenInstrument uses them.
        /// </summary>
        private readonly ControllerStandIn.ControllerStandIn m_controller = new ControllerStandIn.ControllerStandIn();
        private readonly ConexIOD m_conex = new ConexIOD();
        private readonly ResourceManager m_resources = new ResourceManager("Pelrevan.CONEXIOD.ResourceConexIOD",
            typeof(ConexIOD).Assembly);
        /// <summary>
        /// The result is stored rather than asserted here, so only OpenAndCloseThePort fails on a
        /// bad open.
        /// </summary>
        private readonly int m_openResult;

        public ControllerTests()
        {
            m_openResult = m_conex.OpenInstrument(m_controller.PortName);
        }

        public void Dispose()
        {
            // This runs even when a test has already closed the port, and its result is ignored.
            m_conex.CloseInstrument();
            m_controller.Dispose();
        }

        [Fact]
        public void OpenAndCloseThePort()
        {
            Assert.NotNull(m_conex.GetDevices());
            Assert.Equal(ConexIOD.SUCCESS, m_openResult);
            Assert.Equal(ConexIOD.SUCCESS, m_conex.VE(1, out _, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.CloseInstrument());
            // The same command fails once the port is closed.
            Assert.Equal(ConexIOD.FAILURE, m_conex.VE(1, out _, out _));
        }

        [Fact]
        public void RawCommands()
        {
            string response = string.Empty;
            Assert.Equal(ConexIOD.SUCCESS, m_conex.WriteToInstrument("1ca?", ref response, 0));
            Assert.Equal("1CA0", response);
            Assert.Equal(ConexIOD.FAILURE, m_conex.WriteToInstrument("1XY5", ref response, 0));
            Assert.Equal(m_resources.GetString("Error_004"), response);
            // Had 1XY5 been sent, the controller would report that it did not understand it.
            m_conex.TE(1, out string lastCommandError, out _);
            Assert.Equal("@", lastCommandError);
        }

        [Fact]
        public void AnalogOutputs()
        {
            Assert.Equal(ConexIOD.SUCCESS, m_conex.CA_Set(1, 2.5, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.CB_Set(1, 1.25, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.CO_Set(1, 1, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.CA_Get(1, out double output1, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.CB_Get(1, out double output2, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.CO_Get(1, out int outputsMode, out _));
            Assert.Equal((2.5, 1.25, 1), (output1, output2, outputsMode));
        }

        [Fact]
        public void AnalogInputs()
        {
            m_conex.CA_Set(1, 3.75, out _);
            m_conex.CB_Set(1, 0.5, out _);
            Assert.Equal(ConexIOD.SUCCESS, m_conex.CI_Set(1, 1, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.RA(1, out double raw1, out double raw2, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.RC(1, out double corrected1, out double corrected2, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.CI_Get(1, out int inputsMode, out _));
            Assert.Equal((3.75, 0.5, 3.75, 0.5, 1), (raw1, raw2, corrected1, corrected2, inputsMode));
        }

        [Fact]
        public void DigitalInputsAndOutputs()
        {
            Assert.Equal(ConexIOD.SUCCESS, m_conex.SB_Set(1, 170, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.SB_Get(1, out int outputs, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.RB(1, out int inputs, out _));
            // RB answers with the stored SB value, so the digital outputs loop back as inputs: 170
            // both ways.
            Assert.Equal((170, 170), (outputs, inputs));
        }

        [Fact]
        public void CalibrationSettings()
        {
            var settings = new (SetDouble, GetDouble)[]
            {
                (m_conex.GA_Set, m_conex.GA_Get), (m_conex.GB_Set, m_conex.GB_Get),
                (m_conex.OA_Set, m_conex.OA_Get), (m_conex.OB_Set, m_conex.OB_Get),
                (m_conex.IX_Set, m_conex.IX_Get), (m_conex.IY_Set, m_conex.IY_Get),
                (m_conex.PX_Set, m_conex.PX_Get), (m_conex.PY_Set, m_conex.PY_Get),
                (m_conex.LF_Set, m_conex.LF_Get),
            };
            double value = 0.5;
            foreach (var (set, get) in settings)
            {
                // Values run in quarter steps from 0.75 for GA to 2.75 for LF, and each is exact
                // in binary.
                value += 0.25;
                Assert.Equal(ConexIOD.SUCCESS, set(1, value, out _));
                Assert.Equal(ConexIOD.SUCCESS, get(1, out double read, out _));
                Assert.Equal(value, read);
            }
        }

        [Fact]
        public void ControllerSetup()
        {
            Assert.Equal(ConexIOD.SUCCESS, m_conex.ID_Set(1, "LAB.BENCH1", out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.PW_Set(1, 1, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.SA_Set(1, 2, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.ID_Get(2, out string identifier, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.SA_Get(2, out int address, out _));
            Assert.Equal(ConexIOD.SUCCESS, m_conex.PW_Get(2, out int power, out _));
            Assert.Equal(("LAB.BENCH1", 2, 1), (identifier, address, power));
        }

        [Fact]
        public void StatusAndDiagnostics()
        {
            // The expected text for error bits 0101 is the ControllerErrorD1 and ControllerErrorB1
            // strings, each followed by a comma; the start state 32 maps to ControllerState32.
            m_controller.ErrorBits = "0101";
            Assert.Equal(ConexIOD.SUCCESS, m_conex.TS(1, out string errorCode, out string state, out _));
            Assert.Equal(m_resources.GetString("ControllerErrorD1") + "," + m_resources.GetString("ControllerErrorB1") + ",", errorCode);
            Assert.Equal(m_resources.GetString("ControllerState32"), state);
            m_controller.State = "99";
            Assert.Equal(ConexIOD.SUCCESS, m_conex.TS(1, out _, out string unlistedState, out _));
            // A state with no resource string still succeeds, with an empty state text.
            Assert.Equal(string.Empty, unlistedState);
            Assert.Equal(ConexIOD.SUCCESS, m_conex.TE(1, out string lastCommandError, out _));
            Assert.Equal("@", lastCommandError);
            Assert.Equal(ConexIOD.SUCCESS, m_conex.TB(1, "A", out string errorText, out _));
            Assert.StartsWith("A ", errorText);
            Assert.Equal(ConexIOD.SUCCESS, m_conex.VE(1, out string version, out _));
            Assert.StartsWith("ControllerStandIn", version);
        }

        [Fact]
        public void AllSettings()
        {
            m_conex.CA_Set(1, 1.5, out _);
            m_conex.ID_Set(1, "LAB.BENCH2", out _);
            Assert.Equal(ConexIOD.SUCCESS, m_conex.ZT(1, out List<string> parameters, out _));
            Assert.Equal(16, parameters.Count);
            Assert.Contains("1CA1.5", parameters);
            Assert.Contains("1IDLAB.BENCH2", parameters);
        }

        [Fact]
        public void ResetAndRS485Test()
        {
            m_conex.CA_Set(1, 3.5, out _);
            Assert.Equal(ConexIOD.SUCCESS, m_conex.RS485(1, out _));
            m_conex.CA_Get(1, out double afterTest, out _);
            Assert.Equal(ConexIOD.SUCCESS, m_conex.RS(1, out _));
            m_conex.CA_Get(1, out double afterReset, out _);
            Assert.Equal((3.5, 0.0), (afterTest, afterReset));
        }

        [Fact]
        public void Logging()
        {
            m_conex.ID_Set(1, "LOGGED.DEFAULT", out _);
            m_conex.ID_Get(1, out _, out _);
            // Without a log passed in, ConexIOD writes to ConexIODCommandInterface.log in the
            // working directory.
            Assert.Contains("1ID => Reply LOGGED.DEFAULT", File.ReadAllText("ConexIODCommandInterface.log"));

            m_conex.CloseInstrument();
            // The stub log appends to an existing file, so deleting it first leaves only this
            // test's lines.
            File.Delete("HandedIn.log");
            ConexIOD handedIn = new ConexIOD(LogManager.Instance.GetLog("HandedIn.log"));
            handedIn.OpenInstrument(m_controller.PortName);
            handedIn.ID_Get(1, out _, out _);
            handedIn.CloseInstrument();
            // This set is sent after closing, so it fails and logs a communication error, with 1
            // written as 1CA1.
            handedIn.CA_Set(1, 1, out _);
            string log = File.ReadAllText("HandedIn.log");
            Assert.Contains("1ID => Reply LOGGED.DEFAULT", log);
            Assert.Contains("1CA1 command: Communication error", log);
        }

        [Fact]
        public void WriteToInstrumentWritesSetsAndFailsWithoutReply()
        {
            string response = "untouched";
            Assert.Equal(ConexIOD.SUCCESS, m_conex.WriteToInstrument("1CA3", ref response, 0));
            // A set gets no reply, so the response keeps its earlier text.
            Assert.Equal("untouched", response);
            m_conex.CA_Get(1, out double output1, out _);
            Assert.Equal(3.0, output1);
            Assert.Equal(ConexIOD.FAILURE, m_conex.WriteToInstrument("2CA?", ref response, 0));
        }
    }
}
