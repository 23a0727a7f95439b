using System;

// The start: does the Unity player's part. It builds the first scene's objects and runs the frame loop
// once GameFSM is in the build (see README); until then it says so.
public static class Program
{
    public static int Main(string[] args)
    {
        Console.WriteLine("GameFSM is not in the build yet: see README, 'Left out of the build'.");
        return 1;
    }
}
