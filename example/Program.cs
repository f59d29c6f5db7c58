using System;
using System.Collections.Generic;
using System.IO;
using ZalreLia;
using ZalreLia.PostProcess;

// Does a Unity caller's part: "sections FILE TEXT" prints the line ranges of the { } sections
// whose own text holds TEXT; "push JSON" prints what a push payload holds.
class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 3 && args[0] == "sections")
        {
            var parser = new SectionParser(new List<string>(File.ReadAllLines(args[1])), '{', '}');
            parser.ParseFileLines();
            foreach (int[] range in parser.GetAllSectionStartAndEndLinesContainingString(args[2]))
            {
                Console.WriteLine(range[0] + "-" + range[1]);
            }
            return 0;
        }
        if (args.Length == 2 && args[0] == "push")
        {
            var push = new PushNotificationData(args[1]);
            Console.WriteLine("DataForDeveloper: " + push.DataForDeveloper);
            Console.WriteLine("IsPusgMsgClicked: " + push.IsPusgMsgClicked);
            return 0;
        }
        Console.Error.WriteLine("usage: sections FILE TEXT | push JSON");
        return 2;
    }
}
