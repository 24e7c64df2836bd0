namespace Ixveren
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using Antlr.Runtime;

    // A lexer over a C++ module's source that collects the parameters of the function whose inputs and
    // outputs follow the comments "// inputs" and "// outputs": types as written without "const" and "&", e.g. vector<double>.
    class CppIO : Lexer
    {
        /// <summary>
        /// These token types are used only for the lexer's state; the parameter lists are collected
        /// as a side effect.
        /// </summary>
        public const int WS = 4, COMMENT = 5, WORD = 6, SYMBOL = 7;
        public List<string> inputTypes = new List<string>();
        public List<string> inputNames = new List<string>();
        public List<string> outputTypes = new List<string>();
        public List<string> outputNames = new List<string>();
        /// <summary>
        /// These point at the input or output lists inside a parameter list and are null otherwise;
        /// while they are null, tokens are not collected.
        /// </summary>
        List<string> types, names;
        List<string> parameter = new List<string>();
        /// <summary>
        /// Counts the open '&lt;' so that commas inside template arguments, as in map&lt;int,
        /// double&gt;, don't split a parameter.
        /// </summary>
        int depth;

        public CppIO(ICharStream input) : base(input) { }

        public override void mTokens()
        {
            int c = input.LA(1);
            var text = "";
            if (c == '/' && (input.LA(2) == '/' || input.LA(2) == '*'))
            {
                var end = input.LA(2) == '/' ? "\n" : "*/";
                while (input.LA(1) != CharStreamConstants.EndOfFile && !text.EndsWith(end))
                {
                    text += (char)input.LA(1);
                    input.Consume();
                }
                state.type = COMMENT;
                state.channel = TokenChannels.Hidden;
                // Trim makes the match ignore the "\r" of CRLF line ends and the indentation.
                if (text.Trim() == "// inputs") { types = inputTypes; names = inputNames; }
                // The last input has no trailing comma, so it is flushed here.
                if (text.Trim() == "// outputs") { add(); types = outputTypes; names = outputNames; }
                return;
            }
            if (char.IsWhiteSpace((char)c))
            {
                input.Consume();
                state.type = WS;
                state.channel = TokenChannels.Hidden;
                return;
            }
            // "::" stays within a word, so std::vector is one token; a lone ':' is not.
            while (char.IsLetterOrDigit((char)input.LA(1)) || input.LA(1) == '_' || input.LA(1) == ':' && input.LA(2) == ':' || text.EndsWith(":") && input.LA(1) == ':')
            {
                text += (char)input.LA(1);
                input.Consume();
            }
            state.type = text == "" ? SYMBOL : WORD;
            if (text == "")
            {
                text += (char)c;
                input.Consume();
            }
            if (types == null) return;
            if (text == "<") ++depth;
            if (text == ">") --depth;
            if (depth == 0 && (text == "," || text == ")"))
            {
                add();
                // A ')' at depth 0 ends the parameter list.
                if (text == ")") types = null;
            }
            else if (text != "const" && text != "&")
            { parameter.Add(text); }
        }

        void add()
        {
            // A parameter needs a type and a name; the last token is the name.
            if (parameter.Count < 2) return;
            names.Add(parameter[parameter.Count - 1]);
            // Drops spaces that are not between word characters: "vector < double >" becomes
            // "vector<double>", while "unsigned int" keeps its space.
            types.Add(Regex.Replace(string.Join(" ", parameter.GetRange(0, parameter.Count - 1)), @" (?!\w)|(?<!\w) ", ""));
            parameter.Clear();
        }
    }
}
