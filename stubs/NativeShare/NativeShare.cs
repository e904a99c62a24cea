// Stand-in for NativeShare, the phone's share sheet: what it would share goes to the log.
using UnityEngine;

public class NativeShare
{
    string file, subject, text;

    public NativeShare AddFile(string filePath, string mime)
    {
        file = filePath;
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share() => Debug.Log("Share: " + file + " | " + subject + " | " + text);
}
