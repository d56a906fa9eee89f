using System;

namespace Host
{
    /// <summary>
    /// Starts the first scene and plays the commands read from standard input, one a line, until quit or the end
    /// of input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            using (HostSession session = new HostSession(Console.Out))
            {
                session.Start();
                string line;
                while ((line = Console.ReadLine()) != null && session.Run(line))
                {
                }
            }
        }
    }
}
