// Stand-in for Unity's engine, which can't run here: only what the sources call.
// Unity writes Debug.Log to its console; this writes to standard output.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }
}
