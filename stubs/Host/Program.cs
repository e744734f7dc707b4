// Stand-in for the platform head: starts the app and plays the platform and the user.
// Commands are read from standard input, one a line; the screen is printed after each.
namespace INTspector5.Host
{
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var user = new ConsoleUser();
            HostUser.Current = user;
            DependencyService.RegisterSingleton<XamarinDatalayerPCL.Interfaces.IMessage>(new ShortAlerts(user));

            var session = new Session(user);
            if (!session.Start())
                Environment.Exit(1);
            session.Show();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith('#'))
                    continue;
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line);
                if (!session.Execute(line))
                    break;
            }
            // The window is closed: its page disappears, then the program ends, whatever threads it still runs.
            session.Close();
            Environment.Exit(0);
        }
    }
}
