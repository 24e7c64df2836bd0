// Stand-in for Microsoft.Speech.Recognition (Microsoft Speech Platform): the engine
// "hears" the lines typed on standard input instead of a microphone.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Microsoft.Speech.Recognition
{
    public class Choices
    {
        internal readonly string[] phrases;
        public Choices(params string[] phrases) { this.phrases = phrases; }
    }

    public class GrammarBuilder
    {
        internal List<string> phrases = new List<string>();
        public CultureInfo Culture { get; set; }
        public GrammarBuilder() { }
        /// <summary>
        /// Culture is kept but never read in this stub, whereas the real builder makes the grammar
        /// for that language.
        /// </summary>
        public GrammarBuilder(Choices choices) { Append(choices); }
        public void Append(Choices choices)
        {
            phrases = phrases.Count == 0 ? choices.phrases.ToList()
                : (from p in phrases from c in choices.phrases select p + " " + c).ToList();
        }
    }

    public class Grammar
    {
        internal readonly List<string> phrases;
        public Grammar(GrammarBuilder builder) { phrases = builder.phrases.ToList(); }
    }

    public class RecognitionResult
    {
        public string Text { get; internal set; }
    }

    public class SpeechRecognizedEventArgs : EventArgs
    {
        public RecognitionResult Result { get; internal set; }
    }

    public class SpeechRecognitionEngine : IDisposable
    {
        static readonly List<BlockingCollection<string>> listeners = new List<BlockingCollection<string>>();
        static Thread reader;
        readonly BlockingCollection<string> heard = new BlockingCollection<string>();
        readonly List<Grammar> grammars = new List<Grammar>();

        public event EventHandler<SpeechRecognizedEventArgs> SpeechRecognized;

        public SpeechRecognitionEngine() { }
        /// <summary>
        /// The culture is ignored here. The real engine uses the recognizer installed for that
        /// culture and throws when none is installed.
        /// </summary>
        public SpeechRecognitionEngine(CultureInfo culture) { }

        public void SetInputToDefaultAudioDevice()
        {
            lock (listeners)
            {
                if (!listeners.Contains(heard)) listeners.Add(heard);
                if (reader != null) return;
                reader = new Thread(() =>
                {
                    string line;
                    while ((line = Console.In.ReadLine()) != null)
                        lock (listeners) foreach (var l in listeners) l.Add(line.Trim());
                }) { IsBackground = true };
                reader.Start();
            }
        }

        public void LoadGrammar(Grammar grammar) { lock (grammars) grammars.Add(grammar); }

        // The engine stops hearing: the standard input is no longer handed to it.
        public void Dispose() { lock (listeners) listeners.Remove(heard); }

        public RecognitionResult Recognize(TimeSpan timeout)
        {
            if (!heard.TryTake(out string line, timeout)) return null;
            string phrase;
            lock (grammars)
                phrase = grammars.SelectMany(g => g.phrases)
                    .FirstOrDefault(p => string.Equals(p, line, StringComparison.OrdinalIgnoreCase));
            if (phrase == null) return null;
            var result = new RecognitionResult { Text = phrase };
            SpeechRecognized?.Invoke(this, new SpeechRecognizedEventArgs { Result = result });
            return result;
        }
    }
}
