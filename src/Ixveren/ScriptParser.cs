using System.CodeDom.Compiler;
using System;
using System.Collections.Generic;
using Antlr.Runtime;

using Antlr.Runtime.Tree;
using RewriteRuleITokenStream	= Antlr.Runtime.Tree.RewriteRuleTokenStream;
/** \cond */
namespace Ixveren 
{

[GeneratedCode("ANTLR", "3.5.0.2")]
[System.CLSCompliant(false)]
public class ScriptParser : Parser 
{
    public Dictionary<string, IxverenTree> functions = new Dictionary<string, IxverenTree>();
    public Dictionary<string, int> ID2index = new Dictionary<string, int>();
    public List<string> nameSpaces = new List<string>();

	internal static readonly string[] tokenNames = new string[]{
		"<invalid>",		"<EOR>",		"<DOWN>",		"<UP>", "ADD", "AND", "ANDAND", "ARRAY_INIT", "ARROW", "ASSIGN", "ASSIGN_ADD", "ASSIGN_CWISEMUL", "ASSIGN_DIV", "ASSIGN_MOD", "ASSIGN_MUL", "ASSIGN_SUB", "BINARY", "BLOCK", "BREAK", "CALL_function", "CALL_parallel", "CALL_system", "CALL_ui", "COMMENT1", "COMMENT2", "COMMENT3", "CONTINUE", "CWISEMUL", "DEFINE", "DIV", "DOT", "DOUBLE", "ELEMENT", "ELSE", "EQ", "FOR", "FOREACH", "FOREACH_PARALLEL", "FUNCTION", "GE", "GT", "HEXADECIMAL", "ID", "IF", "INT", "LE", "LT", "MACRO", "MOD", "MUL", "NE", "NODE", "OR", "OROR", "POW", "RETURN", "SECTION", "STRING", "SUB", "TRANSPOSE", "TUPLE_INIT", "WHILE", "WS", "XOR", "'('", "')'", "','", "';'", "']'", "'in'", "'parallel'", "'system'", "'ui'", "'using'", "'{'", "'}'"
	};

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

	private ITreeAdaptor adaptor;
	private DFA11 dfa11;
	private DFA38 dfa38;

	#region Override Members

	public override string[] TokenNames { get { return tokenNames; } }
	public override string GrammarFileName { get { return "Script.g3"; } }
	#endregion


		#region Constructor
		public ScriptParser( ITokenStream input )
			: this( input, new RecognizerSharedState() )
		{
		}

		public ScriptParser( ITokenStream input, RecognizerSharedState state )
			: base( input, state )
		{
			ITreeAdaptor adaptor = null;
			TreeAdaptor = ( adaptor != null ) ? adaptor : new CommonTreeAdaptor();
		}

		public ITreeAdaptor TreeAdaptor
		{
			get { return this.adaptor; }
			set {
			    this.adaptor = value;
			}
		}
	
		#endregion


	#region Grammar methods
	// $ANTLR start "parse"
	[GrammarRule("parse")]
	public AstParserRuleReturnScope<IxverenTree, IToken> parse()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken EOF3 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> function1 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> statement2 = null;

		RewriteRuleITokenStream stream_EOF = new RewriteRuleITokenStream(adaptor,"token EOF");
		RewriteRuleSubtreeStream stream_function = new RewriteRuleSubtreeStream(adaptor,"rule function");
		RewriteRuleSubtreeStream stream_statement = new RewriteRuleSubtreeStream(adaptor,"rule statement");
		try 
    	{
			while (true)
			{
				int alt1 = 2;
				int LA1_0 = input.LA(1);

				if ((LA1_0==DEFINE))
				{
					alt1 = 1;
				}

				if (alt1 != 1)
					break;

				PushFollow(Follow._function_in_parse393);
				function1 = function();
				PopFollow();

				stream_function.Add(function1.Tree);
			}

			while (true)
			{
				int alt2 = 2;
				int LA2_0 = input.LA(1);

				if ((LA2_0==BREAK||LA2_0==CONTINUE||(LA2_0>=FOR && LA2_0<=FOREACH_PARALLEL)||(LA2_0>=ID && LA2_0<=IF)||LA2_0==RETURN||LA2_0==WHILE||LA2_0==64||LA2_0==67||(LA2_0>=70 && LA2_0<=74)))
				{
					alt2 = 1;
				}

				if (alt2 != 1)
					break;

				PushFollow(Follow._statement_in_parse396);
				statement2 = statement();
				PopFollow();

				stream_statement.Add(statement2.Tree);
			}

			EOF3 = (IToken)Match(input,EOF,Follow._EOF_in_parse399); 
			stream_EOF.Add(EOF3);


			{
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (IxverenTree)adaptor.Nil();
			{
				IxverenTree root_1 = (IxverenTree)adaptor.Nil();
				root_1 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(BLOCK, "BLOCK"), root_1);

				{
				IxverenTree root_2 = (IxverenTree)adaptor.Nil();
				root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(BLOCK, "BLOCK"), root_2);

				while ( stream_function.HasNext )
				{
					adaptor.AddChild(root_2, stream_function.NextTree());

				}
				stream_function.Reset();

				adaptor.AddChild(root_1, root_2);
				}
				{
				IxverenTree root_2 = (IxverenTree)adaptor.Nil();
				root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(BLOCK, "BLOCK"), root_2);

				while ( stream_statement.HasNext )
				{
					adaptor.AddChild(root_2, stream_statement.NextTree());

				}
				stream_statement.Reset();

				adaptor.AddChild(root_1, root_2);
				}

				adaptor.AddChild(root_0, root_1);
			}

			retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "parse"

	// $ANTLR start "function"
	[GrammarRule("function")]
	private AstParserRuleReturnScope<IxverenTree, IToken> function()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken DEFINE4 = null;
		IToken ASSIGN5 = null;
		IToken ID6 = null;
		IToken char_literal7 = null;
		IToken char_literal9 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> vlist8 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> vlist10 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> slist11 = null;

		RewriteRuleITokenStream stream_DEFINE = new RewriteRuleITokenStream(adaptor,"token DEFINE");
		RewriteRuleITokenStream stream_ASSIGN = new RewriteRuleITokenStream(adaptor,"token ASSIGN");
		RewriteRuleITokenStream stream_ID = new RewriteRuleITokenStream(adaptor,"token ID");
		RewriteRuleITokenStream stream_64 = new RewriteRuleITokenStream(adaptor,"token 64");
		RewriteRuleITokenStream stream_65 = new RewriteRuleITokenStream(adaptor,"token 65");
		RewriteRuleSubtreeStream stream_vlist = new RewriteRuleSubtreeStream(adaptor,"rule vlist");
		RewriteRuleSubtreeStream stream_slist = new RewriteRuleSubtreeStream(adaptor,"rule slist");
		try 
    	{
			DEFINE4 = (IToken)Match(input,DEFINE,Follow._DEFINE_in_function439); 
			stream_DEFINE.Add(DEFINE4);

			int alt5 = 2;
			int LA5_0 = input.LA(1);

			if ((LA5_0==ID))
			{
				int LA5_1 = input.LA(2);

				if ((LA5_1==ASSIGN||LA5_1==66))
				{
					alt5 = 1;
				}
			}

			if (alt5 == 1)
			{
				PushFollow(Follow._vlist_in_function444);
				vlist8 = vlist();
				PopFollow();

				stream_vlist.Add(vlist8.Tree);
				ASSIGN5 = (IToken)Match(input,ASSIGN,Follow._ASSIGN_in_function446); 
				stream_ASSIGN.Add(ASSIGN5);
			}

			ID6 = (IToken)Match(input,ID,Follow._ID_in_function452); 
			stream_ID.Add(ID6);

			char_literal7 = (IToken)Match(input,64,Follow._64_in_function454); 
			stream_64.Add(char_literal7);

			int alt6 = 2;
			int LA6_0 = input.LA(1);

			if ((LA6_0==ID))
			{
				alt6 = 1;
			}

			if (alt6 == 1)
			{
				PushFollow(Follow._vlist_in_function458);
				vlist10 = vlist();
				PopFollow();

				stream_vlist.Add(vlist10.Tree);
			}

			char_literal9 = (IToken)Match(input,65,Follow._65_in_function461); 
			stream_65.Add(char_literal9);

			PushFollow(Follow._slist_in_function463);
			slist11 = slist();
			PopFollow();

			stream_slist.Add(slist11.Tree);

			{
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_result = new RewriteRuleSubtreeStream(adaptor, "rule a", vlist8!=null ? vlist8.Tree : null);
			RewriteRuleSubtreeStream stream_params = new RewriteRuleSubtreeStream(adaptor, "rule c", vlist10!=null ? vlist10.Tree : null);
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (IxverenTree)adaptor.Nil();
			{
				IxverenTree root_1 = (IxverenTree)adaptor.Nil();
				root_1 = (IxverenTree)adaptor.BecomeRoot(stream_DEFINE.NextNode(), root_1);

				{
				IxverenTree root_2 = (IxverenTree)adaptor.Nil();
				root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(NODE, "NODE"), root_2);

				if ( stream_result.HasNext )
				{
					adaptor.AddChild(root_2, stream_result.NextTree());

				}
				stream_result.Reset();

				adaptor.AddChild(root_1, root_2);
				}
				adaptor.AddChild(root_1, stream_ID.NextNode());
				{
				IxverenTree root_2 = (IxverenTree)adaptor.Nil();
				root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(NODE, "NODE"), root_2);

				if ( stream_params.HasNext )
				{
					adaptor.AddChild(root_2, stream_params.NextTree());

				}
				stream_params.Reset();

				adaptor.AddChild(root_1, root_2);
				}
				adaptor.AddChild(root_1, stream_slist.NextTree());

				adaptor.AddChild(root_0, root_1);
			}

			retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

				functions[ID6.Text + "____" + retval.Tree.GetChild(2).ChildCount.ToString()] = retval.Tree;

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "function"


	// $ANTLR start "vlist"
	[GrammarRule("vlist")]
	private AstParserRuleReturnScope<IxverenTree, IToken> vlist()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		AstParserRuleReturnScope<IxverenTree, IToken> variable12 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> variable14 = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			PushFollow(Follow._variable_in_vlist499);
			variable12 = variable();
			PopFollow();

			adaptor.AddChild(root_0, variable12.Tree);
			while (true)
			{
				int alt7 = 2;
				int LA7_0 = input.LA(1);

				if ((LA7_0==66))
				{
					alt7 = 1;
				}

				if (alt7 != 1)
					break;

				Match(input,66,Follow._66_in_vlist502); 
				PushFollow(Follow._variable_in_vlist505);
				variable14 = variable();
				PopFollow();

				adaptor.AddChild(root_0, variable14.Tree);
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "vlist"


	// $ANTLR start "variable"
	[GrammarRule("variable")]
	private AstParserRuleReturnScope<IxverenTree, IToken> variable()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken ID15 = null;

		IxverenTree ID15_tree = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			ID15 = (IToken)Match(input,ID,Follow._ID_in_variable518); 
			ID15_tree = (IxverenTree)adaptor.Create(ID15);
			adaptor.AddChild(root_0, ID15_tree);

			if (ID2index.ContainsKey(ID15.Text) == false)
			   ID2index.Add(ID15.Text, ID2index.Count);
			ID15_tree.index =  ID2index[ID15.Text];

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "variable"


	// $ANTLR start "statement"
	[GrammarRule("statement")]
	private AstParserRuleReturnScope<IxverenTree, IToken> statement()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken char_literal17 = null;
		IToken BREAK22 = null;
		IToken CONTINUE28 = null;
		IToken RETURN34 = null;
		IToken FOR33 = null;
		IToken char_literal35 = null;
		IToken char_literal39 = null;
		IToken char_literal42 = null;
		IToken char_literal44 = null;
		IToken set49 = null;
		IToken IF58 = null;
		IToken WHILE97 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> initAssign = null;
		AstParserRuleReturnScope<IxverenTree, IToken> stepAssign = null;
		AstParserRuleReturnScope<IxverenTree, IToken> assign16 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> call18 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr36 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> slist38 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> variable40 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr41 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> slist43 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr60 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> slist62 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr66 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> slist68 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> slist70 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> slist71 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr72 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr74 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> slist75 = null;

		IxverenTree char_literal17_tree = null;
		IxverenTree BREAK22_tree = null;
		IxverenTree CONTINUE28_tree = null;
		IxverenTree RETURN34_tree = null;
		IxverenTree IF58_tree = null;
		IxverenTree WHILE97_tree = null;
		RewriteRuleITokenStream stream_FOR = new RewriteRuleITokenStream(adaptor,"token FOR");
		RewriteRuleITokenStream stream_64 = new RewriteRuleITokenStream(adaptor,"token 64");
		RewriteRuleITokenStream stream_67 = new RewriteRuleITokenStream(adaptor,"token 67");
		RewriteRuleITokenStream stream_65 = new RewriteRuleITokenStream(adaptor,"token 65");
		RewriteRuleSubtreeStream stream_assign = new RewriteRuleSubtreeStream(adaptor,"rule assign");
		RewriteRuleSubtreeStream stream_expr = new RewriteRuleSubtreeStream(adaptor,"rule expr");
		RewriteRuleSubtreeStream stream_slist = new RewriteRuleSubtreeStream(adaptor,"rule slist");
		try 
    	{
			int alt11 = 12;
			try 
			{
				alt11 = dfa11.Predict(input);
			}
			catch (NoViableAltException)
			{
				throw;
			}
			switch (alt11) 
			{
			case 1:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				char_literal17 = (IToken)Match(input,67,Follow._67_in_statement533); 
				char_literal17_tree = (IxverenTree)adaptor.Create(char_literal17);
				adaptor.AddChild(root_0, char_literal17_tree);

				}
				break;
			case 2:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				PushFollow(Follow._assign_in_statement538);
				assign16 = assign();
				PopFollow();

				adaptor.AddChild(root_0, assign16.Tree);
				Match(input,67,Follow._67_in_statement540); 

				}
				break;
			case 3:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				BREAK22 = (IToken)Match(input,BREAK,Follow._BREAK_in_statement546); 
				BREAK22_tree = (IxverenTree)adaptor.Create(BREAK22);
				root_0 = (IxverenTree)adaptor.BecomeRoot(BREAK22_tree, root_0);

				Match(input,67,Follow._67_in_statement549); 

				}
				break;
			case 4:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				CONTINUE28 = (IToken)Match(input,CONTINUE,Follow._CONTINUE_in_statement555); 
				CONTINUE28_tree = (IxverenTree)adaptor.Create(CONTINUE28);
				root_0 = (IxverenTree)adaptor.BecomeRoot(CONTINUE28_tree, root_0);

				Match(input,67,Follow._67_in_statement558); 

				}
				break;
			case 5:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				RETURN34 = (IToken)Match(input,RETURN,Follow._RETURN_in_statement564); 
				RETURN34_tree = (IxverenTree)adaptor.Create(RETURN34);
				root_0 = (IxverenTree)adaptor.BecomeRoot(RETURN34_tree, root_0);

				Match(input,67,Follow._67_in_statement567); 

				}
				break;
			case 6:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				PushFollow(Follow._call_in_statement573);
				call18 = call();
				PopFollow();

				adaptor.AddChild(root_0, call18.Tree);
				Match(input,67,Follow._67_in_statement575); 

				}
				break;
			case 7:
				{
				FOR33 = (IToken)Match(input,FOR,Follow._FOR_in_statement581); 
				stream_FOR.Add(FOR33);

				char_literal35 = (IToken)Match(input,64,Follow._64_in_statement583); 
				stream_64.Add(char_literal35);

				int alt8 = 2;
				int LA8_0 = input.LA(1);

				if ((LA8_0==ID||LA8_0==64))
				{
					alt8 = 1;
				}

				if (alt8 == 1)
				{
					PushFollow(Follow._assign_in_statement587);
					initAssign = assign();
					PopFollow();

					stream_assign.Add(initAssign.Tree);
				}

				char_literal39 = (IToken)Match(input,67,Follow._67_in_statement590); 
				stream_67.Add(char_literal39);

				int alt9 = 2;
				int LA9_0 = input.LA(1);

				if ((LA9_0==AND||LA9_0==BINARY||(LA9_0>=DOUBLE && LA9_0<=ELEMENT)||(LA9_0>=HEXADECIMAL && LA9_0<=ID)||LA9_0==INT||LA9_0==MUL||(LA9_0>=STRING && LA9_0<=SUB)||LA9_0==64||(LA9_0>=70 && LA9_0<=72)||LA9_0==74))
				{
					alt9 = 1;
				}

				if (alt9 == 1)
				{
					PushFollow(Follow._expr_in_statement592);
					expr36 = expr();
					PopFollow();

					stream_expr.Add(expr36.Tree);
				}

				char_literal42 = (IToken)Match(input,67,Follow._67_in_statement595); 
				stream_67.Add(char_literal42);

				int alt10 = 2;
				int LA10_0 = input.LA(1);

				if ((LA10_0==ID||LA10_0==64))
				{
					alt10 = 1;
				}

				if (alt10 == 1)
				{
					PushFollow(Follow._assign_in_statement599);
					stepAssign = assign();
					PopFollow();

					stream_assign.Add(stepAssign.Tree);
				}

				char_literal44 = (IToken)Match(input,65,Follow._65_in_statement602); 
				stream_65.Add(char_literal44);

				PushFollow(Follow._slist_in_statement604);
				slist38 = slist();
				PopFollow();

				stream_slist.Add(slist38.Tree);

				{
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_init = new RewriteRuleSubtreeStream(adaptor, "rule a", initAssign!=null ? initAssign.Tree : null);
				RewriteRuleSubtreeStream stream_step = new RewriteRuleSubtreeStream(adaptor, "rule b", stepAssign!=null ? stepAssign.Tree : null);
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (IxverenTree)adaptor.Nil();
				{
					IxverenTree root_1 = (IxverenTree)adaptor.Nil();
					root_1 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(FOR, "FOR"), root_1);

					{
					IxverenTree root_2 = (IxverenTree)adaptor.Nil();
					root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(NODE, "NODE"), root_2);

					if ( stream_init.HasNext )
					{
						adaptor.AddChild(root_2, stream_init.NextTree());

					}
					stream_init.Reset();

					adaptor.AddChild(root_1, root_2);
					}
					{
					IxverenTree root_2 = (IxverenTree)adaptor.Nil();
					root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(NODE, "NODE"), root_2);

					if ( stream_expr.HasNext )
					{
						adaptor.AddChild(root_2, stream_expr.NextTree());

					}
					stream_expr.Reset();

					adaptor.AddChild(root_1, root_2);
					}
					{
					IxverenTree root_2 = (IxverenTree)adaptor.Nil();
					root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(NODE, "NODE"), root_2);

					if ( stream_step.HasNext )
					{
						adaptor.AddChild(root_2, stream_step.NextTree());

					}
					stream_step.Reset();

					adaptor.AddChild(root_1, root_2);
					}
					adaptor.AddChild(root_1, stream_slist.NextTree());

					adaptor.AddChild(root_0, root_1);
				}

				retval.Tree = root_0;
				}
				}
				break;
			case 8:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				set49 = input.LT(1);
				set49 = input.LT(1);
				if ((input.LA(1)>=FOREACH && input.LA(1)<=FOREACH_PARALLEL))
				{
					input.Consume();
					root_0 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(set49), root_0);
					state.errorRecovery = false;
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}

				Match(input,64,Follow._64_in_statement648); 
				PushFollow(Follow._variable_in_statement651);
				variable40 = variable();
				PopFollow();

				adaptor.AddChild(root_0, variable40.Tree);
				Match(input,69,Follow._69_in_statement653); 
				PushFollow(Follow._expr_in_statement656);
				expr41 = expr();
				PopFollow();

				adaptor.AddChild(root_0, expr41.Tree);
				Match(input,65,Follow._65_in_statement658); 
				PushFollow(Follow._slist_in_statement661);
				slist43 = slist();
				PopFollow();

				adaptor.AddChild(root_0, slist43.Tree);

				}
				break;
			case 9:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				IF58 = (IToken)Match(input,IF,Follow._IF_in_statement666); 
				IF58_tree = (IxverenTree)adaptor.Create(IF58);
				root_0 = (IxverenTree)adaptor.BecomeRoot(IF58_tree, root_0);

				Match(input,64,Follow._64_in_statement669); 
				PushFollow(Follow._expr_in_statement672);
				expr60 = expr();
				PopFollow();

				adaptor.AddChild(root_0, expr60.Tree);
				Match(input,65,Follow._65_in_statement674); 
				PushFollow(Follow._slist_in_statement677);
				slist62 = slist();
				PopFollow();

				adaptor.AddChild(root_0, slist62.Tree);
				while (true)
				{
					int alt13 = 2;

					if (input.LA(1)==ELSE && input.LA(2)==IF)
					{
						alt13 = 1;
					}

					if (alt13 != 1)
						break;

					Match(input,ELSE,Follow._ELSE_in_statement680); 
					Match(input,IF,Follow._IF_in_statement683); 
					Match(input,64,Follow._64_in_statement686); 
					PushFollow(Follow._expr_in_statement689);
					expr66 = expr();
					PopFollow();

					adaptor.AddChild(root_0, expr66.Tree);
					Match(input,65,Follow._65_in_statement691); 
					PushFollow(Follow._slist_in_statement694);
					slist68 = slist();
					PopFollow();

					adaptor.AddChild(root_0, slist68.Tree);
				}

				int alt14 = 2;
				int LA14_0 = input.LA(1);

				if ((LA14_0==ELSE))
				{
					alt14 = 1;
				}

				if (alt14 == 1)
				{
					Match(input,ELSE,Follow._ELSE_in_statement699); 
					PushFollow(Follow._slist_in_statement702);
					slist70 = slist();
					PopFollow();

					adaptor.AddChild(root_0, slist70.Tree);
				}

				}
				break;
			case 10:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				PushFollow(Follow._slist_in_statement709);
				slist71 = slist();
				PopFollow();

				adaptor.AddChild(root_0, slist71.Tree);

				}
				break;
			case 11:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				WHILE97 = (IToken)Match(input,WHILE,Follow._WHILE_in_statement714); 
				WHILE97_tree = (IxverenTree)adaptor.Create(WHILE97);
				root_0 = (IxverenTree)adaptor.BecomeRoot(WHILE97_tree, root_0);

				Match(input,64,Follow._64_in_statement717); 
				PushFollow(Follow._expr_in_statement720);
				expr72 = expr();
				PopFollow();

				adaptor.AddChild(root_0, expr72.Tree);
				Match(input,66,Follow._66_in_statement722); 
				PushFollow(Follow._expr_in_statement725);
				expr74 = expr();
				PopFollow();

				adaptor.AddChild(root_0, expr74.Tree);
				Match(input,65,Follow._65_in_statement727); 
				PushFollow(Follow._slist_in_statement730);
				slist75 = slist();
				PopFollow();

				adaptor.AddChild(root_0, slist75.Tree);

				}
				break;
			case 12:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				PushFollow(Follow._using_in_statement735);
				@using();
				PopFollow();

				}
				break;

			}
			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "statement"


	// $ANTLR start "slist"
	[GrammarRule("slist")]
	private AstParserRuleReturnScope<IxverenTree, IToken> slist()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken char_literal99 = null;
		IToken char_literal101 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> statement100 = null;

		RewriteRuleITokenStream stream_74 = new RewriteRuleITokenStream(adaptor,"token 74");
		RewriteRuleITokenStream stream_75 = new RewriteRuleITokenStream(adaptor,"token 75");
		RewriteRuleSubtreeStream stream_statement = new RewriteRuleSubtreeStream(adaptor,"rule statement");
		try 
    	{
			char_literal99 = (IToken)Match(input,74,Follow._74_in_slist745); 
			stream_74.Add(char_literal99);

			while (true)
			{
				int alt18 = 2;
				int LA18_0 = input.LA(1);

				if ((LA18_0==BREAK||LA18_0==CONTINUE||(LA18_0>=FOR && LA18_0<=FOREACH_PARALLEL)||(LA18_0>=ID && LA18_0<=IF)||LA18_0==RETURN||LA18_0==WHILE||LA18_0==64||LA18_0==67||(LA18_0>=70 && LA18_0<=74)))
				{
					alt18 = 1;
				}

				if (alt18 != 1)
					break;

				PushFollow(Follow._statement_in_slist747);
				statement100 = statement();
				PopFollow();

				stream_statement.Add(statement100.Tree);
			}

			char_literal101 = (IToken)Match(input,75,Follow._75_in_slist750); 
			stream_75.Add(char_literal101);


			{
			retval.Tree = root_0;
			RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

			root_0 = (IxverenTree)adaptor.Nil();
			{
				IxverenTree root_1 = (IxverenTree)adaptor.Nil();
				root_1 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(BLOCK, "BLOCK"), root_1);

				while ( stream_statement.HasNext )
				{
					adaptor.AddChild(root_1, stream_statement.NextTree());

				}
				stream_statement.Reset();

				adaptor.AddChild(root_0, root_1);
			}

			retval.Tree = root_0;
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "slist"

	// $ANTLR start "assign"
	[GrammarRule("assign")]
	private AstParserRuleReturnScope<IxverenTree, IToken> assign()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken ASSIGN80 = null;
		IToken set83 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> storage77 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> storage79 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> call81 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr84 = null;

		IxverenTree ASSIGN80_tree = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			PushFollow(Follow._storage_in_assign777);
			storage77 = storage();
			PopFollow();

			adaptor.AddChild(root_0, storage77.Tree);

			int alt20 = 2;
			int LA20_0 = input.LA(1);

			if ((LA20_0==66))
			{
				alt20 = 1;
			}
			else if ((LA20_0>=ASSIGN && LA20_0<=ASSIGN_SUB))
			{
				alt20 = 2;
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 14, 0, input, 1);

				throw nvae;
			}

			switch (alt20) 
			{
			case 1:
				{
				int cnt19 = 0;
				while (true)
				{
					int alt19 = 2;
					int LA19_0 = input.LA(1);

					if ((LA19_0==66))
					{
						alt19 = 1;
					}

					if (alt19 == 1)
					{
						Match(input,66,Follow._66_in_assign787); 
						PushFollow(Follow._storage_in_assign790);
						storage79 = storage();
						PopFollow();

						adaptor.AddChild(root_0, storage79.Tree);
					}
					else
					{
						if (cnt19 >= 1)
							break;

						EarlyExitException eee = new EarlyExitException(13, input);
						throw eee;
					}
					cnt19++;
				}

				ASSIGN80 = (IToken)Match(input,ASSIGN,Follow._ASSIGN_in_assign794); 
				ASSIGN80_tree = (IxverenTree)adaptor.Create(ASSIGN80);
				root_0 = (IxverenTree)adaptor.BecomeRoot(ASSIGN80_tree, root_0);

				PushFollow(Follow._call_in_assign797);
				call81 = call();
				PopFollow();

				adaptor.AddChild(root_0, call81.Tree);
				}
				break;
			case 2:
				{
				set83 = input.LT(1);
				set83 = input.LT(1);
				if ((input.LA(1)>=ASSIGN && input.LA(1)<=ASSIGN_SUB))
				{
					input.Consume();
					root_0 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(set83), root_0);
					state.errorRecovery = false;
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}

				PushFollow(Follow._expr_in_assign832);
				expr84 = expr();
				PopFollow();

				adaptor.AddChild(root_0, expr84.Tree);

				}
				break;

			}
			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "assign"


	// $ANTLR start "storage"
	[GrammarRule("storage")]
	private AstParserRuleReturnScope<IxverenTree, IToken> storage()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken selector = null;
		IToken ID88 = null;
		IToken ELEMENT89 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> variable85 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr87 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr90 = null;

		IxverenTree ID88_tree = null;
		IxverenTree ELEMENT89_tree = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			int alt21 = 2;
			int LA21_0 = input.LA(1);

			if ((LA21_0==ID))
			{
				alt21 = 1;
			}
			else if ((LA21_0==64))
			{
				alt21 = 2;
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 15, 0, input, 1);

				throw nvae;
			}

			switch (alt21) 
			{
			case 1:
				{
				PushFollow(Follow._variable_in_storage844);
				variable85 = variable();
				PopFollow();

				adaptor.AddChild(root_0, variable85.Tree);

				}
				break;
			case 2:
				{
				Match(input,64,Follow._64_in_storage848); 
				PushFollow(Follow._expr_in_storage851);
				expr87 = expr();
				PopFollow();

				adaptor.AddChild(root_0, expr87.Tree);
				Match(input,65,Follow._65_in_storage853); 

				}
				break;

			}

			while (true)
			{
				int alt22 = 3;
				int LA22_0 = input.LA(1);

				if ((LA22_0==ARROW||LA22_0==DOT))
				{
					alt22 = 1;
				}
				else if ((LA22_0==ELEMENT))
				{
					alt22 = 2;
				}

				if (alt22 == 1)
				{
					selector = input.LT(1);
					selector = input.LT(1);
					if (input.LA(1)==ARROW||input.LA(1)==DOT)
					{
						input.Consume();
						root_0 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(selector), root_0);
						state.errorRecovery = false;
					}
					else
					{
						MismatchedSetException mse = new MismatchedSetException(null,input);
						throw mse;
					}

					ID88 = (IToken)Match(input,ID,Follow._ID_in_storage867); 
					ID88_tree = (IxverenTree)adaptor.Create(ID88);
					adaptor.AddChild(root_0, ID88_tree);
				}
				else if (alt22 == 2)
				{
					ELEMENT89 = (IToken)Match(input,ELEMENT,Follow._ELEMENT_in_storage871); 
					ELEMENT89_tree = (IxverenTree)adaptor.Create(ELEMENT89);
					root_0 = (IxverenTree)adaptor.BecomeRoot(ELEMENT89_tree, root_0);

					PushFollow(Follow._expr_in_storage874);
					expr90 = expr();
					PopFollow();

					adaptor.AddChild(root_0, expr90.Tree);
					Match(input,68,Follow._68_in_storage876); 
				}
				else
				{
					break;
				}
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "storage"


	// $ANTLR start "call"
	[GrammarRule("call")]
	private AstParserRuleReturnScope<IxverenTree, IToken> call()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken ID92 = null;
		IToken DOT93 = null;
		IToken ID94 = null;
		IToken char_literal95 = null;
		IToken char_literal96 = null;
		IToken string_literal100 = null;
		IToken DOT102 = null;
		IToken ID103 = null;
		IToken char_literal104 = null;
		IToken char_literal105 = null;
		IToken string_literal108 = null;
		IToken DOT111 = null;
		IToken ID112 = null;
		IToken char_literal113 = null;
		IToken char_literal114 = null;
		IToken string_literal117 = null;
		IToken DOT120 = null;
		IToken ID121 = null;
		IToken char_literal122 = null;
		IToken char_literal123 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> elist97 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> elist106 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> elist115 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> elist124 = null;

		RewriteRuleITokenStream stream_ID = new RewriteRuleITokenStream(adaptor,"token ID");
		RewriteRuleITokenStream stream_DOT = new RewriteRuleITokenStream(adaptor,"token DOT");
		RewriteRuleITokenStream stream_64 = new RewriteRuleITokenStream(adaptor,"token 64");
		RewriteRuleITokenStream stream_65 = new RewriteRuleITokenStream(adaptor,"token 65");
		RewriteRuleITokenStream stream_70 = new RewriteRuleITokenStream(adaptor,"token 70");
		RewriteRuleITokenStream stream_71 = new RewriteRuleITokenStream(adaptor,"token 71");
		RewriteRuleITokenStream stream_72 = new RewriteRuleITokenStream(adaptor,"token 72");
		RewriteRuleSubtreeStream stream_elist = new RewriteRuleSubtreeStream(adaptor,"rule elist");
		try 
    	{
			int alt29 = 4;
			switch (input.LA(1)) 
			{
			case ID:
				{
				alt29 = 1;
				}
				break;
			case 70:
				{
				alt29 = 2;
				}
				break;
			case 71:
				{
				alt29 = 3;
				}
				break;
			case 72:
				{
				alt29 = 4;
				}
				break;
			default:
				{
					NoViableAltException nvae = new NoViableAltException("", 25, 0, input, 1);

					throw nvae;
				}
			}

			switch (alt29) 
			{
			case 1:
				{
				ID92 = (IToken)Match(input,ID,Follow._ID_in_call893); 
				stream_ID.Add(ID92);

				while (true)
				{
					int alt23 = 2;
					int LA23_0 = input.LA(1);

					if ((LA23_0==DOT))
					{
						alt23 = 1;
					}

					if (alt23 != 1)
						break;

					DOT93 = (IToken)Match(input,DOT,Follow._DOT_in_call896); 
					stream_DOT.Add(DOT93);

					ID94 = (IToken)Match(input,ID,Follow._ID_in_call898); 
					stream_ID.Add(ID94);
				}

				char_literal95 = (IToken)Match(input,64,Follow._64_in_call902); 
				stream_64.Add(char_literal95);

				int alt24 = 2;
				int LA24_0 = input.LA(1);

				if ((LA24_0==AND||LA24_0==BINARY||(LA24_0>=DOUBLE && LA24_0<=ELEMENT)||(LA24_0>=HEXADECIMAL && LA24_0<=ID)||LA24_0==INT||LA24_0==MUL||(LA24_0>=STRING && LA24_0<=SUB)||LA24_0==64||(LA24_0>=70 && LA24_0<=72)||LA24_0==74))
				{
					alt24 = 1;
				}

				if (alt24 == 1)
				{
					PushFollow(Follow._elist_in_call904);
					elist97 = elist();
					PopFollow();

					stream_elist.Add(elist97.Tree);
				}

				char_literal96 = (IToken)Match(input,65,Follow._65_in_call907); 
				stream_65.Add(char_literal96);


				{
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (IxverenTree)adaptor.Nil();
				{
					IxverenTree root_1 = (IxverenTree)adaptor.Nil();
					root_1 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(CALL_function, "CALL_function"), root_1);

					{
					IxverenTree root_2 = (IxverenTree)adaptor.Nil();
					root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(FUNCTION, "FUNCTION"), root_2);

					if ( !(stream_ID.HasNext) ) {
						throw new RewriteEarlyExitException();
					}
					while ( stream_ID.HasNext )
					{
						adaptor.AddChild(root_2, stream_ID.NextNode());

					}
					stream_ID.Reset();

					adaptor.AddChild(root_1, root_2);
					}
					if ( stream_elist.HasNext )
					{
						adaptor.AddChild(root_1, stream_elist.NextTree());

					}
					stream_elist.Reset();

					adaptor.AddChild(root_0, root_1);
				}

				retval.Tree = root_0;
				}
				}
				break;
			case 2:
				{
				string_literal100 = (IToken)Match(input,70,Follow._70_in_call935); 
				stream_70.Add(string_literal100);

				int cnt25 = 0;
				while (true)
				{
					int alt25 = 2;
					int LA25_0 = input.LA(1);

					if ((LA25_0==DOT))
					{
						alt25 = 1;
					}

					if (alt25 == 1)
					{
						DOT102 = (IToken)Match(input,DOT,Follow._DOT_in_call938); 
						stream_DOT.Add(DOT102);

						ID103 = (IToken)Match(input,ID,Follow._ID_in_call940); 
						stream_ID.Add(ID103);
					}
					else
					{
						if (cnt25 >= 1)
							break;

						EarlyExitException eee = new EarlyExitException(19, input);
						throw eee;
					}
					cnt25++;
				}

				char_literal104 = (IToken)Match(input,64,Follow._64_in_call944); 
				stream_64.Add(char_literal104);

				int alt26 = 2;
				int LA26_0 = input.LA(1);

				if ((LA26_0==AND||LA26_0==BINARY||(LA26_0>=DOUBLE && LA26_0<=ELEMENT)||(LA26_0>=HEXADECIMAL && LA26_0<=ID)||LA26_0==INT||LA26_0==MUL||(LA26_0>=STRING && LA26_0<=SUB)||LA26_0==64||(LA26_0>=70 && LA26_0<=72)||LA26_0==74))
				{
					alt26 = 1;
				}

				if (alt26 == 1)
				{
					PushFollow(Follow._elist_in_call946);
					elist106 = elist();
					PopFollow();

					stream_elist.Add(elist106.Tree);
				}

				char_literal105 = (IToken)Match(input,65,Follow._65_in_call949); 
				stream_65.Add(char_literal105);


				{
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (IxverenTree)adaptor.Nil();
				{
					IxverenTree root_1 = (IxverenTree)adaptor.Nil();
					root_1 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(CALL_parallel, "CALL_parallel"), root_1);

					{
					IxverenTree root_2 = (IxverenTree)adaptor.Nil();
					root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(FUNCTION, "FUNCTION"), root_2);

					adaptor.AddChild(root_2, stream_70.NextNode());
					if ( !(stream_ID.HasNext) ) {
						throw new RewriteEarlyExitException();
					}
					while ( stream_ID.HasNext )
					{
						adaptor.AddChild(root_2, stream_ID.NextNode());

					}
					stream_ID.Reset();

					adaptor.AddChild(root_1, root_2);
					}
					if ( stream_elist.HasNext )
					{
						adaptor.AddChild(root_1, stream_elist.NextTree());

					}
					stream_elist.Reset();

					adaptor.AddChild(root_0, root_1);
				}

				retval.Tree = root_0;
				}
				}
				break;
			case 3:
				{
				string_literal108 = (IToken)Match(input,71,Follow._71_in_call977); 
				stream_71.Add(string_literal108);

				int cnt27 = 0;
				while (true)
				{
					int alt27 = 2;
					int LA27_0 = input.LA(1);

					if ((LA27_0==DOT))
					{
						alt27 = 1;
					}

					if (alt27 == 1)
					{
						DOT111 = (IToken)Match(input,DOT,Follow._DOT_in_call980); 
						stream_DOT.Add(DOT111);

						ID112 = (IToken)Match(input,ID,Follow._ID_in_call982); 
						stream_ID.Add(ID112);
					}
					else
					{
						if (cnt27 >= 1)
							break;

						EarlyExitException eee = new EarlyExitException(21, input);
						throw eee;
					}
					cnt27++;
				}

				char_literal113 = (IToken)Match(input,64,Follow._64_in_call986); 
				stream_64.Add(char_literal113);

				int alt28 = 2;
				int LA28_0 = input.LA(1);

				if ((LA28_0==AND||LA28_0==BINARY||(LA28_0>=DOUBLE && LA28_0<=ELEMENT)||(LA28_0>=HEXADECIMAL && LA28_0<=ID)||LA28_0==INT||LA28_0==MUL||(LA28_0>=STRING && LA28_0<=SUB)||LA28_0==64||(LA28_0>=70 && LA28_0<=72)||LA28_0==74))
				{
					alt28 = 1;
				}

				if (alt28 == 1)
				{
					PushFollow(Follow._elist_in_call988);
					elist115 = elist();
					PopFollow();

					stream_elist.Add(elist115.Tree);
				}

				char_literal114 = (IToken)Match(input,65,Follow._65_in_call991); 
				stream_65.Add(char_literal114);


				{
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (IxverenTree)adaptor.Nil();
				{
					IxverenTree root_1 = (IxverenTree)adaptor.Nil();
					root_1 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(CALL_system, "CALL_system"), root_1);

					{
					IxverenTree root_2 = (IxverenTree)adaptor.Nil();
					root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(FUNCTION, "FUNCTION"), root_2);

					adaptor.AddChild(root_2, stream_71.NextNode());
					if ( !(stream_ID.HasNext) ) {
						throw new RewriteEarlyExitException();
					}
					while ( stream_ID.HasNext )
					{
						adaptor.AddChild(root_2, stream_ID.NextNode());

					}
					stream_ID.Reset();

					adaptor.AddChild(root_1, root_2);
					}
					if ( stream_elist.HasNext )
					{
						adaptor.AddChild(root_1, stream_elist.NextTree());

					}
					stream_elist.Reset();

					adaptor.AddChild(root_0, root_1);
				}

				retval.Tree = root_0;
				}
				}
				break;
			case 4:
				{
				string_literal117 = (IToken)Match(input,72,Follow._72_in_call1019); 
				stream_72.Add(string_literal117);

				int cnt30 = 0;
				while (true)
				{
					int alt30 = 2;
					int LA30_0 = input.LA(1);

					if ((LA30_0==DOT))
					{
						alt30 = 1;
					}

					if (alt30 == 1)
					{
						DOT120 = (IToken)Match(input,DOT,Follow._DOT_in_call1022); 
						stream_DOT.Add(DOT120);

						ID121 = (IToken)Match(input,ID,Follow._ID_in_call1024); 
						stream_ID.Add(ID121);
					}
					else
					{
						if (cnt30 >= 1)
							break;

						EarlyExitException eee = new EarlyExitException(23, input);
						throw eee;
					}
					cnt30++;
				}

				char_literal122 = (IToken)Match(input,64,Follow._64_in_call1028); 
				stream_64.Add(char_literal122);

				int alt31 = 2;
				int LA31_0 = input.LA(1);

				if ((LA31_0==AND||LA31_0==BINARY||(LA31_0>=DOUBLE && LA31_0<=ELEMENT)||(LA31_0>=HEXADECIMAL && LA31_0<=ID)||LA31_0==INT||LA31_0==MUL||(LA31_0>=STRING && LA31_0<=SUB)||LA31_0==64||(LA31_0>=70 && LA31_0<=72)||LA31_0==74))
				{
					alt31 = 1;
				}

				if (alt31 == 1)
				{
					PushFollow(Follow._elist_in_call1030);
					elist124 = elist();
					PopFollow();

					stream_elist.Add(elist124.Tree);
				}

				char_literal123 = (IToken)Match(input,65,Follow._65_in_call1033); 
				stream_65.Add(char_literal123);


				{
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (IxverenTree)adaptor.Nil();
				{
					IxverenTree root_1 = (IxverenTree)adaptor.Nil();
					root_1 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(CALL_ui, "CALL_ui"), root_1);

					{
					IxverenTree root_2 = (IxverenTree)adaptor.Nil();
					root_2 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(FUNCTION, "FUNCTION"), root_2);

					adaptor.AddChild(root_2, stream_72.NextNode());
					if ( !(stream_ID.HasNext) ) {
						throw new RewriteEarlyExitException();
					}
					while ( stream_ID.HasNext )
					{
						adaptor.AddChild(root_2, stream_ID.NextNode());

					}
					stream_ID.Reset();

					adaptor.AddChild(root_1, root_2);
					}
					if ( stream_elist.HasNext )
					{
						adaptor.AddChild(root_1, stream_elist.NextTree());

					}
					stream_elist.Reset();

					adaptor.AddChild(root_0, root_1);
				}

				retval.Tree = root_0;
				}
				}
				break;

			}
			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		       retval.Tree.functionName = retval.Tree.GetChild(0).ToStringTree().Replace("(FUNCTION ", "").Replace(")", "").Replace(" ", ".");

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "call"


	// $ANTLR start "elist"
	[GrammarRule("elist")]
	private AstParserRuleReturnScope<IxverenTree, IToken> elist()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		AstParserRuleReturnScope<IxverenTree, IToken> expr125 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr127 = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			PushFollow(Follow._expr_in_elist1066);
			expr125 = expr();
			PopFollow();

			adaptor.AddChild(root_0, expr125.Tree);
			while (true)
			{
				int alt32 = 2;
				int LA32_0 = input.LA(1);

				if ((LA32_0==66))
				{
					alt32 = 1;
				}

				if (alt32 != 1)
					break;

				Match(input,66,Follow._66_in_elist1069); 
				PushFollow(Follow._expr_in_elist1072);
				expr127 = expr();
				PopFollow();

				adaptor.AddChild(root_0, expr127.Tree);
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "elist"


	// $ANTLR start "expr"
	[GrammarRule("expr")]
	private AstParserRuleReturnScope<IxverenTree, IToken> expr()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken set129 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> bit128 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> bit130 = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			PushFollow(Follow._bit_in_expr1081);
			bit128 = bit();
			PopFollow();

			adaptor.AddChild(root_0, bit128.Tree);
			while (true)
			{
				int alt33 = 2;
				int LA33_0 = input.LA(1);

				if ((LA33_0==ANDAND||LA33_0==OROR))
				{
					alt33 = 1;
				}

				if (alt33 != 1)
					break;

				set129 = input.LT(1);
				set129 = input.LT(1);
				if (input.LA(1)==ANDAND||input.LA(1)==OROR)
				{
					input.Consume();
					root_0 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(set129), root_0);
					state.errorRecovery = false;
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}

				PushFollow(Follow._bit_in_expr1093);
				bit130 = bit();
				PopFollow();

				adaptor.AddChild(root_0, bit130.Tree);
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "expr"


	// $ANTLR start "bit"
	[GrammarRule("bit")]
	private AstParserRuleReturnScope<IxverenTree, IToken> bit()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken set132 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> cmp131 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> cmp133 = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			PushFollow(Follow._cmp_in_bit1102);
			cmp131 = cmp();
			PopFollow();

			adaptor.AddChild(root_0, cmp131.Tree);
			while (true)
			{
				int alt34 = 2;
				int LA34_0 = input.LA(1);

				if ((LA34_0==AND||LA34_0==OR||LA34_0==XOR))
				{
					alt34 = 1;
				}

				if (alt34 != 1)
					break;

				set132 = input.LT(1);
				set132 = input.LT(1);
				if (input.LA(1)==AND||input.LA(1)==OR||input.LA(1)==XOR)
				{
					input.Consume();
					root_0 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(set132), root_0);
					state.errorRecovery = false;
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}

				PushFollow(Follow._cmp_in_bit1118);
				cmp133 = cmp();
				PopFollow();

				adaptor.AddChild(root_0, cmp133.Tree);
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "bit"


	// $ANTLR start "cmp"
	[GrammarRule("cmp")]
	private AstParserRuleReturnScope<IxverenTree, IToken> cmp()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken set135 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> add134 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> add136 = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			PushFollow(Follow._add_in_cmp1127);
			add134 = add();
			PopFollow();

			adaptor.AddChild(root_0, add134.Tree);
			while (true)
			{
				int alt35 = 2;
				int LA35_0 = input.LA(1);

				if ((LA35_0==EQ||(LA35_0>=GE && LA35_0<=GT)||(LA35_0>=LE && LA35_0<=LT)||LA35_0==NE))
				{
					alt35 = 1;
				}

				if (alt35 != 1)
					break;

				set135 = input.LT(1);
				set135 = input.LT(1);
				if (input.LA(1)==EQ||(input.LA(1)>=GE && input.LA(1)<=GT)||(input.LA(1)>=LE && input.LA(1)<=LT)||input.LA(1)==NE)
				{
					input.Consume();
					root_0 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(set135), root_0);
					state.errorRecovery = false;
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}

				PushFollow(Follow._add_in_cmp1155);
				add136 = add();
				PopFollow();

				adaptor.AddChild(root_0, add136.Tree);
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "cmp"


	// $ANTLR start "add"
	[GrammarRule("add")]
	private AstParserRuleReturnScope<IxverenTree, IToken> add()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken set138 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> mul137 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> mul139 = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			PushFollow(Follow._mul_in_add1164);
			mul137 = mul();
			PopFollow();

			adaptor.AddChild(root_0, mul137.Tree);
			while (true)
			{
				int alt36 = 2;
				int LA36_0 = input.LA(1);

				if ((LA36_0==ADD||LA36_0==SUB))
				{
					alt36 = 1;
				}

				if (alt36 != 1)
					break;

				set138 = input.LT(1);
				set138 = input.LT(1);
				if (input.LA(1)==ADD||input.LA(1)==SUB)
				{
					input.Consume();
					root_0 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(set138), root_0);
					state.errorRecovery = false;
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}

				PushFollow(Follow._mul_in_add1176);
				mul139 = mul();
				PopFollow();

				adaptor.AddChild(root_0, mul139.Tree);
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "add"


	// $ANTLR start "mul"
	[GrammarRule("mul")]
	private AstParserRuleReturnScope<IxverenTree, IToken> mul()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken set141 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> single140 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> single142 = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			PushFollow(Follow._single_in_mul1185);
			single140 = single();
			PopFollow();

			adaptor.AddChild(root_0, single140.Tree);
			while (true)
			{
				int alt37 = 2;
				int LA37_0 = input.LA(1);

				if ((LA37_0==CWISEMUL||LA37_0==DIV||(LA37_0>=MOD && LA37_0<=MUL)))
				{
					alt37 = 1;
				}

				if (alt37 != 1)
					break;

				set141 = input.LT(1);
				set141 = input.LT(1);
				if (input.LA(1)==CWISEMUL||input.LA(1)==DIV||(input.LA(1)>=MOD && input.LA(1)<=MUL))
				{
					input.Consume();
					root_0 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(set141), root_0);
					state.errorRecovery = false;
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}

				PushFollow(Follow._single_in_mul1205);
				single142 = single();
				PopFollow();

				adaptor.AddChild(root_0, single142.Tree);
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "mul"


	// $ANTLR start "single"
	[GrammarRule("single")]
	private AstParserRuleReturnScope<IxverenTree, IToken> single()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken set143 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> single144 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> pow145 = null;

		try 
    	{
			int alt38 = 2;
			int LA38_0 = input.LA(1);

			if ((LA38_0==AND||LA38_0==MUL||LA38_0==SUB))
			{
				alt38 = 1;
			}
			else if ((LA38_0==BINARY||(LA38_0>=DOUBLE && LA38_0<=ELEMENT)||(LA38_0>=HEXADECIMAL && LA38_0<=ID)||LA38_0==INT||LA38_0==STRING||LA38_0==64||(LA38_0>=70 && LA38_0<=72)||LA38_0==74))
			{
				alt38 = 2;
			}
			else 
			{
				NoViableAltException nvae = new NoViableAltException("", 32, 0, input, 1);

				throw nvae;
			}

			switch (alt38) 
			{
			case 1:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				set143 = input.LT(1);
				set143 = input.LT(1);
				if (input.LA(1)==AND||input.LA(1)==MUL||input.LA(1)==SUB)
				{
					input.Consume();
					root_0 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(set143), root_0);
					state.errorRecovery = false;
				}
				else
				{
					MismatchedSetException mse = new MismatchedSetException(null,input);
					throw mse;
				}

				PushFollow(Follow._single_in_single1229);
				single144 = single();
				PopFollow();

				adaptor.AddChild(root_0, single144.Tree);

				}
				break;
			case 2:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				PushFollow(Follow._pow_in_single1234);
				pow145 = pow();
				PopFollow();

				adaptor.AddChild(root_0, pow145.Tree);

				}
				break;

			}
			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "single"


	// $ANTLR start "pow"
	[GrammarRule("pow")]
	private AstParserRuleReturnScope<IxverenTree, IToken> pow()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken POW147 = null;
		IToken TRANSPOSE149 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> unary146 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> unary148 = null;

		IxverenTree POW147_tree = null;
		IxverenTree TRANSPOSE149_tree = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			PushFollow(Follow._unary_in_pow1245);
			unary146 = unary();
			PopFollow();

			adaptor.AddChild(root_0, unary146.Tree);
			while (true)
			{
				int alt39 = 3;
				int LA39_0 = input.LA(1);

				if ((LA39_0==POW))
				{
					alt39 = 1;
				}
				else if ((LA39_0==TRANSPOSE))
				{
					alt39 = 2;
				}

				if (alt39 == 1)
				{
					POW147 = (IToken)Match(input,POW,Follow._POW_in_pow1248); 
					POW147_tree = (IxverenTree)adaptor.Create(POW147);
					root_0 = (IxverenTree)adaptor.BecomeRoot(POW147_tree, root_0);

					PushFollow(Follow._unary_in_pow1251);
					unary148 = unary();
					PopFollow();

					adaptor.AddChild(root_0, unary148.Tree);
				}
				else if (alt39 == 2)
				{
					TRANSPOSE149 = (IToken)Match(input,TRANSPOSE,Follow._TRANSPOSE_in_pow1255); 
					TRANSPOSE149_tree = (IxverenTree)adaptor.Create(TRANSPOSE149);
					root_0 = (IxverenTree)adaptor.BecomeRoot(TRANSPOSE149_tree, root_0);
				}
				else
				{
					break;
				}
			}

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "pow"


	// $ANTLR start "unary"
	[GrammarRule("unary")]
	private AstParserRuleReturnScope<IxverenTree, IToken> unary()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken firstString = null;
		IToken nextString = null;
		IToken DOUBLE151 = null;
		IToken INT152 = null;
		IToken BINARY153 = null;
		IToken HEXADECIMAL154 = null;
		IToken char_literal152 = null;
		IToken char_literal154 = null;
		IToken char_literal156 = null;
		IToken ELEMENT157 = null;
		IToken char_literal159 = null;
		IToken char_literal161 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> call150 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> storage155 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr153 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr155 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr158 = null;
		AstParserRuleReturnScope<IxverenTree, IToken> expr160 = null;

		IxverenTree DOUBLE151_tree = null;
		IxverenTree INT152_tree = null;
		IxverenTree BINARY153_tree = null;
		IxverenTree HEXADECIMAL154_tree = null;
		RewriteRuleITokenStream stream_STRING = new RewriteRuleITokenStream(adaptor,"token STRING");
		RewriteRuleITokenStream stream_74 = new RewriteRuleITokenStream(adaptor,"token 74");
		RewriteRuleITokenStream stream_66 = new RewriteRuleITokenStream(adaptor,"token 66");
		RewriteRuleITokenStream stream_75 = new RewriteRuleITokenStream(adaptor,"token 75");
		RewriteRuleITokenStream stream_ELEMENT = new RewriteRuleITokenStream(adaptor,"token ELEMENT");
		RewriteRuleITokenStream stream_68 = new RewriteRuleITokenStream(adaptor,"token 68");
		RewriteRuleSubtreeStream stream_expr = new RewriteRuleSubtreeStream(adaptor,"rule expr");
		try 
    	{
			int alt42 = 9;
			try 
			{
				alt42 = dfa38.Predict(input);
			}
			catch (NoViableAltException)
			{
				throw;
			}
			switch (alt42) 
			{
			case 1:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				PushFollow(Follow._call_in_unary1269);
				call150 = call();
				PopFollow();

				adaptor.AddChild(root_0, call150.Tree);

				}
				break;
			case 2:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				DOUBLE151 = (IToken)Match(input,DOUBLE,Follow._DOUBLE_in_unary1274); 
				DOUBLE151_tree = (IxverenTree)adaptor.Create(DOUBLE151);
				adaptor.AddChild(root_0, DOUBLE151_tree);

				}
				break;
			case 3:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				INT152 = (IToken)Match(input,INT,Follow._INT_in_unary1279); 
				INT152_tree = (IxverenTree)adaptor.Create(INT152);
				adaptor.AddChild(root_0, INT152_tree);

				}
				break;
			case 4:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				BINARY153 = (IToken)Match(input,BINARY,Follow._BINARY_in_unary1284); 
				BINARY153_tree = (IxverenTree)adaptor.Create(BINARY153);
				adaptor.AddChild(root_0, BINARY153_tree);

				}
				break;
			case 5:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				HEXADECIMAL154 = (IToken)Match(input,HEXADECIMAL,Follow._HEXADECIMAL_in_unary1289); 
				HEXADECIMAL154_tree = (IxverenTree)adaptor.Create(HEXADECIMAL154);
				adaptor.AddChild(root_0, HEXADECIMAL154_tree);

				}
				break;
			case 6:
				{
				root_0 = (IxverenTree)adaptor.Nil();

				PushFollow(Follow._storage_in_unary1294);
				storage155 = storage();
				PopFollow();

				adaptor.AddChild(root_0, storage155.Tree);

				}
				break;
			case 7:
				{
				firstString = (IToken)Match(input,STRING,Follow._STRING_in_unary1301); 
				stream_STRING.Add(firstString);

				while (true)
				{
					int alt40 = 2;
					int LA40_0 = input.LA(1);

					if ((LA40_0==STRING))
					{
						alt40 = 1;
					}

					if (alt40 != 1)
						break;

					nextString = (IToken)Match(input,STRING,Follow._STRING_in_unary1306); 
					stream_STRING.Add(nextString);

					firstString.Text += nextString.Text;
				}

				{
				retval.Tree = root_0;
				RewriteRuleITokenStream stream_first = new RewriteRuleITokenStream(adaptor, "token a", firstString);
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (IxverenTree)adaptor.Nil();
				{
					IxverenTree root_1 = (IxverenTree)adaptor.Nil();
					root_1 = (IxverenTree)adaptor.BecomeRoot(stream_first.NextNode(), root_1);

					adaptor.AddChild(root_0, root_1);
				}

				retval.Tree = root_0;
				}
				}
				break;
			case 8:
				{
				char_literal152 = (IToken)Match(input,74,Follow._74_in_unary1325); 
				stream_74.Add(char_literal152);

				PushFollow(Follow._expr_in_unary1327);
				expr153 = expr();
				PopFollow();

				stream_expr.Add(expr153.Tree);
				while (true)
				{
					int alt41 = 2;
					int LA41_0 = input.LA(1);

					if ((LA41_0==66))
					{
						alt41 = 1;
					}

					if (alt41 != 1)
						break;

					char_literal154 = (IToken)Match(input,66,Follow._66_in_unary1330); 
					stream_66.Add(char_literal154);

					PushFollow(Follow._expr_in_unary1332);
					expr155 = expr();
					PopFollow();

					stream_expr.Add(expr155.Tree);
				}

				char_literal156 = (IToken)Match(input,75,Follow._75_in_unary1336); 
				stream_75.Add(char_literal156);


				{
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (IxverenTree)adaptor.Nil();
				{
					IxverenTree root_1 = (IxverenTree)adaptor.Nil();
					root_1 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(ARRAY_INIT, "ARRAY_INIT"), root_1);

					while ( stream_expr.HasNext )
					{
						adaptor.AddChild(root_1, stream_expr.NextTree());

					}
					stream_expr.Reset();

					adaptor.AddChild(root_0, root_1);
				}

				retval.Tree = root_0;
				}
				}
				break;
			case 9:
				{
				ELEMENT157 = (IToken)Match(input,ELEMENT,Follow._ELEMENT_in_unary1357); 
				stream_ELEMENT.Add(ELEMENT157);

				int alt44 = 2;
				int LA44_0 = input.LA(1);

				if ((LA44_0==AND||LA44_0==BINARY||(LA44_0>=DOUBLE && LA44_0<=ELEMENT)||(LA44_0>=HEXADECIMAL && LA44_0<=ID)||LA44_0==INT||LA44_0==MUL||(LA44_0>=STRING && LA44_0<=SUB)||LA44_0==64||(LA44_0>=70 && LA44_0<=72)||LA44_0==74))
				{
					alt44 = 1;
				}

				if (alt44 == 1)
				{
					PushFollow(Follow._expr_in_unary1360);
					expr158 = expr();
					PopFollow();

					stream_expr.Add(expr158.Tree);
					while (true)
					{
						int alt43 = 2;
						int LA43_0 = input.LA(1);

						if ((LA43_0==66))
						{
							alt43 = 1;
						}

						if (alt43 != 1)
							break;

						char_literal159 = (IToken)Match(input,66,Follow._66_in_unary1363); 
						stream_66.Add(char_literal159);

						PushFollow(Follow._expr_in_unary1365);
						expr160 = expr();
						PopFollow();

						stream_expr.Add(expr160.Tree);
					}
				}

				char_literal161 = (IToken)Match(input,68,Follow._68_in_unary1371); 
				stream_68.Add(char_literal161);


				{
				retval.Tree = root_0;
				RewriteRuleSubtreeStream stream_retval = new RewriteRuleSubtreeStream(adaptor, "rule retval", retval!=null ? retval.Tree : null);

				root_0 = (IxverenTree)adaptor.Nil();
				{
					IxverenTree root_1 = (IxverenTree)adaptor.Nil();
					root_1 = (IxverenTree)adaptor.BecomeRoot((IxverenTree)adaptor.Create(TUPLE_INIT, "TUPLE_INIT"), root_1);

					while ( stream_expr.HasNext )
					{
						adaptor.AddChild(root_1, stream_expr.NextTree());

					}
					stream_expr.Reset();

					adaptor.AddChild(root_0, root_1);
				}

				retval.Tree = root_0;
				}
				}
				break;

			}
			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "unary"


	// $ANTLR start "using"
	[GrammarRule("using")]
	private AstParserRuleReturnScope<IxverenTree, IToken> @using()
	{
		AstParserRuleReturnScope<IxverenTree, IToken> retval = new AstParserRuleReturnScope<IxverenTree, IToken>();
		retval.Start = input.LT(1);

		IxverenTree root_0 = null;

		IToken string_literal162 = null;
		IToken nameToken = null;
		IToken DOT163 = null;
		IToken ID164 = null;
		IToken char_literal165 = null;

		IxverenTree string_literal162_tree = null;
		IxverenTree nameToken_tree = null;
		IxverenTree DOT163_tree = null;
		IxverenTree ID164_tree = null;
		IxverenTree char_literal165_tree = null;

		try 
    	{
			root_0 = (IxverenTree)adaptor.Nil();

			string_literal162 = (IToken)Match(input,73,Follow._73_in_using1398); 
			string_literal162_tree = (IxverenTree)adaptor.Create(string_literal162);
			adaptor.AddChild(root_0, string_literal162_tree);

			nameToken = (IToken)Match(input,ID,Follow._ID_in_using1402); 
			nameToken_tree = (IxverenTree)adaptor.Create(nameToken);
			adaptor.AddChild(root_0, nameToken_tree);

			while (true)
			{
				int alt45 = 2;
				int LA45_0 = input.LA(1);

				if ((LA45_0==DOT))
				{
					alt45 = 1;
				}

				if (alt45 != 1)
					break;

				DOT163 = (IToken)Match(input,DOT,Follow._DOT_in_using1405); 
				DOT163_tree = (IxverenTree)adaptor.Create(DOT163);
				adaptor.AddChild(root_0, DOT163_tree);

				ID164 = (IToken)Match(input,ID,Follow._ID_in_using1409); 
				ID164_tree = (IxverenTree)adaptor.Create(ID164);
				adaptor.AddChild(root_0, ID164_tree);

				nameToken.Text = nameToken.Text + "." + ID164.Text;
			}

			char_literal165 = (IToken)Match(input,67,Follow._67_in_using1415); 
			char_literal165_tree = (IxverenTree)adaptor.Create(char_literal165);
			adaptor.AddChild(root_0, char_literal165_tree);

			if (nameSpaces.IndexOf(nameToken.Text) < 0)  
			 {
				nameSpaces.Add(nameToken.Text);
			 }

			retval.Stop = input.LT(-1);

			retval.Tree = (IxverenTree)adaptor.RulePostProcessing(root_0);
			adaptor.SetTokenBoundaries(retval.Tree, (IToken) retval.Start, (IToken) retval.Stop);

		}

		catch (RecognitionException re)
		{
			throw ( re );
		}

        return retval;
	}
	// $ANTLR end "using"

	#endregion


	#region DFA
	protected override void InitDFAs()
	{
		base.InitDFAs();
		dfa11 = new DFA11( this );
		dfa38 = new DFA38( this );
	}

	private class DFA11 : DFA
	{
		private const string DFA11_eotS =
			"\x10\uffff";
		private const string DFA11_eofS =
			"\x10\uffff";
		private const string DFA11_minS =
			"\x01\x12\x01\uffff\x01\x08\x0b\uffff\x01\x2a\x01\x08";
		private const string DFA11_maxS =
			"\x01\x4a\x01\uffff\x01\x42\x0b\uffff\x01\x2a\x01\x42";
		private const string DFA11_acceptS =
			"\x01\uffff\x01\x01\x01\uffff\x01\x02\x01\x03\x01\x04\x01\x05\x01\x06\x01\x07\x01\x08\x01"+
			"\x09\x01\x0a\x01\x0b\x01\x0c\x02\uffff";
		private const string DFA11_specialS =
			"\x10\uffff}>";
		private static readonly string[] DFA11_transitionS =
			{
				"\x01\x04\x07\uffff\x01\x05\x08\uffff\x01\x08\x02\x09\x04\uffff\x01\x02\x01\x0a\x0b\uffff"+
				"\x01\x06\x05\uffff\x01\x0c\x02\uffff\x01\x03\x02\uffff\x01\x01\x02\uffff\x03\x07\x01"+
				"\x0d\x01\x0b",
				"",
				"\x08\x03\x0e\uffff\x01\x0e\x01\uffff\x01\x03\x1f\uffff\x01\x07\x01\uffff\x01\x03",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"\x01\x0f",
				"\x08\x03\x0e\uffff\x01\x0e\x01\uffff\x01\x03\x1f\uffff\x01\x07\x01\uffff\x01\x03"
			};

		private static readonly short[] DFA11_eot = DFA.UnpackEncodedString(DFA11_eotS);
		private static readonly short[] DFA11_eof = DFA.UnpackEncodedString(DFA11_eofS);
		private static readonly char[] DFA11_min = DFA.UnpackEncodedStringToUnsignedChars(DFA11_minS);
		private static readonly char[] DFA11_max = DFA.UnpackEncodedStringToUnsignedChars(DFA11_maxS);
		private static readonly short[] DFA11_accept = DFA.UnpackEncodedString(DFA11_acceptS);
		private static readonly short[] DFA11_special = DFA.UnpackEncodedString(DFA11_specialS);
		private static readonly short[][] DFA11_transition;

		static DFA11()
		{
			int numStates = DFA11_transitionS.Length;
			DFA11_transition = new short[numStates][];
			for ( int i=0; i < numStates; i++ )
			{
				DFA11_transition[i] = DFA.UnpackEncodedString(DFA11_transitionS[i]);
			}
		}

		public DFA11( BaseRecognizer recognizer )
		{
			this.recognizer = recognizer;
			this.decisionNumber = 11;
			this.eot = DFA11_eot;
			this.eof = DFA11_eof;
			this.min = DFA11_min;
			this.max = DFA11_max;
			this.accept = DFA11_accept;
			this.special = DFA11_special;
			this.transition = DFA11_transition;
		}

		public override string Description { get { return "82:1: statement : ( ';' | assign ';' !| 'break' ^ ';' !| 'continue' ^ ';' !| 'return' ^ ';' !| call ';' !| 'for' '(' (a= assign )? ';' ( expr )? ';' (b= assign )? ')' slist -> ^( FOR ^( NODE ( $a)? ) ^( NODE ( expr )? ) ^( NODE $b) slist ) | ( 'foreach' | 'foreachParallel' ) ^ '(' ! variable 'in' ! expr ')' ! slist | 'if' ^ '(' ! expr ')' ! slist ( 'else' ! 'if' ! '(' ! expr ')' ! slist )* ( 'else' ! slist )? | slist | 'while' ^ '(' ! expr ',' ! expr ')' ! slist | using !);"; } }

		public override void Error(NoViableAltException nvae)
		{}
	}

	private class DFA38 : DFA
	{
		private const string DFA38_eotS =
			"\x0d\uffff";
		private const string DFA38_eofS =
			"\x0d\uffff";
		private const string DFA38_minS =
			"\x01\x10\x01\x04\x09\uffff\x01\x2a\x01\x04";
		private const string DFA38_maxS =
			"\x01\x4a\x01\x4b\x09\uffff\x01\x2a\x01\x4b";
		private const string DFA38_acceptS =
			"\x02\uffff\x01\x01\x01\x02\x01\x03\x01\x04\x01\x05\x01\x06\x01\x07\x01\x08\x01\x09\x02\uffff";
		private const string DFA38_specialS =
			"\x0d\uffff}>";
		private static readonly string[] DFA38_transitionS =
			{
				"\x01\x05\x0e\uffff\x01\x03\x01\x0a\x08\uffff\x01\x06\x01\x01\x01\uffff\x01\x04\x0c\uffff"+
				"\x01\x08\x06\uffff\x01\x07\x05\uffff\x03\x02\x01\uffff\x01\x09",
				"\x03\x07\x01\uffff\x01\x07\x12\uffff\x01\x07\x01\uffff\x01\x07\x01\x0b\x01\uffff"+
				"\x01\x07\x01\uffff\x01\x07\x04\uffff\x02\x07\x04\uffff\x02\x07\x01\uffff\x03\x07\x01"+
				"\uffff\x03\x07\x03\uffff\x02\x07\x03\uffff\x01\x07\x01\x02\x04\x07\x06\uffff\x01\x07",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"",
				"\x01\x0c",
				"\x03\x07\x01\uffff\x01\x07\x12\uffff\x01\x07\x01\uffff\x01\x07\x01\x0b\x01\uffff"+
				"\x01\x07\x01\uffff\x01\x07\x04\uffff\x02\x07\x04\uffff\x02\x07\x01\uffff\x03\x07\x01"+
				"\uffff\x03\x07\x03\uffff\x02\x07\x03\uffff\x01\x07\x01\x02\x04\x07\x06\uffff\x01\x07"
			};

		private static readonly short[] DFA38_eot = DFA.UnpackEncodedString(DFA38_eotS);
		private static readonly short[] DFA38_eof = DFA.UnpackEncodedString(DFA38_eofS);
		private static readonly char[] DFA38_min = DFA.UnpackEncodedStringToUnsignedChars(DFA38_minS);
		private static readonly char[] DFA38_max = DFA.UnpackEncodedStringToUnsignedChars(DFA38_maxS);
		private static readonly short[] DFA38_accept = DFA.UnpackEncodedString(DFA38_acceptS);
		private static readonly short[] DFA38_special = DFA.UnpackEncodedString(DFA38_specialS);
		private static readonly short[][] DFA38_transition;

		static DFA38()
		{
			int numStates = DFA38_transitionS.Length;
			DFA38_transition = new short[numStates][];
			for ( int i=0; i < numStates; i++ )
			{
				DFA38_transition[i] = DFA.UnpackEncodedString(DFA38_transitionS[i]);
			}
		}

		public DFA38( BaseRecognizer recognizer )
		{
			this.recognizer = recognizer;
			this.decisionNumber = 38;
			this.eot = DFA38_eot;
			this.eof = DFA38_eof;
			this.min = DFA38_min;
			this.max = DFA38_max;
			this.accept = DFA38_accept;
			this.special = DFA38_special;
			this.transition = DFA38_transition;
		}

		public override string Description { get { return "140:1: unary : ( call | DOUBLE | INT | BINARY | HEXADECIMAL | storage |a= STRING (b= STRING )* -> ^( $a) | '{' expr ( ',' expr )* '}' -> ^( ARRAY_INIT ( expr )* ) | '[' ( expr ( ',' expr )* )? ']' -> ^( TUPLE_INIT ( expr )* ) );"; } }

		public override void Error(NoViableAltException nvae)
		{}
	}

	#endregion

	#region Follow sets
	private static class Follow
	{
		public static readonly BitSet _function_in_parse393 = new BitSet(new ulong[]{0UL});
		public static readonly BitSet _statement_in_parse396 = new BitSet(new ulong[]{0UL});
		public static readonly BitSet _EOF_in_parse399 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _DEFINE_in_function439 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _vlist_in_function444 = new BitSet(new ulong[]{512UL});
		public static readonly BitSet _ASSIGN_in_function446 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _ID_in_function452 = new BitSet(new ulong[]{0UL,1UL});
		public static readonly BitSet _64_in_function454 = new BitSet(new ulong[]{4398046511104UL,2UL});
		public static readonly BitSet _vlist_in_function458 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_function461 = new BitSet(new ulong[]{0UL,1024UL});
		public static readonly BitSet _slist_in_function463 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _variable_in_vlist499 = new BitSet(new ulong[]{2UL,4UL});
		public static readonly BitSet _66_in_vlist502 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _variable_in_vlist505 = new BitSet(new ulong[]{2UL,4UL});
		public static readonly BitSet _ID_in_variable518 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _67_in_statement533 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _assign_in_statement538 = new BitSet(new ulong[]{0UL,8UL});
		public static readonly BitSet _67_in_statement540 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _BREAK_in_statement546 = new BitSet(new ulong[]{0UL,8UL});
		public static readonly BitSet _67_in_statement549 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _CONTINUE_in_statement555 = new BitSet(new ulong[]{0UL,8UL});
		public static readonly BitSet _67_in_statement558 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _RETURN_in_statement564 = new BitSet(new ulong[]{0UL,8UL});
		public static readonly BitSet _67_in_statement567 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _call_in_statement573 = new BitSet(new ulong[]{0UL,8UL});
		public static readonly BitSet _67_in_statement575 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _FOR_in_statement581 = new BitSet(new ulong[]{0UL,1UL});
		public static readonly BitSet _64_in_statement583 = new BitSet(new ulong[]{4398046511104UL,9UL});
		public static readonly BitSet _assign_in_statement587 = new BitSet(new ulong[]{0UL,8UL});
		public static readonly BitSet _67_in_statement590 = new BitSet(new ulong[]{432932709879316512UL,1481UL});
		public static readonly BitSet _expr_in_statement592 = new BitSet(new ulong[]{0UL,8UL});
		public static readonly BitSet _67_in_statement595 = new BitSet(new ulong[]{4398046511104UL,3UL});
		public static readonly BitSet _assign_in_statement599 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_statement602 = new BitSet(new ulong[]{0UL,1024UL});
		public static readonly BitSet _slist_in_statement604 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _set_in_statement639 = new BitSet(new ulong[]{0UL,1UL});
		public static readonly BitSet _64_in_statement648 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _variable_in_statement651 = new BitSet(new ulong[]{0UL,32UL});
		public static readonly BitSet _69_in_statement653 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_statement656 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_statement658 = new BitSet(new ulong[]{0UL,1024UL});
		public static readonly BitSet _slist_in_statement661 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _IF_in_statement666 = new BitSet(new ulong[]{0UL,1UL});
		public static readonly BitSet _64_in_statement669 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_statement672 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_statement674 = new BitSet(new ulong[]{0UL,1024UL});
		public static readonly BitSet _slist_in_statement677 = new BitSet(new ulong[]{8589934594UL});
		public static readonly BitSet _ELSE_in_statement680 = new BitSet(new ulong[]{8796093022208UL});
		public static readonly BitSet _IF_in_statement683 = new BitSet(new ulong[]{0UL,1UL});
		public static readonly BitSet _64_in_statement686 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_statement689 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_statement691 = new BitSet(new ulong[]{0UL,1024UL});
		public static readonly BitSet _slist_in_statement694 = new BitSet(new ulong[]{8589934594UL});
		public static readonly BitSet _ELSE_in_statement699 = new BitSet(new ulong[]{0UL,1024UL});
		public static readonly BitSet _slist_in_statement702 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _slist_in_statement709 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _WHILE_in_statement714 = new BitSet(new ulong[]{0UL,1UL});
		public static readonly BitSet _64_in_statement717 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_statement720 = new BitSet(new ulong[]{0UL,4UL});
		public static readonly BitSet _66_in_statement722 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_statement725 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_statement727 = new BitSet(new ulong[]{0UL,1024UL});
		public static readonly BitSet _slist_in_statement730 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _using_in_statement735 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _74_in_slist745 = new BitSet(new ulong[]{2341885240957730816UL,4041UL});
		public static readonly BitSet _statement_in_slist747 = new BitSet(new ulong[]{2341885240957730816UL,4041UL});
		public static readonly BitSet _75_in_slist750 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _storage_in_assign777 = new BitSet(new ulong[]{65024UL,4UL});
		public static readonly BitSet _66_in_assign787 = new BitSet(new ulong[]{4398046511104UL,1UL});
		public static readonly BitSet _storage_in_assign790 = new BitSet(new ulong[]{512UL,4UL});
		public static readonly BitSet _ASSIGN_in_assign794 = new BitSet(new ulong[]{4398046511104UL,448UL});
		public static readonly BitSet _call_in_assign797 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _set_in_assign803 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_assign832 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _variable_in_storage844 = new BitSet(new ulong[]{5368709378UL});
		public static readonly BitSet _64_in_storage848 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_storage851 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_storage853 = new BitSet(new ulong[]{5368709378UL});
		public static readonly BitSet _set_in_storage858 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _ID_in_storage867 = new BitSet(new ulong[]{5368709378UL});
		public static readonly BitSet _ELEMENT_in_storage871 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_storage874 = new BitSet(new ulong[]{0UL,16UL});
		public static readonly BitSet _68_in_storage876 = new BitSet(new ulong[]{5368709378UL});
		public static readonly BitSet _ID_in_call893 = new BitSet(new ulong[]{1073741824UL,1UL});
		public static readonly BitSet _DOT_in_call896 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _ID_in_call898 = new BitSet(new ulong[]{1073741824UL,1UL});
		public static readonly BitSet _64_in_call902 = new BitSet(new ulong[]{432932709879316512UL,1475UL});
		public static readonly BitSet _elist_in_call904 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_call907 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _70_in_call935 = new BitSet(new ulong[]{1073741824UL});
		public static readonly BitSet _DOT_in_call938 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _ID_in_call940 = new BitSet(new ulong[]{1073741824UL,1UL});
		public static readonly BitSet _64_in_call944 = new BitSet(new ulong[]{432932709879316512UL,1475UL});
		public static readonly BitSet _elist_in_call946 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_call949 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _71_in_call977 = new BitSet(new ulong[]{1073741824UL});
		public static readonly BitSet _DOT_in_call980 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _ID_in_call982 = new BitSet(new ulong[]{1073741824UL,1UL});
		public static readonly BitSet _64_in_call986 = new BitSet(new ulong[]{432932709879316512UL,1475UL});
		public static readonly BitSet _elist_in_call988 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_call991 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _72_in_call1019 = new BitSet(new ulong[]{1073741824UL});
		public static readonly BitSet _DOT_in_call1022 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _ID_in_call1024 = new BitSet(new ulong[]{1073741824UL,1UL});
		public static readonly BitSet _64_in_call1028 = new BitSet(new ulong[]{432932709879316512UL,1475UL});
		public static readonly BitSet _elist_in_call1030 = new BitSet(new ulong[]{0UL,2UL});
		public static readonly BitSet _65_in_call1033 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _expr_in_elist1066 = new BitSet(new ulong[]{2UL,4UL});
		public static readonly BitSet _66_in_elist1069 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_elist1072 = new BitSet(new ulong[]{2UL,4UL});
		public static readonly BitSet _bit_in_expr1081 = new BitSet(new ulong[]{9007199254741058UL});
		public static readonly BitSet _set_in_expr1084 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _bit_in_expr1093 = new BitSet(new ulong[]{9007199254741058UL});
		public static readonly BitSet _cmp_in_bit1102 = new BitSet(new ulong[]{9227875636482146338UL});
		public static readonly BitSet _set_in_bit1105 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _cmp_in_bit1118 = new BitSet(new ulong[]{9227875636482146338UL});
		public static readonly BitSet _add_in_cmp1127 = new BitSet(new ulong[]{1233119470419970UL});
		public static readonly BitSet _set_in_cmp1130 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _add_in_cmp1155 = new BitSet(new ulong[]{1233119470419970UL});
		public static readonly BitSet _mul_in_add1164 = new BitSet(new ulong[]{288230376151711762UL});
		public static readonly BitSet _set_in_add1167 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _mul_in_add1176 = new BitSet(new ulong[]{288230376151711762UL});
		public static readonly BitSet _single_in_mul1185 = new BitSet(new ulong[]{844425601220610UL});
		public static readonly BitSet _set_in_mul1188 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _single_in_mul1205 = new BitSet(new ulong[]{844425601220610UL});
		public static readonly BitSet _set_in_single1216 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _single_in_single1229 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _pow_in_single1234 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _unary_in_pow1245 = new BitSet(new ulong[]{594475150812905474UL});
		public static readonly BitSet _POW_in_pow1248 = new BitSet(new ulong[]{144139383774183424UL,1473UL});
		public static readonly BitSet _unary_in_pow1251 = new BitSet(new ulong[]{594475150812905474UL});
		public static readonly BitSet _TRANSPOSE_in_pow1255 = new BitSet(new ulong[]{594475150812905474UL});
		public static readonly BitSet _call_in_unary1269 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _DOUBLE_in_unary1274 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _INT_in_unary1279 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _BINARY_in_unary1284 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _HEXADECIMAL_in_unary1289 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _storage_in_unary1294 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _STRING_in_unary1301 = new BitSet(new ulong[]{144115188075855874UL});
		public static readonly BitSet _STRING_in_unary1306 = new BitSet(new ulong[]{144115188075855874UL});
		public static readonly BitSet _74_in_unary1325 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_unary1327 = new BitSet(new ulong[]{0UL,2052UL});
		public static readonly BitSet _66_in_unary1330 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_unary1332 = new BitSet(new ulong[]{0UL,2052UL});
		public static readonly BitSet _75_in_unary1336 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _ELEMENT_in_unary1357 = new BitSet(new ulong[]{432932709879316512UL,1489UL});
		public static readonly BitSet _expr_in_unary1360 = new BitSet(new ulong[]{0UL,20UL});
		public static readonly BitSet _66_in_unary1363 = new BitSet(new ulong[]{432932709879316512UL,1473UL});
		public static readonly BitSet _expr_in_unary1365 = new BitSet(new ulong[]{0UL,20UL});
		public static readonly BitSet _68_in_unary1371 = new BitSet(new ulong[]{2UL});
		public static readonly BitSet _73_in_using1398 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _ID_in_using1402 = new BitSet(new ulong[]{1073741824UL,8UL});
		public static readonly BitSet _DOT_in_using1405 = new BitSet(new ulong[]{4398046511104UL});
		public static readonly BitSet _ID_in_using1409 = new BitSet(new ulong[]{1073741824UL,8UL});
		public static readonly BitSet _67_in_using1415 = new BitSet(new ulong[]{2UL});
	}
	#endregion
}
}
/** \endcond */
