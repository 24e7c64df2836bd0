/*
 * Tests running scripts. Integra.run executes a script and returns its output, which ends in
 * "Done\n" when the run finishes. Integra.integer, real, text, size and variable then read the
 * resulting values back by name. Each test names the values it needs, and the containers test
 * clears earlier values first through initialize.
 */
using System.IO;
using Ixveren;
using Xunit;

namespace IntegraTests
{
    // A parsed script runs on the interpreter's thread, its values held by the native runtime.
    public class RuntimeTests
    {
        [Fact]
        public void OperatorsBetweenNumbersAndStrings()
        {
            // c = 7 % 3 - 2 ^ 3 = 1 - 8 = -7. In g, == binds tighter than &, so 6 & (3 == 2) = 0;
            // with (1 < 2) && (2 < 1) also 0, g is 0. b is 3.5 because 2.0 is real, and "ab" < "b"
            // compares the strings as text.
            var output = Integra.run("a = 1 + 2 * 3;\nb = 7 / 2.0;\nc = 7 % 3 - 2 ^ 3;\nd = -b;\ne = \"ab\" + \"cd\";\nf = \"ab\" < \"b\";\ng = (1 < 2) && (2 < 1) || 6 & 3 == 2;\nh = 3;\nh *= 2.5;\nh += 1;\nj = \"日本語\";\n");
            Assert.EndsWith("Done\n", output);
            Assert.Equal(7, Integra.integer("a"));
            Assert.Equal(3.5, Integra.real("b"));
            Assert.Equal(-7, Integra.integer("c"));
            Assert.Equal(-3.5, Integra.real("d"));
            Assert.Equal("abcd", Integra.text("e"));
            Assert.Equal(1, Integra.integer("f"));
            Assert.Equal(0, Integra.integer("g"));
            Assert.Equal(8, Integra.integer("h"));
            Assert.Equal("string", Integra.variable("e").type);
            Assert.Equal("日本語", Integra.text("j"));
        }

        [Fact]
        public void ContainersGrowAndAreIndexed()
        {
            // initialize runs on the UI thread and clears values left by earlier tests.
            Integra.ui(() => InterpreterOnServer.I.initialize());
            // v[5] = 9 grows v from 3 to 6 elements, and the sum is 1 + 2 + 3 + 0 + 0 + 9 = 15. A
            // string key makes m a map. t[1] is the second element, "x". foreach over the map n
            // adds its values, 1 + 2 = 3.
            Assert.EndsWith("Done\n", Integra.run("v = {1, 2, 3};\nv[5] = 9;\nm[\"k\"] = 2.5;\nkeys = system.keys(m);\nt = [1, \"x\"];\ns = t[1];\na = 4;\np = &a;\nc = *p;\nsum = 0;\nforeach (x in v) { sum += x; }\nw[2] = \"z\";\nn[\"a\"] = 1;\nn[\"b\"] = 2;\nvalues = 0;\nforeach (x in n) { values += x; }\n"));
            Assert.Equal(6, Integra.size("v"));
            Assert.Equal(15, Integra.integer("sum"));
            Assert.Equal(3, Integra.integer("values"));
            Assert.Equal("map_string_double", Integra.variable("m").type);
            Assert.Equal(1, Integra.size("keys"));
            Assert.Equal("x", Integra.text("s"));
            Assert.Equal(4, Integra.integer("c"));
            Assert.Equal("vector_string", Integra.variable("w").type);
            Assert.Equal(3, Integra.size("w"));
        }

        [Fact]
        public void FunctionsAndControlFlow()
        {
            new SerializableHashtable { { "code", "define r = twice(a) {\n  r = a * 2;\n}" } }.write(Integra.workspace + "/Script/twice.xml");
            // divide gives 17 / 5 = 3 and 17 % 5 = 2, and "q = 0" after return never runs. The for
            // loop counts i = 0, 1, 3, 4, 5 and breaks at 6, so n = 5; doubling then gives 10, 20,
            // 40, 80, 160.
            var script = "#include \"twice.xml\"\ndefine q, r = divide(a, b) { q = a / b; r = a % b; return; q = 0; }\n" +
                "q, r = divide(17, 5);\nn = 0;\nfor (i = 0; i < 10; i += 1) { if (i == 2) { continue; } else if (i == 6) { break; } else { n += 1; } }\n" +
                "while (0, n < 100) { n = twice(n); }\nk = 0;\nwhile (0, 1) { k += 1; if (k == 3) { break; } }\nfor (j = 0; j < 3; ) { j += 1; }\n";
            // Opening main.xml from the Script folder lets the script's #include "twice.xml" find
            // the file written above.
            Integra.ui(() => ScriptEditor.I.open(@"..\..\..\..\..\Script\main.xml"));
            Assert.EndsWith("Done\n", Integra.run(script));
            Assert.Equal(3, Integra.integer("q"));
            Assert.Equal(2, Integra.integer("r"));
            Assert.Equal(160, Integra.integer("n"));
            Assert.Equal(3, Integra.integer("k"));
            Assert.Equal(3, Integra.integer("j"));
        }

        [Fact]
        public unsafe void SystemFunctions()
        {
            // args[1] in the script is the second of these arguments, "12345678".
            InterpreterOnServer.I.arguments = new[] { "first", "12345678" };
            // clone gives a separate value, so c += 1 leaves a at 1. The MD5 hash is 32
            // hexadecimal characters.
            Assert.EndsWith("Done\n", Integra.run("a = 1;\nb = 2;\nt = system.type(a);\nx = system.exist(a, b);\nsystem.delete(b);\ny = system.exist(a, b);\nc = system.clone(a);\nc += 1;\nh = system.createMD5Hash();\nargs = system.getArguments();\nlast = args[1];\n"));
            Assert.Equal("int", Integra.text("t"));
            Assert.Equal(1, Integra.integer("x"));
            Assert.Equal(0, Integra.integer("y"));
            Assert.Equal(1, Integra.integer("a"));
            Assert.Equal(2, Integra.integer("c"));
            Assert.Equal(32, Integra.text("h").Length);
            Assert.Equal("12345678", Integra.text("last"));
        }

        [Fact]
        public void AMissingOperatorIsNamedAndTheRunEnds()
        {
            var output = Integra.run("a = 1;\nx = \"a\" - a;\n");
            // The missing operation is named after the operator and its operand types, and the run
            // still ends with "Done".
            Assert.Contains("\"sub__string__int__\" is not implemented", output);
            Assert.EndsWith("Done\n", output);
            Assert.Contains("\"nothing\" is unknown", Integra.run("a = nothing + 1;\n"));
        }
    }
}
