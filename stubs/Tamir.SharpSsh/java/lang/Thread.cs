// Stand-in for SharpSSH's Java-style Thread helper (the library is not served by NuGet).
namespace Tamir.SharpSsh.java.lang
{
    public class Thread
    {
        public static void Sleep(int milliseconds)
        {
            System.Threading.Thread.Sleep(milliseconds);
        }
    }
}
