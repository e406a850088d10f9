using System;
using System.IO;

/// <summary>
/// Starts the program as the engine would, then reads the user's commands on standard input.
/// Options: --portrait for a portrait screen, --data FOLDER for the data folder.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        string dataPath = data >= 0 ? args[data + 1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".wordcrow");
        Host host = new Host(Array.IndexOf(args, "--portrait") >= 0, dataPath);
        Console.WriteLine("Data folder: " + dataPath);
        Console.Write(Host.Help);
        Console.Write(host.Show());

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Console.Write(host.Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }
}
