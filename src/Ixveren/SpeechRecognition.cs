/*
 * Speech recognition device that outputs an int id for each phrase it recognizes, with 0 meaning
 * no phrase. tree_phrases is evaluated to a vector of synonym lists, and every phrase in list j
 * gets id j + 1. A hidden form starts a background thread that keeps recognizing against an en-US
 * grammar of all the phrases until the form is closed. Each recognition sets output and the flag.
 * update copies output and then resets it to 0, so an id is delivered once.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Speech.Recognition;

namespace Ixveren
{
    class SpeechRecognition : InputDevice
    {
        private int output;
        public IxverenTree tree_phrases;
        public SpeechRecognition(string key, SerializableHashtable property)
            : base(key, property)
        {
            createInstance("int");
            output = 0;
            // The flag is raised so that the first update writes the starting 0.
            flags[0] = 1;
        }
        unsafe protected override void update()
        {
            *((int*)instances[0].pointer) = output;
            output = 0;
        }
        public override void createGUI()
        {
            gui = new GUI(property, this) { Text = key };
            gui.Show();
        }
        class GUI : Ixveren.GUI
        {
            SpeechRecognition parent;
            Dictionary<string, int> id_of_phrase = new Dictionary<string, int>();
            bool bRun = true;
            unsafe public GUI(SerializableHashtable property, SpeechRecognition _parent)
                : base(property)
            {
                parent = _parent;
                TextToSpeech.speakAsync("Speech recognition " + parent.key + " has started");
                // tree_phrases must be set before the GUI is built, and it must evaluate to a
                // vector of string vectors.
                void* phrases = InterpreterOnServer.I.exec(parent.tree_phrases).pointer;
                for (int i = Unmanaged.I.entry<Unmanaged.ip>("size__vector_vector_string")(phrases), j = 0; j < i; j++)
                {
                    void* synonyms = Unmanaged.I.entry<Unmanaged.ppp>("getByIndex__vector_vector_string")(phrases, &j);
                    for (int k = Unmanaged.I.entry<Unmanaged.ip>("size__vector_string")(synonyms), l = 0; l < k; l++)
                    {
                        void* phrase = Unmanaged.I.entry<Unmanaged.ppp>("getByIndex__vector_string")(synonyms, &l);
                        // A phrase that appears in several lists keeps the id of the last list.
                        // For example, [["yes","ok"],["no"]] maps yes and ok to 1 and no to 2.
                        id_of_phrase[Unmanaged.I.getString(phrase)] = j + 1;
                    }
                }
                // The form is hidden as soon as it is shown. Closing it clears bRun, which ends
                // the recognition loop.
                Shown += delegate { Visible = false; };
                FormClosed += delegate { bRun = false; };
                new System.Threading.Thread(new System.Threading.ThreadStart(run)).Start();
            }
            void run()
            {
                SpeechRecognitionEngine engine = new SpeechRecognitionEngine();
                engine.SetInputToDefaultAudioDevice();
                engine.LoadGrammar
                (
                    new Grammar
                    (
                        new GrammarBuilder(new Choices(id_of_phrase.Keys.ToArray()))
                        {
                            Culture = new CultureInfo("en-US"),
                        }
                    )
                );
                engine.SpeechRecognized += delegate (object sender, SpeechRecognizedEventArgs e)
                {
                    parent.output = 0;
                    // Any result text missing from the dictionary is reported as 0.
                    if (id_of_phrase.ContainsKey(e.Result.Text))
                        parent.output = id_of_phrase[e.Result.Text];
                    parent.flags[0] = 1;
                };
                // The one-second timeout keeps each Recognize call short, so the loop checks bRun
                // again and disposes the engine once the form has closed.
                while (bRun)
                    engine.Recognize(System.TimeSpan.FromSeconds(1.0));
                engine.Dispose();
            }
            protected override void setIndividualProperty()
            { }
            public override void updateGUI()
            { }
        }
    }
}
