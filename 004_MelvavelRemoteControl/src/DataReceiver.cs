/*
 * Receives the data stream on DATA_PORT. Start listens, Accept takes one client without blocking,
 * and DataNoWait reads one message once bytes are waiting. A message is an 8-byte header whose
 * first byte selects either an image frame, copied or RLE-decoded into the caller's buffer, or a
 * LUT that replaces the caller's ExagoLUT. Ack writes "OK", the two bytes
 * CommandListener.SendDataOnAck waits for before sending each block. All state is static, and only
 * one client is held at a time.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Drawing;

namespace Melvavel.RemoteControl
{
	public class DataReceiver
	{
		public enum DataState {OK, NO_DATA, ERROR};
		public delegate void DelegateLog(string message);

		private static TcpListener		dataListener;
		private static TcpClient		dataReceiver;
		public static DelegateLog	LogHandler  = null;
		/// <summary>
		/// Share of the frame saved by the last RLE message; e.g. 73728 compressed bytes for a
		/// 147456-byte buffer gives 0.5.
		/// </summary>
		public static float			RleRatio    = 0.0f;
		public static CommonConstantes.Compression	Compression  = CommonConstantes.Compression.NONE; // currently received compression

		/// <summary>
		/// Off by default, which silences HeavyLog.
		/// </summary>
		private static bool			bHeavyLog   = false;

		public static void Start()
		{
			Stop();

			Log("Listening for data stream connection on:"+CommonConstantes.DATA_PORT);
			// IPAddress.Any accepts connections on every local interface.
			IPEndPoint endpoint = new IPEndPoint(IPAddress.Any,CommonConstantes.DATA_PORT);
			dataListener = new TcpListener(endpoint);
			dataListener.Start();
		 }

		 /// <summary>
		 /// Returns true only when a new client was taken. It returns false when there is no
		 /// listener, a client is already held, nothing is pending, or accepting throws. Pending is
		 /// checked first, so the call never blocks.
		 /// </summary>
		 public static bool Accept()
		 {
			 if (dataListener!=null)
			 {
				 if(dataReceiver==null)
				 {
					 if(dataListener.Pending())
					 {	
						try
						{
							dataReceiver = dataListener.AcceptTcpClient();
							Log ("data stream connected");
							// Disables Nagle's algorithm, so small writes such as the ack leave at
							// once.
							dataReceiver.NoDelay = true;
							return true;
						}
						catch
						{
						}
					 }
				 }
			 }
			 return false;
		 }

		 
		/// <summary>
		/// Close errors are ignored; both fields end null, so Start and Accept begin fresh.
		/// </summary>
		public static void Stop()
		{
			if(dataReceiver!=null)
			{
				try
				{
					dataReceiver.Close();
				}
				catch
				{}
				dataReceiver = null;
			}
			if(dataListener!=null)
			{						 
				try
				{
					dataListener.Stop();
				}
				catch
				{}
				dataListener  = null;
			}
		 }

		/// <summary>
		/// Reverses CommandListener's Rle: a literal byte is copied, and a second equal byte turns
		/// the next byte into a count of further copies. Example: A A 2 B gives A A A A B. Writing
		/// past data or producing fewer bytes than data.Length returns ERROR, so a frame must
		/// decode to exactly the buffer size.
		/// </summary>
		private static DataState RLEUncompress(byte[] compressed,byte[] data)
		{
			int clen = compressed.Length;
			int i=0;
			int j=0;
			byte c1 = 0;
			byte c = 0;
			int state = -1; 
			int n;

			while(i<clen)
			{
				c = compressed[i++];
				switch(state)
				{
					case -1 :
						if(j<data.Length)
						{
						c1 = c;
						data[j++] =c1;
						state = 0;
						}
						else
						{
							Log("Rle error");
							return DataState.ERROR;
						}
						break;
					case 0 :
						if(j<data.Length)
						{
							if(c==c1)
							{
								data[j++] = c1;
								state = 1; // identical values
							}
							else
							{
								c1 = c;
								data[j++] = c1;
							}
						}
						else
						{
							Log("Rle error");
							return DataState.ERROR;
						}
						break;
					case 1: // current duplicated c1
						n = c;
						if((j+n)>data.Length)
						{
							Log("rle error dup");
							return DataState.ERROR;
						}
						while(n-->0)
						{
							data[j++] = c1;
						}
						state = -1;
						break;
				}
			}

			if(j!=data.Length)
			{
				Log("rle size mismatch");
				return DataState.ERROR;
			}
			return DataState.OK;
		}

		/// <summary>
		/// int_offset counts 4-byte words, so 1 reads bytes 4 to 7; e.g. 0x70, 0x11, 0x01, 0x00
		/// gives 70000. Values of 2^31 and above come back negative.
		/// </summary>
		public static int LittleEndian(byte[] bytes,int int_offset)
		{
			int    offset=int_offset*4;
			uint n =((uint)bytes[offset] + ((uint)bytes[offset+1]<<8) + ((uint)bytes[offset+2]<<16) + ((uint)bytes[offset+3]<<24)); 
			return (int)n;
		}

		public static void ToLittleEndian(byte[] bytes, int int_offset,uint u)
		{
			int offset=int_offset*4;
			bytes[offset+0] = (byte)((u & 0x000000ff) );
			bytes[offset+1] = (byte)((u & 0x0000ff00) >> 8);
			bytes[offset+2] = (byte)((u & 0x00ff0000) >> 16);
			bytes[offset+3] = (byte)((u & 0xff000000) >> 24);
		}

		/// <summary>
		/// Writes each int as one word from int_offset on; bytes must hold (int_offset +
		/// ints.Length) * 4 bytes.
		/// </summary>
		public static void ToLittleEndian(byte[] bytes, int int_offset,int[] ints)
		{
			uint u;
			int offset;

			for (int i=0;i<ints.Length;i++)
			{
				u = (uint) ints[i];
				offset = (int_offset + i)*4;
				bytes[offset+0] = (byte)((u & 0x000000ff) );
				bytes[offset+1] = (byte)((u & 0x0000ff00) >> 8);
				bytes[offset+2] = (byte)((u & 0x00ff0000) >> 16);
				bytes[offset+3] = (byte)((u & 0xff000000) >> 24);
			}
		}

		public static DataState DataNoWait(byte[] data,ref ExagoLUT exlut)
		{
			if(dataReceiver==null)
			{ 
				return DataState.NO_DATA;
			}

			// Returns at once when nothing is waiting, so callers can poll; the reads below each
			// block for up to 5 seconds.
			if(!(dataReceiver.GetStream().DataAvailable))  return DataState.NO_DATA;

			dataReceiver.ReceiveTimeout = 5000;

			byte[] header = new byte[CommonConstantes.HEADER_SIZE];
			int n = dataReceiver.GetStream().Read(header,0,header.Length);
			// The whole header must arrive in one read.
			if(n!=header.Length) return DataState.ERROR;

			int code = header[0];
			switch(code)
			{
				case 0:
					byte ignore = header[1];
					byte compression = header[2];
					// Recorded before the compression value is checked.
					Compression = (CommonConstantes.Compression) compression;
					int datasize = LittleEndian(header,1);
					int	psize = data.Length;
					int poffset=0;
					int nread;
					try
					{
						switch(compression)
						{
							case (int)CommonConstantes.Compression.NONE:
							{
								// An uncompressed frame fills exactly data.Length bytes; the
								// header's length field is not used here.
								while(psize>0)
								{
									nread = dataReceiver.GetStream().Read(data,poffset,psize);
									// A read of zero bytes means the peer closed mid-frame.
									if(nread<=0) return DataState.ERROR;
									psize   -= nread;
									poffset += nread;
								}
								HeavyLog("<<<data");
								break;
							}
							case (int)CommonConstantes.Compression.RLE:
							{
								HeavyLog("<<<rle data");
								// a valid rle stream never needs more than 3 bytes for 2 output bytes
								if(datasize<0 || datasize > 2L*data.Length)
								{
									Log(" data error: invalid rle size "+datasize);
									return DataState.ERROR;
								}
								psize = datasize;
								byte[] compressed = new byte[datasize];
								// Computed before the payload arrives, so it is set even if
								// reading then fails.
								RleRatio = (data.Length - datasize) / (float) data.Length;
								while(psize>0)
								{
									nread = dataReceiver.GetStream().Read(compressed,poffset,psize);
									if(nread<=0) return DataState.ERROR;
									psize   -= nread;
									poffset += nread;
								}
								return RLEUncompress(compressed,data);
							}
							default :
								return DataState.ERROR;
						}
					}
					catch(Exception ex )
					{
						// A payload that fails or times out while it is read is not a frame.
						Log (" data error: "+ex.Message);
						return DataState.ERROR;
					}
					return DataState.OK;
				case 1 :
					Dump("LUT HEADER",header);
					byte typelut = header[1];
					if(typelut!=0)
					{
						Log(" LUT error: invalid type "+typelut);
						return DataState.ERROR;
					}
					int datalut = LittleEndian(header,1);
					// Only a table of exactly 128*384*4*2 = 393216 bytes is accepted; it is read
					// as 98304 little-endian ints.
					if(datalut!=128*384*4*2)
					{
						Log (" LUT error: invalid size "+datalut);
						return DataState.ERROR;
					}

					byte[] lut = new byte[datalut];
					int npsize = lut.Length;
					int npoffset=0;
					int npread;
					// These reads are outside the try, so a timeout here throws to the caller.
					while(npsize>0)
					{
						npread = dataReceiver.GetStream().Read(lut,npoffset,npsize);
						if(npread<=0) return DataState.ERROR;
						npsize   -= npread;
						npoffset += npread;
					}

					// The caller's LUT is replaced only once the whole table has arrived.
					exlut = new ExagoLUT(new int[datalut/4],new Size(128,384),new Size(384,384));
					for(int i=0;i<exlut.LUT.Length;i++)
					{
						exlut.LUT[i] = LittleEndian(lut,i);
					}
					Log("<<ok LUT");
					return DataState.OK;
				default :
					return DataState.ERROR;
			}
		}

		/// <summary>
		/// Returns false when there is no client or when the write throws.
		/// </summary>
		public static bool Ack()
		{
			byte[] ack;

			try
			{
				if(dataReceiver!=null)
				{
					ack = new byte[2];
					ack[0] = (byte)'O';
					ack[1] = (byte)'K';

					HeavyLog(">>>ack");
						
					dataReceiver.GetStream().Write(ack,0,ack.Length);
					return true;
				}
			}
			catch(Exception ex)
			{
				Log("Data ack write error :"+ex.Message);
			}
			return false;
		}
		private static void Log(string message)
		{
			if(LogHandler!=null) LogHandler(message);
		}
		
		/// <summary>
		/// Logs bytes as hex, eight per line, each followed by a comma; "X" adds no padding, so
		/// 0x0A prints as A.
		/// </summary>
		private static void Dump(string title,byte[] bytes)
		{
			Log(title);

			StringBuilder sb = new StringBuilder();
			int len = bytes.Length;
			int offset=0;
			while(len>=8)
			{
				for(int i=0;i<8;i++)
				{
					sb.Append(bytes[offset+i].ToString("X"));
					sb.Append(',');
				}
				offset += 8;
				len -=8;
				Log(sb.ToString());
				sb.Length=0;
			}
			if(len>0)
			{
				do
				{
					sb.Append(bytes[offset].ToString("X"));
					sb.Append(',');
					len--;
					offset++;
				}while(len>0);
				Log(sb.ToString());
				sb.Length=0;
			}

		}
		private static void HeavyLog(string message)
		{
			if(bHeavyLog)
			{
				if(LogHandler!=null) LogHandler(message);
			}
		}
	}
}
