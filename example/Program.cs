/*
 * Prints an Updater check on the first two arguments, then, only if updateEnabled is true
 * afterwards, a second check with the third argument.
 */
using System;

namespace UpdateSearch
{
    class Program
    {
        // Arguments: current version, version URL, installer URL
        static void Main(string[] args)
        {
            Console.WriteLine(Updater.UpdateCheck(args[0], args[1], true));
            if (Updater.updateEnabled)
                Console.WriteLine(Updater.UpdateCheck(args[0], args[2], false));
        }
    }
}
