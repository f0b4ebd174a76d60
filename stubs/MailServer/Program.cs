// Host of the mail service stand-in: serves on the base GAME_HTTP names (default this machine) until its input ends.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        var service = new MailService(Path.Combine(AppContext.BaseDirectory, "mails.json"));
        string baseUrl = args.Length > 0 ? args[0] : MailService.DefaultBase();
        service.Start(baseUrl);
        Console.WriteLine("mail service on " + baseUrl);
        while (Console.In.ReadLine() != null) { }
        service.Stop();
    }
}
