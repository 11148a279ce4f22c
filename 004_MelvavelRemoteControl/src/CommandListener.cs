/*
 * Connects out to a command peer over TCP and serves its text commands on a background thread.
 * Each read is decoded into a name and value, handed to the caller's action delegate, and answered
 * with a formatted response on the same stream. All state is static, so only one session exists;
 * Start first runs Stop, which closes the old connection and joins the old loop thread. Close
 * clears bRun before closing the stream, so the blocked read fails and the loop ends without an
 * error trace. A second connection to the same remote host on DATA_PORT carries data blocks, raw
 * or RLE-compressed, each sent only after the peer writes "OK".
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;
using Melvavel.RemoteControl.Communication;

namespace Melvavel.RemoteControl
{
	/// <summary>
	/// Summary description for CommandListener.
	/// </summary>
	public class CommandListener
	{
		/// <summary>
		/// Size of the read buffer; whatever one read returns, up to this many bytes, is decoded as
		/// one command.
		/// </summary>
		private const int COMMAND_LEN_MAX = 1024;
		
		private static CommandAction	actionOnCommand = null;
		private static TraceFlow		traceHandler    = null;
		private static DelegateEnd		endHandler      = null;

		private static TcpClient		client;
		private static Thread			thread;
		private static NetworkStream	stream;
		/// <summary>
		/// Cleared by Close, so a failing read or write is treated as a requested shutdown rather
		/// than an error.
		/// </summary>
		private static bool				bRun    = false;

		// used to send data
		private static TcpClient		dataTransmitter;

		 public static bool Start(int port,CommandAction action,TraceFlow trace,DelegateEnd end,string ip,out string error_reason )
		 {
			 Stop();

			actionOnCommand      = action;
			traceHandler         = trace;
			endHandler           = end;

			client				 = new TcpClient();
			try
			{
				// Connect blocks until the connection succeeds or throws; on failure the reason
				// goes to error_reason and false is returned.
				client.Connect(ip,port);
			}
			catch(Exception ex)
			{
				// Socket errors report both the error code and the native code; any other
				// exception is reported by its type name and message.
				if(ex.GetType()==typeof(SocketException))
				{
					SocketException soe = (SocketException)ex;
					error_reason = "Socket error:"+soe.ErrorCode+" native:"+soe.NativeErrorCode;
				}
				else
				   error_reason = ex.GetType().ToString()+":"+ex.Message;
				
				client.Close();
				client = null; 
				return false;
			}
		
			Trace ("connected tx buffer:"+client.SendBufferSize);
			stream  = client.GetStream();
			// Set before the thread starts, so Connected reports true as soon as Start returns.
			bRun    = true; // let's command loop run
			thread = new Thread(new ThreadStart(command_loop));
			thread.Priority = ThreadPriority.Highest;
			thread.Start();
			error_reason = string.Empty;
			return true;
		 }

		public static void Stop()
		{
			Close();
			// The old command loop ends, with its own end handler, before a new session starts.
			if(thread!=null && thread!=Thread.CurrentThread) thread.Join();
			client = null;
			thread = null;
			stream = null;
		}
		public static bool Connected()
		{
			// Needs both the running flag and the socket's last-known connected state.
			return bRun && (client!=null && client.Client.Connected);
		}

		private static IPAddress RemoteAddress()
		{
			if(Connected())
			{
				IPEndPoint remote = (IPEndPoint) client.Client.RemoteEndPoint;
				return remote.Address;
			}
			return null;
		}
		
		public static void Close()
		{
			// The data connection is closed along with the command connection; the loop thread is
			// not awaited here, only in Stop.
			CloseDataTransmitter();
			bRun = false;
			if(stream!=null) stream.Close();
			if(client!=null) client.Close();
		}

		private static void command_loop()
		{
			do
			{
				string body = string.Empty;
				// A timeout of -1 is an infinite wait, so the loop blocks until a command arrives,
				// the peer closes (zero bytes, not Ok) or the stream is closed.
				ReadResult read = Methods.WaitText(stream,COMMAND_LEN_MAX,-1);

				// is this still active?
				if(read.Ok==false)
				{
					// Every failed read ends the session; only an unexpected one is traced.
					if(bRun==false)
					{
						break; // could have been killed by process
					}
					else
					{
						Trace("read fails:"+read.ErrorMessage);
						break;
					} 
				}
				
				// decode command
				ReceivedCommand rxCommand=null;
				try
				{
					rxCommand = new ReceivedCommand(read.Buffer,read.BytesRead);
				}
				catch(Exception ex)
				{
					Trace("Error command format: exception "+ex.Message);
					// A command that cannot be parsed, whether by exception or by its Ok flag,
					// also ends the session rather than being skipped.
					break;
				}
				if(rxCommand.Ok==false)
				{
					Trace("Error command format:"+rxCommand.Command);
					break;
				}

				// let's execute the command
				bool result = actionOnCommand(rxCommand.Name, rxCommand.Value,out body);
				string response = CommonUtils.FormatResponse(result,body);

				// The trace keeps only the first 64 characters of a long response.
				if(response.Length <64) Trace("<<"+rxCommand.Name+"("+rxCommand.Value+") >>"+response);
				else                    Trace("<<"+rxCommand.Name+"("+rxCommand.Value+") >>"+response.Substring(0,64)+"...");

				WriteResult write = Methods.SendText(stream,response);

				// is this still active?
				if(write.Ok==false)
				{
					if(bRun==false)
					{
						break; // could have been killed by process
					}
					else
					{
						Trace("write fails:"+write.ErrorMessage);
						break;
					} 
				}

			}while(bRun);

			// Still true here only when the loop left through a read, decode or write failure, not
			// through Close.
			if(bRun)
			{
				Trace("exit thread by read or write error"); 
			}
			
			// Runs on the loop thread on every exit path, including after Stop.
			if(endHandler!=null) endHandler();
		}

		#region data stream
		/// <summary>
		/// Any existing data connection is replaced; without a live command connection there is no
		/// address and false is returned.
		/// </summary>
		public static bool OpenDataTransmitter()
		{
			if(dataTransmitter != null) CloseDataTransmitter();

			IPAddress address =  RemoteAddress();
			if(address!=null)
			{
				Trace ("try connecting "+address.ToString()+":"+CommonConstantes.DATA_PORT);
				dataTransmitter = new TcpClient();
				try
				{
					dataTransmitter.Connect(address.ToString(),CommonConstantes.DATA_PORT);
					Trace ("data stream connected");
					// Raised to 65536 bytes once connected.
					dataTransmitter.SendBufferSize = 65536;
					return true;
				}
				catch(Exception ex)
				{
					// On failure the client is closed and cleared, so SendDataOnAck then returns
					// false.
					Trace ("data stream error:"+ex.Message);
					CloseDataTransmitter();
				}
			}
			return false;
		}
		public static void CloseDataTransmitter()
		{
			if(dataTransmitter!=null)
			{
				dataTransmitter.Close();
				dataTransmitter = null;
			}
		}

		/// <summary>
		/// Blocks until the peer writes two bytes; a short read or anything other than "OK" returns
		/// false without sending. The delegate builds the block only after the ack.
		/// </summary>
		public static bool SendDataOnAck(DelegateDataOnAck data_buffer,CommonConstantes.Compression compression)
		{
			if(dataTransmitter!=null)
			{
				byte[] dataAck = new byte[2];
				int n = dataTransmitter.GetStream().Read(dataAck,0,dataAck.Length);
				if(n!=2)				return false;
				if(dataAck[0]!='O')      return false;
				if(dataAck[1]!='K')      return false;
				byte[] header;

				byte[] data = data_buffer(out header);
				byte[] rleImage = null;
				int datalen=0;

				switch(compression)
				{
					case CommonConstantes.Compression.NONE :
						rleImage = data;
						datalen = data.Length;
						break;
					case CommonConstantes.Compression.RLE :
						// Rle may return the raw input when compression would not fit; either way
						// datalen covers the block's own 8-byte header.
						datalen = Rle(data,ref rleImage);
						break;

				}
				// An optional separate header goes out before the block.
				if(header!=null)
				{
					dataTransmitter.GetStream().Write(header,0,header.Length);
				}
				dataTransmitter.GetStream().Write(rleImage,0,datalen);
				return true;
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Reused between calls and reallocated only when the input size changes; Rle returns this
		/// buffer, so its content is replaced by the next call.
		/// </summary>
		private static byte[] bufferCompression = null; // data buffer used for compression
		/// <summary>
		/// Encodes each byte after the header: two equal bytes are written out, followed by a count
		/// of further repeats from 0 to 255. Example: A A A A B becomes A A 2 B. A run of 257 bytes
		/// fills one pair with count 255, and state -1 then starts the next byte fresh.
		/// </summary>
		private static int Rle(byte[] img,ref byte[] compressed)
		{
			if(bufferCompression == null || bufferCompression.Length!=img.Length)
			{
				bufferCompression = new byte[img.Length];
			}
			// don't compress header
			Array.Copy(img,bufferCompression,CommonConstantes.HEADER_SIZE);
			int rlecounter = 0;
			byte rlebyte   = 0;
			byte c;
			int state      = -1; // rle not active
			int pos        = CommonConstantes.HEADER_SIZE;
			int i          = CommonConstantes.HEADER_SIZE;
			byte[] rleImage= bufferCompression;
			rleImage[2]    = (byte)CommonConstantes.Compression.RLE; // use rle


			while(i<img.Length)
			{
				c = img[i++];

				// When the output gets within three bytes of the input size, compression is
				// abandoned and the unmodified input, with its own header, is returned.
				if(pos >= (rleImage.Length-3))
				{
					// restore image uncompressed
					compressed = img;
					return img.Length;
				}
				switch(state)
				{
					case -1 : // not state
						rlebyte = c;
						state   = 0;
						break;
					case 0 : // idle state
						// A differing byte is held back one step, so a following equal byte can
						// still start a pair.
						if(c!=rlebyte)
						{
							rleImage[pos++] = rlebyte;
							rlebyte    = c;
						}
						else
						{
							rleImage[pos]   = rlebyte;
							rleImage[pos+1] = c;
							pos        +=2;
							state       = 1;
							rlecounter  = 0;
						}
						break;
					case 1 : // rle match enabled
						if(c!=rlebyte)
						{
							rleImage[pos++] = (byte) rlecounter;
							rlebyte    = c;
							state      = 0;
						}
						else
						{
							rlecounter++;
							if(rlecounter==255)
							{
								rleImage[pos++] = (byte) rlecounter;
								state      = -1;
							}
						}
						break;
				}
			}
			// Flushes the pending count or held byte; state -1 has nothing pending.
			if(state==1)
			{
				rleImage[pos++] = (byte) rlecounter;
			}
			else if(state==0)
			{
				rleImage[pos++] = rlebyte;
			}
			int datalen = pos-CommonConstantes.HEADER_SIZE;
			// The payload length is stored as 24 bits, little-endian, in bytes 4 to 6, and byte 7
			// is kept from the input; e.g. 70000 gives 0x70, 0x11, 0x01. The return value includes
			// the header.
			rleImage[4] = (byte) ((datalen & 0x0000ff));
			rleImage[5] = (byte) ((datalen & 0x00ff00) >>8);
			rleImage[6] = (byte) ((datalen & 0xff0000) >>16);

			compressed = rleImage;
			return pos;
		}

		private static void Trace(string message)
		{
			// Messages are dropped when no trace handler was given.
			if(traceHandler!=null) traceHandler(message);
		}
	}
}
