// Stand-in for Visual Studio's devenv.exe: it only reports what it was asked to do.
class Program
{
    static int Main(string[] args)
    {
        System.Console.WriteLine("devenv.exe: " + string.Join(" ", args));
        return 0;
    }
}
