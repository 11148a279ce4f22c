/*
 * Runs both ends of the remote-control link in one process over loopback. A TcpListener takes the
 * device side's connection, and CommandListener, started with Answer as its callback, plays that
 * device side. Main sends two commands and prints each parsed reply. DataReceiver then accepts a
 * data connection, acknowledges it and receives one RLE frame built by Frame, polling every 10 ms.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Melvavel.RemoteControl.Example
{
	/// <summary>
	/// The controller's part on this machine: it listens for the device side, sends it two
	/// commands, prints the parsed answers, then receives one RLE image frame.
	/// </summary>
	class Program
	{
		/// <summary>
		/// Reports success and gives back the value unchanged as the answer, so DEPTH with 120 is
		/// answered with 120.
		/// </summary>
		static bool Answer(string name, string value, out string answer)
		{
			answer = value;
			return true;
		}

		static byte[] Frame(out byte[] header)
		{
			header = null;
			// No header is handed back, and the header bytes at the start of the buffer stay zero.
			// Pixel i holds i / 512, so each run of 512 bytes shares one value, which gives RLE
			// long runs; the byte cast wraps the value after 256 runs.
			byte[] image = new byte[CommonConstantes.HEADER_SIZE + CommonConstantes.EXAGO_IMAGE_SIZE];
			for(int i = 0; i < CommonConstantes.EXAGO_IMAGE_SIZE; i++)
				image[CommonConstantes.HEADER_SIZE + i] = (byte)(i / 512);
			return image;
		}

		static int Main()
		{
			// The listener is started before CommandListener.Start, which is given the same port
			// and host.
			TcpListener listener = new TcpListener(IPAddress.Loopback, CommonConstantes.TCP_TEST_PORT);
			listener.Start();
			string error;
			if(!CommandListener.Start(CommonConstantes.TCP_TEST_PORT, Answer, null, null, "127.0.0.1", out error))
			{
				Console.WriteLine("device side: " + error);
				return 1;
			}
			NetworkStream stream = listener.AcceptTcpClient().GetStream();
			foreach(string[] command in new string[][] { new string[] { CommonConstantes.DEPTH, "120" }, new string[] { CommonConstantes.PROBE, "C360A convex" } })
			{
				byte[] text = CommonUtils.ASCIIStringToBytes(CommonUtils.FormatCommand(command[0], command[1]));
				stream.Write(text, 0, text.Length);
				// Each reply is taken from a single Read of at most 1024 bytes, so it has to
				// arrive whole in that one read.
				byte[] buffer = new byte[1024];
				CommandResponse response = new CommandResponse(buffer, stream.Read(buffer, 0, buffer.Length));
				Console.WriteLine(command[0] + ": " + (response.Ok ? "OK " : "ERROR ") + response.Message);
			}

			DataReceiver.Start();
			// Accept is polled until it reports the data connection; only then are the
			// acknowledgement and the frame sent.
			CommandListener.OpenDataTransmitter();
			while(!DataReceiver.Accept()) Thread.Sleep(10);
			DataReceiver.Ack();
			CommandListener.SendDataOnAck(Frame, CommonConstantes.Compression.RLE);
			// The target holds EXAGO_IMAGE_SIZE bytes, without the header. lut starts null and is
			// passed by reference to DataNoWait. The loop ends on the first state other than
			// NO_DATA, and only OK gives exit code 0.
			byte[] data = new byte[CommonConstantes.EXAGO_IMAGE_SIZE];
			ExagoLUT lut = null;
			DataReceiver.DataState state;
			while((state = DataReceiver.DataNoWait(data, ref lut)) == DataReceiver.DataState.NO_DATA) Thread.Sleep(10);
			Console.WriteLine("frame: " + state + " " + DataReceiver.Compression + ", " + data.Length + " bytes, " + (DataReceiver.RleRatio * 100).ToString("0") + " % saved");

			CommandListener.Stop();
			DataReceiver.Stop();
			listener.Stop();
			return state == DataReceiver.DataState.OK ? 0 : 1;
		}
	}
}
