// The host: plays the part of the Unity player. Its scenes come with the next issue.
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
