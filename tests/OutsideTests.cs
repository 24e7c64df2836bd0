/*
 * Tests the program's work with things outside itself, and each test starts what it talks to on
 * this machine. serve runs a one-connection line server on its own thread for the SMTP and POP3
 * exchanges, pyftpdlib serves FTP, a shell script named espeak-ng placed first on PATH records
 * what it is asked to say, and svnadmin creates a local repository. PATH, the certificate
 * validation callback and the server's client list are restored or cleared after use, but the
 * mail.example entry added to /etc/hosts stays.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Ixveren;
using Xunit;

namespace IntegraTests
{
    // What the program reaches outside itself: speech, a PDF, SVN, mail and FTP servers, foreachParallel's workers.
    public class OutsideTests
    {
        // A line-based server for one client on this machine, over TLS when given a certificate: the greeting, then an answer to each line (null ends it).
        static Thread serve(int port, string greeting, Func<string, string> answer, X509Certificate2 certificate = null)
        {
            // Listening starts before the thread does, so a client that connects as soon as serve
            // returns finds the port open.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            var thread = new Thread(() =>
            {
                // Only one client is accepted, and the listener is stopped after that client's
                // session so the port is free again.
                using (var client = listener.AcceptTcpClient())
                using (var stream = certificate == null ? (Stream)client.GetStream() : new SslStream(client.GetStream()))
                {
                    (stream as SslStream)?.AuthenticateAsServer(certificate);
                    var reader = new StreamReader(stream);
                    // Replies end in CRLF, and AutoFlush sends each one at once, which the client
                    // needs before it sends its next line.
                    var writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true };
                    writer.WriteLine(greeting);
                    // The loop ends when the client closes (ReadLine gives null) or when answer
                    // returns null. An empty reply means the line is consumed with nothing sent,
                    // as for message lines after DATA.
                    for (string line, reply; (line = reader.ReadLine()) != null && (reply = answer(line)) != null;)
                        if (reply != "") writer.WriteLine(reply);
                }
                listener.Stop();
            });
            thread.Start();
            return thread;
        }

        [Fact]
        public void MailIsSentAndReceivedThroughServersOnThisMachine()
        {
            if (!File.ReadAllText("/etc/hosts").Contains(" mail.example")) File.AppendAllText("/etc/hosts", "\n127.0.0.1 mail.example\n");
            var message = new StringBuilder();
            var authentication = "";
            // The answer lambda keeps this flag between calls: after DATA, every line up to a lone
            // "." is added to message.
            bool data = false;
            var smtp = serve(587, "220 mail.example", line =>
            {
                if (data) { if (line == ".") { data = false; return "250 queued"; } message.Append(line + "\r\n"); return ""; }
                // "250-" marks a continued line, so the client gets a two-line EHLO reply that
                // offers AUTH PLAIN.
                if (line.StartsWith("EHLO")) return "250-mail.example\r\n250 AUTH PLAIN";
                // "AUTH PLAIN <base64>" carries the credentials as the third word, which decodes
                // to "\0account\0password" as checked below.
                if (line.StartsWith("AUTH")) { authentication = Encoding.UTF8.GetString(Convert.FromBase64String(line.Split(' ')[2])); return "235 accepted"; }
                if (line == "DATA") { data = true; return "354 go on"; }
                // QUIT returns null, which ends the session and lets the thread finish.
                return line == "QUIT" ? null : "250 ok";
            });
            // The account that sends is a setting.
            ScriptEditor.I.settings["mail.account"] = "scripts@mail.example";
            ScriptEditor.I.settings["mail.password"] = "its password";
            // From the values checked later, the arguments are sender, recipient, reply-to
            // address, subject and body.
            Integra.run("system.sendEmail(\"scripts@mail.example\", \"me@mail.example\", \"reply@mail.example\", \"The subject\", \"The body\");\n");
            // Join waits up to ten seconds for the session to end before the captured message is
            // read.
            smtp.Join(10000);
            Assert.Contains("Subject: The subject", message.ToString());
            Assert.Equal("\0scripts@mail.example\0its password", authentication);

            // Mail is received over TLS, from a server whose certificate this test trusts.
            var folder = Path.Combine(Integra.workspace, "mail");
            Directory.CreateDirectory(folder);
            // This makes a one-day self-signed certificate for mail.example with an unencrypted
            // key.
            RunExternalProgram.run("openssl", "req -x509 -newkey rsa:2048 -nodes -subj /CN=mail.example -days 1 -keyout " + folder + "/key.pem -out " + folder + "/certificate.pem");
            // Key and certificate are bundled into a PFX under the password "x", which the next
            // line loads.
            RunExternalProgram.run("openssl", "pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -passout pass:x -inkey " + folder + "/key.pem -in " + folder + "/certificate.pem -out " + folder + "/certificate.pfx");
            var certificate = new X509Certificate2(folder + "/certificate.pfx", "x");
            // Only a certificate whose hash matches this one is accepted.
            ServicePointManager.ServerCertificateValidationCallback = (sender, presented, chain, errors) => presented.GetCertHashString() == certificate.GetCertHashString();
            var pop3 = serve(995, "+OK ready", line =>
            {
                // STAT and LIST 1 report a single message whose size is the captured text's
                // length.
                if (line == "STAT" || line == "LIST 1") return "+OK 1 " + message.Length;
                if (line == "UIDL 1") return "+OK 1 first";
                // RETR returns the captured SMTP text as a multi-line reply ended by ".".
                if (line == "RETR 1") return "+OK\r\n" + message + ".";
                if (line == "CAPA") return "+OK\r\nUSER\r\n.";
                return line == "QUIT" ? null : "+OK";
            }, certificate);
            // Of the five values returned, date is left unchecked.
            Integra.run("from, replyTo, subject, date, body = system.receiveEmail(\"me@mail.example\", \"secret\");\n");
            pop3.Join(10000);
            // The callback is reset so later connections get default certificate validation.
            ServicePointManager.ServerCertificateValidationCallback = null;
            Assert.Equal(new[] { "scripts@mail.example", "reply@mail.example", "The subject", "The body" }, new[] { "from", "replyTo", "subject", "body" }.Select(Integra.text));
        }

        [Fact]
        public void UploadStoresTheFileOnAnFtpServer()
        {
            var folder = Path.Combine(Integra.workspace, "ftp");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Integra.workspace + "/Export/report.txt", "uploaded");
            using (var server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p 2121 -w -u user -P secret -d " + folder) { UseShellExecute = false, RedirectStandardError = true }))
            {
                // The two seconds give the server time to start listening before the upload.
                Thread.Sleep(2000);
                Assert.Contains("Upload File Complete", Integra.run("system.upload(\"ftp://127.0.0.1:2121\", \"" + Integra.workspace + "/Export/report.txt\", \"user\", \"secret\");\n"));
                server.Kill();
            }
            // The file arrives under its own name at the server's root.
            Assert.Equal("uploaded", File.ReadAllText(folder + "/report.txt"));
        }

        [Fact]
        public void SpeechIsSpokenAndHeard()
        {
            var folder = Path.Combine(Integra.workspace, "speaker");
            Directory.CreateDirectory(folder);
            // The script adds its arguments as a line to "spoken", so every utterance can be
            // checked afterward.
            File.WriteAllText(folder + "/espeak-ng", "#!/bin/sh\necho \"$@\" >> " + folder + "/spoken\n");
            RunExternalProgram.run("chmod", "+x " + folder + "/espeak-ng");
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                Integra.run("system.speak(\"hello\");\n");
                // system.speak is checked by waiting for its text to show up in the file.
                Integra.until(() => File.Exists(folder + "/spoken") && File.ReadAllText(folder + "/spoken").Contains("hello"));

                // The input device "ears" must be marked open before the script listens to it.
                Integra.ui(() => ScriptEditor.I.getSelectedRTB().inputDevicesProperties["ears"] = new SerializableHashtable { { "open", true } });
                // The phrase groups are {"hello", "hi"} and {"bye"}; n stays 0 until a phrase is
                // heard, and the loop ends once n is set.
                Integra.ui(() => { ScriptEditor.I.getSelectedRTB().Text = "n = 0;\nwhile (10, n == 0) { n, heard = ui.speechRecognition(\"ears\", {{\"hello\", \"hi\"}, {\"bye\"}}, \"\"); }\n"; Integra.menu("Run").PerformClick(); });
                // The program says that recognition has started through espeak-ng, so the file
                // shows when it is listening.
                Integra.until(() => File.ReadAllText(folder + "/spoken").Contains("Speech recognition ears has started"));
                Thread.Sleep(1000);
                Integra.microphone.WriteLine("bye");
                Integra.until(() => !InterpreterOnServer.I.bRun);
                // "bye" is in the second group, so n is 2.
                Assert.Equal(2, Integra.integer("n"));
            }
            finally
            {
                // The finally block restores PATH even when an assertion fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void APdfHoldsTheScriptsLines()
        {
            Integra.ui(() => ScriptEditor.I.open(@"..\..\..\..\..\Script\report.xml"));
            // pdf holds the written file's path.
            var output = Integra.run("lines = {{1, 2}};\npaper = {320, 240};\npdf = system.PDF(lines, paper);\n");
            Assert.EndsWith("Done\n", output);
            // With "-" as its output, pdftotext writes the extracted text to its standard output,
            // which is returned here.
            var text = RunExternalProgram.run("pdftotext", Integra.text("pdf") + " -");
            Assert.Contains("lines = {{1, 2}};", text);
            Assert.Contains("paper = {320, 240};", text);
            // A larger file of the same name is written over, not left with its end.
            File.AppendAllText(Integra.text("pdf"), new string('x', 100000));
            Integra.run("lines = {{1, 2}};\npaper = {320, 240};\npdf = system.PDF(lines, paper);\n");
            // Ending in "%%EOF" shows that the 100000 appended bytes were removed.
            Assert.EndsWith("%%EOF\n", File.ReadAllText(Integra.text("pdf")));
        }

        [Fact]
        public void SaveAndCommitAddsTheFileToTheWorkingCopy()
        {
            var root = Path.Combine(Integra.workspace, "svn");
            Directory.CreateDirectory(root);
            RunExternalProgram.run("svnadmin", "create " + root + "/repository");
            // The repository is checked out into "copy", and the new file is made inside that
            // working copy.
            RunExternalProgram.run("svn", "checkout file://" + root + "/repository " + root + "/copy");
            Directory.CreateDirectory(root + "/copy/tools");
            var editor = Integra.ui(() => { ScriptEditor.I.launchCppEditor(root + "/copy/tools/tool.h"); return ScriptEditor.I.cppEditors.Last(); });
            // Afterwards the repository lists tools/tool.h, so this menu item added and committed
            // the new file.
            Integra.ui(() => editor.Menu.MenuItems[0].MenuItems[2].PerformClick());
            Assert.Contains("tools/tool.h", RunExternalProgram.run("svn", "list -R file://" + root + "/repository"));
            Integra.ui(() => editor.Close());
        }

        [Fact]
        public void ForeachParallelRunsWithAWorkerOrInPlace()
        {
            // With no worker connected, the loop runs in place and s = 1 + 2 + 3 = 6.
            Assert.EndsWith("Done\n", Integra.run("v = {1, 2, 3};\ns = 0;\nforeachParallel (x in v) { s += x; }\n"));
            Assert.Equal(6, Integra.integer("s"));
            using (var worker = Process.Start(new ProcessStartInfo(Integra.stubs + "/worker", "50000") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // The run waits until the started worker is connected as the server's one client.
                Integra.until(() => ScriptEditor.I.server.clients.Count == 1);
                var output = Integra.run("s = 0;\nforeachParallel (x in v) { s += x; }\n");
                worker.Kill();
                Assert.EndsWith("Done\n", output);
                Assert.DoesNotContain("Failure", output);
                // With the worker present, s here stays 0 and the run reports no failure.
                Assert.Equal(0, Integra.integer("s"));
            }
            // The killed worker's entry is cleared so that the count of one below is the new
            // client.
            ScriptEditor.I.server.clients.Clear();
            // A worker that leaves in the middle of its iteration: the run ends and says so.
            using (var leaving = new TcpClient("127.0.0.1", 50000))
            {
                Integra.until(() => ScriptEditor.I.server.clients.Count == 1);
                // This client reads messages until one starts with "run:" and then closes, so it
                // drops mid-iteration.
                new Thread(() => { while (!NetworkUtility.receiveString(leaving).StartsWith("run:")) ; leaving.Close(); }).Start();
                var output = Integra.run("s = 0;\nforeachParallel (x in v) { s += x; }\n");
                Assert.EndsWith("Done\n", output);
                // Either message counts, and the run still ends with "Done".
                Assert.Matches("Failure at foreachParallel|The connection to a client is lost", output);
            }
            ScriptEditor.I.server.clients.Clear();
        }
    }
}
