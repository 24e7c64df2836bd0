/*
 * A hand-written ANTLR lexer for the script language. mTokens reads ahead, picks one kind of token
 * through a fixed order of tests, consumes it and sets state.type. Keywords come from words and
 * operators from operators, each paired by index with its type. The SECTION tokens it yields are
 * what the editor splits scripts into sections by.
 */
using System.Text;
using Antlr.Runtime;

namespace Ixveren
{
// The lexer of the grammar Script.g3: its token types are ScriptParser's.
// Comments, white space, macros (#...) and section markers (%%...) go to the hidden channel.
public class ScriptLexer : Lexer
{
	public const int EOF=-1;
	public const int ADD=4;
	public const int AND=5;
	public const int ANDAND=6;
	public const int ARRAY_INIT=7;
	public const int ARROW=8;
	public const int ASSIGN=9;
	public const int ASSIGN_ADD=10;
	public const int ASSIGN_CWISEMUL=11;
	public const int ASSIGN_DIV=12;
	public const int ASSIGN_MOD=13;
	public const int ASSIGN_MUL=14;
	public const int ASSIGN_SUB=15;
	public const int BINARY=16;
	public const int BLOCK=17;
	public const int BREAK=18;
	public const int CALL_function=19;
	public const int CALL_parallel=20;
	public const int CALL_system=21;
	public const int CALL_ui=22;
	public const int COMMENT1=23;
	public const int COMMENT2=24;
	public const int COMMENT3=25;
	public const int CONTINUE=26;
	public const int CWISEMUL=27;
	public const int DEFINE=28;
	public const int DIV=29;
	public const int DOT=30;
	public const int DOUBLE=31;
	public const int ELEMENT=32;
	public const int ELSE=33;
	public const int EQ=34;
	public const int FOR=35;
	public const int FOREACH=36;
	public const int FOREACH_PARALLEL=37;
	public const int FUNCTION=38;
	public const int GE=39;
	public const int GT=40;
	public const int HEXADECIMAL=41;
	public const int ID=42;
	public const int IF=43;
	public const int INT=44;
	public const int LE=45;
	public const int LT=46;
	public const int MACRO=47;
	public const int MOD=48;
	public const int MUL=49;
	public const int NE=50;
	public const int NODE=51;
	public const int OR=52;
	public const int OROR=53;
	public const int POW=54;
	public const int RETURN=55;
	public const int SECTION=56;
	public const int STRING=57;
	public const int SUB=58;
	public const int TRANSPOSE=59;
	public const int TUPLE_INIT=60;
	public const int WHILE=61;
	public const int WS=62;
	public const int XOR=63;
	public const int T__64=64;
	public const int T__65=65;
	public const int T__66=66;
	public const int T__67=67;
	public const int T__68=68;
	public const int T__69=69;
	public const int T__70=70;
	public const int T__71=71;
	public const int T__72=72;
	public const int T__73=73;
	public const int T__74=74;
	public const int T__75=75;

	/// <summary>
	/// words[i] has type wordTypes[i]; "in", "parallel", "system", "ui" and "using" map to the
	/// literal types T__69 to T__73.
	/// </summary>
	static readonly string[] words = { "break", "continue", "define", "else", "for", "foreach", "foreachParallel", "if", "in", "parallel", "return", "system", "ui", "using", "while" };
	static readonly int[] wordTypes = { BREAK, CONTINUE, DEFINE, ELSE, FOR, FOREACH, FOREACH_PARALLEL, IF, T__69, T__70, RETURN, T__71, T__72, T__73, WHILE };
	/// <summary>
	/// Order matters because FindIndex takes the first match: each longer operator comes before its
	/// prefix, so "+=" is tried before "+" and ".*=" before ".*" and ".".
	/// </summary>
	static readonly string[] operators = { ".*=", "&&", "||", "==", "!=", "<=", ">=", "+=", "-=", "*=", "/=", "%=", ".*", "->", "^^", "+", "-", "*", "/", "%", "^", "&", "|", "<", ">", "=", ".", "[", "]", "(", ")", ",", ";", "{", "}", "'" };
	static readonly int[] operatorTypes = { ASSIGN_CWISEMUL, ANDAND, OROR, EQ, NE, LE, GE, ASSIGN_ADD, ASSIGN_SUB, ASSIGN_MUL, ASSIGN_DIV, ASSIGN_MOD, CWISEMUL, ARROW, XOR, ADD, SUB, MUL, DIV, MOD, POW, AND, OR, LT, GT, ASSIGN, DOT, ELEMENT, T__68, T__64, T__65, T__66, T__67, T__74, T__75, TRANSPOSE };

	public ScriptLexer(ICharStream input) : base(input) { }

	public override string GrammarFileName { get { return "Script.g3"; } }

	// A lexing error ends the parse as a parsing error does.
	public override void ReportError(RecognitionException e) { throw e; }

	/// <summary>
	/// True when the input continues with text; it only peeks and consumes nothing.
	/// </summary>
	bool next(string text)
	{
		for (int i = 0; i < text.Length; ++i)
			if (input.LA(i + 1) != text[i]) return false;
		return true;
	}

	/// <summary>
	/// Consumes up to and including end, for block comments. Reaching end of file first throws with
	/// the line where the token began.
	/// </summary>
	void until(string end, int type)
	{
		while (!next(end))
		{
			if (input.LA(1) == CharStreamConstants.EndOfFile) throw new MismatchedTokenException("\"" + end + "\" is missing", end[0], input, null) { Line = state.tokenStartLine };
			input.Consume();
		}
		Match(end);
		state.type = type;
	}

	public override void mTokens()
	{
		int c = input.LA(1);
		// These line tokens stop before the newline and leave it for a WS token.
		if (next("//") || next("#") || next("%%"))
		{
			// The type is decided by what follows: "//" starts with "/", "#" gives a macro, and
			// otherwise the match was "%%".
			state.type = next("/") ? COMMENT1 : next("#") ? MACRO : SECTION;
			while (input.LA(1) != '\n' && input.LA(1) != CharStreamConstants.EndOfFile) input.Consume();
		}
		else if (next("/*")) until("*/", COMMENT2);
		else if (next("%{")) until("%}", COMMENT3);
		else if (char.IsWhiteSpace((char)c))
		{
			while (input.LA(1) != CharStreamConstants.EndOfFile && char.IsWhiteSpace((char)input.LA(1))) input.Consume();
			state.type = WS;
		}
		else if (next("0b") || next("0B") || next("0x") || next("0X"))
		{
			// The second character picks the type. Every letter or digit after the prefix joins
			// the token, so "0b102" is one BINARY token.
			state.type = char.ToLower((char)input.LA(2)) == 'b' ? BINARY : HEXADECIMAL;
			input.Consume(); input.Consume();
			while (char.IsLetterOrDigit((char)input.LA(1))) input.Consume();
		}
		else if (char.IsDigit((char)c))
		{
			state.type = INT;
			while (char.IsDigit((char)input.LA(1))) input.Consume();
			// A '.' is taken only when a digit follows, so "3.x" lexes as INT, DOT, ID.
			if (input.LA(1) == '.' && char.IsDigit((char)input.LA(2)))
			{
				state.type = DOUBLE;
				input.Consume();
				while (char.IsDigit((char)input.LA(1))) input.Consume();
			}
			// An exponent needs a digit, optionally after a sign. "2e5" and "1.5e-3" are DOUBLE,
			// while in "2e" the "e" is left to become an ID.
			if (char.ToLower((char)input.LA(1)) == 'e' && (char.IsDigit((char)input.LA(2)) || (input.LA(2) == '-' || input.LA(2) == '+') && char.IsDigit((char)input.LA(3))))
			{
				state.type = DOUBLE;
				input.Consume(); input.Consume();
				while (char.IsDigit((char)input.LA(1))) input.Consume();
			}
		}
		else if (c == '"')
		{
			var text = new StringBuilder();
			input.Consume();
			while (input.LA(1) != '"')
			{
				if (input.LA(1) == CharStreamConstants.EndOfFile) throw new MismatchedTokenException("the string is not closed", '"', input, null) { Line = state.tokenStartLine };
				// Escapes: \n and \t become newline and tab, and any other escaped character
				// stands for itself, so \" and \\ give a quote and a backslash.
				if (input.LA(1) == '\\')
				{
					input.Consume();
					text.Append(input.LA(1) == 'n' ? '\n' : input.LA(1) == 't' ? '\t' : (char)input.LA(1));
				}
				else text.Append((char)input.LA(1));
				input.Consume();
			}
			input.Consume();
			state.type = STRING;
			// The token text is the unescaped content without quotes, so it differs from the
			// source.
			Text = text.ToString();
		}
		else if (char.IsLetter((char)c) || c == '_')
		{
			var text = new StringBuilder();
			while (char.IsLetterOrDigit((char)input.LA(1)) || input.LA(1) == '_')
			{
				text.Append((char)input.LA(1));
				input.Consume();
			}
			int i = System.Array.IndexOf(words, text.ToString());
			state.type = i < 0 ? ID : wordTypes[i];
		}
		else
		{
			int i = System.Array.FindIndex(operators, o => next(o));
			// No operator matches, so the character cannot start any token.
			if (i < 0) throw new NoViableAltException("unexpected character '" + (char)c + "'", "", 0, 0, input);
			Match(operators[i]);
			state.type = operatorTypes[i];
		}
		// Hidden tokens keep their line numbers in the stream, which is how the editor finds
		// SECTION tokens, while the parser reads only the default channel.
		if (state.type == WS || state.type == MACRO || state.type == SECTION || state.type == COMMENT1 || state.type == COMMENT2 || state.type == COMMENT3)
			state.channel = TokenChannels.Hidden;
	}
}
}
