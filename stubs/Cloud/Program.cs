// STAND-IN console host for the cloud service and the C4U update site (CloudServer). Not the real
// service. Usage: WellaFen.Stubs.Cloud.exe [--port 8800] [--file start.txt]; the file and the
// console take the commands below, one a line ('#' starts a comment).
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace WellaFen.Stubs.Cloud
{
    internal static class Program
    {
        private const string Usage =
            "account <user> <password>                  personal account (e-mail or mobile)\n" +
            "corp <user> <password> [package_level]     enterprise account (level 2 = not purchased)\n" +
            "card <user> <file.vcf> [corp]              add the file's vCards (personal folder or enterprise cards)\n" +
            "change <user> <id> <file.vcf> [corp]       replace a card\n" +
            "delete <user> <id> [corp]                  delete a card\n" +
            "message <user>                             raise a message (folder updated)\n" +
            "expire <user>                              let the user's tokens expire\n" +
            "update <product_id> <version> <file> [mandatory|optional] [note]   offer a setup package (C4U)\n" +
            "feedback                                   list the feedback uploads\n" +
            "quit";

        private static int Main(string[] args)
        {
            var port = 8800;
            string file = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--file")
                {
                    file = args[i + 1];
                }
            }

            using (var server = new CloudServer(port))
            {
                server.Start();
                Console.WriteLine("Cloud stand-in on {0} (uapi/sapi/mapi/aapi/corpapi/corpsyncapi roots below it)", server.Root);
                if (file != null)
                {
                    foreach (var line in File.ReadAllLines(file))
                    {
                        Execute(server, line);
                    }
                }
                Console.WriteLine(Usage);
                string command;
                while ((command = Console.ReadLine()) == null || command.Trim() != "quit")
                {
                    if (command == null)
                    {
                        // No console (started in the background): serve until killed.
                        Thread.Sleep(Timeout.Infinite);
                    }
                    Execute(server, command);
                }
            }
            return 0;
        }

        private static void Execute(CloudServer server, string line)
        {
            var a = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0)
            {
                return;
            }
            var corp = a.Last() == "corp";
            try
            {
                switch (a[0])
                {
                    case "account":
                        Console.WriteLine("user id {0}", server.AddAccount(a[1], a[2]));
                        break;
                    case "corp":
                        Console.WriteLine("user id {0}", server.AddAccount(a[1], a[2], true, a.Length > 3 ? int.Parse(a[3]) : 2));
                        break;
                    case "card":
                        // A file may hold several vCards.
                        foreach (Match card in Regex.Matches(File.ReadAllText(a[2]), @"BEGIN:VCARD.*?END:VCARD", RegexOptions.Singleline))
                        {
                            Console.WriteLine("card {0}", server.AddCard(a[1], card.Value, corp));
                        }
                        break;
                    case "change":
                        server.ChangeCard(a[1], a[2], File.ReadAllText(a[3]), corp);
                        break;
                    case "delete":
                        server.DeleteCard(a[1], a[2], corp);
                        break;
                    case "message":
                        server.RaiseMessage(a[1]);
                        break;
                    case "expire":
                        server.ExpireTokens(a[1]);
                        break;
                    case "update":
                        server.SetUpdate(a[1], a[2], Path.GetFileName(a[3]), File.ReadAllBytes(a[3]),
                            a.Length > 4 && a[4] == "mandatory", a.Length > 5 ? string.Join(" ", a.Skip(5)) : null);
                        break;
                    case "feedback":
                        server.Feedback.ForEach(f => Console.WriteLine("{0} bytes: {1}", f.Value.Length, f.Key));
                        break;
                    default:
                        Console.WriteLine(Usage);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("{0}: {1}", line.Trim(), e.Message);
            }
        }
    }
}
