// Stands in for the maker's device helper: sharing text keeps it and prints one line.
public static class Device
{
    public static string LastShareText;

    public static void ShareText(string title, string text)
    {
        LastShareText = text;
        System.Console.WriteLine("share: " + title + " | " + text);
    }
}
