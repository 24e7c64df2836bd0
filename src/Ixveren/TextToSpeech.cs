/*
 * Hands text to espeak-ng with its double quotes removed, so it stays a single quoted argument.
 */
namespace Ixveren
{
    using System.Diagnostics;

    static class TextToSpeech
    {
        // Speaks through espeak-ng, without waiting.
        public static void speakAsync(string text)
        {
            Process.Start(new ProcessStartInfo("espeak-ng", "\"" + text.Replace("\"", "") + "\"") { UseShellExecute = false });
        }
    }
}
