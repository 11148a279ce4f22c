/*
 * Blocking helpers for a NetworkStream. SendText starts an asynchronous write and waits on the
 * result's event until write_callback records the outcome. WaitText and WaitData make one
 * synchronous Read with an optional timeout. Each returns a result object whose Ok flag says
 * whether the write completed or at least one byte arrived.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace Melvavel.RemoteControl.Communication
{
	public class GenericResult
	{
		public NetworkStream Stream;
		public bool Ok =false;
		/// <summary>
		/// Signalled by write_callback; SendText waits on it.
		/// </summary>
		public ManualResetEvent	Done = new ManualResetEvent(false);
		public string ErrorMessage = string.Empty;
	}
	public class WriteResult : GenericResult
	{
		public byte[]	Data;
		public string	Text               = string.Empty;

		public WriteResult(string txt,NetworkStream stream)
		{
			Text   = txt;
			Data   = CommonUtils.ASCIIStringToBytes(txt);
			Stream = stream;
		}
	}
	public class ReadResult : GenericResult
	{
		public byte[]	Buffer;
		public int		BytesRead=0;

		public ReadResult(int size,NetworkStream stream)
		{
			Buffer = new byte[size];
			Stream = stream;
		}
	}
	public class Methods
	{
		public static WriteResult SendText(NetworkStream stream, string text)
		{
			WriteResult result = new WriteResult(text,stream);

			stream.BeginWrite(result.Data, 0, result.Data.Length, new AsyncCallback(write_callback), result);
			// Waits with no timeout until the callback has run.
			result.Done.WaitOne();

			return result;
		}
	    public static ReadResult WaitText(NetworkStream stream,int max, int timeout)
		{
			 ReadResult result = new ReadResult(max,stream);
			 try
			 {
				 // a stream already closed by Stop fails here, as a read would
				 if(stream.CanTimeout)
				 {
					// A timeout of -1 is Timeout.Infinite, an unbounded wait.
					stream.ReadTimeout = timeout;
				 }
				 // One Read returns whatever has arrived, up to max bytes, and returns 0 when the
				 // peer has closed.
				 result.BytesRead = stream.Read(result.Buffer,0,result.Buffer.Length);
			 }
			 catch(Exception ex)
			 {
				 result.ErrorMessage = ex.Message;
			 }
			 result.Ok = (result.BytesRead>0);
			 // Filled in even after a successful read, so callers must check Ok before the
			 // message.
			 if(result.ErrorMessage==string.Empty) result.ErrorMessage="[no response]";
			 return result;
		}
		public static ReadResult WaitData(NetworkStream stream,int expected, int timeout)
		{
			ReadResult result = new ReadResult(expected,stream);
			// Here the timeout is set outside the try, so an exception from it reaches the caller.
			if(stream.CanTimeout)
			{
				stream.ReadTimeout = timeout;
			}
			try
			{
			  result.BytesRead = stream.Read(result.Buffer,0,result.Buffer.Length);
			}
			catch(Exception ex)
			{
				result.ErrorMessage = ex.Message;
			}
			result.Ok = (result.BytesRead>0);
			if(result.ErrorMessage==string.Empty) result.ErrorMessage="[no response]";
			return result;
		}
		private static void write_callback(IAsyncResult result)
		{
			WriteResult write = (WriteResult) result.AsyncState;
			try
			{
				// EndWrite rethrows any write error; Done is set in every case, so SendText always
				// resumes.
				write.Stream.EndWrite(result);
				write.Ok = true;
			}
			catch(Exception ex)
			{
				write.ErrorMessage = ex.Message;
				write.Ok = false;
			}
			write.Done.Set();
		}

		private static void ResumeRead(IAsyncResult async,ReadResult read)
		{
			try
			{
				read.BytesRead = read.Stream.EndRead(async);
				read.Ok = (read.BytesRead>0);
				if(!read.Ok) 
					read.ErrorMessage = "Timeout";
				else
					read.ErrorMessage = string.Empty;
			}
			catch(Exception ex)
			{
				read.ErrorMessage = ex.Message;
				read.Ok = false;
			}
		}

		private static void waitread_callback(IAsyncResult result)
		{
			ReadResult read = (ReadResult) result.AsyncState;
			ResumeRead(result,read);
			read.Done.Set();
		}
	}
}
