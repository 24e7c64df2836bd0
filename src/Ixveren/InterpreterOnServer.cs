/*
 * Runs scripts on the server side as a singleton interpreter that extends Interpreter with
 * host-specific built-ins. parse first expands #define macros in the text and then hands the
 * result to the base parser. foreachParallel spreads loop iterations over connected TCP clients:
 * one receiver thread per client exchanges messages, and a shared busy-flag array connects each
 * receiver to the dispatching loop. Most other built-ins read their arguments from tree children
 * starting at index 1. They write results into unmanaged instances held in tree.instances, passing
 * strings as NUL-terminated Shift_JIS bytes, or they drive input devices, viewers, email and C++
 * wrapper generation.
 */
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using MailKit.Net.Pop3;
using MimeKit;
using System.Globalization;
using MailKit.Net.Smtp;
using MailKit.Security;

namespace Ixveren
{
    internal sealed class InterpreterOnServer : Interpreter
    {
        /// <summary>
        /// Single shared instance, reached through I.
        /// </summary>
        static private InterpreterOnServer instance = new InterpreterOnServer();
        static public InterpreterOnServer I { get { return instance; } }

        /// <summary>
        /// Text exactly as passed to parse, before includes and macro expansion; getScript returns
        /// this, while hashing and PDF output use the expanded script.
        /// </summary>
        private string originalScript;
        public string script;
        public string filePath;
        /// <summary>
        /// Handoff slot for starting receivers: foreachParallel stores a client index here and
        /// spins until the new thread has copied it and reset it to -1.
        /// </summary>
        int clientIndex = -1;
        /// <summary>
        /// One flag per client, in the order of clients.Values. foreachParallel sets a flag when it
        /// dispatches an iteration, and that client's receiver clears it after the client answers
        /// "done".
        /// </summary>
        bool[] bBusy;
        /// <summary>
        /// Keeps every receiver loop running; clearing it lets them exit.
        /// </summary>
        bool bReceiving;
        /// <summary>
        /// Count of live receiver threads, changed with Interlocked; foreachParallel waits for it
        /// to reach zero before returning.
        /// </summary>
        int numberOfReceivers;
        /// <summary>
        /// Loop node of the running foreachParallel, kept so receiver threads can create result
        /// instances on it.
        /// </summary>
        IxverenTree tree_on_foreachParallel;

        /// <summary>
        /// Command-line values that getArguments copies into a vector_string.
        /// </summary>
        public string[] arguments;

        public override void initialize()
        {
            base.initialize();

            // Copies the viewers into a list first, so the loop does not enumerate the dictionary
            // while Close runs.
            var viewersToBeClosed = Viewers.I.viewers.Values.ToList();
            foreach (var i in viewersToBeClosed)
            { i.Close(); }

            foreach (var i in InputDevices.I.devices.Values)
            {
                // Only GUIs whose "open" property is true are closed; the cast requires that
                // property to hold a bool.
                if (i.gui != null && (bool)i.gui.property["open"])
                { i.gui.Close(); }
            }
            // Emptying the registry makes ui() build fresh devices on the next run.
            InputDevices.I.devices.Clear();
        }

        public bool parse(string __script, string __filePath)
        {
            // Both fields start as the raw text; script is then rewritten in place by includes and
            // macro expansion.
            this.originalScript = this.script = __script;
            this.filePath = __filePath;

            // The include step may rewrite script through ref and returns the line mapping kept in
            // beginEndAndDefinition; any exception is printed and parse returns false.
            try
            { this.beginEndAndDefinition = IncludeDefinitions.include(ref this.script, this.filePath); }
            catch (Exception e)
            {
                Unmanaged.I.print(e.Message + "\n");
                return false;
            }

            // Each pass takes the first remaining #define and expands it across the whole script,
            // including inside later definitions, until no definition is left.
            while (true)
            {
                // Captures a name, an optional parenthesised parameter list and a value that runs
                // to the first newline not preceded by a backslash. The value keeps its leading
                // whitespace.
                MatchCollection matches = Regex.Matches(this.script, @"#define\s+(?<NAME>\w+)(?<PARAMETERS>\(\s*\w+\s*(,\s*\w+\s*)*\))?(?<VALUE>([^\n\\]|\\\n)+)\n");
                if (matches.Count == 0)
                { break; }

                Match macro = matches[0];
                // The definition is replaced by as many newlines as it spanned, so the remaining
                // text keeps its line numbers.
                this.script = this.script.Remove(macro.Index, macro.Length).Insert(macro.Index, new string('\n', macro.Value.Count(x => x == '\n')));
                // Parameter names of the macro; the list is empty when the macro has no
                // parentheses. For example, "#define SQ(a) a*a" gives ["a"].
                List<string> parameters = Regex.Matches(macro.Groups["PARAMETERS"].Value, @"(?<PARAMETER>\w+)").Cast<Match>().Select(x => x.Value).ToList();
                while (true)
                {
                    // A use is the name at a word boundary, either followed by single-quoted
                    // arguments such as SQ('x+1') or standing alone.
                    matches = Regex.Matches(this.script, @"\b" + macro.Groups["NAME"].Value + @"((?<PARAMETERS>\(\s*'[^']*'\s*(,\s*'[^']*'\s*)*\))|\b)");
                    if (matches.Count == 0)
                    { break; }

                    Match m = matches[0];
                    // The use is cut out and replaced by its own newlines; the expansion is
                    // inserted at the same index below.
                    this.script = script.Remove(m.Index, m.Length).Insert(m.Index, new string('\n', m.Value.Count(x => x == '\n')));
                    // Arguments are the quoted strings with the quotes removed, so an argument
                    // cannot contain a single quote.
                    List<string> inputs = Regex.Matches(m.Groups["PARAMETERS"].Value, @"'(?<PARAMETER>[^']*)'").Cast<Match>().Select(x => x.Value.Replace("'", "")).ToList();
                    // A mismatch aborts the whole parse. For example, SQ written without quoted
                    // arguments yields 0 inputs against 1 parameter.
                    if (parameters.Count != inputs.Count)
                    {
                        Unmanaged.I.print("The macro \"" + macro.Groups["NAME"].Value + "\" with " + inputs.Count + " parameters doesn't exist.\n");
                        return false;
                    }

                    {
                        // Backslash-newline continuations are dropped, so a multi-line macro
                        // expands onto one line.
                        string value = macro.Groups["VALUE"].Value.Replace("\\\n", "");
                        for (int j = 0; j < parameters.Count; ++j)
                        { value = Regex.Replace(value, @"\b" + parameters[j] + @"\b", match => inputs[j]); }
                        this.script = this.script.Insert(m.Index, value);
                    }
                }
            }

            // The fully expanded text goes to the base parse overload.
            return this.parse(this.script);
        }

        /// <summary>
        /// Builds the key "scope;name;type" that viewers use for a variable, or returns "" when the
        /// node, slot, scope or value cannot be resolved.
        /// </summary>
        public string getTripletOf_scopeName_IDText_variableType(IxverenTree ID)
        {
            if (ID == null)
            { return ""; }

            int index;
            // ID2index gives the variable's slot in a scope array; an unknown name or a negative
            // slot means there is no variable.
            if (!this.parser.ID2index.TryGetValue(ID.Text, out index))
            { return ""; }

            if (index < 0)
            { return ""; }

            string scopeName = "root";
            // The nearest enclosing "define" node names the scope: the text of child 1, then
            // "____", then the child count of child 2. For example, "f" with two children gives
            // "f____2". Without such a node the scope is "root".
            for (IxverenTree tree = ID; tree != null; tree = tree.Parent as IxverenTree)
            { if (tree.Text == "define") { scopeName = tree.GetChild(1).Text + "____" + tree.GetChild(2).ChildCount; break; } }

            Variable[] _scope;
            if (!this.scopes.TryGetValue(scopeName, out _scope))
            { return ""; }

            // Guards against a slot beyond the scope array, which can occur when the scope was
            // built with fewer variables.
            if (_scope.Length <= index)
            { return ""; }

            if (_scope[index] == null)
            { return ""; }

            // For example, "root;img;vector_vector_int".
            return scopeName + ";" + ID.Text + ";" + _scope[index].type;
        }

        unsafe protected override Variable foreachParallel(IxverenTree tree)
        {
            // Saved so receiver threads can create instances on this node.
            this.tree_on_foreachParallel = tree;

            SortedList<string, TcpClient> clients = ScriptEditor.I.server.clients;
            // With no clients connected, the loop runs sequentially through FOREACH.
            if (clients.Count == 0)
            { return this.FOREACH(tree); }

            // The clients collection stays locked until all iterations finish and every receiver
            // has exited.
            lock (((System.Collections.ICollection)clients).SyncRoot)
            {
                this.bBusy = new bool[clients.Count];
                this.bReceiving = true;
                for (int i = 0; i < clients.Count; ++i)
                {
                    // Starts the receiver for client i, then waits until it has taken the index,
                    // so the next pass cannot overwrite clientIndex first.
                    this.clientIndex = i;
                    new Thread(this.receiver).Start();
                    while (0 <= this.clientIndex)
                    { Thread.Sleep(0); }
                }

                // Child 1 is the collection; its type must have size__ and getByIndex__ entry
                // points.
                Variable target = this.exec(tree.GetChild(1));
                int size = Unmanaged.I.entry<Unmanaged.ip>("size__" + target.type).Invoke(target.pointer);
                // Each element index goes to the first idle client; when every client is busy, the
                // loop yields and scans again.
                for (int index = 0; index < size; ++index)
                {
                    try
                    {
                        while (true)
                        {
                            int j;
                            for (j = 0; j < clients.Count; ++j)
                            {
                                if (!this.bBusy[j])
                                {
                                    // Message format "run:<child 0 text>:<element index>:<token
                                    // start index of child 2>", followed by the element itself.
                                    NetworkUtility.send(clients.Values[j], "run:" + tree.GetChild(0).Text + ":" + index + ":" + tree.GetChild(2).TokenStartIndex);
                                    // Substring(7) drops the first seven characters of the
                                    // collection type to get the element type, so "vector_int"
                                    // sends the element as "int".
                                    this.send(target.type.Substring(7), Unmanaged.I.entry<Unmanaged.ppp>("getByIndex__" + target.type).Invoke(target.pointer, &index), clients.Values[j]);
                                    // The flag is set after sending; from then on that client's
                                    // receiver starts reading replies.
                                    this.bBusy[j] = true;
                                    break;
                                }
                            }

                            if (j < clients.Count)
                            { break; }
                            Thread.Sleep(0);
                        }
                    }
                    catch (Exception)
                    {
                        // On any failure, every client is sent "finish" with errors ignored, the
                        // client list is emptied, receivers are told to stop, and one generic
                        // exception is raised.
                        foreach (TcpClient client in clients.Values)
                        {
                            try { NetworkUtility.send(client, "finish"); }
                            catch { }
                        }

                        clients.Clear();
                        this.bReceiving = false;
                        throw new Exception("Failure at foreachParallel.");
                    }
                }

            // After dispatching, waits for every client to report done, then stops the receivers
            // and waits until all have exited. The method returns null.
            while (this.bBusy.Any(i => i))
            { Thread.Sleep(0); }
            this.bReceiving = false;
            while (0 < this.numberOfReceivers)
            { Thread.Sleep(0); }
            }
            return null;
        }

        unsafe private void receiver()
        {
            // Counted first, so foreachParallel cannot see zero while this thread is starting.
            Interlocked.Add(ref this.numberOfReceivers, 1);
            // The index must be copied before clientIndex is reset, because the dispatcher reuses
            // that field for the next client.
            int index = this.clientIndex;
            TcpClient client = ScriptEditor.I.server.clients.Values[index];
            NetworkUtility.send(client, "init");
            this.clientIndex = -1;

            // Polls its own busy flag until bReceiving is cleared; messages are read only while an
            // iteration is outstanding.
            while (this.bReceiving)
            {
                if (this.bBusy[index])
                {
                    try
                    {
                        while (true)
                        {
                            // Messages are read until "done", which ends the current iteration.
                            string message = NetworkUtility.receiveString(client, -1);
                            if (message == "done")
                            { break; }
                            else if (message == "ixverente")
                            {
                                // An "ixverente" message is followed by three strings: element
                                // index, target variable name and element type.
                                int i = int.Parse(NetworkUtility.receiveString(client, -1));
                                string target = NetworkUtility.receiveString(client, -1);
                                string type = NetworkUtility.receiveString(client, -1);
                                // Scopes are locked because several receiver threads may create
                                // instances and write currentScope at the same time.
                                lock (((System.Collections.ICollection)this.scopes).SyncRoot)
                                {
                                    // Creates a vector_<type> on the loop node, binds it to the
                                    // target name in the current scope and fills element i from
                                    // the client.
                                    createInstance(this.tree_on_foreachParallel, "vector_" + type);
                                    Variable variable = this.tree_on_foreachParallel.instances[0];
                                    this.currentScope[this.parser.ID2index[target]] = variable;
                                    this.receive(type, Unmanaged.I.entry<Unmanaged.ppp>("getByIndex__" + variable.type).Invoke(variable.pointer, &i), client);
                                    variable.updated = true;
                                }
                            }
                            else if (message.IndexOf("unknownVariable:") == 0)
                            {
                                try
                                {
                                    string[] strings = message.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                                    Variable variable = this.currentScope[this.parser.ID2index[strings[1]]];
                                    this.send(variable.type, variable.pointer, client);
                                }
                                catch (Exception e)
                                {
                                    Unmanaged.I.print("We received \"" + message + "\" but failed to send the variable to the client:\n  " + e.Message + "\n");
                                    break;
                                }
                            }
                        }
                    }
                    catch (IOException e)
                    { Unmanaged.I.print("The connection to a client is lost: " + e.Message + "\n"); }
                    this.bBusy[index] = false;
                }
                Thread.Sleep(0);
            }

            // Lets foreachParallel see this thread as finished.
            Interlocked.Add(ref this.numberOfReceivers, -1);
        }

        unsafe private string getString(IxverenTree tree)
        {
            // Evaluates the node; if it is not a string, a script error is raised through
            // exception. Otherwise the managed text is returned.
            Variable a = this.exec(tree);
            if (a.type != "string")
            { this.exception(tree, "the input should be \"string\""); }
            return Unmanaged.I.getString(a.pointer);
        }

        protected override List<Variable> close(IxverenTree tree)
        { ScriptEditor.I.bClose = true; this.exception(tree, "\"close()\" is called"); return null; }

        unsafe protected override List<Variable> createMD5Hash(IxverenTree tree)
        {
            this.createInstance(tree, "string");

            // MD5 of the expanded script's Shift_JIS bytes, as 32 uppercase hex characters once
            // BitConverter's dashes are removed; PDF uses the same hash in its file name.
            string sum = BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.GetEncoding("shift_jis").GetBytes(this.script))).Replace("-", "");
            // fixed pins the NUL-terminated bytes while set__string copies them into the unmanaged
            // string.
            fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(sum + "\0"))
            { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[0].pointer); }
            return tree.instances;
        }

        unsafe protected override List<Variable> getApplicationDirectory(IxverenTree tree)
        {
            this.createInstance(tree, "string");

            // The trailing backslash is trimmed from the base directory.
            fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(new char[] { '\\' }) + "\0"))
            { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[0].pointer); }
            return tree.instances;
        }

        unsafe protected override List<Variable> getApplicationName(IxverenTree tree)
        {
            this.createInstance(tree, "string");

            fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(AppDomain.CurrentDomain.FriendlyName + "\0"))
            { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[0].pointer); }
            return tree.instances;
        }

        unsafe protected override List<Variable> getArguments(IxverenTree tree)
        {
            this.createInstance(tree, "vector_string");

            // Writes each argument into the element returned by getByIndex__vector_string for
            // index i.
            for (int i = 0; i < this.arguments.Length; ++i)
            {
                void* a = Unmanaged.I.entry<Unmanaged.ppp>("getByIndex__vector_string").Invoke(tree.instances[0].pointer, &i);
                fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(this.arguments[i] + "\0"))
                { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, a); }
            }
            return tree.instances;
        }

        unsafe protected override List<Variable> getCurrentDirectory(IxverenTree tree)
        {
            this.createInstance(tree, "string");

            // Directory that contains the script file.
            fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(Directory.GetParent(this.filePath).FullName + "\0"))
            { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[0].pointer); }
            return tree.instances;
        }

        unsafe protected override List<Variable> getGoogleDrive(IxverenTree tree)
        {
            this.createInstance(tree, "string");

            fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(Path.GetFullPath("G:\\マイドライブ\\Ixveren") + "\0"))
            { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[0].pointer); }
            return tree.instances;
        }

        unsafe protected override List<Variable> getIPAddress(IxverenTree tree)
        {
            this.createInstance(tree, "string");

            fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(UtilityForServer.getIPAddress() + "\0"))
            { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[0].pointer); }
            return tree.instances;
        }

        unsafe protected override List<Variable> getRootDirectory(IxverenTree tree)
        {
            this.createInstance(tree, "string");

            // Resolves five levels above the process's current directory.
            fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(Path.GetFullPath("..\\..\\..\\..\\..") + "\0"))
            { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[0].pointer); }
            return tree.instances;
        }

        unsafe protected override List<Variable> getScript(IxverenTree tree)
        {
            this.createInstance(tree, "string");

            // Returns the text as given to parse, before includes and macros.
            fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(this.originalScript + "\0"))
            { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[0].pointer); }
            return tree.instances;
        }

        unsafe protected override List<Variable> getScriptName(IxverenTree tree)
        {
            this.createInstance(tree, "string");

            // Script file name without directory or extension.
            fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(Path.GetFileNameWithoutExtension(this.filePath) + "\0"))
            { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[0].pointer); }
            return tree.instances;
        }

        unsafe protected override List<Variable> isVisible(IxverenTree tree)
        {
            this.createInstance(tree, "int");

            // Yields 1 only when the argument resolves to a variable key and Viewers holds a
            // viewer under that key; otherwise 0.
            string triple = this.getTripletOf_scopeName_IDText_variableType(tree.GetChild(1));
            *(int*)tree.instances[0].pointer = triple != "" && Viewers.I.viewers.ContainsKey(triple) ? 1 : 0;

            return tree.instances;
        }

        protected override List<Variable> messageBox(IxverenTree tree)
        {
            // A temporary TopMost form owns the box so that it shows above other windows; the form
            // is disposed afterwards.
            using (Form owner = new Form() { TopMost = true })
            { MessageBox.Show(owner, this.getString(tree.GetChild(1))); }
            return new List<Variable>();
        }

        protected override List<Variable> modifySelectedIndex(IxverenTree tree)
        {
            string ID = this.getString(tree.GetChild(1));
            string index = this.getString(tree.GetChild(2));
            // The raw index string becomes the device's update command, while modifyText adds a
            // "modifyText:" prefix to tell the two apart.
            InputDevices.I.devices[ID].commandToUpdateGUI = index;
            return new List<Variable>();
        }

        protected override List<Variable> modifyText(IxverenTree tree)
        {
            string ID = this.getString(tree.GetChild(1));
            string text = this.getString(tree.GetChild(2));
            InputDevices.I.devices[ID].commandToUpdateGUI = "modifyText:" + text;
            return new List<Variable>();
        }

        unsafe protected override List<Variable> parallel(IxverenTree tree, string name)
        {
            // Only "parallel.ixverente" is handled. It writes a copy of the argument at index size
            // of a new vector, for example at 0 when the vector is empty; every other name raises
            // an error.
            if (name == "parallel.ixverente")
            { Variable variable = this.exec(tree.GetChild(1)); this.createInstance(tree, "vector_" + variable.type); int size = Unmanaged.I.entry<Unmanaged.ip>("size__" + tree.instances[0].type).Invoke(tree.instances[0].pointer); void* pointer = Unmanaged.I.entry<Unmanaged.ppp>("getByIndex__" + tree.instances[0].type).Invoke(tree.instances[0].pointer, &size); Unmanaged.I.entry<Unmanaged.vpp>("copy__" + variable.type).Invoke(variable.pointer, pointer); return tree.instances; }
            this.exception(tree, "\"" + name + "\" is not implemented");
            return null;
        }

        unsafe protected override List<Variable> PDF(IxverenTree tree)
        {
            // Make logs updated
            {
                // Twenty 100 ms pauses, about two seconds, each refreshing viewers so the screen
                // is current before capture.
                for (int i = 0; i < 20; ++i)
                {
                    Thread.Sleep(100);
                    this.waitForUpdatingViewers();
                }
            }

            // Read the input image
            int nRows, nCols;
            double[] image;
            {
                Variable variable = this.exec(tree.GetChild(1));
                // Reads the integer matrix as doubles into image. The loop below uses entries i*2
                // and i*2+1, so each row is read as a pair: start line, then line count.
                nRows = Unmanaged.I.entry<Unmanaged.ipp>("rows__vector_vector_int").Invoke(variable.pointer, null);
                nCols = Unmanaged.I.entry<Unmanaged.ipp>("cols__vector_vector_int").Invoke(variable.pointer, null);
                image = new double[nRows * nCols];
                fixed (void* pointer = image)
                { Unmanaged.I.entry<Unmanaged.vppp>("data__vector_vector_int").Invoke(variable.pointer, null, pointer); }
            }

            // Read the paper size
            double[] paperSize;
            {
                Variable variable = this.exec(tree.GetChild(2));
                // Width and height in pixels of the screen area to capture.
                paperSize = new double[2];
                fixed (void* pointer = paperSize)
                { Unmanaged.I.entry<Unmanaged.vppp>("data__vector_int").Invoke(variable.pointer, null, pointer); }
            }

            // ***** Screen Shot *****
            using (Bitmap bitmap = new Bitmap((int)paperSize[0], (int)paperSize[1]))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    // Captures that area from the top-left of the screen and saves it to
                    // screen.png in the current directory; it is read back below.
                    g.CopyFromScreen(new System.Drawing.Point(0, 0), new System.Drawing.Point(0, 0), bitmap.Size);
                    bitmap.Save("screen.png", System.Drawing.Imaging.ImageFormat.Png);
                }
            }

            // A4 landscape is 842 by 595 points, which explains the starting y of 595 and the
            // image width of 842.
            using (iTextSharp.text.Document oDocument = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4.Rotate()))
            {
                using (MemoryStream oMemoryStream = new MemoryStream())
                {
                    using (iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(oDocument, oMemoryStream))
                    {
                        oDocument.Open();

                        // Font size and line spacing, both 6 points.
                        int h = 6;
                        writer.DirectContent.SetFontAndSize(iTextSharp.text.pdf.BaseFont.CreateFont("Times-Roman", "Cp1252", false), h);

                        // ***** Script ***** 
                        {
                            writer.DirectContent.BeginText();

                            int ybottom = 595 - h;
                            string[] lines = Regex.Split(this.script, @"\r\n|\n|\r");
                            // For each row, prints the number of source lines given by its count,
                            // starting at the 1-based line from its first value plus Item1 of the
                            // last beginEndAndDefinition key. A blank gap follows each row.
                            // Example: offset 10 and row (5, 3) print lines[14], lines[15] and
                            // lines[16].
                            for (int i = 0; i < nRows; ++i)
                            {
                                for (int j = 0; j < image[i * 2 + 1]; ++j)
                                {
                                    writer.DirectContent.ShowTextAligned(iTextSharp.text.Element.ALIGN_LEFT, lines[this.beginEndAndDefinition.Last().Key.Item1 + (int)image[i * 2] - 1 + j], 10, ybottom, 0);
                                    ybottom -= h;
                                }
                                ybottom -= h;
                            }

                            writer.DirectContent.EndText();
                        }

                        // ***** Appending the Screen ***** 
                        {
                            iTextSharp.text.Image img = iTextSharp.text.Image.GetInstance("screen.png");
                            img.SetAbsolutePosition(0, 0);
                            // Scales the capture to the full page width and keeps its aspect
                            // ratio; for example, 1920 by 1080 becomes 842 by about 473.6.
                            img.ScaleAbsolute(842, 842f * (int)paperSize[1] / (int)paperSize[0]);
                            writer.DirectContent.AddImage(img);
                        }

                        oDocument.Close();

                        // Named "<script name>____<MD5 of expanded script>.pdf" in the current
                        // directory; this path is returned as a string.
                        string path = Path.GetFileNameWithoutExtension(this.filePath) + "____" + BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.GetEncoding("shift_jis").GetBytes(this.script))).Replace("-", "") + ".pdf";
                        using (BinaryWriter x = new BinaryWriter(System.IO.File.Create(path)))
                        { x.Write(oMemoryStream.ToArray()); }
                        this.createInstance(tree, "string");
                        fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(path + "\0"))
                        { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[0].pointer); }
                    }
                }
            }

            return tree.instances;
        }

        unsafe protected override List<Variable> receiveEmail(IxverenTree tree)
        {
            // Five fields in fixed order: from, reply-to, subject, date and body. Fields set
            // before a failure keep their values; the rest stay empty.
            string[] results = new string[] { "", "", "", "", "" };

            try
            {
                using Pop3Client client = new Pop3Client();

                string account = this.getString(tree.GetChild(1));
                // The POP3 host is the text after '@' in the account; the connection uses SSL on
                // port 995, and the full account is the user name.
                client.Connect(account.Split(new char[] { '@' })[1], 995, true);
                client.Authenticate(account, this.getString(tree.GetChild(2)));

                if (0 < client.Count)
                {
                    // Only the first message is read. It is then marked for deletion, which the
                    // POP3 server applies when the session ends at Disconnect.
                    MimeMessage message = client.GetMessage(0);

                    results[0] = message.From.Mailboxes.First().Address;
                    // Falls back to the sender when the message has no Reply-To.
                    results[1] = (0 < message.ReplyTo.Count ? message.ReplyTo.Mailboxes.First() : message.From.Mailboxes.First()).Address;
                    results[2] = message.Subject;
                    results[3] = message.Date.ToString(CultureInfo.InvariantCulture);
                    // Carriage returns are removed so lines end in '\n' only.
                    results[4] = message.TextBody.Replace("\r", "");

                    client.DeleteMessage(0);
                }

                client.Disconnect(true);
            }
            catch
            { Unmanaged.I.print("An exception was thrown when receiving an email.\n"); }

            // Frees any earlier unmanaged results on this node, then creates five new string
            // instances in the order of results.
            foreach (var i in tree.instances)
            { Unmanaged.I.entry<Unmanaged.vp>("delete__" + i.type).Invoke(i.pointer); }
            tree.instances.Clear();
            for (int i = 0; i < results.Length; ++i)
            {
                tree.instances.Add(createInstance("string"));
                fixed (void* pointer = Encoding.GetEncoding("shift_jis").GetBytes(results[i] + "\0"))
                { Unmanaged.I.entry<Unmanaged.vpp>("set__string").Invoke(pointer, tree.instances[i].pointer); }
            }
            return tree.instances;
        }

        protected override List<Variable> sendEmail(IxverenTree tree)
        {
            try
            {
                using MimeMessage message = new MimeMessage();
                // Children 1 to 5 are from, to, reply-to, subject and body; any further children
                // are file paths attached as base64 parts.
                message.From.Add(new MailboxAddress("", this.getString(tree.GetChild(1))));
                message.To.Add(new MailboxAddress("", this.getString(tree.GetChild(2))));
                message.ReplyTo.Add(new MailboxAddress("", this.getString(tree.GetChild(3))));
                message.Subject = this.getString(tree.GetChild(4));
                message.Body = new Multipart()
                {
                    new TextPart("plain") { Text = this.getString(tree.GetChild(5)) }
                };
                for (int i = 6; i < tree.ChildCount; ++i)
                {
                    string path = this.getString(tree.GetChild(i));
                    (message.Body as Multipart).Add(new MimePart()
                    {
                        Content = new MimeContent(File.OpenRead(path), ContentEncoding.Default),
                        ContentDisposition = new ContentDisposition(),
                        ContentTransferEncoding = ContentEncoding.Base64,
                        FileName = Path.GetFileName(path)
                    });
                }

                using (SmtpClient client = new SmtpClient())
                {
                    client.Connect("mail.example", 587, SecureSocketOptions.Auto);
                    // Credentials come from the editor settings, defaulting to empty strings; any
                    // error is printed and not rethrown.
                    client.Authenticate(ScriptEditor.I.settings.tryGetValue<string>("mail.account", ""), ScriptEditor.I.settings.tryGetValue<string>("mail.password", ""));
                    client.Send(message);
                    client.Disconnect(true);
                }
            }
            catch
            { Unmanaged.I.print("An exception was thrown when sending an email.\n"); }

            return new List<Variable>();
        }

        protected override List<Variable> speak(IxverenTree tree)
        {
            // Starts speaking asynchronously and returns at once.
            TextToSpeech.speakAsync(this.getString(tree.GetChild(1)));
            return new List<Variable>();
        }

        protected override List<Variable> ui(IxverenTree tree, string name)
        {
            // Devices stay locked for the whole call, since devices and their GUI queue are shared
            // with other threads.
            lock (InputDevices.I.devices)
            {
                // The device ID must be a string literal; its token text is used as the key.
                if (tree.ChildCount < 2 || tree.GetChild(1).Type != ScriptLexer.STRING)
                { this.exception(tree, "specify the ID of \"" + name + "\" by a string"); }
                string ID = tree.GetChild(1).Text;

                var allProperties = InputDevices.I.properties;
                // Each ID keeps a persistent property table, created when missing.
                if (allProperties[ID] == null)
                { allProperties[ID] = new SerializableHashtable(); }
                var target = (SerializableHashtable)allProperties[ID];

                // The last argument's text may set Location=x,y, Size=w,h and Text up to ';'. For
                // example, "Location = 10, 20; Text = Go" stores Point(10, 20) and "Go".
                string text = tree.GetChild(tree.ChildCount - 1).Text;

                Match match = Regex.Match(text, @"Location\s*=\s*(?<x>\d+)\s*,\s*(?<y>\d+)");
                if (match.Success)
                { target["Location"] = new System.Drawing.Point(int.Parse(match.Groups["x"].Value), int.Parse(match.Groups["y"].Value)); }

                match = Regex.Match(text, @"Size\s*=\s*(?<w>\d+)\s*,\s*(?<h>\d+)");
                if (match.Success)
                { target["Size"] = new System.Drawing.Size(int.Parse(match.Groups["w"].Value), int.Parse(match.Groups["h"].Value)); }

                match = Regex.Match(text, @"Text\s*=\s*(?<t>[^;]*)");
                if (match.Success)
                { target["Text"] = match.Groups["t"].Value; }

                // A device is created only on the first call for an ID; later calls reuse it and
                // only refresh its properties and argument trees.
                if (!InputDevices.I.devices.ContainsKey(ID))
                {
                    if (name == "ui.buttonInput")
                    { InputDevices.I.devices[ID] = new ButtonInput(ID, target); }
                    else if (name == "ui.colorInput")
                    { InputDevices.I.devices[ID] = new ColorInput(ID, target); }
                    else if (name == "ui.checkBoxInput")
                    { InputDevices.I.devices[ID] = new CheckBoxInput(ID, target); }
                    else if (name == "ui.comboBoxInput")
                    { InputDevices.I.devices[ID] = new ComboBoxInput(ID, target); }
                    else if (name == "ui.doubleInput")
                    { InputDevices.I.devices[ID] = new DoubleInput(ID, target); }
                    else if (name == "ui.filePathInput")
                    { InputDevices.I.devices[ID] = new FilePathInput(ID, target); }
                    else if (name == "ui.integerInput")
                    { InputDevices.I.devices[ID] = new IntegerInput(ID, target); }
                    else if (name == "ui.mouseInputOnMatrixViewer")
                    { InputDevices.I.devices[ID] = new MouseInputOnMatrixViewer(ID, target); }
                    else if (name == "ui.speechRecognition")
                    { InputDevices.I.devices[ID] = new SpeechRecognition(ID, target); }
                    else if (name == "ui.textInput")
                    { InputDevices.I.devices[ID] = new TextInput(ID, target); }
                    else if (name == "ui.trackBarInput")
                    { InputDevices.I.devices[ID] = new TrackBarInput(ID, target); }
                    else
                    { this.exception(tree, "\"" + name + "\" doesn't exist"); }
                }
                // These type-specific argument nodes are reassigned on every call, so they refer
                // to the current tree.
                if (name == "ui.mouseInputOnMatrixViewer")
                { (InputDevices.I.devices[ID] as MouseInputOnMatrixViewer).nameOfVariable = tree.GetChild(2).Text; }
                if (name == "ui.speechRecognition")
                { (InputDevices.I.devices[ID] as SpeechRecognition).tree_phrases = tree.GetChild(2); }
                if (name == "ui.trackBarInput")
                {
                    (InputDevices.I.devices[ID] as TrackBarInput).tree_minimum = tree.GetChild(2);
                    (InputDevices.I.devices[ID] as TrackBarInput).tree_maximum = tree.GetChild(3);
                    (InputDevices.I.devices[ID] as TrackBarInput).tree_specifiedValue = tree.GetChild(4);
                }

                // A device without a GUI is queued for creation only if its saved "open" property
                // is true.
                lock (InputDevices.I.inputDevicesToBeCreated)
                {
                    if (InputDevices.I.devices[ID].gui == null)
                    {
                        if (target.tryGetValue<bool>("open", false))
                        { InputDevices.I.inputDevicesToBeCreated.Add(InputDevices.I.devices[ID]); }
                    }
                }

                // Refreshes the device's current values and returns them as this call's result.
                InputDevices.I.devices[ID].updateInstances();
                return InputDevices.I.devices[ID].instances;
            }
        }

        protected override List<Variable> view(IxverenTree tree)
        {
            // Does nothing when the argument does not resolve to a variable key.
            string triple = this.getTripletOf_scopeName_IDText_variableType(tree.GetChild(1));
            if (triple != "")
            {
                if (!Viewers.I.properties.ContainsKey(triple))
                { Viewers.I.properties[triple] = new SerializableHashtable(); }
                var property = (SerializableHashtable)Viewers.I.properties[triple];
                // Remembers whether the viewer was already marked open, then marks it open.
                bool open = property.tryGetValue<bool>("open", false);
                property["open"] = true;
                // Waits, refreshing viewers, until a viewer for this key exists or its "open" flag
                // has been cleared.
                while (!Viewers.I.viewers.ContainsKey(triple) && property.tryGetValue<bool>("open", false)) { this.waitForUpdatingViewers(); Thread.Sleep(0); }
                Viewer viewer;
                // When the viewer was already open before this call, it is flagged
                // bIntentionalClose.
                if (open && Viewers.I.viewers.TryGetValue(triple, out viewer))
                { viewer.bIntentionalClose = true; }
            }

            return new List<Variable>();
        }

        protected override bool autoCodeGenerator(IxverenTree tree, Variable[] inVar)
        {
            // Header name is the part of functionNameToFile's result before the first '_', plus
            // ".h"; without that file, nothing is generated.
            string include = Interpreter.functionNameToFile(tree.functionName).Split(new char[] { '_' })[0] + ".h";
            if (!System.IO.File.Exists(include))
            { return false; }

            // Parse the h-file.
            string lastFunctionName = tree.functionName.Split(new char[] { '.' }).Last();
            CppIO io = null;
            // Lexes each "void ... { ... }" block in the header. The last block whose input count
            // equals the number of arguments is chosen.
            foreach (var i in Regex.Matches(System.IO.File.ReadAllText(include), "void[^{]*\\n{(.|\\n)*?\\n}"))
            {
                CppIO candidate = new CppIO(new ANTLRStringStream((i as Match).Value));
                new CommonTokenStream(candidate).Fill();
                if (candidate.inputTypes.Count == inVar.Count())
                { io = candidate; }
            }
            if (io == null)
            { return false; }

            // Templatize the input types
            Dictionary<string, string> typeMap = new Dictionary<string, string>();
            // Maps each header input type to a C++ type from the actual argument. For example,
            // "vector_vector_int" becomes "vector<vector<int>>"; the first argument with a given
            // header type decides the mapping.
            for (int i = 0; i < io.inputTypes.Count; ++i)
            {
                if (!typeMap.ContainsKey(io.inputTypes[i]))
                {
                    string[] strings = inVar[i].type.Split(new char[] { '_' });
                    typeMap.Add(io.inputTypes[i], string.Join("<", strings) + new string('>', strings.Length - 1));
                }
            }

            // Take the specified output types
            List<string> specifiedOutputTypes = new List<string>();
            // A suffix after '_' in the function name sets the first output type. For example,
            // "f_vector_double" gives name "f" and output "vector<double>".
            if (-1 < lastFunctionName.IndexOf('_')) { string[] strings = lastFunctionName.Split(new char[] { '_' }); lastFunctionName = strings[0]; specifiedOutputTypes.Add(string.Join("<", strings.Skip(1)) + new string('>', strings.Count() - 2)); }

            string inputs = string.Join(",", io.inputTypes.Select((type, i) => typeMap[type] + "& " + io.inputNames[i]));
            // Each output uses the specified type at its position if one exists, otherwise the
            // mapped input type, otherwise the header's own type.
            string outputs = string.Join(",", io.outputTypes.Select((type, i) => (i < specifiedOutputTypes.Count ? specifiedOutputTypes[i] : typeMap.ContainsKey(type) ? typeMap[type] : type) + "& " + io.outputNames[i]));
            // A separating comma is added only when both groups are non-empty.
            if (inputs != "" && outputs != "")
            { inputs += ","; }

            // Write the C++ file
            string cppFile = Interpreter.functionNameToFile(tree.functionName + "____" + string.Join("_", inVar.Select(x => x.type))).Replace('<', '_').Replace(">", "") + ".cpp";
            if (MessageBox.Show("Will you create " + cppFile, "Creating the C++ file", MessageBoxButtons.YesNo) == DialogResult.No)
            { return false; }

            // The generated file includes the header and declares a static main taking inputs then
            // outputs by reference; its body calls __<name> with all names in that order.
            System.IO.File.WriteAllText(cppFile,
                "#pragma once\r\n\r\n#include \"" + Path.GetFileName(include) + "\"\r\n\r\n" +
                "static void main(\r\n    // inputs\r\n" + inputs + "\r\n    // outputs\r\n" + outputs + ")\r\n" +
                "{__" + lastFunctionName + "(" + string.Join(",", io.inputNames.Concat(io.outputNames)) + ");}\r\n");
            // Builds the generated file, then commits it.
            new Builder(cppFile, 0, true, true);

            ShowWorkingFiles.I.commitAfterSave(cppFile);
            return true;
        }
    }
}
