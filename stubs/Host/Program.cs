// Stand-in for the platform head: starts the app and plays the platform and the user.
namespace INTspector5.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("INTspector5");
            return 0;
        }
    }
}
