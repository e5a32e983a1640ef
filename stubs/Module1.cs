// Stand-in for the string decoder that hides the program's own strings: a placeholder that
// decodes nothing and returns the text as written.
public static class Module1
{
    public static string SERT(this string text, int key) => text;
}
