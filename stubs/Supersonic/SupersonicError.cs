// Stand-in for the Supersonic SDK's SupersonicError: an error code and its description.
public class SupersonicError
{
    public int code;
    public string description;

    public SupersonicError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public override string ToString()
    {
        return code + " : " + description;
    }
}
