/*
 * Feeds input values into native variables that the interpreter owns. Each device pairs every
 * value slot with an int flag slot. updateInstances has the subclass write its values, then copies
 * the pending flags into the flag slots and clears them. The singleton InputDevices runs a 20 ms
 * WinForms timer that builds the GUIs waiting in inputDevicesToBeCreated and lets each open GUI
 * refresh itself. view opens or closes a device's window based on where the script editor's cursor
 * sits.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ixveren
{
    internal abstract class InputDevice
    {
        public GUI gui = null;
        protected string key;
        protected SerializableHashtable property;
        public List<Variable> instances = new List<Variable>();
        /// <summary>
        /// Holds one pending flag per createInstance call; flags[i] is written to instances[i * 2 +
        /// 1].
        /// </summary>
        protected List<int> flags = new List<int>();
        public string commandToUpdateGUI = "";
        public abstract void createGUI();
        protected InputDevice(string _key, SerializableHashtable _property)
        {
            key = _key;
            property = _property;
        }
        /// <summary>
        /// Frees every native instance, flag ints included, through the unmanaged "delete__" entry
        /// chosen by the variable's type name.
        /// </summary>
        unsafe ~InputDevice()
        {
            foreach (Variable v in instances)
                Unmanaged.I.entry<Unmanaged.vp>("delete__" + v.type).Invoke(v.pointer);
        }
        /// <summary>
        /// Adds a value slot and then an int flag slot, so value k sits at instances[2k] and its
        /// flag at instances[2k + 1]. The flag starts at 1, so the first update reports the value
        /// as changed.
        /// </summary>
        protected void createInstance(string type)
        {
            instances.Add(Interpreter.createInstance(type));
            instances.Add(Interpreter.createInstance("int"));
            flags.Add(1);
        }
        unsafe public void updateInstances()
        {
            update();
            // For example, after two createInstance calls, flags[1] is copied into instances[3].
            for (int i = 0; i < flags.Count; i++)
            {
                *(int*)instances[i * 2 + 1].pointer = flags[i];
                // Clearing the flag means the next update reports only changes made after this
                // one.
                flags[i] = 0;
            }
        }
        protected abstract void update();
    }
    internal sealed class InputDevices
    {
        private InputDevices()
        {
            Timer timer = new Timer { Interval = 20 };
            timer.Tick += new System.EventHandler(tick);
            timer.Start();
        }
        private void tick(object sender, System.EventArgs e)
        {
            // The queue is locked while its GUIs are built and it is cleared. A device added
            // during this step waits for the next tick.
            lock (inputDevicesToBeCreated)
            {
                foreach (InputDevice inputDevice in inputDevicesToBeCreated)
                    inputDevice.createGUI();
                inputDevicesToBeCreated.Clear();
            }

            lock (devices)
            {
                foreach (InputDevice inputDevice in devices.Values)
                    if (inputDevice.gui != null)
                        inputDevice.gui.updateGUI();
            }
        }
        public Dictionary<string, InputDevice> devices = new Dictionary<string, InputDevice>();
        public SerializableHashtable properties = new SerializableHashtable();
        public HashSet<InputDevice> inputDevicesToBeCreated = new HashSet<InputDevice>();
        public void view(object sender, System.EventArgs e)
        {
            lock (devices)
            {
                // Maps the caret in the selected script box to a tree node. The result is null
                // when no box is selected.
                IxverenTree where = ScriptEditor.I.getSelectedRTB() == null ? null : ScriptEditor.I.getID(ScriptEditor.I.getSelectedRTB().SelectionStart);
                InputDevice inputDevice;
                // A device is found only when the node's parent is a FUNCTION node. The device key
                // is the text of the grandparent's second child.
                if (where != null && where.Parent.Type == ScriptLexer.FUNCTION && devices.TryGetValue(where.Parent.Parent.GetChild(1).Text, out inputDevice))
                {
                    // Works as a toggle: an open window is closed, and otherwise a new GUI is
                    // built.
                    if (inputDevice.gui != null && (bool)(inputDevice.gui.property["open"]))
                        inputDevice.gui.intentionalClose();
                    else
                        inputDevice.createGUI();
                }
            }
        }
        public static InputDevices I
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// Static initialization creates the single instance and starts its timer the first time
        /// the type is used.
        /// </summary>
        static InputDevices instance = new InputDevices();
    }
}
