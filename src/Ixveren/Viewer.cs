/*
 * Base window for viewers that each mirror one interpreter variable named by the window title,
 * which Viewers splits into scope, variable and type. Construction registers the window in
 * Viewers.I.viewers, flags the variable updated and shows the window, and closing it frees the
 * clone and unregisters it. transfer copies an updated variable into the clone through unmanaged
 * entries and lets the subclass display it.
 */
using System.Windows.Forms; 
using System.Collections.Generic;



namespace Ixveren
{
    abstract class Viewer : GUI
    {
        /// <summary>
        /// An empty type means no clone is allocated, and both cleanup paths check for it before
        /// deleting.
        /// </summary>
        public unsafe Variable clone = new Variable("", null);
        protected unsafe Viewer(string __Text, SerializableHashtable __property) : base(__property)
        {
            Text = __Text;
            // Forcing updated makes the first transfer run even if the variable hasn't changed.
            InterpreterOnServer.I.scopes[Viewers.scope(Text)][InterpreterOnServer.I.parser.ID2index[Viewers.variable(Text)]].updated = true;
            Viewers.I.viewers[Text] = this;
            FormClosed += (sender, e) =>
            {
                if (clone.type != "")
                {
                    Unmanaged.I.entry<Unmanaged.vp>("delete__" + clone.type)(clone.pointer);
                    clone.type = "";
                }
                Viewers.I.viewers.Remove(Text);
            };

            Show();
        }

        public unsafe void transfer()
        { 
            Variable[] scope;
            if (InterpreterOnServer.I.scopes.TryGetValue(Viewers.scope(Text), out scope))
            {
                int variableIndex;
                if (InterpreterOnServer.I.parser.ID2index.TryGetValue(Viewers.variable(Text), out variableIndex))
                {
                    Variable original = scope[variableIndex];
                    if (original != null && original.type == Viewers.type(Text) && original.updated)
                    {
                        // The first viewer to transfer takes objMutex. While the flag stays set,
                        // later calls skip the wait, and no call waits once bFinish is set.
                        if (!InterpreterOnServer.I.flagToWaitForViewers && !InterpreterOnServer.I.bFinish)
                        {
                            InterpreterOnServer.I.flagToWaitForViewers = true;
                            InterpreterOnServer.I.objMutex.WaitOne();
                        }

                        string typeFromUnmanagedCode = Unmanaged.I.getString(Unmanaged.I.entry<Unmanaged.p>("getTypeForTransfer__" + original.type)());
                        if (clone.type != typeFromUnmanagedCode)
                        {
                            if (clone.type != "") Unmanaged.I.entry<Unmanaged.vp>("delete__" + clone.type)(clone.pointer);
                            clone = Interpreter.createInstance(typeFromUnmanagedCode);
                        }
 
                        transfer(original);
                        original.updated = false;
                        clone.updated = true;
                    }
                }
            }
        }

        protected abstract void transfer(Variable variable);
        public abstract void update();
    };
}
