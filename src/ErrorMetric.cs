using System.Text;
using UnityEngine;

public class ErrorMetric : BaseMetric
{
    public string Seperator = "  ";
    public string ChannelFlagged = "FLAGGED";
    public string Empty = "EMPTY";
    public string BadPaths = "BAD PATHS";
    public string MissingLengths = "MISSING LENGTHS";
    public string NonRoot = "NON-ROOT";
    public string Short = "SHORT";
    public string FileFlagged = "FLAGGED FILE";
    public string OK = "OK  ";
    FakeTVTuner tuner;

    void Awake()
    {
        tuner = FindObjectOfType<FakeTVTuner>();
        Setup(this);
    }

    public override string UpdateOutput()
    {
        return UpdateOutput(tuner.currentChannel);
    }

    public string UpdateOutput(Channel channel)
    {
        if (channel == null || channel.Static || !channel.Playable)
        {
            Output = "";
            return Output;
        }

        // Labels are added in this fixed order whenever their check holds. Blanking a label turns
        // its check off.
        StringBuilder sb = new StringBuilder();
        if (!string.IsNullOrWhiteSpace(ChannelFlagged) && channel.Flagged)
        {
            AppendWithSpace(sb, ChannelFlagged);
        }
        if (!string.IsNullOrWhiteSpace(Empty) && channel.IsEmpty())
        {
            AppendWithSpace(sb, Empty);
        }
        if (!string.IsNullOrWhiteSpace(BadPaths) && channel.HasBadPaths())
        {
            AppendWithSpace(sb, BadPaths);
        }
        if (!string.IsNullOrWhiteSpace(MissingLengths) && channel.HasMissingLengths())
        {
            AppendWithSpace(sb, MissingLengths);
        }
        if (!string.IsNullOrWhiteSpace(NonRoot) && channel.HasAbsolutePaths())
        {
            // NON-ROOT is reported for channels that hold absolute paths.
            AppendWithSpace(sb, NonRoot);
        }
        if (!string.IsNullOrWhiteSpace(Short) && channel.IsShort())
        {
            AppendWithSpace(sb, Short);
        }
        if (!string.IsNullOrWhiteSpace(FileFlagged) && channel.CurrentEntry.Flagged)
        {
            AppendWithSpace(sb, FileFlagged);
        }
        // OK appears only when no other label was added.
        if (!string.IsNullOrWhiteSpace(OK) && sb.Length == 0)
        {
            AppendWithSpace(sb, OK);
        }
        Output = sb.ToString();
        return Output;
    }

    void AppendWithSpace(StringBuilder sb, string value)
    {
        // Labels are joined by Seperator, giving for example "FLAGGED  EMPTY".
        if (sb.Length > 0)
            sb.Append(Seperator);
        sb.Append(value);
    }
}
