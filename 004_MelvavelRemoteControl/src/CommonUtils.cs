using System;

namespace Melvavel.RemoteControl
{
	/// <summary>
	/// This class provides methods to translate between the frontend/backend
	/// ASCII text command and the actual string
	/// </summary>
	public class CommonUtils
	{
		// Returns a byte array with the ASCII representation of the given string
		public static byte [] ASCIIStringToBytes(string s)
		{
			return System.Text.Encoding.ASCII.GetBytes(s);
		}

		// Returns a string from the ASCII byte array representation
		public static string BytesToASCIIString(byte[] buffer, int count)
		{
			// Only the first count bytes are decoded, so a receive buffer larger than the message
			// can be passed as is.
			char[] chars = System.Text.Encoding.ASCII.GetChars(buffer,0, count);
			return new string(chars);
		}

		// Process the raw command abd returns [command] [=] [value]
		public static string SplitKeyValue(string s, out string value)
		{
			if(s == null)
			{
				value = string.Empty;
				return string.Empty;
			}

			int index = -1;

			// Only the first '=' splits the text, so "a=b=c" gives key "a" and value "b=c".
			for(int i = 0; i <s.Length; i++)
				if(s[i] == '=')
				{
					index = i;
					break;
				}

			// A trailing '=' with nothing after it, as in "cmd=", falls to the else branch and
			// yields "cmd" with an empty value.
			if(index > -1 && index < s.Length -1)
			{
				string v = s.Substring(index + 1);
				// Strips the spaces and double quotes that FormatResponse adds around values
				// containing a space.
				value = v.Trim(new char[]{' ', '\"'});
				return s.Substring(0, index);
			}
			else
			{
				value = string.Empty;
				return s.Trim(new char[]{'='});
			}
		}

		// Prepare a command to be sent to remote terminal
		public static string FormatCommand(string cmd, string value)
		{
			if(value == null || value.Length == 0)
				return cmd;
			else
				return string.Format("{0}={1}", cmd, value);
		}
		
		// Prepare a response to be sent to remote terminal
		public static string FormatResponse(bool ok, string value)
		{
			// Check if response is OK string
			if(value != null && value.StartsWith(CommonConstantes.OK))
			{
				return value;
			}
			else if(value != null && value.Length > 0)
			{
				// Check some space
				foreach(char c in value)
				{
					// A value with a space is quoted so the receiver's trim of quotes restores it
					// as one value, e.g. a b becomes "a b".
					if(c == ' ')
					{
						value = string.Format("\"{0}\"", value);
						break;
					}
				}
				return string.Format("{0}={1}", (ok)?CommonConstantes.OK:CommonConstantes.ERROR, value);
			}
			else
			{
				if(!ok)
					return CommonConstantes.ERROR;
				else
					return CommonConstantes.OK;
			}
		}
	}

	public class CommandResponse
	{
		public bool Ok;
		public string Message = string.Empty;
		public string Response = string.Empty;

		public CommandResponse(string error)
		{
			Ok = false;
			Message = error;
		}

		public CommandResponse(byte[] buffer, int count)
		{
			if(count <= 0)
			{
				Ok = false;
				Message = "<no response>";
				Response = string.Empty;
				return;
			}

			Response = CommonUtils.BytesToASCIIString(buffer, count);

			// Chek OK response FORMAT: OK or OK=[value]
			string cmd = CommonUtils.SplitKeyValue(Response, out Message);
			// Match is case sensitive; "ok" counts as an unknown code.
			switch(cmd)
			{
				case CommonConstantes.OK:
					Ok = true;
					break;
				case CommonConstantes.ERROR:
					Ok = false;
					break;
				default: // We don't understand the response
					Ok = false;
					Message="<unknown response code:" + cmd + ">";
					break;
			}						
		}
	}

	class ReceivedCommand
	{
		public bool Ok;
		public string Name = string.Empty;
		public string Value = string.Empty;
		public string Command = string.Empty;

		/// <summary>
		/// Ok here only means bytes arrived; the text itself is not validated.
		/// </summary>
		public ReceivedCommand(byte[] buffer, int count)
		{
			if(count <= 0)
			{
				Ok = false;
				return;
			}

			Ok = true;
			Command = CommonUtils.BytesToASCIIString(buffer, count);
			Name = CommonUtils.SplitKeyValue(Command, out Value);			
		}
	}

	// Call delegate. If you would use a return value, would be generated a convertion
	// as the protocol is text (Boolean) against the function signature
	public delegate bool CommandAction(string name, string value, out string error);

	// Delegate.- To deal with ACK and command data
	public delegate byte[] DelegateDataOnAck(out byte[] header);

	// Delegate to notify End
	public delegate void DelegateEnd();

	// Delegate to trace the flow
	public delegate void TraceFlow(string message);
}
