/*
 * Splits serialized text into tokens for Parsor. The whole input is read into one string at
 * construction. Get, Peek and UnGet move a cursor over that string and track line and column for
 * error messages. Next skips whitespace and returns a token kind, and for strings, numbers and
 * identifiers it also sets the token text. Undo holds one token that the next call to Next hands
 * back, which lets the parser look one token ahead.
 */
using System;

namespace Melvavel.Serialization {
internal class Lexor
{
	public enum LexUnits {
		UNKNOWN,
		END,
		EQUAL,
		BLOCK,
		END_BLOCK,
		DIM,
		END_DIM,
		LIST,
		END_LIST,
		CONTINUE,
		INTEGER,
		FLOATING,
		STRING,
		IDENTIFIANT,
		MINUS
	}
	public const char C_EQUAL	='=';
	public const char C_BLOCK	='{';
	public const char C_END_BLOCK='}';
	public const char C_DIM		='[';
	public const char C_END_DIM	=']';
	public const char C_LIST	='(';
	public const char C_END_LIST=')';
	public const char C_CONTINUE=',';
	public const char C_QUOTE='"';
	public const char C_ESCAPE='\\';
	public const char C_NULL='\0';
	public const char C_MINUS='-';

	private const int MAX_IDENTIFIANT_LEN=64;
	private const int MAX_HEXA_LEN=18;
	private const int MAX_INTERGER_LEN=19; //log10(2^64)
	private const int MAX_DECIMAL_LEN=30;
	private const int MAX_STRING_LEN=3000;

	/// <summary>
	/// iCurrent indexes strText. iLine counts from 1 and iOffset is the column. iPreviousOffset
	/// keeps the column reached before the last newline so that UnGet can step back across it.
	/// </summary>
	private string strText;
	private int iCurrent;
	private int iLine, iOffset, iPreviousOffset;

	/// <summary>
	/// A single pushed-back token. bUndone marks whether the slot is filled.
	/// </summary>
	private LexUnits luUndone;
	private string sUndone;
	private bool bUndone;

	public Lexor(string file)
	{
		iCurrent=0;
		iLine=1;
		iOffset=0;
		strText=string.Empty;
		System.IO.StreamReader sr=new System.IO.StreamReader(file);
		if(sr==null)
			return;
		strText=sr.ReadToEnd();
		sr.Close();
	}
	public Lexor(System.IO.TextReader tr)
	{
		iCurrent=0;
		iLine=1;
		iOffset=0;
		strText=tr.ReadToEnd();
	}
	/// <summary>
	/// The bool is not read. It only separates this overload, which takes the text itself, from the
	/// file-path one.
	/// </summary>
	public Lexor(string text, bool dummy)
	{
		iCurrent=0;
		iLine=1;
		iOffset=0;
		strText=text;
	}

	/// <summary>
	/// These are the characters that may end a number or identifier. '\0' stands for the end of the
	/// text.
	/// </summary>
	static bool IsSeparator(char c)
	{
		switch(c)
		{
			case C_NULL :
			case C_EQUAL :
			case C_BLOCK :
			case C_END_BLOCK :
			case C_DIM :
			case C_END_DIM :
			case C_LIST :
			case C_END_LIST :
			case C_CONTINUE :
			case '\t' :
			case '\n' :
			case '\r'	:
			case ' '	:
				return true;
		}
		return false;
	}

	private char Peek()
	{
		if(iCurrent<strText.Length)
			return strText[iCurrent];
		return C_NULL;
	}
	private char Get()
	{
		if(iCurrent>=strText.Length)
		{
			// The end of the text counts as one '\0' character, so UnGet steps back onto it.
			iCurrent++;
			iOffset++;
			return C_NULL;
		}
		char c=strText[iCurrent++];
		if(c=='\n')
		{
			iLine++;
			iPreviousOffset=iOffset;
			iOffset=0;
		}
		else
			iOffset++;
		return c;
	}
	/// <summary>
	/// Only the most recent newline can be stepped back over, because one previous column is
	/// stored.
	/// </summary>
	private void UnGet()
	{
		iCurrent--;
		//special case when UnGet called at the beginning of a line: the newline is given back
		if(--iOffset<0)
		{
			iOffset=iPreviousOffset;
			iLine--;
		}
	}
	public int Line
	{
		get{ return iLine;}
	}
	public int Offset
	{
		get{ return iOffset;}
	}
	
	/// <summary>
	/// The slot is emptied only by Next, so two Undo calls without a Next between them throw.
	/// </summary>
	public void Undo( LexUnits lu, string x)
	{
		if(bUndone)
			throw new Exception("Undo more than once not allowed");
		bUndone=true;
		luUndone=lu;
		sUndone=x;
	}

	public LexUnits Next(out string value)
	{
		value=null;
		if(bUndone)
		{
			bUndone=false;
			value=sUndone;
			return luUndone;
		}
		while(true)
		{
			char c=Get();
			switch(c)
			{
				case C_NULL :
					return LexUnits.END;
				case '\t' :
				case '\n' :
				case '\r' :
				case ' '  :
					//just skip
					break;
				case C_EQUAL :
					return LexUnits.EQUAL;
				case C_LIST :
					return LexUnits.LIST;
				case C_END_LIST :
					return LexUnits.END_LIST;
				case C_BLOCK :
					return LexUnits.BLOCK;
				case C_END_BLOCK :
					return LexUnits.END_BLOCK;
				case C_DIM :
					return LexUnits.DIM;
				case C_END_DIM :
					return LexUnits.END_DIM;
				case C_CONTINUE :
					return LexUnits.CONTINUE;
				case C_QUOTE :
					value=GetString();
					return LexUnits.STRING;
				case C_MINUS :
					// A '-' followed by a non-digit becomes MINUS, as in -Infinity. Followed by a
					// digit, the '-' starts a negative number.
					char c1=Peek();
					if(!char.IsDigit(c1))
						return LexUnits.MINUS;
					value=GetNumber(C_MINUS, out LexUnits lu_ret);
					return lu_ret;
				case '0' : case '1' : case '2' : case '3' : case '4' :
				case '5' : case '6' : case '7' : case '8' : case '9' :
					value=GetNumber(c, out LexUnits lu);
					return lu;
				// Letters start an identifier. Any other character becomes UNKNOWN, which the
				// parser rejects.
				default :
					{
						if(char.IsLetter(c))
						{
							value=GetIdentifiant();
							return LexUnits.IDENTIFIANT;
						}
						//unknown
						return LexUnits.UNKNOWN;
					}
			}//switch
		}//while
	}

	/// <summary>
	/// Called just after the opening quote. A backslash consumes the next character
	/// unconditionally, and the result drops only the backslash, so \" gives " and \n gives the
	/// letter n. The text between the quotes is returned.
	/// </summary>
	private string GetString()
	{
		int start=iCurrent;
		int esc_char=0;
		bool closed=false;
		while(!closed)
		{
			char c=Get();
			switch(c)
			{
				case C_QUOTE :
					closed=true;
					break;
				case C_NULL :
					throw new Exception("Unterminated string");
				case C_ESCAPE :
					Get();
					esc_char++;
					break;
			}
		}
		// The length excludes the closing quote. For the input a\"b" it is 4 with one escape, so
		// the copy has 3 characters: a"b.
		int len=iCurrent-1-start;
		if(esc_char==0)
			return strText.Substring(start, len);
		else
		{
			//remove the escape character
			char[] card=new char[len-esc_char];
			bool esc=false;
			for(int i=0, ii=0 ; i<len ; i++)
			{
				char c=strText[start+i];
				if(!esc && c==C_ESCAPE)
					esc=true;
				else
				{
					esc=false;
					card[ii++]=c;
				}
			}
			return new string(card);
		}
	}

	enum NumberState { ZERO, HEX, INT, DECIMAL, EXPONENT_SIGN, EXPONENT }
	/// <summary>
	/// Starts on a character already read, so start includes a leading digit or '-'. A FLOATING
	/// result is given only for a '.' or an exponent.
	/// </summary>
	private string GetNumber( char first, out LexUnits lex)
	{
		lex=LexUnits.INTEGER;
		int start=iCurrent-1;
		NumberState state=first=='0'?NumberState.ZERO:NumberState.INT;
		// Here sign means that a digit is required next. It is set after '-', "0x", '.', and a sign
		// in an exponent, so "1." and "-" are rejected.
		bool sign=first==C_MINUS;
		char c;
		while(true)
		{
			c=Get();
			if(sign)
			{
				if(char.IsDigit(c) ||
					(state==NumberState.HEX && (c>='A' && c<='F' || c>='a' && c<='f')))
				{
					sign=false;
					continue;
				}
				throw new Exception("Digit expected in number");
			}
			if(state==NumberState.ZERO)
			{
				if(c=='x')
				{
					state=NumberState.HEX;
					sign=true;
					continue;
				}
				state=NumberState.INT;
			}
			// Trace "0x1F,": '0' gives ZERO, 'x' gives HEX, '1' and 'F' are accepted, and ',' ends
			// the number, which yields INTEGER "0x1F". Trace "-2.5e+3 ": INT, then DECIMAL, then
			// EXPONENT_SIGN, then EXPONENT, and the result is FLOATING.
			switch(state)
			{
				case NumberState.HEX :
					if(c>='A' && c<='F' || c>='a' && c<='f')
					continue;
					break;
				case NumberState.INT :
					if(c=='.')
					{
						state=NumberState.DECIMAL;
						sign=true;
						lex=LexUnits.FLOATING;
						continue;
					}
					if(c=='e' || c=='E')
					{
						state=NumberState.EXPONENT_SIGN;
						lex=LexUnits.FLOATING;
						continue;
					}
					break;
				case NumberState.DECIMAL :
					if(c=='e' || c=='E')
					{
						state=NumberState.EXPONENT_SIGN;
						continue;
					}
					break;
				case NumberState.EXPONENT_SIGN :
					// The exponent takes an optional sign, as the "g" format writes it: 1e+10, 1e-5.
					state=NumberState.EXPONENT;
					if(c=='-' || c=='+')
					{
						sign=true;
						continue;
					}
					if(!char.IsDigit(c))
						throw new Exception("Digit expected in number");
					continue;
			}
			// Plain digits continue in every state, which also covers decimal digits inside HEX.
			if(!char.IsDigit(c))
				break;
		}
		// The terminating character is given back so that Next reads it as its own token. Text
		// such as "12a" throws instead.
		if(IsSeparator(c))
		{
			UnGet();
			return strText.Substring(start, iCurrent-start);
		}
		throw new Exception("Invalid character in number");
	}

	/// <summary>
	/// Identifiers are letters, digits and '_' after a leading letter, and they must end on a
	/// separator, so "abc-" throws.
	/// </summary>
	private string GetIdentifiant()
	{
		int start=iCurrent-1;
		char c;
		while(true)
		{
			c=Get();
			if(!char.IsLetterOrDigit(c) && c!='_')
				break;
		};
		if(IsSeparator(c))
		{
			UnGet();
			return strText.Substring(start, iCurrent-start);
		}
		throw new Exception("Invalid character in identifiant");
	}
}//end of class
}//end of namespace
