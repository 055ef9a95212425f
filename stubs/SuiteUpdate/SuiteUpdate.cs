// Stand-in for SuiteUpdate.exe, the suite's updater, which is another program and can't be had here.
// It prints the folder it runs from, then each argument on a line.
using System;
using System.IO;
using System.Reflection;

namespace SuiteUpdate
{
    class SuiteUpdate
    {
        static void Main(string[] args)
        {
            Console.WriteLine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            foreach (string arg in args)
            {
                Console.WriteLine(arg);
            }
        }
    }
}
