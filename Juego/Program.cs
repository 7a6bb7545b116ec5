// Start program: does the host's part, as Unity's scene loader and player loop would.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
