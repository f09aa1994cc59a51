/*
 * Checks the serial layer: bytes sent with ComSend reach the pseudo-terminal, and once the port is
 * closed a send only sets ErrMsg and a receive leaves iBytes null. It also checks the
 * reply-acceptance rule for each model: a reply that is taken resets retry2 to zero, and one that
 * is rejected increases it.
 */
using ComTest;
using EvteBex_BMS;
using EvteBex_BMS.SerialAssist;
using Xunit;

namespace CSP_Monitor2.Tests
{
    public class SerialTests : ProgramTest
    {
        [Fact]
        public void ComSend_ArrivesOnTheFarSide()
        {
            OpenPort("BWBM-601");
            Assert.True(C_ComPort.IsOpenCom);
            byte[] bytes = { 0x7E, 0x00, 0x03, 0x05, 0x0D, 0x0A, 0x41 };
            C_ComPort.ComSend(bytes, 0, bytes.Length);
            Assert.Equal(bytes, Bms.Read());
            // Once the port is closed, a send and a late receive event do nothing.
            Click(Main, "button1_Click");
            C_ComPort.ComSend(bytes, 0, bytes.Length);
            Assert.Equal("未初始化COM对象", C_ComPort.ErrMsg);
            Receive(bytes);
            Assert.Null(C_ComPort.iBytes);
        }

        /// <summary>
        /// A request goes out, the bytes come back as its reply; true when C_ComPort takes them.
        /// </summary>
        bool Taken(byte[] reply)
        {
            // retry2 starts at 5, so a taken reply must reset it to 0 and a rejected one must
            // raise it to 6.
            MainScreen.retry2 = 5;
            BmsFrame.Send(0x03, "");
            // Drains the request so that the next read on the line starts clean.
            Bms.Read();
            Receive(reply);
            bool taken = C_ComPort.iBytes != null;
            Assert.Equal(taken ? 0 : 6, MainScreen.retry2);
            if (taken) Assert.Equal(reply, C_ComPort.iBytes);
            return taken;
        }

        /// <summary>
        /// For BWP-JZBJ, a reply is taken only if it starts with 0x7E, ends with 0x0D and is at
        /// least five bytes long.
        /// </summary>
        [Fact]
        public void Jzbj_TakesOnlyAReplyLongerThanFourBytesFrom7ETo0D()
        {
            OpenPort("BWP-JZBJ");
            Assert.True(Taken(new byte[] { 0x7E, 0, 3, 9, 0x0D }));
            Assert.False(Taken(new byte[] { 0x7E, 0, 3, 0x0D }));
            Assert.False(Taken(new byte[] { 0x7E, 0, 3, 6, 0x41, 0x0A }));
            Assert.False(Taken(new byte[] { 0x7F, 0, 3, 6, 0x41, 0x0D }));
        }

        /// <summary>
        /// For other models, the first and last bytes do not matter: { 0x7F, 0, 3, 5, 0x0A } is
        /// taken because its length is 5. A three-byte reply has no byte 3 and is rejected.
        /// </summary>
        [Fact]
        public void OtherModels_TakeOnlyAReplyWhoseByte3IsItsLength()
        {
            OpenPort("BWBM-601");
            Assert.True(Taken(new byte[] { 0x7F, 0, 3, 5, 0x0A }));
            Assert.False(Taken(new byte[] { 0x7E, 0, 3, 6, 0x0D }));
            Assert.False(Taken(new byte[] { 0x7E, 0, 3 }));
        }
    }
}
