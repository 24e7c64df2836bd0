/*
 * Tests InterpreterOnServer.parse, which turns a script into the interpreter's tree. parse returns
 * true on success and fills parser.functions, parser.nameSpaces, parser.ID2index and root. On
 * failure it writes a message such as "Ln n: ..." to the console. Both tests use the
 * InterpreterOnServer.I singleton.
 */
using System.IO;
using System.Linq;
using Ixveren;
using Xunit;

namespace IntegraTests
{
    // A script becomes the tree that the interpreter runs: InterpreterOnServer.parse as the editor calls it.
    public class ParsingTests
    {
        [Fact]
        public void EveryRuleParsesIntoTheInterpretersTree()
        {
            const string script = @"define r = f(a, b) { r = a + b; return; }
using Math.Geo;
#define TWICE(x) x * 2
#define AREA(w) w * width
// a comment
/* a block
   comment */
%% a section
a = 1 + 2 * 3; b, c = f(1, 2); a += 1; v[2] = 3; p.x = 1; x = -a; y = &a; z = *y; d = TWICE('3');
if (a < 3) { a = 1; } else if (a == 2) { a = 2; } else { a = 3; }
for (i = 0; i < 3; i += 1) { continue; }
while (10, a < 300 && a != 0 || 0 >= a) { a .*= 1; break; }
foreach (x in v) { s %= x; }
foreachParallel (x in v) { s -= x; }
Math.add2(x); system.view(a); ui.integerInput(""n"", ""Text = 5""); parallel.ixverente(a);
t = [1, ""x""]; l = {1, 2}; m = {{1, 2}, {3, 4}}; q = a ^ 2 .* 3 / 4 % 5 - 6 & 7; w = m'; h = 0x1F; k = 0b101; e = 1.5; s = ""a\""b"" ""c""; r = AREA('2');
";
            var interpreter = InterpreterOnServer.I;
            Assert.True(interpreter.parse(script, @"..\..\..\..\..\Script\rules.xml"));
            // Functions are keyed by name, "____" and parameter count, so f with two parameters is
            // "f____2".
            Assert.True(interpreter.parser.functions.ContainsKey("f____2"));
            Assert.Contains("Math.Geo", interpreter.parser.nameSpaces);
            var root = interpreter.root;
            // The root's first child holds the definitions and its second holds the statements.
            Assert.Equal("(define (NODE r) f (NODE a b) (BLOCK (= r (+ a b)) return))", root.GetChild(0).GetChild(0).ToStringTree());
            var statements = root.GetChild(1);
            // The macros expand in the tree: TWICE('3') gives (* 3 2) and AREA('2') gives (* 2
            // width). The precedence, from tightest, is ^, then .* / %, then -, then &. The
            // adjacent strings "a\"b" and "c" join into a"bc.
            var expected = new[] {
                "(= a (+ 1 (* 2 3)))", "(= b c (CALL_function (FUNCTION f) 1 2))", "(+= a 1)", "(= ([ v 2) 3)", "(= (. p x) 1)", "(= x (- a))", "(= y (& a))", "(= z (* y))", "(= d (* 3 2))",
                "(if (< a 3) (BLOCK (= a 1)) (== a 2) (BLOCK (= a 2)) (BLOCK (= a 3)))",
                "(FOR (NODE (= i 0)) (NODE (< i 3)) (NODE (+= i 1)) (BLOCK continue))",
                "(while 10 (|| (&& (< a 300) (!= a 0)) (>= 0 a)) (BLOCK (.*= a 1) break))",
                "(foreach x v (BLOCK (%= s x)))", "(foreachParallel x v (BLOCK (-= s x)))",
                "(CALL_function (FUNCTION Math add2) x)", "(CALL_system (FUNCTION system view) a)", "(CALL_ui (FUNCTION ui integerInput) n Text = 5)", "(CALL_parallel (FUNCTION parallel ixverente) a)",
                "(= t (TUPLE_INIT 1 x))", "(= l (ARRAY_INIT 1 2))", "(= m (ARRAY_INIT (ARRAY_INIT 1 2) (ARRAY_INIT 3 4)))",
                "(= q (& (- (% (/ (.* (^ a 2) 3) 4) 5) 6) 7))", "(= w (' m))", "(= h 0x1F)", "(= k 0b101)", "(= e 1.5)", "(= s a\"bc)", "(= r (* 2 width))" };
            Assert.Equal(expected, Enumerable.Range(0, statements.ChildCount).Select(i => statements.GetChild(i).ToStringTree()));
            // Child 14 is the Math.add2 call, whose functionName joins namespace and name with a
            // dot.
            Assert.Equal("Math.add2", ((IxverenTree)statements.GetChild(14)).functionName);
            Assert.True(new[] { "a", "b", "c", "v", "p", "x", "i", "s" }.All(interpreter.parser.ID2index.ContainsKey));
            Assert.Equal(9, statements.GetChild(0).Line);
        }

        [Fact]
        public void ErrorsNameTheLineOfTheUsersScript()
        {
            // The library is stored as a hashtable whose "code" entry is the script text that
            // #include reads.
            new SerializableHashtable { { "code", "define r = twice(a) {\n  r = a * 2;\n}" } }.write(Integra.workspace + "/Script/library.xml");
            var interpreter = InterpreterOnServer.I;
            // The console is cleared so that each failed parse below adds the next line, in order.
            Integra.console.GetStringBuilder().Clear();
            Assert.False(interpreter.parse("#include \"library.xml\"\na = twice(1);\nb = 1 +;\n", @"..\..\..\..\..\Script\main.xml"));
            Assert.False(interpreter.parse("a = 1;\nb = 1 @ 2;\n", @"..\..\..\..\..\Script\main.xml"));
            Assert.False(interpreter.parse("a = \"x;\n", @"..\..\..\..\..\Script\main.xml"));
            // A macro call with the wrong number of arguments is reported by name and count.
            Assert.False(interpreter.parse("#define F(x) x\na = F('1', '2');\n", @"..\..\..\..\..\Script\main.xml"));
            Assert.False(interpreter.parse("#include \"missing.xml\"\n", @"..\..\..\..\..\Script\main.xml"));
            var lines = Integra.console.ToString().Split('\n');
            Assert.StartsWith("Ln 3: ", lines[0]);
            Assert.Equal("Ln 2: unexpected character '@'", lines[1]);
            Assert.Equal("Ln 1: the string is not closed", lines[2]);
            Assert.Equal("The macro \"F\" with 2 parameters doesn't exist.", lines[3]);
            Assert.Contains("missing.xml", lines[4]);
        }
    }
}
