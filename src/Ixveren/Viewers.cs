using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;

namespace Ixveren
{
    // The viewers of the selected script, by the key "scope;variable;type", and their properties.
    sealed class Viewers
    {
        static Viewers instance = new Viewers();
        public static Viewers I { get { return instance; } }

        // Read by the interpreter's thread while the UI thread adds and removes viewers.
        public Table viewers = new Table();
        public class Table : ConcurrentDictionary<string, Viewer>
        {
            /// <summary>
            /// A missing key is ignored.
            /// </summary>
            public void Remove(string key) { Viewer viewer; TryRemove(key, out viewer); }
        }
        public SerializableHashtable properties = new SerializableHashtable();

        /// <summary>
        /// "main;x;int" gives scope "main", variable "x" and type "int".
        /// </summary>
        public static string scope(string key) { return key.Split(';')[0]; }
        public static string variable(string key) { return key.Split(';')[1]; }
        public static string type(string key) { return key.Split(';')[2]; }

        Viewers()
        {
            Timer timer = new Timer { Interval = 20 };
            timer.Tick += new System.EventHandler(tick);
            timer.Start();
        }

        void tick(object sender, System.EventArgs e)
        {
            var interpreter = InterpreterOnServer.I;
            // A copy of the keys, since create may change the table.
            foreach (string key in properties.Keys.Cast<string>().ToList())
            {
                Variable[] scope;
                int index;
                // A viewer opens only when it is flagged open, its scope exists, and the
                // variable's ID resolves to a slot inside that scope. That slot must also hold a
                // value of the key's type.
                if (!viewers.ContainsKey(key) && ((SerializableHashtable)properties[key]).tryGetValue("open", false)
                    && interpreter.scopes.TryGetValue(Viewers.scope(key), out scope) && interpreter.parser.ID2index.TryGetValue(variable(key), out index)
                    && index < scope.Length && scope[index] != null && scope[index].type == type(key))
                { create(key, (SerializableHashtable)properties[key]); }
            }
            // Snapshots, since closing removes viewers from the table.
            foreach (var viewer in viewers.Values.Where(v => v.bIntentionalClose).ToList())
            { viewer.intentionalClose(); }
            foreach (var viewer in viewers.Values.ToList())
            { viewer.transfer(); }
            // Released only after every viewer has taken its value, and only when the interpreter
            // asked to wait for them.
            if (interpreter.flagToWaitForViewers)
            {
                interpreter.flagToWaitForViewers = false;
                interpreter.objMutex.ReleaseMutex();
            }
            foreach (var viewer in viewers.Values.ToList())
            { viewer.update(); }
        }

        // The viewer is chosen by the variable's type and the native functions that exist for it; the string viewer shows strings and
        // the text that the runtime makes of other values, and a type that no viewer shows stays closed.
        void create(string key, SerializableHashtable property)
        {
            string t = type(key);
            // A type no viewer shows is marked closed, so the tick does not retry it every 20 ms.
            if (t == "ProgressBar")
            { new ProgressBarViewer(key, property); }
            else if (Unmanaged.I.entries.ContainsKey("getNumberOfComboBoxes__" + t))
            { new MatrixViewer2(key, property); }
            else if (new[] { "byte", "short", "int", "long", "GLuint", "float", "double" }.Contains(t))
            { new NumberViewer(key, property); }
            else if (Unmanaged.I.entries.ContainsKey("transfer__" + t))
            { new StringViewer(key, property); }
            else
            { property["open"] = false; }
        }

        // The View menu: opens or closes the viewer of the variable at the cursor.
        public void view(object sender, System.EventArgs e)
        {
            string key = InterpreterOnServer.I.getTripletOf_scopeName_IDText_variableType(ScriptEditor.I.getSelectedRTB() == null ? null : ScriptEditor.I.getID(ScriptEditor.I.getSelectedRTB().SelectionStart));
            // An empty key means there is no variable at the cursor.
            if (key == "")
            { return; }
            if (viewers.ContainsKey(key))
            { viewers[key].intentionalClose(); }
            else
            {
                // The Hashtable indexer gives null for a missing key. Opening only sets the flag,
                // and the next tick creates the viewer.
                if (properties[key] == null)
                { properties[key] = new SerializableHashtable(); }
                ((SerializableHashtable)properties[key])["open"] = true;
            }
        }
    }
}
