/*
 * Listens for a fixed set of English voice commands on its own thread. Each recognized phrase is
 * turned into an editor action run on ScriptEditor's thread. Setting bRun to false ends the loop
 * within about a second. Any exception while opening the audio device or recognizing ends the
 * thread silently.
 */
namespace Ixveren
{
    using Microsoft.Speech.Recognition;
    using System;
    using System.Globalization;
    using System.Threading;

    class Conversation
    {
        /// <summary>
        /// Checked once per recognition timeout.
        /// </summary>
        public bool bRun = true;

        public Conversation()
        {
            new Thread(run).Start();
        }

        void run()
        {
            // The phrases must match the case labels in recognized exactly. A phrase here without
            // a case is heard and ignored.
            var phrases = new Choices(new string[]
            {
                "ixveren",
            "good bye",
            "run",
            "stop",
            "view",
            "edit",
            "Move the section up",
            "Move the section down",
            "Add comments to the section",
            "Remove comments from the section",
            "Run from the cursor",
            "Run the section",
            "Initialize",
            "show the script",
            "show the console",
            "show the viewers",
            "show the user interfaces",
            "show the c++ editors",
            });
            var builder = new GrammarBuilder() { Culture = new CultureInfo("en-US") };
            builder.Append(phrases);
            // The engine is created with the grammar's culture, en-US, so the two agree.
            var engine = new SpeechRecognitionEngine(builder.Culture);
            try
            {
                engine.SetInputToDefaultAudioDevice();
                engine.LoadGrammar(new Grammar(builder));
                engine.SpeechRecognized += recognized;
                while (bRun)
                {
                    // The one-second timeout returns control regularly so bRun is rechecked.
                    // Matches are handled through the SpeechRecognized event.
                    engine.Recognize(TimeSpan.FromSeconds(1));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on the recognition thread, so the action is marshalled with Invoke before it
        /// touches any form.
        /// </summary>
        void recognized(object sender, SpeechRecognizedEventArgs e)
        {
            ScriptEditor.I.Invoke(new Unmanaged.v(() =>
            {
                switch (e.Result.Text)
                {
                    case "ixveren": TextToSpeech.speakAsync("yes"); break;
                    case "good bye": ScriptEditor.I.Close(); break;
                    case "run": ScriptEditor.I.run(false); break;
                    case "stop": ScriptEditor.I.stop(); break;
                    case "view": InputDevices.I.view(null, null); Viewers.I.view(null, null); break;
                    case "edit": ScriptEditor.I.menuEditCppCode_Click(null, null); break;
                    // MenuItems.Find searches all submenus by item Name, so these menu items need
                    // a Name equal to the phrase. If none is found, indexing [0] throws.
                    case "Move the section up": ScriptEditor.I.Menu.MenuItems.Find("Move the section up", true)[0].PerformClick(); break;
                    case "Move the section down": ScriptEditor.I.Menu.MenuItems.Find("Move the section down", true)[0].PerformClick(); break;
                    case "Add comments to the section": ScriptEditor.I.Menu.MenuItems.Find("Add comments to the section", true)[0].PerformClick(); break;
                    case "Remove comments from the section": ScriptEditor.I.Menu.MenuItems.Find("Remove comments from the section", true)[0].PerformClick(); break;
                    case "Run from the cursor": ScriptEditor.I.Menu.MenuItems.Find("Run from the cursor", true)[0].PerformClick(); break;
                    case "Run the section": ScriptEditor.I.Menu.MenuItems.Find("Run the section", true)[0].PerformClick(); break;
                    case "Initialize": ScriptEditor.I.Menu.MenuItems.Find("Initialize", true)[0].PerformClick(); break;
                    case "show the script": ScriptEditor.I.Focus(); break;
                    case "show the console": Microsoft.VisualBasic.Interaction.AppActivate(ScriptEditor.I.output); break;
                    case "show the viewers":
                        foreach (var viewer in Viewers.I.viewers.Values)
                        {
                            viewer.Focus();
                        }
                        break;
                    case "show the user interfaces":
                        foreach (var device in InputDevices.I.devices.Values)
                        {
                            // Only user interfaces whose "open" property is true get focus. The
                            // property must hold a bool, or the cast throws.
                            if (device.gui != null && (bool)device.gui.property["open"])
                            {
                                device.gui.Focus();
                            }
                        }
                        break;
                    case "show the c++ editors":
                        foreach (var cppEditor in ScriptEditor.I.cppEditors)
                        {
                            cppEditor.Focus();
                        }
                        break;
                }
                return;
            }));
        }
    }
}
