// Stand-in for the share sheet plug-in (NativeShare): Share keeps what it was handed, as the last
// thing shared, in place of the device's share sheet.
public class NativeShare2
{
    public static NativeShare2 LastShared;

    public string FilePath;
    public string Subject;
    public string Text;

    public NativeShare2 AddFile(string filePath, string mime)
    {
        FilePath = filePath;
        return this;
    }

    public NativeShare2 SetSubject(string subject)
    {
        Subject = subject;
        return this;
    }

    public NativeShare2 SetText(string text)
    {
        Text = text;
        return this;
    }

    public void Share()
    {
        LastShared = this;
    }
}
