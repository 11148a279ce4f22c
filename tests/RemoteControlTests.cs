/*
 * Runs both ends of the remote-control link on loopback. The test plays the controller, listening
 * on the test port, while CommandListener is the device side that connects to it and answers text
 * commands through a CommandAction callback. For data, DataReceiver listens,
 * CommandListener.OpenDataTransmitter connects, frames and LUT tables are sent by SendDataOnAck on
 * a worker task, and the test polls them out with DataNoWait. Dispose stops both sides and the
 * listener after every test.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Melvavel.RemoteControl;
using Melvavel.Serialization;
using Xunit;

namespace Melvavel.Tests
{
    public class RemoteControlTests : IDisposable
    {
        /// <summary>
        /// Created on the first Connect and kept, so a second Connect in the same test reuses the
        /// bound port.
        /// </summary>
        TcpListener listener;

        // The controller's side: listen, let the device side connect, return the command stream.
        NetworkStream Connect(CommandAction action, DelegateEnd end = null)
        {
            if (listener == null)
            {
                listener = new TcpListener(IPAddress.Loopback, CommonConstantes.TCP_TEST_PORT);
                listener.Start();
            }
            string error;
            // Start has the device side connect to the already started listener; AcceptTcpClient
            // then blocks until that connection arrives.
            Assert.True(CommandListener.Start(CommonConstantes.TCP_TEST_PORT, action, null, end, "127.0.0.1", out error), error);
            return listener.AcceptTcpClient().GetStream();
        }

        static CommandResponse Send(NetworkStream stream, string name, string value)
        {
            byte[] text = CommonUtils.ASCIIStringToBytes(CommonUtils.FormatCommand(name, value));
            stream.Write(text, 0, text.Length);
            byte[] buffer = new byte[1024];
            // Takes whatever one Read returns, up to 1024 bytes, as the whole answer.
            return new CommandResponse(buffer, stream.Read(buffer, 0, buffer.Length));
        }

        // The device sends on its own thread, as it would from its own process.
        static DataReceiver.DataState SendAndReceive(byte[] header, byte[] frame, CommonConstantes.Compression compression, byte[] data, ref ExagoLUT lut)
        {
            Assert.True(DataReceiver.Ack());
            // SendDataOnAck runs on a pool thread so this thread can poll the receiver meanwhile;
            // its callback hands back the header and the frame.
            var send = Task.Run(() => CommandListener.SendDataOnAck((out byte[] h) => { h = header; return frame; }, compression));
            var clock = Stopwatch.StartNew();
            DataReceiver.DataState state;
            // Polls every 5 ms until a state other than NO_DATA comes back or 10 s pass; on
            // timeout NO_DATA is returned.
            while ((state = DataReceiver.DataNoWait(data, ref lut)) == DataReceiver.DataState.NO_DATA && clock.ElapsedMilliseconds < 10000)
                Thread.Sleep(5);
            // Result waits for the sender to finish, and a false from it fails the test.
            Assert.True(send.Result);
            return state;
        }

        public void Dispose()
        {
            CommandListener.Stop();
            DataReceiver.Stop();
            listener?.Stop();
        }

        [Fact]
        public void R1_DeviceAnswersCommands()
        {
            int oldEnds = 0, newEnds = 0;
            CommandAction action = (string name, string value, out string answer) =>
            {
                // Only DEPTH is accepted, answered as "depth " plus its value; anything else
                // leaves an empty answer and returns false.
                answer = name == CommonConstantes.DEPTH ? "depth " + value : string.Empty;
                return answer.Length > 0;
            };
            Assert.True(Send(Connect(action, () => oldEnds++), CommonConstantes.DEPTH, "1 cm").Ok);
            // a restart ends the old session, waiting for its next command, with its own end
            // handler, before the new one runs
            NetworkStream controller = Connect(action, () => newEnds++);

            CommandResponse ok = Send(controller, CommonConstantes.DEPTH, "12 cm");
            Assert.True(ok.Ok);
            Assert.Equal("depth 12 cm", ok.Message);
            Assert.Equal("OK=\"depth 12 cm\"", ok.Response);

            CommandResponse refused = Send(controller, CommonConstantes.FOCUS, "3");
            Assert.False(refused.Ok);
            // A refused command comes back as the bare word ERROR.
            Assert.Equal("ERROR", refused.Response);
            // By now the first session's end handler has run once, and the current session's has
            // not run.
            Assert.Equal(1, oldEnds);
            Assert.Equal(0, newEnds);
        }

        [Fact]
        public void R2_FramesAndLutArriveWhole()
        {
            Connect((string name, string value, out string answer) => { answer = value; return true; });
            // with nobody listening for data there is no data link and nothing to send on
            Assert.False(CommandListener.OpenDataTransmitter());
            Assert.False(CommandListener.SendDataOnAck((out byte[] h) => { h = null; return new byte[8]; }, CommonConstantes.Compression.NONE));
            DataReceiver.Start();
            DataReceiver.Start(); // a restart drops the old listener and binds the port again
            Assert.True(CommandListener.OpenDataTransmitter());
            var clock = Stopwatch.StartNew();
            // Waits up to 10 s for the receiver to accept the transmitter's connection.
            while (!DataReceiver.Accept()) { Assert.True(clock.ElapsedMilliseconds < 10000); Thread.Sleep(5); }

            const int size = 512 * 288;
            byte[] frame = new byte[CommonConstantes.HEADER_SIZE + size];
            for (int i = 0; i < size; i++)
                frame[CommonConstantes.HEADER_SIZE + i] = (byte)(i % 1000 < 600 ? i / 1000 : i * 7);
            byte[] data = new byte[size];
            ExagoLUT lut = null;

            Assert.Equal(DataReceiver.DataState.OK, SendAndReceive(null, frame, CommonConstantes.Compression.RLE, data, ref lut));
            Assert.Equal(CommonConstantes.Compression.RLE, DataReceiver.Compression);
            Assert.True(DataReceiver.RleRatio > 0.3f);
            Assert.Equal(frame.Skip(CommonConstantes.HEADER_SIZE), data);

            // Changing the first byte proves the next receive overwrote data rather than leaving
            // the first frame in place.
            frame[CommonConstantes.HEADER_SIZE] = 99;
            Assert.Equal(DataReceiver.DataState.OK, SendAndReceive(null, frame, CommonConstantes.Compression.NONE, data, ref lut));
            Assert.Equal(CommonConstantes.Compression.NONE, DataReceiver.Compression);
            Assert.Equal(frame.Skip(CommonConstantes.HEADER_SIZE), data);

            // 128 * 384 * 2 = 98304 values, starting at -5000 so negative numbers cross the link
            // too.
            int[] table = Enumerable.Range(0, 128 * 384 * 2).Select(i => i * 7 - 5000).ToArray();
            byte[] lutBytes = new byte[table.Length * 4];
            DataReceiver.ToLittleEndian(lutBytes, 0, table);
            byte[] lutHeader = new byte[CommonConstantes.HEADER_SIZE];
            // A header whose first byte is 1, with the payload length in little-endian from byte
            // 1, makes the receiver fill lut instead of data.
            lutHeader[0] = 1;
            DataReceiver.ToLittleEndian(lutHeader, 1, (uint)lutBytes.Length);
            Assert.Equal(DataReceiver.DataState.OK, SendAndReceive(lutHeader, lutBytes, CommonConstantes.Compression.NONE, data, ref lut));
            Assert.Equal(table, lut.LUT);
            Assert.Equal(new Size(128, 384), lut.DataSize);

            // a payload that stops short times out on the receiver: not a good frame
            Assert.Equal(DataReceiver.DataState.ERROR, SendAndReceive(null, frame, CommonConstantes.Compression.NONE, new byte[size + 1], ref lut));
        }

        [Fact]
        public void R3_PaletteAndLutRoundTripAsText()
        {
            var palette = new SerializeablePalette(new[] { Color.FromArgb(1, 2, 3), Color.Red, Color.White });
            var paletteBack = (SerializeablePalette)TextClone.CloneBySerialization(palette);
            Assert.Equal(palette.Colors.Select(c => c.ToArgb()), paletteBack.Colors.Select(c => c.ToArgb()));

            // Negative and large values and the LUTType property must survive the text form.
            var lut = new ExagoLUT(new[] { 3, -1, 0x7FFF0000 }, new Size(128, 384), new Size(384, 384)) { LUTType = 2 };
            var lutBack = (ExagoLUT)TextClone.CloneBySerialization(lut);
            Assert.Equal(lut.LUT, lutBack.LUT);
            Assert.Equal(2, lutBack.LUTType);
            Assert.Equal(new Size(128, 384), lutBack.DataSize);
            Assert.Equal(new Size(384, 384), lutBack.ImageSize);
        }
    }
}
