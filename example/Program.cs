using System;

namespace Example
{
    /// <summary>
    /// The start: builds the scene, then reads commands, one a line, from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var engine = new Engine();
            Console.WriteLine("ready: wait N, click NAME, tap X Y, mouse X Y, key NAME, axis NAME VALUE, tilt X, pause, add COMPONENT OBJECT, show, quit");
            string line;
            while ((line = Console.ReadLine()) != null && engine.Execute(line.Trim()))
            {
            }
        }
    }
}
