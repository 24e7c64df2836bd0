/*
 * Starts the script editor once the command-line arguments are stored on the interpreter.
 */
using System;
using System.Windows.Forms;

namespace Ixveren {
	class Program {
		[STAThread]
		static void Main(string[] args) {
			InterpreterOnServer.I.arguments = args;

			try {
				Application.Run(ScriptEditor.I);
			}catch(Exception _Exception) {
				string errorMessage = "";
				// Walks the inner exceptions so each nested message appears on its own line.
				while(_Exception != null) {	
					errorMessage += _Exception.Message+"\n";
					_Exception = _Exception.InnerException;
				}
				MessageBox.Show(errorMessage, "Ixveren has stopped");
			}
		}
	}
}
