using System.Resources;
using Xunit;

namespace CommandInterfaceConexIOD.Tests
{
    /// <summary>
    /// The paths that need no controller: refusals before anything is sent, and a port that
    /// cannot be opened or was never opened.
    /// </summary>
    public class NoControllerTests
    {
        private readonly ConexIOD m_conex = new ConexIOD();
        private readonly string m_error004 = new ResourceManager("Pelrevan.CONEXIOD.ResourceConexIOD",
            typeof(ConexIOD).Assembly).GetString("Error_004");

        [Fact]
        public void TBRefusesAddressZero()
        {
            Assert.Equal(ConexIOD.FAILURE, m_conex.TB(0, "@", out _, out string errstring));
            Assert.Equal(m_error004, errstring);
        }

        [Fact]
        public void OpenInstrumentFailsOnMissingPort()
        {
            Assert.Equal(ConexIOD.FAILURE, m_conex.OpenInstrument("/dev/no-such-port"));
        }

        [Fact]
        public void AnalogInputsOnPortNeverOpenedFail()
        {
            Assert.Equal(ConexIOD.FAILURE, m_conex.RA(1, out _, out _, out string raError));
            Assert.Contains("Communication error", raError);
            Assert.Equal(ConexIOD.FAILURE, m_conex.RC(1, out _, out _, out string rcError));
            Assert.Contains("Communication error", rcError);
        }
    }
}
